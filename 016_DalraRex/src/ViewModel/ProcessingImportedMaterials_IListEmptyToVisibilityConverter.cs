/*
 * Shows a placeholder element when a count is zero. A null value or a boxed zero gives Visible,
 * and any other count gives Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace DalraRex.ViewModel
{
    [ValueConversion(typeof(Visibility), typeof(Visibility))]
    public class ProcessingImportedMaterials_IListEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs the bound value to be a boxed int. Null is tested first, so
            // the cast is never reached for it.
            if (value == null || (int)value == 0) return Visibility.Visible;
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            { return ""; }
        }
    }
}
