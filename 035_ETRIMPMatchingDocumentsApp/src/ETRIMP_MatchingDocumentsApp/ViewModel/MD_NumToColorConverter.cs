/*
 * Colours a numeric value red when it is negative and #127ABB in every other case. The value goes
 * through ToString and Double.TryParse, which uses the current thread culture rather than the
 * culture argument. Null, unparsable text, zero and positive numbers all get #127ABB. A lazily
 * created shared instance is exposed, and ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    [ValueConversion(typeof(System.Collections.IEnumerable), typeof(SolidColorBrush))]
    public class MD_NumToColorConverter : IValueConverter
    {
        private static MD_NumToColorConverter _instance;
        public static MD_NumToColorConverter Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MD_NumToColorConverter();
                return _instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double r;
            if (value == null)
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#127ABB"));
            else if (Double.TryParse(value.ToString(), out r))
            {
                if (r < 0)
                    return new SolidColorBrush(Colors.Red);
            }

            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#127ABB"));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
