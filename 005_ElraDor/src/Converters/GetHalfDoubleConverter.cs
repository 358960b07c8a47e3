/*
 * Converts a numeric value to half of itself minus 1, plus an optional numeric converter
 * parameter; null or non-numeric values give 0, and ConvertBack always returns null.
 */
namespace ElraDor.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// GetHalfDoubleConverter 的摘要说明
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class GetHalfDoubleConverter : IValueConverter
    {
        public static GetHalfDoubleConverter Instence { get { return _instence ?? (_instence = new GetHalfDoubleConverter()); } }

        private static GetHalfDoubleConverter _instence;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return 0;
            double a;
            double paramD = 0;
            // A null or non-numeric parameter becomes "" or fails to parse, leaving paramD at 0.
            double.TryParse((string)(parameter + ""), out paramD);
            // Example: value "100" with parameter "4" gives 100/2 - 1 + 4 = 53.
            if (double.TryParse(value.ToString(), out a))
                return a/2 -1 + paramD;
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
