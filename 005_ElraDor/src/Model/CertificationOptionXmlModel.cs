/*
 * Holds the certification options as bindable properties: each setter stores the value unchecked
 * and then calls RaisePropertyChanged with the property's name as a string literal. Nothing
 * validates or converts, so ports and URIs stay whatever text was set, and renaming a property
 * needs its literal renamed too.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：认证设置（OptionViewModel.CertificationModel）
    /// </summary>
    public class CertificationOptionXmlModel : ObservableObject
    {
        private bool _IsSendMessage;
        public bool IsSendMessage
        {
            get { return _IsSendMessage; }
            // Setters never compare old and new values, so assigning the same value still raises a
            // notification.
            set { _IsSendMessage = value; RaisePropertyChanged("IsSendMessage"); }
        }
        private bool _IsUseExternalMessageCenter;
        public bool IsUseExternalMessageCenter
        {
            get { return _IsUseExternalMessageCenter; }
            set { _IsUseExternalMessageCenter = value; RaisePropertyChanged("IsUseExternalMessageCenter"); }
        }
        /// <summary>
        /// Kept as text with no parsing here, so an empty or non-numeric port passes through as
        /// set.
        /// </summary>
        private string _HttpPortCom;
        public string HttpPortCom
        {
            get { return _HttpPortCom; }
            set { _HttpPortCom = value; RaisePropertyChanged("HttpPortCom"); }
        }
        private bool _IsAutoFillMessage;
        public bool IsAutoFillMessage
        {
            get { return _IsAutoFillMessage; }
            set { _IsAutoFillMessage = value; RaisePropertyChanged("IsAutoFillMessage"); }
        }
        private bool _IsDelete;
        public bool IsDelete
        {
            get { return _IsDelete; }
            set { _IsDelete = value; RaisePropertyChanged("IsDelete"); }
        }
        private string _ContentURI;
        public string ContentURI
        {
            get { return _ContentURI; }
            set { _ContentURI = value; RaisePropertyChanged("ContentURI"); }
        }
        private string _CallbackURI;
        public string CallbackURI
        {
            get { return _CallbackURI; }
            set { _CallbackURI = value; RaisePropertyChanged("CallbackURI"); }
        }
        private string _ApiHost;
        public string ApiHost
        {
            get { return _ApiHost; }
            set { _ApiHost = value; RaisePropertyChanged("ApiHost"); }
        }
        /// <summary>
        /// Until set, this holds default(CertificationType), the enum's zero value.
        /// </summary>
        private ETRIMP_Common.CommonEnum.CertificationType _CertificationType;
        public ETRIMP_Common.CommonEnum.CertificationType CertificationType
        {
            get { return _CertificationType; }
            set { _CertificationType = value; RaisePropertyChanged("CertificationType"); }
        }
        private bool _Login;
        public bool Login
        {
            get { return _Login; }
            set { _Login = value; RaisePropertyChanged("Login"); }
        }
    }
}
