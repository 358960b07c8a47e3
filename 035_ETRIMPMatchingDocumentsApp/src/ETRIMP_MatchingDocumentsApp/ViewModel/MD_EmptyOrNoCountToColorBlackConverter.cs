/*
 * Picks a brush for a bound value. It returns black when the value is null, is not enumerable, or
 * is a collection, dictionary or list with zero items, and returns the #FC835C brush otherwise. A
 * lazily created shared instance is exposed for use from markup. ConvertBack always returns null.
 */
using System;
using System.Collections;
using System.Windows.Data;
using System.Windows.Media;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    [ValueConversion(typeof(System.Collections.IEnumerable), typeof(SolidColorBrush))]
    public class MD_EmptyOrNoCountToColorBlackConverter : IValueConverter
    {

        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static MD_EmptyOrNoCountToColorBlackConverter _instance;
        public static MD_EmptyOrNoCountToColorBlackConverter Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MD_EmptyOrNoCountToColorBlackConverter();
                return _instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return new SolidColorBrush(Colors.Black);

            // A string is IEnumerable but not ICollection, so any string skips the count checks
            // below and gets the #FC835C brush.
            if (value is IEnumerable)
            {
                if (value is ICollection)
                {
                    if (((ICollection)value).Count == 0)
                        return new SolidColorBrush(Colors.Black);
                }

                if (value is IDictionary)
                {
                    if (((IDictionary)value).Count == 0)
                        return new SolidColorBrush(Colors.Black);
                }

                if (value is IList)
                {
                    if (((ICollection)value).Count == 0)
                        return new SolidColorBrush(Colors.Black);
                }
            }
            else
                return new SolidColorBrush(Colors.Black);

            // Reached by enumerables whose count checks found items or did not apply, e.g. a List
            // with 3 items or a lazy query, which is never counted.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FC835C"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
