/*
 * Shows a row of "X" characters in place of a null or empty bound value, with the count taken from
 * the converter parameter; any other value passes through unchanged, and nothing is written back.
 */
using System;
using System.Windows.Data;

namespace LannoRel.ViewModel
{
    public class IA_StringEmptyToXXXXXConverter : IValueConverter
    {
        /// <summary>
        /// 数据库默认值设置xxxxxx
        /// </summary>
        /// <param name="value">字符</param>
        /// <param name="targetType">当前类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">格式化</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 如果源值为空或 null，返回 xxxxxxxx，否则返回源值
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                // A missing parameter parses as 0 and yields an empty string; parameter "6" yields
                // "XXXXXX"; non-numeric text makes int.Parse throw.
                return GenerateStars(int.Parse(parameter != null ? parameter.ToString() : "0"));
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing leaves the source value as it is.
            return Binding.DoNothing;
        }
        /// <summary>
        /// 查看星号个数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private string GenerateStars(int count)
        {
            string stars = string.Empty;
            for (int i = 0; i < count; i++)
            {
                stars += "X";
            }
            return stars;
        }
    }
}
