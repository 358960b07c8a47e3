// Members of the registration view model that its first-commit pieces (.2, .3, .5, .6, .8) set, read and bind
// and that no piece declares: the verification type and its file path, the resend count-down of the
// verification code, the lock of the code box, the locked-page flag, the page shown with its busy indicator and the switch to the login view.
// Written from those uses.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        /// <summary>page locked (the enterprise fields cannot be edited while set)</summary>
        private bool yQw6ny6175q;

        private int _selectIndexVerificationType;
        /// <summary>校验方式: 0 = verification code, other = certificate / authorisation file; a change clears both paths (.6 RefreshNewLoginData)</summary>
        public int SelectIndexVerificationType
        {
            get { return _selectIndexVerificationType; }
            set { _selectIndexVerificationType = value; OnPropertyChanged("SelectIndexVerificationType"); RefreshNewLoginData(); }
        }

        private string _verificationFilePath;
        /// <summary>校验服务 file path</summary>
        public string VerificationFilePath { get { return _verificationFilePath; } set { _verificationFilePath = value; OnPropertyChanged("VerificationFilePath"); } }

        private string _verificationFilePathErrorText;
        public string VerificationFilePathErrorText { get { return _verificationFilePathErrorText; } set { _verificationFilePathErrorText = value; OnPropertyChanged("VerificationFilePathErrorText"); } }

        private int _showRemianNum;
        /// <summary>seconds left before the verification code may be requested again (.2 counts it down from 300)</summary>
        public int ShowRemianNum { get { return _showRemianNum; } set { _showRemianNum = value; OnPropertyChanged("ShowRemianNum"); } }

        private bool _verificationTextIsEnabled = true;
        /// <summary>the code request is open (false while the count-down runs)</summary>
        public bool VerificationTextIsEnabled { get { return _verificationTextIsEnabled; } set { _verificationTextIsEnabled = value; OnPropertyChanged("VerificationTextIsEnabled"); } }

        private Visibility _remianNumVisibility = Visibility.Collapsed;
        public Visibility RemianNumVisibility { get { return _remianNumVisibility; } set { _remianNumVisibility = value; OnPropertyChanged("RemianNumVisibility"); } }

        /// <summary>network mode: the main window shows the login view</summary>
        private void SwitchLoginView()
        {
            ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.SetNewLoginViewModel();
        }

        private bool _speenMax;
        /// <summary>the busy indicator runs (SetGridVisible stops it when a page is shown)</summary>
        public bool SpeenMax { get { return _speenMax; } set { _speenMax = value; OnPropertyChanged("SpeenMax"); } }

        private int _pageNumber;
        /// <summary>the page of the registration view shown (SetGridVisible: 1 = start, 3 = enterprise fields)</summary>
        public int PageNumber { get { return _pageNumber; } set { _pageNumber = value; OnPropertyChanged("PageNumber"); } }

        private Visibility _speenVisible = Visibility.Collapsed;
        public Visibility SpeenVisible { get { return _speenVisible; } set { _speenVisible = value; OnPropertyChanged("SpeenVisible"); } }
    }
}
