/*
 * Clears a TextBox's text when a button inside that TextBox's control template is clicked. The
 * TextBox is found through the button's TemplatedParent, so a click on a button outside a TextBox
 * template changes nothing.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows;

namespace ElraDor.ResourceDic.Behaviors
{
    /// <summary>
    /// 用於TextBox上的ClearButton樣式按鈕
    /// </summary>
    public class ClearTextBoxBehavior : Behavior<System.Windows.Controls.Primitives.ButtonBase>
    {

        protected override void OnAttached()
        {
            base.OnAttached();
            // Removing the handler before adding it keeps a repeated attach from subscribing it
            // twice.
            this.AssociatedObject.Click -= new RoutedEventHandler(AssociatedObject_Click);
            this.AssociatedObject.Click += new RoutedEventHandler(AssociatedObject_Click);
        }

        void AssociatedObject_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ButtonBase bt = sender as System.Windows.Controls.Primitives.ButtonBase;
            TextBox textBox = bt.TemplatedParent as TextBox;
            if (textBox != null)
            {
                textBox.Text = "";
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
