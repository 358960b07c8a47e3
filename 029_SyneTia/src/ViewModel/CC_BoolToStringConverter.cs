/*
 * WPF value converter that turns a bool into one of two fixed labels: "数据覆盖" for true and "数据补充"
 * for false. Converting back ignores the input and always gives false.
 */
using System;
using System.Windows.Data;
using Entities.CustomsDeclaration;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 布尔类型转字符串
    /// </summary>
    [ValueConversion(typeof(bool), typeof(string))]
    public class CC_BoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws on null or on any non-bool value.
            var v = (bool)value;
            if (v)
                return "数据覆盖";
            else
                return "数据补充";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
}
