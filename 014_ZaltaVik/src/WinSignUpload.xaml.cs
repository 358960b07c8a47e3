// Code-behind of WinSignUpload (the window stood nowhere): the opener reads its DataContext as WinSignUploadViewModel.
using MahApps.Metro.Controls;
using ZaltaVik.ViewModel;

namespace ZaltaVik
{
    public partial class WinSignUpload : MetroWindow
    {
        public WinSignUpload()
        {
            InitializeComponent();
            DataContext = new WinSignUploadViewModel();
        }
    }
}
