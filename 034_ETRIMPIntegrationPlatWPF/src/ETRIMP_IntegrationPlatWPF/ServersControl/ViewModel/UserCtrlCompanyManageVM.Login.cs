using System.Windows;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// Members the login (UserCtrlNewLoginVM) sets and calls on the company list and the first
    /// commit declares nowhere: the busy state, the message line, the company counts, the
    /// drop-down of an administrator and the list's visibility.
    /// </summary>
    public partial class UserCtrlCompanyManageVM : AddUpdBaseVM
    {
        private int _zsqyshlNum;
        private int _zsqyshlNum2;
        private Visibility _showMyDropdown = Visibility.Collapsed;
        private Visibility _companyNameListVisibility = Visibility.Collapsed;

        public void showBusy(bool busy)
        {
            WaitImg = busy;
            Loding = busy ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ShowMessageBar(string message)
        {
            ErrorText = message;
        }

        /// <summary>
        /// Companies the user may log in to.
        /// </summary>
        public int ZsqyshlNum
        {
            get { return _zsqyshlNum; }
            set { _zsqyshlNum = value; RaisePropertyChanged("ZsqyshlNum"); }
        }

        /// <summary>
        /// Companies of the login answer (all, for an administrator).
        /// </summary>
        public int ZsqyshlNum2
        {
            get { return _zsqyshlNum2; }
            set { _zsqyshlNum2 = value; RaisePropertyChanged("ZsqyshlNum2"); }
        }

        public Visibility ShowMyDropdown
        {
            get { return _showMyDropdown; }
            set { _showMyDropdown = value; RaisePropertyChanged("ShowMyDropdown"); }
        }

        public Visibility CompanyNameListVisibility
        {
            get { return _companyNameListVisibility; }
            set { _companyNameListVisibility = value; RaisePropertyChanged("CompanyNameListVisibility"); }
        }
    }
}
