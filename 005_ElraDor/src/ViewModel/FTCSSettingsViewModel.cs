/*
 * Keeps four email sender settings (server name, from address, user name, password) as bindable
 * string properties. Each setter stores the value, then raises a change notification naming that
 * property, even when the value is unchanged.
 */
namespace ElraDor.ViewModel
{
    public class FTCSSettingsViewModel : ElraDor.Helper.ObservableObject
    {
        #region Properties
        private string _emailServerName;
        public string EMailServerName
        {
            get { return _emailServerName; }
            // The field is assigned before the notification so that handlers reading the property
            // see the new value.
            set { _emailServerName = value; RaisePropertyChanged("EMailServerName"); }
        }
        private string _emailFromAddress;
        /// <summary>
        /// Each notification string must exactly match its property's name, including the capital M
        /// in "EMail".
        /// </summary>
        public string EMailFromAddress
        {
            get { return _emailFromAddress; }
            set { _emailFromAddress = value; RaisePropertyChanged("EMailFromAddress"); }
        }
        private string _emailFromUserName;
        public string EMailFromUserName
        {
            get { return _emailFromUserName; }
            set { _emailFromUserName = value; RaisePropertyChanged("EMailFromUserName"); }
        }
        private string _emailFromPassword;
        public string EMailFromPassword
        {
            get { return _emailFromPassword; }
            set { _emailFromPassword = value; RaisePropertyChanged("EMailFromPassword"); }
        }
        #endregion
    }
}
