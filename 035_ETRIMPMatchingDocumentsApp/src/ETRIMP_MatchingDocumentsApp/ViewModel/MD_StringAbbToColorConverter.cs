/*
 * Chooses a brush from a value's string form: "021" gives red, "031" gives #337190, and anything
 * else, "032" included, gives black. The red and black results are the shared predefined Brushes,
 * while #337190 builds a new brush on each call. ConvertBack returns null.
 */
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using System.Collections;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    [ValueConversion(typeof(IEnumerable), typeof(SolidColorBrush))]
    public class MD_StringAbbToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Concatenating with empty strings turns null into empty text and other values into
            // their ToString, so an int 21 becomes "21" and does not match "021".
            if ("021".Equals(value + "" + ""))
                return Brushes.Red;
            else if ("031".Equals(value + "" + ""))
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#337190"));
            else if ("032".Equals(value + "" + ""))
                return Brushes.Black;
            else
                return Brushes.Black;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
