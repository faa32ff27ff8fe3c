namespace TinyPassManager.com.zallenix
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetsoftKhanevarCompletedEventHandler(object sender, GetsoftKhanevarCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetsoftNumNetworkCompletedEventHandler(object sender, GetsoftNumNetworkCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void RSPCompletedEventHandler(object sender, RSPCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void xpireDateCompletedEventHandler(object sender, xpireDateCompletedEventArgs e);
}
