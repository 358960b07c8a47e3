/*
 * Registers CustomControl1 so WPF looks up its default style by its own type rather than by
 * Control's.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElraDor
{
    public class CustomControl1 : Control
    {
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}
