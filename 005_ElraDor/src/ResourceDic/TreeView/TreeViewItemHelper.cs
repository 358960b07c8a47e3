/*
 * Attached properties that let a TreeViewItem style set its header height and bind a command to
 * left clicks. Setting Command subscribes the element's PreviewMouseDown to a shared static
 * handler. On each left-button press, that handler reads the element's current Command and
 * CommandParameter and executes the command.
 */
using System.Windows;
using System.Windows.Input;
using Colors = System.Windows.Media.Colors;

namespace ElraDor.ResourceDic.TreeView
{
    /// <summary>
    /// TreeViewItem Attached Event 처리 helper
    /// </summary>
    public class TreeViewItemHelper
    {
        #region Property
        // 공통 멤버 변수
        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.RegisterAttached("HeaderHeight", typeof(GridLength), typeof(TreeViewItemHelper), new PropertyMetadata(new GridLength(1, GridUnitType.Auto)));

        // 트리 좌클릭시 이벤트 처리 Property
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(TreeViewItemHelper), new UIPropertyMetadata(null, PropertyChangedCallback));

        /// <summary>
        /// The default is the integer 0, not null, so an element with no parameter set passes 0 to
        /// Execute.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(TreeViewItemHelper), new UIPropertyMetadata(0));

        /// <summary>
        /// HeaderHeight defaults to an Auto GridLength until a style or element sets it.
        /// </summary>
        public static GridLength GetHeaderHeight(DependencyObject obj)
        {
            return (GridLength)obj.GetValue(HeaderHeightProperty);
        }

        public static void SetHeaderHeight(DependencyObject obj, GridLength value)
        {
            obj.SetValue(HeaderHeightProperty, value);
        }

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return (object)obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var frameworkElement = d as FrameworkElement;

            // Removing the handler before adding it keeps a single subscription when Command is
            // reassigned, so one click never runs the command twice.
            if (e.NewValue != null)
            {
                frameworkElement.PreviewMouseDown -= OnPreviewMouseDown;
                frameworkElement.PreviewMouseDown += OnPreviewMouseDown;
            }
            else
            {
                frameworkElement.MouseLeftButtonDown -= OnPreviewMouseDown;
            }
        }

        /// <summary>
        /// PreviewMouseDown tunnels, so this runs before the clicked child's own mouse handlers.
        /// </summary>
        private static void OnPreviewMouseDown(object sender, MouseButtonEventArgs args)
        {
            //Handle left click event
            if (args.ChangedButton != MouseButton.Left)
                return;

            var frameworkElement = sender as FrameworkElement;

            //Execute command
            var command = frameworkElement.GetValue(CommandProperty) as ICommand;
            // Command and parameter are read at click time, so later bindings or changes take
            // effect without re-subscribing.
            var parameter = frameworkElement.GetValue(CommandParameterProperty);
            // CanExecute is not consulted; Execute is called directly.
            command?.Execute(parameter);
        }
        #endregion
    }
}
