/*
 * Maps a boolean to Visibility in reverse: true gives Collapsed, false gives Visible, and a null
 * value is treated like true and also gives Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class MD_BoolToVisibilityCollapsedOppositeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool result;

            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // The cast requires a boxed bool, so a non-null value of any other type throws
            // InvalidCastException here.
            result = (bool)value;

            if (result)
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }
        /// <summary>
        /// Negates the incoming value as a bool and does not translate a Visibility value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !((bool)value);
        }
    }
}
