// Test-run stand-in (see Visibility.cs): System.Windows.Media.ImageSource, the type of the login view
// model's logo (UserCtrlNewLoginVM.LogoSource), so that the tests can load that class under Mono.
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
