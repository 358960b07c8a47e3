/*
 * Registers a bool attached property named Search, default false, that XAML can set on DataGrid
 * columns; the static getter and setter read and write it on any DependencyObject.
 */
using System.Windows.Controls;
using System.Windows;

namespace ElraDor.ResourceDic.Helper
{
    public class DataGridColumnHelper {
        public static readonly DependencyProperty SearchProperty = DependencyProperty.RegisterAttached("Search", typeof(bool), typeof(DataGridColumnHelper), new UIPropertyMetadata(false));

        [AttachedPropertyBrowsableForType(typeof(DataGridColumn))]
        public static bool GetSearch(DependencyObject obj) { return (bool)obj.GetValue(SearchProperty); }
        public static void SetSearch(DependencyObject obj, bool value) { obj.SetValue(SearchProperty, value); }    
    }
}
