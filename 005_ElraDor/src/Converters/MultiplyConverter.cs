/*
 * Scales the bound value by the numeric binding parameter on the way to the target and divides by
 * it on the way back. Value and parameter are rendered as text and parsed as doubles with the
 * current culture, not the culture argument. A null value short-circuits to the integer 0, and
 * text that won't parse throws FormatException. The shared Instance property lets callers reuse
 * one converter.
 */
using System;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class MultiplyConverter : IValueConverter
    {
        static private MultiplyConverter _Instance;
        static public MultiplyConverter Instance
        {
            get
            {
                return _Instance ?? (_Instance = new MultiplyConverter());
            }
        }

        #region IValueConverter 멤버

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double multiplicand = 0d;
            double multiplier = 0d;

            if (value == null)
                return 0;

            if (!double.TryParse("" + value, out multiplicand))
                throw new FormatException("The value or parameter could not be converted.");

            if (!double.TryParse("" + parameter, out multiplier))
                throw new FormatException("The value or parameter could not be converted.");

            // For value 4 and parameter "2.5" this yields 10.0.
            return multiplicand * multiplier;

        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double dividend = 0d;
            double divisor = 0d;

            if (value == null)
                return 0;

            if (!double.TryParse("" + value, out dividend))
                throw new FormatException("The value or parameter could not be converted.");

            if (!double.TryParse("" + parameter, out divisor))
                throw new FormatException("The value or parameter could not be converted.");

            // A zero parameter has no inverse, so it is reported as FormatException instead of
            // returning infinity; with parameter 2.5, the value 10 maps back to 4.
            if(divisor != 0)
            {
                return dividend / divisor;
            }
            throw new FormatException("The value or parameter could not be converted.");
        }
        #endregion
    }
}
