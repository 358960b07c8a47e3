/*
 * Maps a boolean to one of two status words for display: only a boxed true becomes "Открыта", and
 * anything else, including null, becomes "Закрыта".
 */
namespace DalraRex.ViewModel
{
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(Boolean), typeof(String))]
    public class PIM_BoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is bool && (bool)value) return "Открыта";
            return "Закрыта";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // string.Concat turns null into an empty string, so a null value converts back to
            // false instead of throwing; only the exact word "Открыта" gives true.
            return string.Concat(value) == "Открыта";
        }
    }
}
