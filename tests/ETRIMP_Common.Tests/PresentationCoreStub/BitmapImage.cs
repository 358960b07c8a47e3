// Test-run stand-in (see Visibility.cs): System.Windows.Media.Imaging.BitmapImage, the logo the login
// view model's constructor makes from a path (UserCtrlNewLoginVM.LogoFrom); only that constructor.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
        }
    }
}
