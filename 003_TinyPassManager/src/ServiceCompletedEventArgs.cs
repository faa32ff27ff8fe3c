using System;
using System.ComponentModel;

namespace TinyPassManager
{
    /// <summary>
    /// What a completed asynchronous call of the licence web service hands to its event handler:
    /// the values the service returned, or the error, as a web reference's generated code does.
    /// </summary>
    public class ServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public ServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>The first value the service returned; throws the call's error if it failed or was cancelled.</summary>
        public object Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return results[0];
            }
        }
    }
}
