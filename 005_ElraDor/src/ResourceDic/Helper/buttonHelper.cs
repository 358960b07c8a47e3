/*
 * Stores two independent sets of content, command and command parameter, plus a nullable checked
 * state, as attached properties on any DependencyObject. This lets XAML set them on elements that
 * do not declare such properties. The class only holds values: no registration passes a change
 * callback, so nothing here reads them back, executes a command or reacts to a change. Each
 * property has static Get and Set accessors, named in the pattern WPF uses to resolve attached
 * properties written in XAML.
 */
using System.Windows.Input;
using System.Windows;
using System.Security;

namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// All members are static and act only on the object passed in, so the class is never
    /// instantiated.
    /// </summary>
    public class ButtonHelper
    {
        /// <summary>
        /// Every property here defaults to null except IsChecked, and none of the metadata adds
        /// coercion or a change callback.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached("Content", typeof(object), typeof(ButtonHelper), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(ButtonHelper), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ButtonHelper), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Content2Property =
            DependencyProperty.RegisterAttached("Content2", typeof(object), typeof(ButtonHelper), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Command2Property =
            DependencyProperty.RegisterAttached("Command2", typeof(ICommand), typeof(ButtonHelper), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameter2Property =
            DependencyProperty.RegisterAttached("CommandParameter2", typeof(object), typeof(ButtonHelper), new UIPropertyMetadata(null));

        /// <summary>
        /// The type is bool?, so a null third state can be stored, but the default is false, so an
        /// element that was never set reads false rather than null.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
          DependencyProperty.RegisterAttached("IsChecked", typeof(bool?), typeof(ButtonHelper), new UIPropertyMetadata(false));

        public static object GetContent(DependencyObject obj)
        {
            return obj.GetValue(ContentProperty);
        }

        public static void SetContent(DependencyObject obj, object value)
        {
            obj.SetValue(ContentProperty, value);
        }

        public static ICommand GetCommand(DependencyObject obj)
        {
            // The registration fixes the value type to ICommand, so this cast only ever converts
            // null or a stored command.
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return (object)(obj.GetValue(CommandParameterProperty));
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        public static object GetContent2(DependencyObject obj)
        {
            return obj.GetValue(Content2Property);
        }

        public static void SetContent2(DependencyObject obj, object value)
        {
            obj.SetValue(Content2Property, value);
        }

        public static ICommand GetCommand2(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(Command2Property);
        }

        /// <summary>
        /// 设置指令.
        /// </summary>
        /// <param name="value">指令.</param>
        /// <param name="obj">设置事件的DependencyObject对象.</param>
        public static void SetCommand2(DependencyObject obj, ICommand value)
        {
            obj.SetValue(Command2Property, value);
        }

        /// <summary>
        /// 获取按钮指令的参数.
        /// </summary>
        public static object GetCommandParameter2(DependencyObject obj)
        {
            return (object)(obj.GetValue(CommandParameter2Property));
        }

        /// <summary>
        /// Writes the same CommandParameter2Property as SetCommandParameter2 below, so either name
        /// sets the one value that GetCommandParameter2 returns.
        /// </summary>
        public static void SetCommand2Parameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameter2Property, value);
        }

        public static void SetCommandParameter2(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameter2Property, value);
        }

        public static bool? GetIsChecked(DependencyObject obj)
        {
            // Unboxes to bool?; it returns null only when null was stored explicitly.
            return (bool?)obj.GetValue(IsCheckedProperty);
        }

        public static void SetIsChecked(DependencyObject obj, bool? value)
        {
            obj.SetValue(IsCheckedProperty, value);
        }
    }
}
