// Test-run stand-in (see Visibility.cs): System.Windows.Media.Color, the colours of the registration
// view model's brushes (UserCtrlNewRegisterVM); only the members it names.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(0xFF, r, g, b);
        }
    }
}
