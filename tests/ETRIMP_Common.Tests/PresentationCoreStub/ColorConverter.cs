// Test-run stand-in (see Visibility.cs): System.Windows.Media.ColorConverter, which the registration
// view model (UserCtrlNewRegisterVM) reads its brush colours with: "#AARRGGBB", "#RRGGBB" or a name of Colors.
using System.Globalization;

namespace System.Windows.Media
{
    public class ColorConverter
    {
        public static object ConvertFromString(string value)
        {
            if (value.StartsWith("#"))
            {
                string hex = value.Substring(1);
                if (hex.Length == 6) hex = "FF" + hex;
                uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }
            return typeof(Colors).GetProperty(value).GetValue(null, null);
        }
    }
}
