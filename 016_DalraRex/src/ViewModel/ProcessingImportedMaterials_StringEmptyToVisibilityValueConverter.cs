/*
 * Turns text into visibility: a null value, or one whose ToString is empty, collapses the element,
 * and anything else shows it. One shared instance is exposed through a lazily created static
 * property, so bindings can use it without declaring their own.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace DalraRex.ViewModel
{
    [ValueConversion(typeof(string), typeof(System.Windows.Visibility))]
    public class ProcessingImportedMaterials_StringEmptyToVisibilityValueConverter : IValueConverter
    {
        private static ProcessingImportedMaterials_StringEmptyToVisibilityValueConverter _instence;

        public static ProcessingImportedMaterials_StringEmptyToVisibilityValueConverter Instence
        {
            get
            {
                // The instance is created on the first read and reused afterwards. The converter
                // keeps no fields, so every binding can share it.
                return _instence ??
                       (_instence = new ProcessingImportedMaterials_StringEmptyToVisibilityValueConverter());
            }
        }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            // A string holding only whitespace is not empty, so it still shows the element.
            if (string.IsNullOrEmpty(value.ToString())) return Visibility.Collapsed;
            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Converting back expects a boxed bool and returns its negation.
            return !(bool)value;
        }
    }
}
