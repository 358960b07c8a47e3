// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.Button, named in a signature of
// the risk-control list view models' base (RCBaseViewModel), a named part of the invoice hub's filter chips
// (ElraDor.WPFControl.ListBoxItemClickWPF), and made with its command by the detail-collection view models
// (ButtonBase's Command and its properties), so that those view models load under Mono.
namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(Input.ICommand), typeof(ButtonBase));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase));

        public Input.ICommand Command { get; set; }

        /// <summary>the message box's buttons take their handlers here; nothing clicks them in a test</summary>
        public event RoutedEventHandler Click;
    }
}

namespace System.Windows.Controls
{
    public class Button : Primitives.ButtonBase
    {
    }
}
