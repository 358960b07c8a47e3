/*
 * Maps a bound value to true when it equals the binding parameter, and writes the parameter back
 * to the source when the target becomes true; one shared instance is created lazily.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class SingleMatchValueConverter : IValueConverter
    {
        private static SingleMatchValueConverter instance;

        public static SingleMatchValueConverter Instance => instance ?? (instance = new SingleMatchValueConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(parameter, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A false value leaves the source untouched via Binding.DoNothing.
            if (!(bool)value)
            {
                return Binding.DoNothing;
            }
            return parameter;
        }
    }
}
