/*
 * Turns a bound status string into a color string for one-way bindings: IA_ColorConverter matches
 * whole values, IA_ColorConverterText matches a substring, and both fall back to "#c08231" for
 * anything unmatched.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// RID_NO 对应（处理中：yellow，已完成：blue，失败：red） 共用
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class IA_ColorConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            string result = value.ToString();
            // Checks run in order on exact text, so "-" gets its own color and either listed
            // status gets blue; any other value, including one with extra spaces, falls through to
            // the default.
            if (result == "-") return "#c9313a";
            if (result == "后断") return "blue";
            if (result == "审核成功") return "blue";
            return "#c08231";
        }
        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            //反向转换
            return "";
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class IA_ColorConverterText : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            string result = value.ToString();
            // Substring match: any text containing "退单", at any position, turns blue.
            if (result.Contains("退单"))
                return "blue";
            return "#c08231";
        }
        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            //反向转换
            return "";
        }
    }
}
