/*
 * Compares a bound value with the converter parameter as text to give a bool, and maps a true
 * result back to the parameter while false leaves the source unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace ElraDor.Converters
{
    /// <summary>
    /// 将bool转换成字符串
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        private static BoolToStringConverter _instance;
        public static BoolToStringConverter Instance { [MethodImpl(MethodImplOptions.NoInlining)] get => _instance ?? (_instance = new BoolToStringConverter()); }
        [MethodImpl(MethodImplOptions.NoInlining)] public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Concatenating with an empty string turns null into empty text, so value 3 and
            // parameter "3" give true.
            return value + string.Empty == parameter + string.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)] public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed bool, or the cast throws.
            if ((bool)value)
            {
                return parameter;
            }

            return Binding.DoNothing;
        }
    }
}
