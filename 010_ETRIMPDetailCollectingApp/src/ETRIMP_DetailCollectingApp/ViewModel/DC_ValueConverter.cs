/*
 * WPF binding converters that turn view-model values into visibility or brush colours for the
 * detail-collecting screens. A pressure string hides its text box once it contains a slash or a
 * less-than sign. A ShowCurrentProgress value decides which of two buttons shows and whether the
 * fill is white or dark grey. A ColumnTemp makes its element visible only when it carries date or
 * integer text. Each converter works one way: ConvertBack returns an empty string or null instead
 * of rebuilding a source value.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ETRIMP_DetailCollectingApp.Model;
using System.Globalization;
using System.Windows.Controls;
using Entities;
using System.Windows.Media;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// Convert between pressure string and visibilty
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class DC_StringToTextBoxVisibilityConverter : IValueConverter
    {

        /// <summary>
        /// 将一个值转换为另一个类型的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a string or null, because any other type makes this cast
            // throw; for example, null or "" leaves the box Visible.
            string PressureString = (string)value;
            if (string.IsNullOrEmpty(PressureString))
            {
                return Visibility.Visible;
            }
            // Either marker hides the box: "10/20" or "<5" gives Collapsed, while "120" stays
            // Visible.
            if (PressureString.Contains("/"))
            {
                return Visibility.Collapsed;
            }
            else if (PressureString.Contains("<"))
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Edits in the target never become a pressure value, because the source always
            // receives an empty string.
            return "";
        }

        public DC_StringToTextBoxVisibilityConverter()
        {
        }
    }

    /// <summary>
    /// Binding specified ShowCurrentProgress verify current progress type is Complete or Wait.
    /// </summary>
    public class DC_PrintShowCurrentProgressToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ShowCurrentProgress progress;
            // Values that are not this enum fall through to Collapsed. The parameter names the
            // button being asked about, and it must be non-null when progress is Complete or Wait,
            // since its trimmed text is compared.
            if (value is ShowCurrentProgress)
            {
                progress = (ShowCurrentProgress)value;
                // Complete shows only the element tagged "CompleteButton" and Wait shows only
                // "StartButton"; every other pairing collapses, so the two buttons never show
                // together for one progress value.
                if ((progress == ShowCurrentProgress.Complete && parameter.ToString().Trim() == "CompleteButton") ||
                    (progress == ShowCurrentProgress.Wait && parameter.ToString().Trim() == "StartButton"))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public DC_PrintShowCurrentProgressToVisibilityConverter()
        {
        }
    }


    /// <summary>
    /// Automatically change fill color
    /// </summary>
    public class DC_PrintShowCurrentProgressToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ShowCurrentProgress progress;
            if (value is ShowCurrentProgress)
            {
                progress = (ShowCurrentProgress)value;
                // Only the enum's zero value yields a white brush; any other member, and any value
                // that is not this enum, gets dark grey #FF414141.
                if (progress == default(ShowCurrentProgress))
                {
                    // A new brush is built on each call, so bound elements do not share one brush
                    // instance.
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("white"));
                }
            }
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF414141"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public DC_PrintShowCurrentProgressToColorConverter()
        {
        }
    }


    /// <summary>
    /// Convert between ColumnTemp and its visibilty
    /// </summary>
    [ValueConversion(typeof(Visibility), typeof(Visibility))]
    public class DC_SBYMAndSBPCToVisibilityConverter : IValueConverter
    {
        private static DC_SBYMAndSBPCToVisibilityConverter _instance;
        /// <summary>
        /// This lazily created shared instance can be referenced from XAML through x:Static instead
        /// of declaring a resource.
        /// </summary>
        public static DC_SBYMAndSBPCToVisibilityConverter Instance
        {
            get
            {
                return _instance ?? (_instance = new DC_SBYMAndSBPCToVisibilityConverter());
            }
        }

        /// <summary>
        /// 将一个值转换为另一个类型的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // Values that are not a ColumnTemp also end Collapsed. For example, an empty
            // ColumnDate with ColumnInt "3" gives Visible, and both empty gives Collapsed.
            ColumnTemp ct = value as ColumnTemp;

            if (ct != null)
            {
                if (!string.IsNullOrEmpty(ct.ColumnDate))
                {
                    return Visibility.Visible;
                }
                if (!string.IsNullOrEmpty(ct.ColumnInt))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public DC_SBYMAndSBPCToVisibilityConverter()
        {
        }
    }
}
