namespace TinyPassManager.ir.melvavia.dehyari
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetAllUserInfo2CompletedEventHandler(object sender, GetAllUserInfo2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetAllUserInfoCompletedEventHandler(object sender, GetAllUserInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetLastNotificationsCompletedEventHandler(object sender, GetLastNotificationsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetServerDateCompletedEventHandler(object sender, GetServerDateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetSoftCodeMaduleCompletedEventHandler(object sender, GetSoftCodeMaduleCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetsoftKhanevarCompletedEventHandler(object sender, GetsoftKhanevarCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void GetsoftNumNetworkCompletedEventHandler(object sender, GetsoftNumNetworkCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void RSPCompletedEventHandler(object sender, RSPCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void TestWebserviceCompletedEventHandler(object sender, TestWebserviceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void xpireDateCompletedEventHandler(object sender, xpireDateCompletedEventArgs e);
}
