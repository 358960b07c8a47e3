/*
 * Makes Enter behave like Tab inside a user control built from XAML. Enter moves focus to the next
 * element and selects all text when that element is a TextBox, while key presses coming from a
 * DataGridCell are left alone.
 */
namespace ElraDor.UserControls
{
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    
    using System.Windows.Media.Animation;
    using System.Windows;
    using ElraDor.Server.ViewModels;

    /// <summary>
    /// GuideBillingSettings.xaml 的交互逻辑
    /// </summary>
    public partial class GuideBillingSettings : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        
        public GuideBillingSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>    
        /// 按键事件重载    
        /// </summary>    
        /// <param name="e"></param>    
        /// <remarks></remarks>    
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // This returns before base.OnKeyDown, so Enter keeps whatever behaviour the grid gives
            // it. The check compares the exact type, so a subclass of DataGridCell would not
            // match.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }
            if (e.Key == Key.Return)
            {
                TraversalRequest traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                // If the focused element is not a UIElement, focus stays where it is, but the key
                // is still marked handled below.
                UIElement uiElement = Keyboard.FocusedElement as UIElement;
                if (uiElement != null)
                {
                    uiElement.MoveFocus(traversalRequest);
                    // Focus is read again after MoveFocus because the target is known only after
                    // the move, and selecting all lets typing replace the old value.
                    UIElement focusedElement = Keyboard.FocusedElement as UIElement;
                    if (focusedElement is TextBox)
                    {
                        ((TextBox)focusedElement).SelectAll();
                    }
                }
                // Marking Enter handled keeps ordinary handlers on parent elements from reacting
                // to it.
                e.Handled = true;
            }
            // base.OnKeyDown still runs for Enter and for every other key.
            base.OnKeyDown(e);
        }
    }
}
