/*
 * Maps a status value to a brush for WPF bindings. Three exact status strings get red, dodger blue
 * or green, and anything else, including null, gets black.
 */
using System;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 状态的判定
    /// </summary>
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value skips the checks and falls through to black. Each check compares
            // ToString output with ordinal, case-sensitive Equals, so extra whitespace means no
            // match.
            if (value != null)
            {
                if (value.ToString().Equals("待申报"))
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                }
                if (value.ToString().Equals("已受理"))
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DodgerBlue);
                }
                if (value.ToString().Equals("已缴款"))
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
                }
            }
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion runs one way only, since no brush maps back to a status.
            return null;
        }
    }

}
