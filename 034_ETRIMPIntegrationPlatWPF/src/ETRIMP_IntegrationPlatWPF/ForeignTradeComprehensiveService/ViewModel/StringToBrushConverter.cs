/*
 * Converts a bound value to a brush for one-way display by turning it into text and matching fixed
 * codes to return a #E98F15, #4db53a or black brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;




namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Appending an empty string turns null into "" instead of throwing, so null falls into
            // the #4db53a branch.
            string str = value + "";
            // This is checked first, so text containing both SR and SN gets #E98F15.
            if (str.Equals("N") || str.Contains("SR"))
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E98F15"));
            }
            else if (string.IsNullOrEmpty(str) || str.Equals("Y") || str.Contains("SN"))
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4db53a"));
            }
            else
            {
                return new SolidColorBrush(Colors.Black);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
