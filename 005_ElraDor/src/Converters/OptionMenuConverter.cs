/*
 * Binds a bool target, such as a checked state, to an OptionMenu value. Convert gives true when
 * the string forms of value and parameter match. ConvertBack gives the OptionMenu named by the
 * parameter only when the target turns true.
 */
using System;
using System.Windows.Data;
using ElraDor.ViewModel;

namespace ElraDor.Converters
{
    /// <summary>
    /// 菜单选项的转换器
    /// </summary>
    public class OptionMenuConverter : IValueConverter
    {

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both sides are turned into strings, so null and a null parameter both become "" and
            // compare equal.
            return (value + "") == (parameter + "");
        }

        /// <summary>
        /// 反向转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if value is not a bool. False returns DoNothing, so unchecking an item leaves
            // the source property unchanged.
            if ((bool)value)
            {
                OptionMenu parameterValue;
                // Case-sensitive parse. A numeric parameter string also parses to the matching
                // underlying value.
                if (Enum.TryParse<OptionMenu>(parameter + "", out parameterValue))
                {
                    return parameterValue;
                }
                else
                {
                    return Binding.DoNothing;
                }
            }

            return Binding.DoNothing;
        }
    }
}
