/*
 * Shows an element only when the bound value equals the binding parameter, and collapses it
 * otherwise; going back, Visible writes the parameter to the source.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class SingleMatchValueToVisibilityConverter : IValueConverter
    {
        private static SingleMatchValueToVisibilityConverter instance;

        public static SingleMatchValueToVisibilityConverter Instance => instance ?? (instance = new SingleMatchValueToVisibilityConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Static object.Equals matches two nulls, and a string parameter never matches an int
            // value.
            return Equals(parameter, value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both leave the source unchanged.
            if ((Visibility)value != Visibility.Visible)
            {
                return Binding.DoNothing;
            }
            return parameter;
        }
    }
}
