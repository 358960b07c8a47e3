/*
 * Holds the mail settings that a risk control settings view edits: server name, sender address,
 * user name and password, each a bindable string. Every setter stores the value as given and
 * raises a change notice on each set, even when the value is unchanged. No checks or saving happen
 * here.
 */
using ElraDor.Helper;
using ETRIMP_Common;

namespace ElraDor.ViewModel
{
    public class RiskControlSettingsViewModel : ObservableObject
    {
        private string eMailServerName;

        public string EMailServerName
        {
            get => eMailServerName;
            set
            {
                eMailServerName = value;
                RaisePropertyChanged(nameof(EMailServerName));
            }
        }

        private string eMailFromAddress;

        public string EMailFromAddress
        {
            get => eMailFromAddress;
            set
            {
                eMailFromAddress = value;
                RaisePropertyChanged(nameof(EMailFromAddress));
            }
        }

        private string eMailFromUserName;

        public string EMailFromUserName
        {
            get => eMailFromUserName;
            set
            {
                eMailFromUserName = value;
                RaisePropertyChanged(nameof(EMailFromUserName));
            }
        }

        private string eMailFromPassword;

        public string EMailFromPassword
        {
            get => eMailFromPassword;
            set
            {
                eMailFromPassword = value;
                RaisePropertyChanged(nameof(EMailFromPassword));
            }
        }
    }
}
