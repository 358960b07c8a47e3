// Test-run stand-in (see Window.cs): the elements the hub's view models create or name (the filter chips
// ElraDor.WPFControl.ListBoxItemClickWPF with their Label and Button, TextBlock in signatures, the grid column
// type of the column collections), with only the members those view models and chips read and write.
namespace System.Windows
{
    public class FrameworkElement : DependencyObject
    {
        public object Tag { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class Label : ContentControl
    {
    }

    public class Button : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
    }

    public class DataGridColumn
    {
    }
}
