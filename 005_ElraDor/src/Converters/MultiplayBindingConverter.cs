/*
 * A WPF multi-value converter that packs all bound values into one list. It also turns a
 * collection back into an object array for the source bindings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ElraDor.Converters
{
    /// <summary>
    /// 多值转换器
    /// </summary>
    public class MultiplayBindingConverter : IMultiValueConverter
    {
        private static MultiplayBindingConverter _instance;

        /// <summary>
        /// Created on first access and reused afterwards, so bindings can share one converter
        /// object.
        /// </summary>
        public static MultiplayBindingConverter Instance => _instance ?? (_instance = new MultiplayBindingConverter());

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Copies the values into a new List<object> in binding order, so later changes to the
            // values array do not reach the result.
            return new List<object>(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // 如果值本来就是object[]类型，则无需转换直接返回
            // 如果是IEnumerable接口派生的其他类型，可以逐个元素转换为object[]数组返回
            IEnumerable list = null;
            // An object[] is returned as is, with no copy. Anything that is not enumerable yields
            // null.
            if (value is object[])
                return (object[])value;
            else if (value is IEnumerable)
                list = (IEnumerable)value;
            else
                return null;
            // Any other IEnumerable, such as the list built by Convert, is flattened to an array
            // in enumeration order.
            return list.Cast<object>().ToArray();
        }
    }
}
