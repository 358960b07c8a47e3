/*
 * Inverts visibility while keeping layout space: Visible becomes Hidden, and any other value,
 * including null or a non-Visibility value, becomes Visible. ConvertBack applies the same mapping.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class VisibilityToHiddenConverter : IValueConverter
    {
        private static VisibilityToHiddenConverter instance;

        public static VisibilityToHiddenConverter Instance => instance ?? (instance = new VisibilityToHiddenConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, Hidden and Collapsed both give Visible.
            return value is Visibility && (Visibility)value == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
