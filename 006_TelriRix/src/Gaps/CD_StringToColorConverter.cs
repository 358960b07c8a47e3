// Written for the build: the status-text colour converter the overdue tab's grid builder names, which
// stands nowhere in this part. It does what its twin StringToColorConverter of the other overdue screen
// (034, ETRIMP_IntegrationPlatWPF/Overdue/ViewModel/StringToColorConverter.cs) does.
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriRix.ViewModel
{
    public class CD_StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value.ToString().Equals("待申报"))
                    return new SolidColorBrush(Colors.Red);
                if (value.ToString().Equals("已受理"))
                    return new SolidColorBrush(Colors.DodgerBlue);
                if (value.ToString().Equals("已缴款"))
                    return new SolidColorBrush(Colors.Green);
            }
            return new SolidColorBrush(Colors.Black);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
