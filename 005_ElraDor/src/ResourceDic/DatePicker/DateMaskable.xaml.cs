/*
 * Implements a templated WPF control that picks a year and a month and keeps them in step with a
 * date string in the form yyyy-MM-dd. The Text, Year and Month dependency properties feed each
 * other. A valid Text sets Year and Month, and a change to Year or Month rebuilds Text from the
 * new part plus the other parts of the current Text. Text is coerced to an empty string unless it
 * parses exactly, and each accepted change is copied into the template's text box and raised as
 * the bubbling TextChanged event. The year buttons, the month popup and the twelve month buttons
 * do nothing until OnApplyTemplate has wired them; before that, Year and Month still update Text,
 * but the text box is not written.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System;

namespace ElraDor.ResourceDic.DatePicker
{
    /// <summary>
    /// Parts are looked up by name in OnApplyTemplate; only PART_DateTextBox and PART_DateButton
    /// are required, and the other parts are skipped when absent.
    /// </summary>
    [TemplatePart(Name = "PART_DateTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_DateYearTextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_DatePopup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_DateYearUp", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_DateYearDown", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ItemsControl", Type = typeof(ItemsControl))]
    [TemplatePart(Name = "PART_DateButton", Type = typeof(RepeatButton))]
    public class DatePicker_NY : System.Windows.Controls.Control
    {
        #region Variables

        /// <summary>
        /// PART_DateButton, opens the month popup
        /// </summary>
        private Button Button_Month;
        /// <summary>
        /// PART_DateYearUp
        /// </summary>
        private RepeatButton Button_Year;
        /// <summary>
        /// PART_DateYearDown
        /// </summary>
        private RepeatButton Button_Year_Down;
        /// <summary>
        /// PART_DatePopup
        /// </summary>
        private Popup Popup_Month;
        /// <summary>
        /// PART_DateTextBox
        /// </summary>
        private TextBox TextBox_Date;
        /// <summary>
        /// PART_DateYearTextBlock
        /// </summary>
        private TextBlock TextBLock_year;
        /// <summary>
        /// PART_ItemsControl
        /// </summary>
        internal ItemsControl itemsControl;

        /// <summary>
        /// After coercion, Text holds either an empty string or a string that parsed as yyyy-MM-dd.
        /// </summary>
        public static readonly DependencyProperty TextProperty;
        /// <summary>
        /// Year and Month mirror the parts of a valid Text, and changing either one rewrites Text.
        /// </summary>
        public static readonly DependencyProperty YearProperty;
        public static readonly DependencyProperty MonthProperty;
        /// <summary>
        /// Raised after each change of Text, carrying the old and new strings.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent;
        /// <summary>
        /// Culture used for parsing; when it is null, the control's Language supplies it through
        /// BusFormatProvider.
        /// </summary>
        public static readonly DependencyProperty CultureProperty;

        /// <summary>
        /// Watermark string, empty by default; this class only stores it.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty;

        #endregion

        #region Constructor

        /// <summary>
        /// Registers the properties and the routed event, and overrides metadata so that the
        /// control itself is neither focusable nor a Tab stop.
        /// </summary>
        static DatePicker_NY()
        {
            // create and register the dependency properties
            
            WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string),
            typeof(DatePicker_NY),
            new UIPropertyMetadata(string.Empty));
            // this removes the tab stop for this control
            KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(DatePicker_NY),
                                                                  new FrameworkPropertyMetadata(false));


            // Binds two-way by default; CoerceValue runs before OnValueChanged, so the callback
            // only sees an empty string or a valid date string.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DatePicker_NY),
                                                       new FrameworkPropertyMetadata(null,
                                                                                         FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

            // The default is read from the clock once, when the type is initialised, so it stays
            // the year in which the type was first used.
            YearProperty = DependencyProperty.Register("Year", typeof(int), typeof(DatePicker_NY),
                                                       new FrameworkPropertyMetadata(DateTime.Now.Year,
                                                                                         FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueYearChanged));

            // Makes WPF look up the default style, and with it the template holding the PART_
            // names, under this type as key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DatePicker_NY),
                                                                          new FrameworkPropertyMetadata(typeof(DatePicker_NY)));

            // Unlike Year, Month does not bind two-way by default; RangeMonthControl clamps it to
            // 1..12 before OnValueMonthChanged runs.
            MonthProperty = DependencyProperty.Register("Month", typeof(int), typeof(DatePicker_NY),
                                                      new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.None, OnValueMonthChanged, RangeMonthControl));

            // Registered under the name TextChangedEvent with bubbling, so ancestors can handle it
            // through the TextChanged accessor.
            TextChangedEvent = EventManager.RegisterRoutedEvent("TextChangedEvent", RoutingStrategy.Bubble,
                                                                typeof(RoutedPropertyChangedEventHandler<object>), typeof(DatePicker_NY));
            FocusableProperty.OverrideMetadata(typeof(DatePicker_NY), new FrameworkPropertyMetadata(false));

            CultureProperty = DependencyProperty.Register("Culture", typeof(System.Globalization.CultureInfo),
             typeof(DatePicker_NY), new PropertyMetadata(null, OnCultureInfoChanged));
        }

        #endregion

        #region Public Methods

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int Year
        {
            get { return (int)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }

        public int Month
        {
            get { return (int)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        public System.Globalization.CultureInfo Culture
        {
            get { return (System.Globalization.CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Parsing format provider: Culture when it is set, otherwise the specific culture derived
        /// from the element's Language.
        /// </summary>
        private System.Globalization.CultureInfo BusFormatProvider { get { return Culture ?? Language.GetSpecificCulture(); } }

        //水印属性 
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }

        }
        /// <summary>
        /// This method is invoked when the application template is applied
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each part is cast with as, so a part of the wrong type is treated as missing rather
            // than throwing.
            this.Button_Year = GetTemplateChild("PART_DateYearUp") as RepeatButton;
            // The year-down and month buttons are wired through their ButtonBase reference, so
            // either a Button or a RepeatButton works; the typed fields stay null when the type
            // does not match.
            ButtonBase yearDown = GetTemplateChild("PART_DateYearDown") as ButtonBase;
            this.Button_Year_Down = yearDown as RepeatButton;
            TextBox_Date = GetTemplateChild("PART_DateTextBox") as TextBox;
            TextBLock_year = GetTemplateChild("PART_DateYearTextBlock") as TextBlock;
            ButtonBase monthButton = GetTemplateChild("PART_DateButton") as ButtonBase;
            this.Button_Month = monthButton as Button;
            this.Popup_Month = GetTemplateChild("PART_DatePopup") as Popup;
            this.itemsControl = GetTemplateChild("PART_ItemsControl") as ItemsControl;

            if (TextBox_Date == null || monthButton == null)
            {
                // The message only lists part names, but only the text box and the month button
                // are tested here; the other parts are used below only when they were found.
                throw new InvalidOperationException(string.Format("Template should contain any of {0},{1} {2},{0} {2} to {0}",

                                                                  "PART_DateTextBox", "PART_DateButton",
                                                                  "PART_DatePopup"));
            }

            // Builds the month buttons only after the parts are read, because it needs
            // itemsControl and Popup_Month.
            CreateMonthButtons();
            monthButton.Click += Button_Month_Click;
            if (yearDown != null)
                yearDown.Click += YearDown_Click;
            if (Button_Year != null)
                Button_Year.Click += YearUp_Click;
            // Shows the current Year at once; after this, the text block is refreshed only by the
            // year buttons through FormY_M_D.
            if (TextBLock_year != null)
                TextBLock_year.Text = Year.ToString();
        }


        /// <summary>
        /// Pushes an accepted Text value into Year, Month and the template text box. When Text
        /// already holds the value, setting Year and Month fires their callbacks, but these rebuild
        /// the same string, so Text is not changed again; for "2024-03-05", both rebuild
        /// "2024-03-05".
        /// </summary>
        protected virtual void OnValueChanged(object oldValue, object newValue)
        {
            string temp = newValue == null ? string.Empty : newValue.ToString();
            DateTime date;
            if (DateTime.TryParseExact(temp, "yyyy-MM-dd", BusFormatProvider, System.Globalization.DateTimeStyles.None, out date))
            {
                Year = date.Year;
                Month = date.Month;
            }

            if (TextBox_Date == null) return;
            TextBox_Date.Text = temp;
            // This matters when the method is called directly with a new string, as from
            // Btns_Click. Setting Text re-enters this method through the property callback, finds
            // the text box already equal and stops, and raises TextChanged.
            if (Text != TextBox_Date.Text)
            {
                Text = TextBox_Date.Text;
            }
        }

        /// <summary>
        /// Steps Year by one. The Year callback then moves Text to the new year, keeping the month
        /// and day, or using day 01 when that day does not exist; for example, 2024-02-29 becomes
        /// 2025-02-01.
        /// </summary>
        void FormY_M_D(bool isUp)
        {
            if (isUp)
                Year += 1;
            else
                Year -= 1;

            if (TextBLock_year == null) return;
            TextBLock_year.Text = Year.ToString();
        }
        #region Event Handler

        /// <summary>
        /// Builds twelve buttons labelled 1 to 12, each carrying its month number as an int Tag
        /// that Btns_Click unboxes.
        /// </summary>
        private void CreateMonthButtons()
        {
            if (itemsControl == null) return;

            List<Button> buttons = new List<Button>();

            for (int i = 1; i <= 12; i++)
            {
                Button btn = new Button();
                btn.Content = i + "";
                // Matches the current month by comparing the decimal strings, which gives the same
                // result as comparing the numbers.
                if (i + "" == DateTime.Now.Month + "")
                {
                    btn.Focus();
                }
                btn.Tag = i;
                btn.Click += Btns_Click;
                buttons.Add(btn);
            }

            // The buttons are shown only when a popup part exists for Btns_Click to close after a
            // pick.
            if (this.Popup_Month != null)
                itemsControl.ItemsSource = buttons;
        }

        /// <summary>
        /// Picks a month from a popup button. Month is set first, which rewrites Text if Text is
        /// already valid; the joined string also covers an empty Text, for example Year 2024, month
        /// 3 and an empty Text give "2024-03-01".
        /// </summary>
        private void Btns_Click(object sender, RoutedEventArgs e)
        {
            string temp;
            Button btn = sender as Button;
            this.Month = (int)btn.Tag;
            if (this.Popup_Month != null)
                this.Popup_Month.IsOpen = false;

            temp = JoinYearMonth(Year.ToString(), this.Month.ToString().PadLeft(2, '0'));
            // Passing the string as the new value makes OnValueChanged write it to both the text
            // box and Text.
            OnValueChanged(temp, temp);
        }

        /// <summary>
        /// Event handler for month button click, opens the month popup
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">RoutedEventArgs instance containing event data</param>
        private void Button_Month_Click(object sender, RoutedEventArgs e)
        {
            // Only opens the popup; Btns_Click closes it.
            if (this.Popup_Month != null)
                this.Popup_Month.IsOpen = true;
        }

        /// <summary>
        /// Event handler for year up click
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">RoutedEventArgs instance containing event data</param>
        private void YearUp_Click(object sender, RoutedEventArgs e)
        {
            FormY_M_D(true);
        }
        private void YearDown_Click(object sender, RoutedEventArgs e)
        {
            FormY_M_D(false);
        }

        /// <summary>
        /// Raises the TextChanged event
        /// </summary>
        /// <param name="oldValue">Previous text value</param>
        /// <param name="newValue">New text value</param>
        protected virtual void OnPageCurrentChanged(object oldValue, object newValue)
        {
            RoutedPropertyChangedEventArgs<object> args = new RoutedPropertyChangedEventArgs<object>(oldValue, newValue);
            // Set the RoutedEvent (as otherwise it will default to the PropertyChanged event)
            args.RoutedEvent = TextChangedEvent;
            // The event bubbles from this control up through its ancestors.
            RaiseEvent(args);
        }

        /// <summary>
        /// Any non-empty value that does not parse exactly as yyyy-MM-dd with BusFormatProvider
        /// becomes an empty string, for example "2024-13-01" or "05.03.2024".
        /// </summary>
        private static object CoerceValue(DependencyObject d, object value)
        {
            DatePicker_NY textBox = (DatePicker_NY)d;

            if (value == null || value.ToString() == "")
                return "";

            string temp = value.ToString();

            DateTime date;
            if (!DateTime.TryParseExact((string)temp, "yyyy-MM-dd", textBox.BusFormatProvider, System.Globalization.DateTimeStyles.None, out date))
            {
                textBox.Text = "";
                return "";
            }
            return value;
        }
        /// <summary>
        /// Runs the instance update first, so Year, Month and the text box already hold the new
        /// date when TextChanged handlers are called.
        /// </summary>
        private static void OnValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                DatePicker_NY dateTabRemovable = (DatePicker_NY)d;
                dateTabRemovable.OnValueChanged(e.OldValue, e.NewValue);
                dateTabRemovable.OnPageCurrentChanged(e.OldValue, e.NewValue);
            }
        }

        /// <summary>
        /// Rebuilds Text from the new year and the month of the current Text, with the day kept by
        /// JoinYearMonth. When Text is empty or invalid, nothing happens, so Year can differ from
        /// Text until a date is entered.
        /// </summary>
        private static void OnValueYearChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            var dateTabRemovable = (DatePicker_NY)d;

            DateTime date;
            if (!DateTime.TryParseExact((string)dateTabRemovable.Text, "yyyy-MM-dd", dateTabRemovable.BusFormatProvider, System.Globalization.DateTimeStyles.None, out date)) return;
            string temp = dateTabRemovable.JoinYearMonth(e.NewValue.ToString(), date.Month.ToString().PadLeft(2, '0'));
            // Writing only when the string differs ends the round trip with OnValueChanged, which
            // sets Year back to the same value.
            if (dateTabRemovable.Text != temp)
                dateTabRemovable.Text = temp;
        }

        /// <summary>
        /// Mirrors OnValueYearChanged for the month, keeping the year and day of Text; for example,
        /// Text 2024-01-31 with Month 4 gives 2024-04-01, because April has no 31st.
        /// </summary>
        private static void OnValueMonthChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var dateTabRemovable = (DatePicker_NY)d;
            if (e.NewValue == e.OldValue) return;

            DateTime date;
            if (!DateTime.TryParseExact((string)dateTabRemovable.Text, "yyyy-MM-dd", dateTabRemovable.BusFormatProvider, System.Globalization.DateTimeStyles.None, out date)) return;
            string temp = dateTabRemovable.JoinYearMonth(date.Year.ToString(), e.NewValue.ToString().PadLeft(2, '0'));
            if (dateTabRemovable.Text != temp)
                dateTabRemovable.Text = temp;
        }

        /// <summary>
        /// This joins the year and a two-digit month into "yyyy-MM-dd", keeping the day of the
        /// current Text. For example, "2024" and "3" give "2024-03-05" when Text is "2024-01-05".
        /// Padding twice has no effect on a value that is already two characters long.
        /// </summary>
        private string JoinYearMonth(string m, string u)
        {
            DateTime date;
            string prefix = m + "-" + u.PadLeft(2, '0') + "-";
            string joined = prefix + (DateTime.TryParseExact(Text, "yyyy-MM-dd", BusFormatProvider, System.Globalization.DateTimeStyles.None, out date) ? date.Day.ToString("00") : "01");
            // When the kept day does not exist in the target month, the first of the month is
            // used; for example, "2023" and "02" with Text "2024-02-29" give "2023-02-01".
            return DateTime.TryParseExact(joined, "yyyy-MM-dd", BusFormatProvider, System.Globalization.DateTimeStyles.None, out date) ? joined : prefix + "01";
        }
        #endregion
        /// <summary>
        /// Reparses the current Text under the new culture so that Year, Month and the text box are
        /// refreshed. The text box then equals Text, so Text is not set or coerced again.
        /// </summary>
        private static void OnCultureInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                ((DatePicker_NY)d).OnValueChanged(((DatePicker_NY)d).Text, ((DatePicker_NY)d).Text);
            }
        }
        /// <summary>
        /// Coerce callback for Month: values below 1 become 1 and values above 12 become 12, so 0
        /// gives 1 and 13 gives 12.
        /// </summary>
        private static object RangeMonthControl(object d, object e)
        {
            if ((int)e < 1)
                return 1;
            if ((int)e > 12)
                return 12;
            return e;
        }
        #endregion
    }
}
