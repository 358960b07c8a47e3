/*
 * A WPF user control that exposes its image, title text, commands, visibility flags and a list of
 * items as dependency properties, so a hosting view can bind them, and shows a help popup for
 * those items. When the pointer enters the ball element and ItemsSource holds at least one item,
 * the popup opens. Leaving the panel closes it unless the pointer has moved onto the popup, and a
 * click on the ball closes it. The handlers share only the popup's open state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserCtrBtnProcess.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrBtnProcess : UserControl
    {
        public UserCtrBtnProcess()
        {
            // Creates the named elements from the markup, PopHelp among them, which the mouse
            // handlers below use.
            InitializeComponent();
        }
        #region DependencyProperty
        /// <summary>
        /// The default is a boxed integer 0, which the object-typed property accepts. BtnTabImg
        /// returns it until a binding or caller sets another value.
        /// </summary>
        public static readonly DependencyProperty BtnTabImgProperty =
 DependencyProperty.Register("BtnTabImg",
 typeof(object), typeof(UserCtrBtnProcess),
 new UIPropertyMetadata(0)
 );

        public object BtnTabImg
        {
            get { return (object)GetValue(BtnTabImgProperty); }
            set { SetValue(BtnTabImgProperty, value); }
        }

        public static readonly DependencyProperty TxtTabStringProperty =
 DependencyProperty.Register("TxtTabString",
 typeof(string), typeof(UserCtrBtnProcess),
 new UIPropertyMetadata("Title")
 );

        public string TxtTabString
        {
            get { return (string)GetValue(TxtTabStringProperty); }
            set { SetValue(TxtTabStringProperty, value); }
        }

        public static readonly DependencyProperty BtnTagAnimationProperty =
DependencyProperty.Register("BtnTagAnimation",
typeof(string), typeof(UserCtrBtnProcess),
new UIPropertyMetadata("Open")
);

        public string BtnTagAnimation
        {
            get { return (string)GetValue(BtnTagAnimationProperty); }
            set { SetValue(BtnTagAnimationProperty, value); }
        }

        public static readonly DependencyProperty BtnBackgroundChangeProperty =
 DependencyProperty.Register("BtnBackgroundChange",
 typeof(string), typeof(UserCtrBtnProcess),
 new UIPropertyMetadata("Transparency")
 );

        public string BtnBackgroundChange
        {
            get { return (string)GetValue(BtnBackgroundChangeProperty); }
            set { SetValue(BtnBackgroundChangeProperty, value); }
        }
        #endregion
        /// <summary>
        /// Registered without metadata, so BtnCommand is null until a command is bound or assigned.
        /// The same holds for BtnOriCommand.
        /// </summary>
        public static readonly DependencyProperty BtnCommandProperty
        = DependencyProperty.Register("BtnCommand", typeof(ICommand), typeof(UserCtrBtnProcess));

        public ICommand BtnCommand
        {
            get { return (ICommand)GetValue(BtnCommandProperty); }
            set { SetValue(BtnCommandProperty, value); }
        }
        public static readonly DependencyProperty BtnCommandParameterProperty =
DependencyProperty.Register("BtnCommandParameter",
typeof(object), typeof(UserCtrBtnProcess),
new UIPropertyMetadata()
);
        public object BtnCommandParameter
        {
            get { return (object)GetValue(BtnCommandParameterProperty); }
            set { SetValue(BtnCommandParameterProperty, value); }
        }

        public static readonly DependencyProperty BtnOriCommandProperty
        = DependencyProperty.Register("BtnOriCommand", typeof(ICommand), typeof(UserCtrBtnProcess));

        public ICommand BtnOriCommand
        {
            get { return (ICommand)GetValue(BtnOriCommandProperty); }
            set { SetValue(BtnOriCommandProperty, value); }
        }
        /// <summary>
        /// The default is an empty string, so readers of BtnOriContent get "" rather than null when
        /// nothing is set.
        /// </summary>
        public static readonly DependencyProperty BtnOriContentProperty =
DependencyProperty.Register("BtnOriContent",
typeof(string), typeof(UserCtrBtnProcess),
new UIPropertyMetadata(string.Empty)
);

        public string BtnOriContent
        {
            get { return (string)GetValue(BtnOriContentProperty); }
            set { SetValue(BtnOriContentProperty, value); }
        }
        /// <summary>
        /// Any IEnumerable can be stored here, but the popup opens only for a source that also
        /// implements ICollection or IList and has a Count above zero. A null source or a plain
        /// enumerable never opens it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(UserCtrBtnProcess), new UIPropertyMetadata());

        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Opens the help popup only when there are items to show. For example, a bound list of
        /// three items opens it, and an empty list leaves it closed.
        /// </summary>
        private void Ball_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ItemsSource as System.Collections.ICollection != null)
            {
                if ((ItemsSource as System.Collections.ICollection).Count > 0)
                {
                    // Setting false before true makes an already open popup close and open again.
                    // Assigning true to a popup that is already open would change nothing.
                    this.PopHelp.IsOpen = false;
                    this.PopHelp.IsOpen = true;
                }
            }
            else if (ItemsSource as System.Collections.IList != null)
            {
                if ((ItemsSource as System.Collections.IList).Count > 0)
                {
                    this.PopHelp.IsOpen = false;
                    this.PopHelp.IsOpen = true;
                }
            }

        }

        /// <summary>
        /// Moving from the panel straight into the popup raises this leave event while the pointer
        /// is over the popup. The IsMouseOver test keeps the popup open in that case, so its
        /// content can still be reached.
        /// </summary>
        private void sp_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.PopHelp.IsMouseOver)
            {
                this.PopHelp.IsOpen = false;
            }
        }

        /// <summary>
        /// Visible by default, while BtnOriVisibility below defaults to Hidden. Hidden still
        /// reserves layout space, unlike Collapsed.
        /// </summary>
        public static readonly DependencyProperty BtnDetailsVisibilityProperty =
DependencyProperty.Register("BtnDetailsVisibility",
typeof(System.Windows.Visibility), typeof(UserCtrBtnProcess),
new UIPropertyMetadata(Visibility.Visible)
);
        public System.Windows.Visibility BtnDetailsVisibility
        {
            get { return (System.Windows.Visibility)GetValue(BtnDetailsVisibilityProperty); }
            set { SetValue(BtnDetailsVisibilityProperty, value); }
        }
        public static readonly DependencyProperty BtnOriVisibilityProperty =
DependencyProperty.Register("BtnOriVisibility",
typeof(System.Windows.Visibility), typeof(UserCtrBtnProcess),
new UIPropertyMetadata(Visibility.Hidden)
);
        public System.Windows.Visibility BtnOriVisibility
        {
            get { return (System.Windows.Visibility)GetValue(BtnOriVisibilityProperty); }
            set { SetValue(BtnOriVisibilityProperty, value); }
        }

        /// <summary>
        /// SetCurrentValue closes the popup without replacing a binding or local value set on
        /// IsOpen, as plain assignment would. The other handlers set IsOpen directly.
        /// </summary>
        private void Ball_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.PopHelp.SetCurrentValue(System.Windows.Controls.Primitives.Popup.IsOpenProperty, false);

        }

    }
}
