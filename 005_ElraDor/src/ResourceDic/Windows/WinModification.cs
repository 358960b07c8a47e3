/*
 * A MetroWindow subclass that serves as a shared dialog shell for add, modify and view forms. Its
 * WinState dependency property drives a group of visibility properties (save, save-and-continue,
 * modify, state icons) through a change callback. IsView, ButtonOneVisibility and
 * IsDataGridVisibility cascade into other visibilities the same way. OnApplyTemplate wires the
 * named template parts: a grid that drags the window, a close button, and a DataGrid of string
 * key/value pairs. Focus is linked in both directions: clicking a row focuses the content control
 * whose Name equals the row key, and keyboard focus landing on a matching field selects and
 * scrolls to its row. Return, Down and Up move focus between fields.
 */
using ElraDor.Helper;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ElraDor.ResourceDic.Windows
{
    /// <summary>
    /// Each part is looked up with `as`, so a missing part, or a part of another type, leaves its
    /// field null and that wiring is skipped.
    /// </summary>
    [TemplatePart(Name = Thumb, Type = typeof(Grid))]
    [TemplatePart(Name = Drawer, Type = typeof(DataGrid))]
    [TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
    public class WinModification : MetroWindow
    {
        /// <summary>
        /// Runs once, before any instance exists, so every WinModification uses the overridden
        /// default style key.
        /// </summary>
        static WinModification()
        {
            // The dialogs take this class's default style (Themes/Generic.xaml), not MetroWindow's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WinModification), new FrameworkPropertyMetadata(typeof(WinModification)));
        }

        #region 模板子控件

        /// <summary>
        /// Used both in the TemplatePart attribute and in the GetTemplateChild lookup, so the
        /// template's part name must match this value.
        /// </summary>
        private const string Thumb = "PART_Thumb";

        private const string Drawer = "PART_DrawerDataGrid";

        /// <summary>
        /// Not declared in a TemplatePart attribute; it is only looked up in OnApplyTemplate.
        /// </summary>
        private const string ContentPresenter = "MainContent";

        /// <summary>
        /// The template-part fields stay null until OnApplyTemplate runs, and remain null if the
        /// template lacks the part.
        /// </summary>
        private Grid _thumb;

        private Button _closeButton;
        /// <summary>
        /// OnGotKeyboardFocus checks this field for null, so focus changes before the template is
        /// applied do not touch the grid.
        /// </summary>
        private DataGrid dataGridItemsSource;
        private ContentPresenter _mainContentPresenter;

        public override void OnApplyTemplate()
        {
            // The base call comes first so MetroWindow resolves its own template parts before this
            // class looks up its own.
            base.OnApplyTemplate();
            _thumb = GetTemplateChild(Thumb) as Grid;
            _closeButton = GetTemplateChild("PART_CloseButton") as Button;
            dataGridItemsSource = GetTemplateChild(Drawer) as DataGrid;
            _mainContentPresenter = GetTemplateChild(ContentPresenter) as ContentPresenter;

            // Each handler is attached only when its part was found with the expected type.
            if (_thumb != null)
                _thumb.MouseLeftButtonDown += _thumb_MouseLeftButtonDown;
            if (_closeButton != null)
                _closeButton.Click += _closeButton_Click;
            if (dataGridItemsSource != null)
            {
                dataGridItemsSource.MouseLeftButtonUp += DataGridItemsSourceOnMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Handles mouse-up on the explanation DataGrid. By the time the button is released the
        /// clicked row is already selected, so SelectedItem holds the row the user clicked.
        /// </summary>
        private void DataGridItemsSourceOnMouseLeftButtonUp(object d, MouseButtonEventArgs e)
        {
            try
            {
                // `d` is the sender, which is the DataGrid the handler was attached to.
                var dataGrid = d as DataGrid;
                if (e.ChangedButton != MouseButton.Left) return;

                // Climbs from the element actually clicked up through its visual parents. A click
                // on a header, scrollbar or empty area never reaches a DataGridRow, so the loop
                // ends and nothing happens.
                for (DependencyObject dep = e.OriginalSource as DependencyObject; dep != null; dep = VisualTreeHelper.GetParent(dep))
                {
                    if (dep is DataGridRow)
                    {
                        // Only KeyValuePair<string, string> items are handled; any other item
                        // type, or no selection, ends the search.
                        if (dataGrid.SelectedItem == null ||
                            !(dataGrid.SelectedItem is KeyValuePair<string, string>))
                        {
                            break;
                        }

                        var keyValuePair =
                            (KeyValuePair<string, string>) dataGrid.SelectedItem;

                        // The row key is taken as a control Name and searched for under the
                        // window's Content. If Content is not a DependencyObject the cast throws,
                        // and the outer catch absorbs it.
                        FrameworkElement findControl =
                            this.GetChildObject<FrameworkElement>((DependencyObject) Content, keyValuePair.Key);
                        if (findControl == null)
                        {
                            break;
                        }

                        // Focus is called through dynamic dispatch on the element's runtime type;
                        // if that call throws, Keyboard.Focus is tried instead.
                        var element = (dynamic) findControl;

                        try
                        {
                            element.Focus();
                        }
                        catch (Exception e1)
                        {
                            Keyboard.Focus(findControl);
                        }

                        // Selecting the whole text lets the user overwrite the field's value
                        // immediately.
                        if (findControl is TextBox)
                        {
                            (findControl as TextBox).SelectAll();
                        }

                        // Marks the click as handled once a field has been focused; the break
                        // stops the parent walk at the first row found.
                        e.Handled = true;
                        break;
                    }
                }
            }
            catch (Exception e1)
            {
                // Any failure in the handler is written to the console and swallowed, so a bad row
                // never crashes the dialog.
                Console.WriteLine(e1);
            }
        }

        /// <summary>
        /// 在可视树中查找对象
        /// </summary>
        /// <typeparam name="T">要查找的对象存储类型</typeparam>
        /// <param name="obj">可视树中对象</param>
        /// <param name="name">要查找的对象名称</param>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            // Depth-first, pre-order search of the visual tree that returns the first match. Each
            // child is tested before its subtree, and a child of type T with a different Name is
            // still searched below. Example: Content holds [StackPanel{TextBox "a"}, TextBox "b"]
            // and the name is "b". The StackPanel fails the name test, its subtree has no "b", and
            // then TextBox "b" is returned. A null or empty name matches the first T found.
            // Elements not yet in the visual tree are not found.
            DependencyObject child = null;
            T grandChild = null;

            // The bound `<= count - 1` is the same as `< count`; an element with no children skips
            // the loop and falls through to null.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T && (((T) child).Name == name || string.IsNullOrEmpty(name)))
                {
                    return (T) child;
                }
                else
                {
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            // Null means no descendant matched.
            return null;
        }

        /// <summary>
        /// Turns Return into "move to the next field", the way Tab works in the focus order.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The exact-type check skips events raised from a DataGridCell, so the grid keeps its
            // own Return handling. This return also skips base.OnKeyDown for those events.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
                return;
            if (e.Key == Key.Return)
            {
                TraversalRequest tRequest;
                UIElement elementWithFocus;

                tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    elementWithFocus.MoveFocus(tRequest);
                    // After MoveFocus, Keyboard.FocusedElement is the newly focused element, so
                    // its text can be selected.
                    UIElement parent = Keyboard.FocusedElement as UIElement;
                    if (parent is TextBox)
                    {
                        (parent as TextBox).SelectAll();
                    }
                }
                // Return is marked handled whether or not any element had focus to move from.
                e.Handled = true;
            }
            // The base handler still runs for every key, including a Return already marked
            // handled.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Arrow keys act on key-up: Down moves focus to the next field and Up to the previous one,
        /// selecting the text of a TextBox that receives focus.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // As in OnKeyDown, events from a DataGridCell are left for the grid's own arrow-key
            // navigation.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
                return;
            if (e.Key == Key.Down)
            {
                TraversalRequest tRequest;
                UIElement elementWithFocus;

                tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    elementWithFocus.MoveFocus(tRequest);
                    UIElement parent = Keyboard.FocusedElement as UIElement;
                    if (parent is TextBox)
                    {
                        (parent as TextBox).SelectAll();
                    }
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                TraversalRequest tRequest;
                UIElement elementWithFocus;

                // Previous walks the tab order backwards, mirroring the Down branch above.
                tRequest = new TraversalRequest(FocusNavigationDirection.Previous);
                elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    elementWithFocus.MoveFocus(tRequest);
                    UIElement parent = Keyboard.FocusedElement as UIElement;
                    if (parent is TextBox)
                    {
                        (parent as TextBox).SelectAll();
                    }
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// When IsCloseButtonEnabled is true the window closes. When it is false, the window closes
        /// only if no CloseButtonCommand is set; otherwise the click does nothing here. The command
        /// itself is not executed in this handler.
        /// </summary>
        private void _closeButton_Click(object d, RoutedEventArgs e)
        {
            if (IsCloseButtonEnabled)
                this.Close();
            else if (CloseButtonCommand == null)
                this.Close();
        }

        private void _thumb_MouseLeftButtonDown(object d, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which is guaranteed because this runs
            // from MouseLeftButtonDown on the thumb grid.
            DragMove();
        }
        #endregion

        #region 属性


        /// <summary>
        /// 状态
        /// </summary>
        /// <summary>The save button's visibility (SaveVisibility under the name the dialogs' openers use)</summary>
        public Visibility SaveButtonVisibility
        {
            // These alias properties read and write the real dependency properties, so bindings
            // and change callbacks see their changes. A later WinState change overwrites the save
            // visibilities, so set the state first and any overrides after it.
            get { return SaveVisibility; }
            set { SaveVisibility = value; }
        }

        /// <summary>The save-and-continue button's visibility (SaveAndContinueVisibility)</summary>
        public Visibility SaveAndAddButtonVisibility
        {
            get { return SaveAndContinueVisibility; }
            set { SaveAndContinueVisibility = value; }
        }

        /// <summary>The save button's visibility under the name the risk-control openers use (SaveVisibility)</summary>
        public Visibility SaveBtnVisibility
        {
            get { return SaveVisibility; }
            set { SaveVisibility = value; }
        }

        /// <summary>The check (audit) button: the dialog's first extra button (ButtonOneVisibility)</summary>
        public Visibility CheckBtnVisibility
        {
            // Changing ButtonOneVisibility runs ButtonOneVisibilityChanged, which resets
            // ButtonTwoVisibility (ImportButtonVisibility). Set the check button before the import
            // button.
            get { return ButtonOneVisibility; }
            set { ButtonOneVisibility = value; }
        }

        /// <summary>The save-and-add button (SaveAndContinueVisibility)</summary>
        public Visibility AddVisibility
        {
            get { return SaveAndContinueVisibility; }
            set { SaveAndContinueVisibility = value; }
        }

        /// <summary>The import button: the dialog's second extra button (ButtonTwoVisibility)</summary>
        public Visibility ImportButtonVisibility
        {
            // Setting this after CheckBtnVisibility keeps the value; setting it before can be
            // overwritten by that property's callback.
            get { return ButtonTwoVisibility; }
            set { ButtonTwoVisibility = value; }
        }

        /// <summary>The dialog's state (WinState) under the name the risk-control openers use</summary>
        public WinModificationState ModificationState
        {
            get { return WinState; }
            set { WinState = value; }
        }

        /// <summary>Sets the dialog's state (WinState)</summary>
        public void SetModificationState(WinModificationState state)
        {
            // The change callback runs only when the new state differs from the current one. On a
            // fresh window, setting Modity changes nothing, so the registered defaults stay:
            // save-and-continue stays Visible, whereas the Modity case of the callback would
            // collapse it.
            WinState = state;
        }

        /// <summary>
        /// The default is Modity, and the property binds two-way by default, so a binding without
        /// an explicit Mode writes state changes back to its source.
        /// </summary>
        public WinModificationState WinState
        {
            get { return (WinModificationState)GetValue(WinStateProperty); }
            set { SetValue(WinStateProperty, value); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public static readonly DependencyProperty WinStateProperty =
            DependencyProperty.Register("WinState", typeof(WinModificationState), typeof(WinModification), new FrameworkPropertyMetadata(WinModificationState.Modity, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, WinStatePropertyChanged));

        /// <summary>明细区的可见性 (the taxable-services openers show it: DetailVisibility = Visible)</summary>
        public Visibility DetailVisibility
        {
            get { return (Visibility)GetValue(DetailVisibilityProperty); }
            set { SetValue(DetailVisibilityProperty, value); }
        }

        /// <summary>
        /// No change callback; the template alone reacts to this value.
        /// </summary>
        public static readonly DependencyProperty DetailVisibilityProperty =
            DependencyProperty.Register("DetailVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The three icon visibilities are set in this class only by WinStatePropertyChanged. Their
        /// defaults (add and view hidden, modify shown) match the Modity case.
        /// </summary>
        public Visibility IsAddIcoVisibility
        {
            get { return (Visibility)GetValue(IsAddIcoVisibilityProperty); }
            set { SetValue(IsAddIcoVisibilityProperty, value); }
        }

        public static readonly DependencyProperty IsAddIcoVisibilityProperty =
            DependencyProperty.Register("IsAddIcoVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));

        public Visibility IsMotifyIcoVisibility
        {
            get { return (Visibility)GetValue(IsMotifyIcoVisibilityProperty); }
            set { SetValue(IsMotifyIcoVisibilityProperty, value); }
        }

        public static readonly DependencyProperty IsMotifyIcoVisibilityProperty =
            DependencyProperty.Register("IsMotifyIcoVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Visible));

        public Visibility IsViewIcoVisibility
        {
            get { return (Visibility) GetValue(IsViewIcoVisibilityProperty); }
            set { SetValue(IsViewIcoVisibilityProperty, value); }
        }

        public static readonly DependencyProperty IsViewIcoVisibilityProperty =
            DependencyProperty.Register("IsViewIcoVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// In this class only the close-button handler reads this, and only to check it for null.
        /// </summary>
        public ICommand CloseButtonCommand
        {
            get { return (ICommand) GetValue(CloseButtonCommandProperty); }
            set { SetValue(CloseButtonCommandProperty, value); }
        }

        public static readonly DependencyProperty CloseButtonCommandProperty =
            DependencyProperty.Register("CloseButtonCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));

        /// <summary>
        /// None of the commands from here to OkCommand is invoked in this class; each defaults to
        /// null.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return (ICommand) GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        public static readonly DependencyProperty SaveCommandProperty =
            DependencyProperty.Register("SaveCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));
            

        public ICommand SaveAndContinueCommand
        {
            get { return (ICommand) GetValue(SaveAndContinueCommandProperty); }
            set { SetValue(SaveAndContinueCommandProperty, value); }
        }

        public static readonly DependencyProperty SaveAndContinueCommandProperty =
            DependencyProperty.Register("SaveAndContinueCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));

        public ICommand CancelCommand
        {
            get { return (ICommand) GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public static readonly DependencyProperty CancelCommandProperty =
            DependencyProperty.Register("CancelCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));

        public ICommand CancelTwoCommand
        {
            get { return (ICommand) GetValue(CancelTwoCommandProperty); }
            set { SetValue(CancelTwoCommandProperty, value); }
        }

        public static readonly DependencyProperty CancelTwoCommandProperty =
            DependencyProperty.Register("CancelTwoCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));

        public ICommand OkCommand
        {
            get { return (ICommand) GetValue(OkCommandProperty); }
            set { SetValue(OkCommandProperty, value); }
        }

        public static readonly DependencyProperty OkCommandProperty =
            DependencyProperty.Register("OkCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(null));


        /// <summary>
        /// The two item sources have no callbacks; their grids are shown through
        /// DataGridOneVisibility and DataGridTwoVisibility.
        /// </summary>
        public IEnumerable DataGridOneItemsSource
        {
            get { return (IEnumerable) GetValue(DataGridOneItemsSourceProperty); }
            set { SetValue(DataGridOneItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty DataGridOneItemsSourceProperty =
            DependencyProperty.Register("DataGridOneItemsSource", typeof(IEnumerable), typeof(WinModification), new UIPropertyMetadata(null));

        public IEnumerable DataGridTwoItemsSource
        {
            get { return (IEnumerable) GetValue(DataGridTwoItemsSourceProperty); }
            set { SetValue(DataGridTwoItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty DataGridTwoItemsSourceProperty =
            DependencyProperty.Register("DataGridTwoItemsSource", typeof(IEnumerable), typeof(WinModification), new UIPropertyMetadata(null));

        public Visibility SaveAndContinueVisibility
        {
            get { return (Visibility) GetValue(SaveAndContinueVisibilityProperty); }
            set { SetValue(SaveAndContinueVisibilityProperty, value); }
        }

        /// <summary>
        /// Binds two-way by default, so changes WinState makes here flow back to a bound source.
        /// </summary>
        public static readonly DependencyProperty SaveAndContinueVisibilityProperty =
            DependencyProperty.Register("SaveAndContinueVisibility", typeof(Visibility), typeof(WinModification), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        public Visibility SaveVisibility
        {
            get { return (Visibility) GetValue(SaveVisibilityProperty); }
            set { SetValue(SaveVisibilityProperty, value); }
        }

        /// <summary>
        /// Also two-way by default; the Add, View, OnlyView and Modity cases each set it.
        /// </summary>
        public static readonly DependencyProperty SaveVisibilityProperty =
            DependencyProperty.Register("SaveVisibility", typeof(Visibility), typeof(WinModification), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        public Visibility CancelVisibility
        {
            get { return (Visibility) GetValue(CancelVisibilityProperty); }
            set { SetValue(CancelVisibilityProperty, value); }
        }

        /// <summary>
        /// CancelVisibility is never changed by WinState, so the cancel button keeps whatever value
        /// it is given.
        /// </summary>
        public static readonly DependencyProperty CancelVisibilityProperty =
            DependencyProperty.Register("CancelVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Visible));


        public Visibility ModifyVisibility
        {
            get { return (Visibility) GetValue(ModifyVisibilityProperty); }
            set { SetValue(ModifyVisibilityProperty, value); }
        }

        /// <summary>
        /// Shown only in the View state or while IsView is true; it starts collapsed to match the
        /// default Modity state.
        /// </summary>
        public static readonly DependencyProperty ModifyVisibilityProperty =
            DependencyProperty.Register("ModifyVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));


        public Visibility ButtonOneVisibility
        {
            get { return (Visibility) GetValue(ButtonOneVisibilityProperty); }
            set { SetValue(ButtonOneVisibilityProperty, value); }
        }

        /// <summary>
        /// The default Visible does not run the callback; ButtonTwoVisibility's own default of
        /// Collapsed already matches what the callback would set.
        /// </summary>
        public static readonly DependencyProperty ButtonOneVisibilityProperty =
            DependencyProperty.Register("ButtonOneVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Visible, ButtonOneVisibilityChanged));


        public Visibility ButtonTwoVisibility
        {
            get { return (Visibility) GetValue(ButtonTwoVisibilityProperty); }
            set { SetValue(ButtonTwoVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ButtonTwoVisibilityProperty =
            DependencyProperty.Register("ButtonTwoVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));


        /// <summary>
        /// IsDataGridVisibility sets both grid visibilities together; assigning one of them
        /// directly afterwards overrides it for that grid only.
        /// </summary>
        public Visibility DataGridOneVisibility
        {
            get { return (Visibility) GetValue(DataGridOneVisibilityProperty); }
            set { SetValue(DataGridOneVisibilityProperty, value); }
        }

        public static readonly DependencyProperty DataGridOneVisibilityProperty =
            DependencyProperty.Register("DataGridOneVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));


        public Visibility DataGridTwoVisibility
        {
            get { return (Visibility) GetValue(DataGridTwoVisibilityProperty); }
            set { SetValue(DataGridTwoVisibilityProperty, value); }
        }

        public static readonly DependencyProperty DataGridTwoVisibilityProperty =
            DependencyProperty.Register("DataGridTwoVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Collapsed));

        public bool IsDataGridVisibility
        {
            get { return (bool) GetValue(IsDataGridVisibilityProperty); }
            set { SetValue(IsDataGridVisibilityProperty, value); }
        }

        /// <summary>
        /// Its callback sets DataGridOneVisibility and DataGridTwoVisibility together.
        /// </summary>
        public static readonly DependencyProperty IsDataGridVisibilityProperty =
            DependencyProperty.Register("IsDataGridVisibility", typeof(bool), typeof(WinModification), new UIPropertyMetadata(false, PrintNoticeResultEmpVisibilityChanged));

        public bool IsCloseButtonEnabled
        {
            get { return (bool)GetValue(IsCloseButtonEnabledProperty); }
            set { SetValue(IsCloseButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the close button closes the window unless a caller turns this off.
        /// </summary>
        public static readonly DependencyProperty IsCloseButtonEnabledProperty =
            DependencyProperty.Register("IsCloseButtonEnabled", typeof(bool), typeof(WinModification), new UIPropertyMetadata(true));

        public double MaxContentWidth
        {
            get { return (double)GetValue(MaxContentWidthProperty); }
            set { SetValue(MaxContentWidthProperty, value); }
        }

        /// <summary>
        /// The default must be a double literal; an int default would not match the registered type
        /// and would make registration throw.
        /// </summary>
        public static readonly DependencyProperty MaxContentWidthProperty =
            DependencyProperty.Register("MaxContentWidth", typeof(double), typeof(WinModification), new UIPropertyMetadata(710.0));

        public Dictionary<string, string> FormfillingExplanationItemsSource
        {
            get { return (Dictionary<string, string>) GetValue(FormfillingExplanationItemsSourceProperty); }
            set { SetValue(FormfillingExplanationItemsSourceProperty, value); }
        }

        /// <summary>
        /// The keys are control Names. They are matched against the focused control in
        /// OnGotKeyboardFocus and used to find a control when a grid row is clicked.
        /// </summary>
        public static readonly DependencyProperty FormfillingExplanationItemsSourceProperty =
            DependencyProperty.Register("FormfillingExplanationItemsSource", typeof(Dictionary<string, string>), typeof(WinModification), new UIPropertyMetadata(null));

        public Visibility DrawerButtonVisibility
        {
            get { return (Visibility) GetValue(DrawerButtonVisibilityProperty); }
            set { SetValue(DrawerButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty DrawerButtonVisibilityProperty =
            DependencyProperty.Register("DrawerButtonVisibility", typeof(Visibility), typeof(WinModification), new UIPropertyMetadata(Visibility.Visible));

        public bool IsView
        {
            get { return (bool) GetValue(IsViewProperty); }
            set { SetValue(IsViewProperty, value); }
        }

        public static readonly DependencyProperty IsViewProperty =
            DependencyProperty.Register("IsView", typeof(bool), typeof(WinModification), new UIPropertyMetadata(false, IsViewChanged));


        /// <summary>
        /// True shows the modify button but leaves WinState unchanged. False hides it and forces
        /// WinState to Modity. Example: from View, setting IsView to false collapses
        /// ModifyVisibility, and the state change then shows Save, hides save-and-continue and
        /// switches the view icon for the modify icon.
        /// </summary>
        private static void IsViewChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var menuWin = (WinModification)d;
            var oldValue = (bool) e.OldValue;
            var newValue = (bool) e.NewValue;
            if (newValue)
            {
                menuWin.ModifyVisibility = Visibility.Visible;
            }
            else
            {
                menuWin.ModifyVisibility = Visibility.Collapsed;
                menuWin.WinState = WinModificationState.Modity;
            }
        }

        public bool IsContentIsEnabled
        {
            get { return (bool) GetValue(IsContentIsEnabledProperty); }
            set { SetValue(IsContentIsEnabledProperty, value); }
        }

        /// <summary>
        /// Defaults to true; no code in this class reads it.
        /// </summary>
        public static readonly DependencyProperty IsContentIsEnabledProperty =
            DependencyProperty.Register("IsContentIsEnabled", typeof(bool), typeof(WinModification), new UIPropertyMetadata(true));

        public ICommand ModifyCommand
        {
            get { return (ICommand) GetValue(ModifyCommandProperty); }
            set { SetValue(ModifyCommandProperty, value); }
        }

        /// <summary>
        /// The default is a single command object, created once at registration and shared by every
        /// window that doesn't set its own. Its execute delegate takes the window as its argument.
        /// </summary>
        public static readonly DependencyProperty ModifyCommandProperty =
            DependencyProperty.Register("ModifyCommand", typeof(ICommand), typeof(WinModification), new UIPropertyMetadata(new RelayCommand<WinModification>(ModifyExecute)));

        /// <summary>
        /// The state is set first, then IsView. If IsView was true, its callback sets Modity again
        /// (no change) and collapses the modify button; if it was already false, that callback does
        /// not run.
        /// </summary>
        private static void ModifyExecute(WinModification menuWin)
        {
            menuWin.WinState = WinModificationState.Modity;
            menuWin.IsView = false;
        }

        #endregion

        #region 依赖属性变化事件

        /// <summary>
        /// Each of the four cases sets the same six visibility properties, so the resulting look
        /// depends only on the new state. A state matching none of the cases changes nothing.
        /// </summary>
        private static void WinStatePropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var modify = (WinModification)d;

            var oldState = (WinModificationState)e.OldValue;
            var state = (WinModificationState)e.NewValue;
            switch (state)
            {
                // Add shows both save buttons and only the add icon.
                case WinModificationState.Add:
                    modify.SaveVisibility = Visibility.Visible;
                    modify.SaveAndContinueVisibility = Visibility.Visible;
                    modify.ModifyVisibility = Visibility.Collapsed;
                    modify.IsAddIcoVisibility = Visibility.Visible;
                    modify.IsMotifyIcoVisibility = Visibility.Collapsed;
                    modify.IsViewIcoVisibility = Visibility.Collapsed;
                    break;
                // View hides both save buttons and shows the modify button, so the user can switch
                // the form to editing.
                case WinModificationState.View:
                    modify.SaveAndContinueVisibility = Visibility.Collapsed;
                    modify.SaveVisibility = Visibility.Collapsed;
                    modify.ModifyVisibility = Visibility.Visible;
                    modify.IsAddIcoVisibility = Visibility.Collapsed;
                    modify.IsMotifyIcoVisibility = Visibility.Collapsed;
                    modify.IsViewIcoVisibility = Visibility.Visible;
                    break;
                // OnlyView is View without the modify button, so the form cannot be switched to
                // editing from the dialog.
                case WinModificationState.OnlyView:
                    modify.SaveAndContinueVisibility = Visibility.Collapsed;
                    modify.SaveVisibility = Visibility.Collapsed;
                    modify.ModifyVisibility = Visibility.Collapsed;
                    modify.IsAddIcoVisibility = Visibility.Collapsed;
                    modify.IsMotifyIcoVisibility = Visibility.Collapsed;
                    modify.IsViewIcoVisibility = Visibility.Visible;
                    break;
                // Modity keeps Save but hides save-and-continue.
                case WinModificationState.Modity:
                    modify.SaveVisibility = Visibility.Visible;
                    modify.SaveAndContinueVisibility = Visibility.Collapsed;
                    modify.ModifyVisibility = Visibility.Collapsed;
                    modify.IsAddIcoVisibility = Visibility.Collapsed;
                    modify.IsMotifyIcoVisibility = Visibility.Visible;
                    modify.IsViewIcoVisibility = Visibility.Collapsed;
                    break;

            }
            
        }

        /// <summary>
        /// Switches both grids together: true shows both, false collapses both.
        /// </summary>
        private static void PrintNoticeResultEmpVisibilityChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var menuWin = (WinModification)d;

            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            if (newValue)
            {
                menuWin.DataGridOneVisibility = Visibility.Visible;
                menuWin.DataGridTwoVisibility = Visibility.Visible;
            }
            else
            {
                menuWin.DataGridOneVisibility = Visibility.Collapsed;
                menuWin.DataGridTwoVisibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// The two extra buttons are kept exclusive. Visible collapses ButtonTwo, and both Hidden
        /// and Collapsed make ButtonTwo Visible. Example: CheckBtnVisibility = Collapsed makes the
        /// import button Visible.
        /// </summary>
        private static void ButtonOneVisibilityChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var menuWin = (WinModification)d;
           var oldValue = (Visibility) e.OldValue;
           var v = (Visibility) e.NewValue;
           if (v == Visibility.Visible)
           {
               menuWin.ButtonTwoVisibility = Visibility.Collapsed;
           }
            else
           {
                menuWin.ButtonTwoVisibility = Visibility.Visible;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Adds nothing beyond the base handling.
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Keeps the explanation grid in step with the focused field. GetType equality matches only
        /// these exact types, not subclasses.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.OriginalSource.GetType() == typeof(TextBox) ||
                e.OriginalSource.GetType() == typeof(ComboBox) || e.OriginalSource.GetType() == typeof(DatePickerTextBox))
            {
                // e.Source is used rather than OriginalSource, so for a text box inside a
                // control's template (such as a DatePicker's) the Name looked up is that of the
                // outer control.
                var control = e.Source as Control;
                if (control == null)
                    return;
                if (FormfillingExplanationItemsSource != null && dataGridItemsSource != null)
                {
                    if (FormfillingExplanationItemsSource.ContainsKey(control.Name))
                    {
                        // The pair found here equals the grid's row item because KeyValuePair
                        // compares by value. Setting SelectedItem in code does not raise the
                        // grid's mouse-up handler, so focus does not loop back.
                        var keyValuePair = FormfillingExplanationItemsSource.First(i => i.Key == control.Name);
                        dataGridItemsSource.SelectedItem = keyValuePair;
                        // The layout is updated before ScrollIntoView so the grid's rows exist
                        // when it scrolls to the selected pair.
                        dataGridItemsSource.UpdateLayout();
                        dataGridItemsSource.ScrollIntoView(keyValuePair);
                    }
                }
            }
        }

        #endregion
    }
}
