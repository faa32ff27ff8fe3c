/*
 * Typed completion arguments for four asynchronous operations of the com.zallenix web reference.
 * Each class only passes its arguments on to ServiceCompletedEventArgs, whose Result returns the
 * first returned value or rethrows the call's error. The classes are partial, so other
 * declarations can add members. Their names match classes in ir.melvavia.dehyari, but the separate
 * namespace makes them different, non-interchangeable types.
 */
using System;

namespace TinyPassManager.com.zallenix
{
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

    public partial class xpireDateCompletedEventArgs : TinyPassManager.ServiceCompletedEventArgs
    {
        public xpireDateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }
}
