#pragma warning disable 1591

namespace CaldaNia {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("RequestSOAPHeader", Namespace="http://tempuri.org/")]
    public partial class RequestSOAPHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces Namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("YHM")]
        public string UserName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MM")]
        public string Password;
        
        /// <remarks/>
        public string Channel_ID;
    }
}

#pragma warning restore 1591
