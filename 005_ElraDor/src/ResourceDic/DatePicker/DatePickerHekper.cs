#pragma warning disable 1591

namespace ElraDor.ResourceDic.DatePicker
{
    using System.Windows;

    /// <summary>
    /// DatePickerHekper 的摘要说明
    /// </summary>
    public class DatePickerHekper
    {
        /// <summary>
        /// Registered under the name "IsReadOnly", matching GetIsReadOnly and
        /// SetIsReadOnly; the flag defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool),
            typeof(DatePickerHekper), 
            new UIPropertyMetadata(false));
        /// <summary>
        /// Returns false on any element where the flag was never set.
        /// </summary>
        public static bool GetIsReadOnly(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsReadOnlyProperty);
        }
        public static void SetIsReadOnly(DependencyObject obj, bool value)
        {
            obj.SetValue(IsReadOnlyProperty, value);
        }
    }
}
