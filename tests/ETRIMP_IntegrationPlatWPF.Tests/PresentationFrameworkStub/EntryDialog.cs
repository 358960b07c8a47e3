// Test-run stand-in (PresentationFramework, see Window.cs): the element types ElraDor's entry-dialog window
// (WinModification) keeps its template parts in, and those the platform's risk-control add dialogs (all made in 034
// CustomerViewModel.AddView ShowAddView: ModifyOrAddDBTS, RCAddCompany, ...) and the controls in them (ElraDor's
// DefinedComboBox and paging control, 034's CompanySearch) keep their parts in, so that those dialogs load under Mono
// (Application.LoadComponent makes each part); with the text-change handler type DefinedComboBox registers.
// Nothing is drawn.
namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
    }

    public class Grid : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class ContentPresenter : FrameworkElement
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class DataGrid : Primitives.Selector
    {
    }

    public class ComboBox : Primitives.Selector
    {
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class DatePicker : Control
    {
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>the handler type of DefinedComboBox's TextChanged event</summary>
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
    }

    public class Popup : FrameworkElement
    {
    }
}

namespace System.Windows.Shapes
{
    public class Path : FrameworkElement
    {
    }
}
