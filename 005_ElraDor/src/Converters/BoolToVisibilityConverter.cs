/*
 * Two WPF value converters turn a boolean binding value into a Visibility and back, each through a
 * shared Instance created on first read. The first collapses hidden elements and flips its mapping
 * when the parameter's text is "INVERT_PARAMETER"; the second returns Hidden, keeping layout
 * space, and ignores the parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public static BoolToVisibilityConverter Instance => _instance ?? (_instance = new BoolToVisibilityConverter());
        private static BoolToVisibilityConverter _instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // string.Concat gives the parameter's text, so a string or any object whose ToString
            // yields the marker selects the inverted mapping, and a null parameter never does.
            if (string.Concat(parameter) == "INVERT_PARAMETER")
            {
                // When inverted, only false shows the element; true, null or a non-boolean
                // collapses it.
                if (value is bool && !(bool)value)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            if (value is bool && (bool)value)
            {
                return Visibility.Visible;
            }

            if (value is bool && (!(bool)value))
            {
                return Visibility.Collapsed;
            }

            // Null or non-boolean values are collapsed.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.Concat(parameter) == "INVERT_PARAMETER")
            {
                // Inverted back: Hidden or Collapsed gives true; Visible or a non-Visibility value
                // gives false.
                return value is Visibility && (Visibility)value != Visibility.Visible;
            }

            if (value is Visibility)
            {
                return (Visibility)value == Visibility.Visible;
            }

            return false;
        }
    }

    public class BoolToVisibilityHiddenConverter : IValueConverter
    {
        public static BoolToVisibilityHiddenConverter Instance => _instance ?? (_instance = new BoolToVisibilityHiddenConverter());
        private static BoolToVisibilityHiddenConverter _instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
