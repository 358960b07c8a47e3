// SOAP client of the YCSB web service (the project's own web reference, written from its calls).
// The address comes from the caller or from the CaldaNia_WebReference_YcsbWebServiceService setting.
#pragma warning disable 1591

namespace CaldaNia.WebReference {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="YcsbWebServiceServiceSoapBinding", Namespace="http://tempuri.org/")]
    public partial class YcsbWebServiceService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Header object that the SoapHeader attribute on both service methods names, so whatever
        /// is assigned through RequestSOAPHeaderValue before a call is written into that call's
        /// SOAP header.
        /// </summary>
        private RequestSOAPHeader requestSOAPHeaderValueField;

        /// <remarks/>
        public YcsbWebServiceService() {
            // Takes the address from the application settings, so the service address can change
            // in configuration without a rebuild.
            this.Url = global::CaldaNia.Properties.Settings.Default.CaldaNia_WebReference_YcsbWebServiceService;
        }

        /// <remarks/>
        public YcsbWebServiceService(string url) {
            // The given address replaces the configured one for this instance only.
            this.Url = url;
        }

        public RequestSOAPHeader RequestSOAPHeaderValue {
            get {
                return this.requestSOAPHeaderValueField;
            }
            set {
                this.requestSOAPHeaderValueField = value;
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestSOAPHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public string ConvertJson(string arg0) {
            // Invoke sends a document/literal wrapped request named after the method, with the
            // arguments as child elements in array order, and returns the reply's output values;
            // results[0] is the element named "return".
            object[] results = this.Invoke("ConvertJson", new object[] {
                        arg0});
            // A missing or nil return element comes back as null, and the cast then gives null
            // rather than throwing.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequestSOAPHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public string queryPurchTask(string arg0, string arg1) {
            // The order of the array has to match the parameters, because arg0 and arg1 are
            // serialized as elements of those names in this order.
            object[] results = this.Invoke("queryPurchTask", new object[] {
                        arg0,
                        arg1});
            return ((string)(results[0]));
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CktsQyFwCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Output values of an asynchronous call; Result hands back the first one.
        /// </summary>
        private object[] results;

        internal CktsQyFwCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public string Result {
            get {
                // If the call failed or was cancelled, this throws instead of returning, so Result
                // must only be read after checking Error or Cancelled, or inside a try block.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
