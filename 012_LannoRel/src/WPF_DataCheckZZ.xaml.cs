/*
 * Window that keeps a running count of validation errors reported by its controls and stores that
 * count on itself through the attached ErrorCount property, so bindings can react when it changes.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
namespace LannoRel
{
    /// <summary>
    /// WPF_DataCheckZZ.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataCheckZZ : MetroWindow
    {
        public WPF_DataCheckZZ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// attached property usage
        /// you can add buttons to be visible when ErrorCount is greater than zero
        /// </summary>
        public static readonly DependencyProperty ErrorCountProperty = DependencyProperty.RegisterAttached("ErrorCount", typeof(int), typeof(WPF_DataCheckZZ), new UIPropertyMetadata(0));
        /// <summary>
        /// Static Get/Set pair that lets XAML read and write ErrorCount as an attached property.
        /// </summary>
        public static int GetErrorCount(DependencyObject obj)
        {
            return (int)obj.GetValue(ErrorCountProperty);
        }

        public static void SetErrorCount(DependencyObject obj, int value)
        {
            obj.SetValue(ErrorCountProperty, value);
        }
        /// <summary>
        /// Number of validation errors currently active; starts at zero.
        /// </summary>
        int _index2;
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            // Added raises the count and any other action lowers it, so two added errors followed
            // by one removal leaves 1.
            if (e.Action == ValidationErrorEventAction.Added)
                _index2++;
            else
                _index2--;
            SetValue(ErrorCountProperty, _index2);
        }
    }
}
