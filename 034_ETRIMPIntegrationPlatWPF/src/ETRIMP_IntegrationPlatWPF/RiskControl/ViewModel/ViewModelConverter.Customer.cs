/*
 * Two display-only grid converters: one maps the stored audit flag 1 or 0 to its status text and
 * passes anything else through, and the other shows the stored progress text trimmed. Neither
 * writes back to the source.
 */
using System;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 查验审单状态的显示文字：1 已审单，0 未审单（颜色见 StringToBrushConverter3），其余原样
    /// </summary>
    public class StringToStringConverter3 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Concatenating with an empty string turns null into empty text, so a null value shows
            // as blank instead of failing the cast.
            string newValue = (string)(value + "");
            if (newValue.Equals("1"))
                return "已审单";
            if (newValue.Equals("0"))
                return "未审单";
            return newValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    /// <summary>
    /// 办理进度列的显示文字：代码表无处给出，显示所存的文字（去掉首尾空白）
    /// </summary>
    public class BLJDToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value + "").Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
