/*
 * Typed completion arguments, one class for each of ten asynchronous operations of the
 * ir.melvavia.dehyari web reference. No class adds anything of its own. Each constructor hands the
 * returned values, the error, the cancel flag and the caller's user state to
 * ServiceCompletedEventArgs, so reading Result yields results[0] or throws when the call failed or
 * was cancelled. A handler's signature names the class for its operation, but the value still
 * comes back as object and must be cast. Four class names repeat those in com.zallenix; because
 * they sit in another namespace they are distinct types and cannot stand in for one another.
 */
using System;

namespace TinyPassManager.ir.melvavia.dehyari
{
    public partial class GetAllUserInfo2CompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        /// <summary>
        /// The results array is stored as passed. Result reads only its first element, so an empty
        /// array throws when Result is read, not here.
        /// </summary>
        public GetAllUserInfo2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetAllUserInfoCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetAllUserInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetLastNotificationsCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetLastNotificationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetServerDateCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetServerDateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetSoftCodeMaduleCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetSoftCodeMaduleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetsoftKhanevarCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetsoftKhanevarCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class GetsoftNumNetworkCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public GetsoftNumNetworkCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class RSPCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public RSPCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class TestWebserviceCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public TestWebserviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public partial class xpireDateCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public xpireDateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }
}
