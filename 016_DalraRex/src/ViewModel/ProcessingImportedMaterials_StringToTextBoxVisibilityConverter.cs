/*
 * Decides whether a text box is shown from a device-status string. Null or empty text shows it,
 * text containing "Нет устройств" or "В поисках" hides it, and any other text shows it.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace DalraRex.ViewModel
{
    [ValueConversion(typeof(string), typeof(System.Windows.Visibility))]
    public class ProcessingImportedMaterials_StringToTextBoxVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast needs the value to be a string or null. Null passes on to the empty check
            // and gives Visible.
            String val = (string)value;
            if (string.IsNullOrEmpty(val)) return Visibility.Visible;
            // Both checks are case-sensitive substring matches, so the phrases may appear anywhere
            // inside a longer status message.
            if (val.Contains("Нет устройств")) return Visibility.Collapsed;
            if (val.Contains("В поисках")) return Visibility.Collapsed;
            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            { return ""; }
        }
    }
}
