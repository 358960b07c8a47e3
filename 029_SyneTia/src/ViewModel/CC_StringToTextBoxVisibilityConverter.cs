/*
 * WPF value converter from a string to a Visibility, shared through one lazily created instance.
 * It collapses the bound element only when the text contains "单耗"; any other text, including null
 * or empty, leaves the element visible.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace SyneTia.ViewModel
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class CC_StringToTextBoxVisibilityConverter : IValueConverter
    {
        private static CC_StringToTextBoxVisibilityConverter _instence;
        public static CC_StringToTextBoxVisibilityConverter Instence
        {
            get
            {
                // Creates the instance on first access and returns the same object on later calls.
                return _instence ?? (_instence = new CC_StringToTextBoxVisibilityConverter());
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws for any non-string value.
            if (string.IsNullOrEmpty((string)value))
            {
                return Visibility.Visible;
            }

            // Ordinal, case-sensitive substring match, so "材料单耗" collapses the element and "材料"
            // does not.
            if (((string)value).Contains("单耗"))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Ignores the Visibility passed in and always returns an empty string.
            return "";
        }
    }
}
