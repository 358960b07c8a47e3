/*
 * Inverts visibility for a single binding, and for a multi-binding combines several visibilities
 * into one by a mode string passed as the parameter. The single-value mapping turns Visible into
 * Collapsed and anything else into Visible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ElraDor.Converters
{
    public class VisibilityToVisibilityConverter : IValueConverter, IMultiValueConverter
    {
        private static VisibilityToVisibilityConverter instance;

        public static VisibilityToVisibilityConverter Instance => instance ?? (instance = new VisibilityToVisibilityConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Each value must be a boxed Visibility, since every branch casts it; a null array gives
        /// Visible.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return Visibility.Visible;
            }

            // string.Concat turns a null parameter into an empty string, which falls through to
            // the default loop.
            var param = string.Concat(parameter);
            if (param == "InvertedAndCollapsed")
            {
                // All Visible gives Collapsed, and an empty array counts as all Visible; for
                // example, Visible with Hidden gives Visible.
                return values.Cast<Visibility>().All(d => d == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            }
            if (param == "NotHidden")
            {
                return values.Cast<Visibility>().All(d => d == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (param == "InvertedAndHidden")
            {
                // One Visible value is enough; for example, Collapsed with Visible gives Visible,
                // and an empty array gives Collapsed.
                return values.Cast<Visibility>().Any(d => d == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (param == "NotCollapsed")
            {
                return values.Cast<Visibility>().All(d => d == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            }

            // The first Visible value returns Collapsed; only when none is Visible, or the array
            // is empty, is the result Visible.
            foreach (var item in values)
            {
                var val = (Visibility)item;
                if (val == Visibility.Visible)
                {
                    return Visibility.Collapsed;
                }
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
