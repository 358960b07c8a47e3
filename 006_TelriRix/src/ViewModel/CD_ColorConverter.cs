/*
 * Maps a text value to a WPF color string. "是" gives "Blue", and "否" or a text decrypted by
 * Resources2.CryptoHelper gives "Red". Anything else gives opaque white "#FFFFFFFF".
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace TelriRix.ViewModel
{
    [ValueConversion(typeof(string), typeof(string))]    
    public class CD_ColorConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {            
            // Starts empty so that a null value falls through to the white default.
            string cValue="";

            if (value != null)
                cValue = value.ToString();

            if (cValue == "是")
                return "Blue";
            else if (cValue == "否" || cValue == Resources2.CryptoHelper.DecryptPayloadText(8682))
                return "Red";
            else
                return "#FFFFFFFF";
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            // Ignores its input and always returns an empty string.
            return "";
        }
    }
}
