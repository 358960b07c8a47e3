// Written for the build: the status-dot converter the grid builders name, which stands nowhere in
// this part. It does what its twin StringToBrushConverter4 (034, RiskControl/ViewModel/ViewModelConverter.cs)
// does: "1", "0", empty, or a text holding "#" or "[" gives the blue brush, anything else black.
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriRix.ViewModel
{
    public class CD_StringToBrushConverter4 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string newValue = value + "";
            if (newValue.Equals("1") || newValue.Contains("#") || string.IsNullOrEmpty(newValue) || newValue.Equals("0") || newValue.Contains("["))
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF286AFF"));
            }
            return new SolidColorBrush(Colors.Black);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
