using ETRIMP_Common;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 返回笔刷
    /// </summary>
    public class IA_StringToBrushConverter : IValueConverter
    {
        /// <summary>
        /// 笔刷
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws for non-string values, and a null value throws on Equals.
            string i_str_chk_cancel = (string)value;
            // Compared against the localized label, so the colour follows the current language
            // pack; any other text is treated as "cancel all".
            if (i_str_chk_cancel.Equals(AppUtils.GetLanguageReplaceValue("APP:SELECT")))//全选
            {
                // The colour string comes from the language pack; an unparsable entry makes
                // ConvertFromString throw.
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(AppUtils.GetLanguageValueString(27186)));//#FF32CD32
            }
            else //取消全选
            {
                return new SolidColorBrush(Colors.Black);
            }
        }
        /// <summary>
        /// 笔刷转换返回
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

    }
}
