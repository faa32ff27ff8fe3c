using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace TabStripApp.SmsService
{
    /// <summary>
    /// Client of the SMS provider's web service (SOAP 1.1, one operation getxml that takes and
    /// returns an xml text), in the form a web-reference proxy has. The caller sets Url from the
    /// SmsServiceUrl setting.
    /// </summary>
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "SmsServiceSoap", Namespace = "http://tempuri.org/")]
    public class SmsWebService : SoapHttpClientProtocol
    {
        public SmsWebService()
        {
        }

        [SoapDocumentMethod("http://tempuri.org/getxml", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string getxml(string xml)
        {
            object[] results = this.Invoke("getxml", new object[] { xml });
            return ((string)(results[0]));
        }
    }
}
