// Members of the registration view model that its first-commit pieces set and bind (UserCtrlNewRegisterVM.cs,
// .ObpwfFFlU01f6Sszo05) and that no built piece declares: the four enterprise-field error texts, the border of the
// enterprise-type choice (each also for the direct-login page, *DL) and the refresh after a mode switch. Written from those uses.
// The error texts and borders (with their *DL forms) repeat members of the MilaVik half
// (MilaVik/ServersControl/ViewModel/UserCtrlNewRegisterVM.cs, still out) and go when it comes in.
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        private string _customsCodeErrorText;
        /// <summary>海关代码 error text</summary>
        public string CustomsCodeErrorText { get { return _customsCodeErrorText; } set { _customsCodeErrorText = value; OnPropertyChanged("CustomsCodeErrorText"); } }

        private string _enterpriseNameErrorText;
        /// <summary>企业名称 error text</summary>
        public string EnterpriseNameErrorText { get { return _enterpriseNameErrorText; } set { _enterpriseNameErrorText = value; OnPropertyChanged("EnterpriseNameErrorText"); } }

        private string _dutyParagraphErrorText;
        /// <summary>税号 error text</summary>
        public string DutyParagraphErrorText { get { return _dutyParagraphErrorText; } set { _dutyParagraphErrorText = value; OnPropertyChanged("DutyParagraphErrorText"); } }

        private string _socialCreditCodeErrorText;
        /// <summary>统一社会信用代码 error text</summary>
        public string SocialCreditCodeErrorText { get { return _socialCreditCodeErrorText; } set { _socialCreditCodeErrorText = value; OnPropertyChanged("SocialCreditCodeErrorText"); } }

        private SolidColorBrush _radioButtonBorderColor;
        /// <summary>border of the production / foreign-trade choice (red when none is chosen)</summary>
        public SolidColorBrush RadioButtonBorderColor { get { return _radioButtonBorderColor; } set { _radioButtonBorderColor = value; OnPropertyChanged("RadioButtonBorderColor"); } }

        // the same texts and border on the direct-login (DL) page (.Obpwf checks its fields into these)
        private string _customsCodeErrorTextDL;
        public string CustomsCodeErrorTextDL { get { return _customsCodeErrorTextDL; } set { _customsCodeErrorTextDL = value; OnPropertyChanged("CustomsCodeErrorTextDL"); } }

        private string _enterpriseNameErrorTextDL;
        public string EnterpriseNameErrorTextDL { get { return _enterpriseNameErrorTextDL; } set { _enterpriseNameErrorTextDL = value; OnPropertyChanged("EnterpriseNameErrorTextDL"); } }

        private string _dutyParagraphErrorTextDL;
        public string DutyParagraphErrorTextDL { get { return _dutyParagraphErrorTextDL; } set { _dutyParagraphErrorTextDL = value; OnPropertyChanged("DutyParagraphErrorTextDL"); } }

        private string _socialCreditCodeErrorTextDL;
        public string SocialCreditCodeErrorTextDL { get { return _socialCreditCodeErrorTextDL; } set { _socialCreditCodeErrorTextDL = value; OnPropertyChanged("SocialCreditCodeErrorTextDL"); } }

        private SolidColorBrush _radioButtonBorderColorDL;
        public SolidColorBrush RadioButtonBorderColorDL { get { return _radioButtonBorderColorDL; } set { _radioButtonBorderColorDL = value; OnPropertyChanged("RadioButtonBorderColorDL"); } }

        /// <summary>After a mode switch: the page re-reads the enterprise record the switch changed in place.</summary>
        public void RefreshRegisterInfo()
        {
            OnPropertyChanged("EnterpriseInfo");
        }
    }
}
