// Test-run stand-in (see Visibility.cs): System.Windows.Media.Colors, the named colours the
// registration view model's brushes take (UserCtrlNewRegisterVM); only those.
namespace System.Windows.Media
{
    public static class Colors
    {
        public static Color Transparent { get { return Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF); } }
        public static Color Green { get { return Color.FromRgb(0x00, 0x80, 0x00); } }
        public static Color Red { get { return Color.FromRgb(0xFF, 0x00, 0x00); } }
    }
}
