/*
 * Provides a WPF selector that pairs an editable text box with a drop-down DataGrid: typing
 * filters the items, and picking a row writes that item's display text into Text. OnApplyTemplate
 * looks up the template parts, wires the text box events, and binds the grid's ItemsSource and
 * selection two-way to this control, so both show the same items and the same selection. Text
 * changes pass through UpdateData, which filters by the FilterCollection properties and matches
 * Text to an item. Keyboard focus and the pressed mouse button decide which part is active. The
 * shared flag _ignoreDropDownToggleCheck stops filtering while the user moves from the text box
 * into the grid with the Down key.
 */
using ElraDor.Behaviors;
using ElraDor.ResourceDic.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ElraDor.ResourceDic.Combobox
{
    public class DefinedComboBox : Selector
    {
        // Fields
        private const string TextBox = "PART_TextBox";
        private const string Popup = "PART_Popup";
        private const string DataGrid = "PART_DataGrid";

        /// <summary>
        /// Cap in device-independent pixels, applied to the grid's MaxWidth in InitializeDataGrid;
        /// wider content scrolls horizontally.
        /// </summary>
        private readonly double _dataGridMaxWidth = 400d;
        private TextBox _tbEditableText;
        private ToggleButton _dropDownToggle;
        private Popup _popup;
        private DataGrid _dataGrid;
        /// <summary>
        /// Set once, on the first non-empty ICollection ItemsSource, and never cleared, so later
        /// Text changes still run UpdateData after the filter has hidden every item and Items.Count
        /// is 0.
        /// </summary>
        private bool _isItemsSourceLoaded;
        /// <summary>
        /// True from a Down key press in the text box until focus returns to the text box, a row is
        /// committed or focus leaves the control; while true, UpdateCollectionViewFilter leaves the
        /// current filter as it is.
        /// </summary>
        private bool _ignoreDropDownToggleCheck;
        /// <summary>
        /// Property names read by reflection on each item when filtering; if the list is empty,
        /// every item is shown.
        /// </summary>
        private List<string> _filterCollection = new List<string>();
        /// <summary>
        /// Grid columns supplied by the user; they are copied into the grid and also bound through
        /// DataGridColumnsBehavior.
        /// </summary>
        private ObservableCollection<DataGridColumn> _columns = new ObservableCollection<DataGridColumn>();

        #region Dependency Property and events

        /// <summary>
        /// Bound two-way by default; each change runs TextPropertyChanged, which re-filters and
        /// re-matches the selection.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DefinedComboBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.OverridesInheritanceBehavior | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, TextPropertyChanged));

        /// <summary>
        /// The default of -1 turns auto-opening off; only values above zero take effect.
        /// </summary>
        public static readonly DependencyProperty AutoOpenDropDownLengthProperty =
            DependencyProperty.Register("AutoOpenDropDownLength", typeof(int), typeof(DefinedComboBox), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(DefinedComboBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to true, so text that matches no item is cleared when the selection is
        /// resolved.
        /// </summary>
        public static readonly DependencyProperty IsNoSelectedResetTextProperty =
            DependencyProperty.Register("IsNoSelectedResetText", typeof(bool), typeof(DefinedComboBox), new UIPropertyMetadata(true));

        static DefinedComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DefinedComboBox), new FrameworkPropertyMetadata(typeof(DefinedComboBox)));
        }

        public List<string> FilterCollection
        {
            get { return _filterCollection; }
        }

        public ObservableCollection<DataGridColumn> Columns
        {
            get { return _columns; }
        }

        // Called when [text dependency property changed].
        private static void TextPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // Runs only after items exist or a source has been loaded, so Text set before
            // ItemsSource does not clear itself through UpdateData.
            DefinedComboBox comb = d as DefinedComboBox;

            if (comb.Items.Count > 0 || comb._isItemsSourceLoaded)
            {
                comb.UpdateData();
            }
        }

        // Called when [items source changed].
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Only the first non-empty source counts; a source that is not an ICollection, such as
            // a plain enumerable, never sets the flag here.
            if (!_isItemsSourceLoaded && newValue is ICollection)
            {
                if (((ICollection)newValue).Count > 0)
                {
                    _isItemsSourceLoaded = true;
                    this.UpdateData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// If AutoOpenDropDownLength is greater than zero then it will open dropdown automatically once text length is at least AutoOpenDropDownLength
        /// </summary>
        public int AutoOpenDropDownLength
        {
            get { return (int)GetValue(AutoOpenDropDownLengthProperty); }
            set { SetValue(AutoOpenDropDownLengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drop down is open.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text is reset when no item is selected in dropdown.
        /// </summary>
        public bool IsNoSelectedResetText
        {
            get { return (bool)GetValue(IsNoSelectedResetTextProperty); }
            set { SetValue(IsNoSelectedResetTextProperty, value); }
        }

        /// <summary>
        /// Bubbling event raised by TextBox_TextChanged, so handlers see this control rather than
        /// the inner text box as the source.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent =
        EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(TextChangedEventHandler), typeof(DefinedComboBox));

        /// <summary>
        /// Occurs when text is changed.
        /// </summary>
        /// <summary>
        /// Occurs when the drop-down closes.
        /// </summary>
        public event EventHandler DropDownClosed;

        public event TextChangedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Needs OnApplyTemplate to have found PART_DataGrid; the grid is read-only and closes the
        /// drop-down through its mouse, key and focus handlers. The two-way SelectedIndex and
        /// SelectedItem bindings mean arrow keys in the grid change this control's selection, which
        /// reaches OnSelectionChanged.
        /// </summary>
        private void InitializeDataGrid()
        {
            foreach (var col in this._columns)
            {
                _dataGrid.Columns.Add(col);
            }

            _dataGrid.IsReadOnly = true;
            _dataGrid.CanUserResizeColumns = false;
            _dataGrid.CanUserReorderColumns = false;
            _dataGrid.CanUserResizeRows = false;
            _dataGrid.CanUserDeleteRows = false;
            _dataGrid.CanUserAddRows = false;
            _dataGrid.PreviewMouseUp += new MouseButtonEventHandler(DataGrid_PreviewMouseUp);
            _dataGrid.PreviewKeyDown += new KeyEventHandler(DataGrid_PreviewKeyDown);
            _dataGrid.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
            _dataGrid.SetValue(FrameworkElement.MaxWidthProperty, _dataGridMaxWidth);
            _dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            _dataGrid.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _dataGrid.SetBinding(DataGridColumnsBehavior.BindableColumnsProperty, new Binding("Columns") { Source = this });
            _dataGrid.SetBinding(Selector.SelectedValuePathProperty, new Binding("SelectedValuePath") { Source = this, Mode = BindingMode.TwoWay });
            _dataGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ItemsSource") { Source = this, Mode = BindingMode.TwoWay });
            _dataGrid.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedIndex") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _dataGrid.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedItem") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _dataGrid.SetBinding(Selector.SelectedValueProperty, new Binding("TextColumn") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }

        /// <summary>
        /// Wires the inner text box: Down opens the drop-down and moves into the grid, typing may
        /// auto-open it, and losing focus resolves Text against the items.
        /// </summary>
        private void InitializeEvents()
        {
            _tbEditableText.PreviewKeyDown += TextBox_PreviewKeyDown;
            _tbEditableText.PreviewKeyUp += TextBox_PreviewKeyUp;
            _tbEditableText.TextChanged += new TextChangedEventHandler(TextBox_TextChanged);
            _tbEditableText.GotFocus += TextBox_GotFocus;
            _tbEditableText.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Like GetVisibleItemText, but it classifies the element under the pressed left mouse
        /// button instead of the focused element; it is used to keep the drop-down open when a
        /// click inside the control moved the focus.
        /// </summary>
        private TextSelectControl GetVisibleItemTextOnSelected()
        {
            IInputElement pressedElement = GetPressedMouseElement(MouseButton.Left, MouseButtonState.Pressed);
            // The grid is checked before the host because the grid and text box are themselves
            // inside this control and would otherwise report Host.
            if (pressedElement == this._dataGrid)
            {
                return TextSelectControl.DataGrid;
            }
            if (ControlHelper.GetParentObject<DataGrid>(pressedElement as DependencyObject) == this._dataGrid)
            {
                return TextSelectControl.DataGrid;
            }
            if (pressedElement == this._tbEditableText)
            {
                return TextSelectControl.TextBox;
            }
            if (ControlHelper.GetParentObject<DefinedComboBox>(pressedElement as DependencyObject) == this)
            {
                return TextSelectControl.Host;
            }
            return TextSelectControl.None;
        }

        /// <summary>
        /// Reports which part holds keyboard focus: the grid or one of its cells, the text box,
        /// another element inside this control (Host), or nothing in this control (None). The
        /// checks run in that order because the grid and text box are also descendants of the host.
        /// </summary>
        private TextSelectControl GetVisibleItemText()
        {
            if (this._dataGrid != null)
            {
                if (Keyboard.FocusedElement == this._dataGrid)
                {
                    return TextSelectControl.DataGrid;
                }
                if (ControlHelper.GetParentObject<DataGrid>(Keyboard.FocusedElement as DependencyObject) == this._dataGrid)
                {
                    return TextSelectControl.DataGrid;
                }
            }
            if (this._tbEditableText != null && Keyboard.FocusedElement == this._tbEditableText)
            {
                return TextSelectControl.TextBox;
            }
            if (ControlHelper.GetParentObject<DefinedComboBox>(Keyboard.FocusedElement as DependencyObject) == this)
            {
                return TextSelectControl.Host;
            }
            return TextSelectControl.None;
        }

        // Gets the element under the mouse when the given button is in the given state.
        private IInputElement GetPressedMouseElement(MouseButton button, MouseButtonState state)
        {
            // Returns the element under the mouse only while the given button is in the given
            // state; otherwise, or for an unknown button, it returns null.
            switch (button)
            {
                case MouseButton.Left:
                    if (Mouse.LeftButton != state)
                        return null;
                    return Mouse.DirectlyOver;
                case MouseButton.Middle:
                    if (Mouse.MiddleButton != state)
                        return null;
                    return Mouse.DirectlyOver;
                case MouseButton.Right:
                    if (Mouse.RightButton != state)
                        return null;
                    return Mouse.DirectlyOver;
                case MouseButton.XButton1:
                    if (Mouse.XButton1 != state)
                        return null;
                    return Mouse.DirectlyOver;
                case MouseButton.XButton2:
                    if (Mouse.XButton2 != state)
                        return null;
                    return Mouse.DirectlyOver;
            }
            return null;
        }

        /// <summary>
        /// Called for each Text change and for the first loaded source. Empty Text clears the
        /// selection and shows all items. Other text filters the items and then, unless the user is
        /// typing, picks the first item whose display text equals Text exactly.
        /// </summary>
        private void UpdateData()
        {
            if (this.Items == null)
                return;

            if (string.IsNullOrEmpty(this.Text))
            {
                this.SelectedIndex = -1;
                UpdateCollectionViewFilter(this, true);
                return;
            }

            UpdateCollectionViewFilter(this, false);
            // While the text box has focus the text is only a filter, so the selection is cleared
            // and nothing is matched; OnSelectionChanged ignores that change and leaves the typed
            // text alone.
            if (this.GetVisibleItemText() == TextSelectControl.TextBox && this.Items != null)
            {
                this.SelectedIndex = -1;
                return;
            }

            // Cleared here because the keyboard trip into the grid is over once selection matching
            // runs.
            this._ignoreDropDownToggleCheck = false;
            bool selectedObjectFound = false;
            try
            {
                // Matching is ordinal and case-sensitive: with Text "Ab", an item whose display
                // text is "ab" does not match.
                if (DisplayMemberPath != null)
                {
                    // Values are turned into strings as GetTextValue does, so a null becomes ""
                    // and numbers compare by their ToString text.
                    if (SelectedItem != null && GetTextValue(SelectedItem) == this.Text)
                    {
                        selectedObjectFound = true;
                    }
                    else
                    {
                        foreach (var o in this.Items)
                        {
                            if (GetTextValue(o) == Text)
                            {
                                if (SelectedItem != o)
                                {
                                    SelectedItem = o;
                                }
                                selectedObjectFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // With no match and IsNoSelectedResetText true, setting Text to null raises
            // TextPropertyChanged again, and that nested UpdateData takes the empty-text branch:
            // SelectedIndex becomes -1 and the filter is reset.
            if (!selectedObjectFound)
            {
                this.SelectedItem = null;
                if (this.IsNoSelectedResetText)
                {
                    this.Text = null;
                }
            }
        }

        /// <summary>
        /// Static so that it can be called from both instance handlers and the Text change path;
        /// any exception from filtering is swallowed, which leaves the previous filter in place.
        /// </summary>
        private static void UpdateCollectionViewFilter(DefinedComboBox d, bool resetFilter)
        {
            try
            {
                // Leaves the filter alone while the grid has focus, so the rows do not change
                // under the user's keyboard navigation.
                if (d.GetVisibleItemText() == TextSelectControl.DataGrid)
                    return;

                if (d._ignoreDropDownToggleCheck)
                    return;

                // An item passes when any listed property's value, as text, contains Text.
                // Example: with FilterCollection {"Code", "Name"} and Text "ab", an item whose
                // Name is "Tabby" passes, while one whose Code and Name are both null turns into
                // "" and fails. Names that an item lacks are skipped.
                if (d.FilterCollection != null && d.FilterCollection.Count > 0 && !string.IsNullOrEmpty(d.Text) && !resetFilter)
                {
                    // In ItemsSource mode this sets the filter on the source's default view, which
                    // the grid also shows through its bound ItemsSource, so the drop-down lists
                    // only the passing rows.
                    d.Items.Filter = delegate(object o)
                    {
                        foreach (var field in d.FilterCollection)
                        {
                            var propInfo = o.GetType().GetProperty(field);
                            if (propInfo == null)
                                continue;

                            if ((propInfo.GetValue(o, null) + "").Contains((d.Text) ?? ""))
                                return true;
                        }
                        return false;
                    };
                }
                else
                {
                    d.Items.Filter = _ => true;
                }
            }
            catch
            {
            }
        }

        // Focuses the grid and selects the row at the given index.
        private void SelectDataGridRow(DataGrid dataGrid, int index)
        {
            // The index must be below dataGrid.Items.Count; callers pass Math.Max(SelectedIndex,
            // 0), so with no selection the first visible row is chosen.
            if (dataGrid.Items.Count <= 0)
                return;

            dataGrid.Focus();
            dataGrid.ScrollIntoView(dataGrid.Items[index]);
            // The layout pass after ScrollIntoView creates the row container, so GetCell can find
            // the first cell of a row that was scrolled out of view and give it focus.
            dataGrid.UpdateLayout();
            dataGrid.SelectedItem = dataGrid.Items[index];
            DataGridCell cell = (DataGridCell)DataGridHelper.GetCell(dataGrid, index, 0);
            if (cell != null)
            {
                cell.Focus();
            }
        }
        #endregion
        #region Event Handle

        // On apply template.
        public override void OnApplyTemplate()
        {
            // The template must supply PART_PopupToggleButton, PART_TextBox and PART_DataGrid,
            // because they are used below without null checks; only PART_Popup is optional.
            base.OnApplyTemplate();

            this._tbEditableText = this.GetTemplateChild("PART_TextBox") as TextBox;
            this._dropDownToggle = this.GetTemplateChild("PART_PopupToggleButton") as ToggleButton;
            this._popup = this.GetTemplateChild("PART_Popup") as Popup;
            this._dataGrid = this.GetTemplateChild("PART_DataGrid") as DataGrid;
            if (this._popup != null)
                this._popup.Closed += (s, e) => DropDownClosed?.Invoke(this, e);

            this._dropDownToggle.Click += new RoutedEventHandler(OnDropDownButtonClick);
            this.InitializeEvents();
            this.InitializeDataGrid();
        }

        // Handles the SelectionChanged event of the Selector control.
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Captured before the Text updates below, so the check for a grid row under the mouse
            // uses the element that received the click.
            DependencyObject directlyOver = Mouse.DirectlyOver as DependencyObject;
            DataGrid parentDataGrid = ControlHelper.GetParentObject<DataGrid>(directlyOver);

            // Text follows the selection only when the grid has focus or nothing in the control
            // has focus; while the text box has focus, the selection changes made by UpdateData
            // must not overwrite what the user is typing.
            if (this.GetVisibleItemText() == TextSelectControl.DataGrid || this.GetVisibleItemText() == TextSelectControl.None)
            {
                if (this.SelectedItem != null)
                {
                    string newText = this.GetTextValue(this.SelectedItem);
                    if (this.Text != newText)
                    {
                        this.Text = newText;
                    }
                }
                else if (this.IsNoSelectedResetText)
                {
                    this.Text = string.Empty;
                }
            }

            // A left-button press on a row of this grid commits at once: focus goes back to the
            // text box with the caret at the end, the list is re-filtered by the new text and the
            // drop-down closes.
            if (parentDataGrid != null && parentDataGrid == this._dataGrid && Mouse.LeftButton == MouseButtonState.Pressed && this.SelectedItem != null)
            {
                this._tbEditableText.Focus();
                this.Text = this.GetTextValue(this.SelectedItem);
                this._tbEditableText.SelectionStart = (this.Text ?? "").Length;
                UpdateCollectionViewFilter(this, false);
                this._ignoreDropDownToggleCheck = false;
                this.IsDropDownOpen = false;
            }
            e.Handled = true;
        }

        // Handles the Click event of the OnDropDownButton control.
        private void OnDropDownButtonClick(object sender, RoutedEventArgs e)
        {
            // Runs after the toggle's own click handling, so when the click opened the drop-down,
            // focus goes back to the text box with the caret at the end.
            if (this.IsDropDownOpen)
            {
                this._tbEditableText.Focus();
                this._tbEditableText.SelectionStart = (this.Text ?? "").Length;
            }
        }

        // Focuses the combo box.
        public new bool Focus()
        {
            // Hides UIElement.Focus, so this version runs only when called through a
            // DefinedComboBox reference. If the text box is disabled or read-only, the control
            // becomes the focused element of its focus scope and true is returned in every case.
            if (this._tbEditableText.IsEnabled && !this._tbEditableText.IsReadOnly)
            {
                return this._tbEditableText.Focus();
            }
            FocusManager.SetFocusedElement(this, this);
            return true;
        }

        // Selects all text.
        public void SelectAll()
        {
            this._tbEditableText.SelectAll();
        }

        // TextPreviewKeyDown Handle.
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The first Down press opens the drop-down and is handled; the key-up that follows
            // moves focus into the grid.
            if (e.Key == Key.Down)
            {
                this._ignoreDropDownToggleCheck = true;
                if (!this.IsDropDownOpen)
                {
                    this.IsDropDownOpen = true;
                    e.Handled = true;
                }
            }
        }

        // TextPreviewKeyUp Handle.
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // If focus is not yet in the grid, it moves to the selected row, or to row 0 when
            // SelectedIndex is -1, as it is after typing.
            if (e.Key == Key.Down)
            {
                this._ignoreDropDownToggleCheck = true;
                if (this.GetVisibleItemText() != TextSelectControl.DataGrid)
                {
                    this.SelectDataGridRow(this._dataGrid, Math.Max(this.SelectedIndex, 0));
                }
                e.Handled = true;
            }
        }

        // Text changed in the editable text box.
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Example: with AutoOpenDropDownLength 3, typing "abc" opens the drop-down, but only
            // while the text box has focus, so Text set in code does not open it.
            if (this.AutoOpenDropDownLength > 0)
            {
                if (textBox.Text.Length >= this.AutoOpenDropDownLength && this.GetVisibleItemText() == TextSelectControl.TextBox)
                {
                    this.IsDropDownOpen = true;
                }
            }
            this.RaiseEvent(new TextChangedEventArgs(TextChangedEvent, e.UndoAction, e.Changes));
        }

        // Handles the GotFocus event of the DefinedComboBox control.
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this._ignoreDropDownToggleCheck = false;
        }

        // DataGrid mouse up.
        private void DataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element; a CheckBox found first stops the
            // walk, so clicks on check boxes inside a row do not commit the row and close the
            // drop-down.
            if (e.ChangedButton != MouseButton.Left)
                return;

            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null)
            {
                if (element is CheckBox)
                    return;

                if (element is DataGridRow)
                {
                    this._ignoreDropDownToggleCheck = false;
                    this.IsDropDownOpen = false;
                    this._tbEditableText.Focus();
                    // The row's DataContext is its item, and it becomes the selection before Text
                    // is built from it by GetTextValue.
                    this.SelectedItem = ((FrameworkElement)element).DataContext;
                    this.Text = this.GetTextValue(this.SelectedItem);
                    this._tbEditableText.SelectionStart = (this.Text ?? "").Length;
                    UpdateCollectionViewFilter(this, false);
                    this.IsDropDownOpen = false;
                    return;
                }
                element = VisualTreeHelper.GetParent(element);
            }
        }

        // DatagGrid preview key down.
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the grid's current selection to Text, or with no selection clears Text
            // when IsNoSelectedResetText is set, then returns focus to the text box and closes the
            // drop-down.
            if (e.Key == Key.Return)
            {
                if (this.SelectedItem != null)
                {
                    string newText = this.GetTextValue(this.SelectedItem);
                    if (this.Text != newText)
                    {
                        this.Text = newText;
                    }
                }
                else if (this.IsNoSelectedResetText)
                {
                    this.Text = string.Empty;
                }
                this._tbEditableText.Focus();
                this._tbEditableText.SelectionStart = (this.Text ?? "").Length;
                UpdateCollectionViewFilter(this, false);
                this.IsDropDownOpen = false;
                this._ignoreDropDownToggleCheck = false;
                e.Handled = true;
            }
        }

        // Lost focus.
        private void OnKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Subscribed to LostKeyboardFocus of both the text box and the grid; it does nothing
            // while focus only moves between parts of this control, and runs once focus has left
            // the control entirely.
            if (this.GetVisibleItemText() != TextSelectControl.None)
                return;

            this._ignoreDropDownToggleCheck = false;
            bool flag = false;
            try
            {
                if (DisplayMemberPath != null)
                {
                    // Same matching as in UpdateData. If DisplayMemberPath names no property on
                    // an item, its ToString text is compared.
                    if (SelectedItem != null && GetTextValue(SelectedItem) == Text)
                    {
                        flag = true;
                    }
                    else
                    {
                        foreach (var o in this.Items)
                        {
                            if (GetTextValue(o) == Text)
                            {
                                if (SelectedItem != o)
                                {
                                    SelectedItem = o;
                                }
                                flag = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            if (!flag)
            {
                this.SelectedItem = null;
                if (IsNoSelectedResetText)
                {
                    this.Text = null;
                }
            }
            // A mouse press still held on one of this control's parts, such as the toggle button,
            // keeps the drop-down open; otherwise leaving the control closes it.
            if (this.GetVisibleItemTextOnSelected() == TextSelectControl.None)
            {
                this.IsDropDownOpen = false;
            }
            // Called after Text may have been reset, so the filter matches the final text; empty
            // text shows all items.
            UpdateCollectionViewFilter(this, false);
        }
        #endregion

        // Gets the text by value.
        private string GetTextValue(object value)
        {
            // Null yields null, so UpdateData compares null with Text and a null item never
            // matches.
            if (value == null)
                return null;

            if (DisplayMemberPath != null)
            {
                // Looked up by reflection on each call, and only as a direct property name; if no
                // such property exists, the item's ToString text is used. Example: a property
                // value of 5 becomes "5", and a null value becomes "".
                PropertyInfo propertyInfo = value.GetType().GetProperty(this.DisplayMemberPath);
                if (propertyInfo != null)
                    return propertyInfo.GetValue(value, null) + "";
            }

            return value.ToString() ?? "";
        }

        // Enums Text select control
        private enum TextSelectControl
        {
            /// <summary>
            /// Values returned by GetVisibleItemText and GetVisibleItemTextOnSelected to say which
            /// part of the control owns the focus or the mouse press.
            /// </summary>
            DataGrid = 0,
            TextBox = 1,
            Host = 2,
            None = 3
        }
    }
}
