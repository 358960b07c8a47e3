/*
 * Adds a numeric binding parameter to the bound value on the way to the target and subtracts it on
 * the way back, so the two directions undo each other. Both value and parameter are turned into
 * text and parsed as doubles; a null value yields 0, while text that won't parse raises
 * FormatException.
 */
using System;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class DoubleAddConverter : IValueConverter
    {
        static private DoubleAddConverter _Instance;
        static public DoubleAddConverter Instance
        {
            get
            {
                // Created on first access, then reused by every caller of Instance.
                return _Instance ?? (_Instance = new DoubleAddConverter());
            }
        }

        #region IValueConverter 멤버

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double a = 0d, b = 0d;

            if (value == null)
                return 0;

            if (!double.TryParse("" + value, out a))
                throw new FormatException("The value or parameter could not be converted.");

            // A null parameter becomes an empty string, which fails to parse, so the parameter is
            // required; e.g. value 10 with parameter "5" gives 15, and ConvertBack of 15 gives 10.
            if (!double.TryParse("" + parameter, out b))
                throw new FormatException("The value or parameter could not be converted.");

            return a + b;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double a = 0d, b = 0d;

            if (value == null)
                return 0;

            if (!double.TryParse("" + value, out a))
                throw new FormatException("The value or parameter could not be converted.");

            if (!double.TryParse("" + parameter, out b))
                throw new FormatException("The value or parameter could not be converted.");

            return a - b;
        }

        #endregion
    }
}
