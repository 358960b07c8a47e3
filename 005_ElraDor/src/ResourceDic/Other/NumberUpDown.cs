/*
 * A WPF spin control that holds a nullable double Num, kept between MinNum and MaxNum or, when
 * IsDateTime is set, read as a yyyyMMdd date kept between MinDateTime and MaxDateTime. Up and down
 * repeat buttons and the mouse wheel step the value by Interval, which counts months in date mode,
 * and every step passes through OnCoerceNumChangedCallback before it is assigned to Num. Changes
 * to Num, IsReadOnly, Culture and IsDateTime all end in OnValueChanged. That method enables or
 * disables the buttons at the bounds and writes the formatted value into the template Label. The
 * template parts are only looked up in OnApplyTemplate, so until then the button and label fields
 * are null, and OnValueChanged, GetDefaultValue and SetUnReadOnly check for that before touching
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace ElraDor.ResourceDic.Other
{
    /// <summary>
    /// NumberUpDown.xaml 的交互逻辑
    /// </summary>
    /// 
    [TemplatePart(Name = "PART_TextBox", Type = typeof(Label))]
    [TemplatePart(Name = "PART_NumberUp", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_NumberDown", Type = typeof(RepeatButton))]
    public partial class NumberUpDown : Control
    {
        #region 部件
        /// <summary>
        /// "减少"按钮
        /// </summary>
        private RepeatButton numberDown;
        /// <summary>
        /// "增加"按钮
        /// </summary>
        private RepeatButton numberUp;
        /// <summary>
        /// 用于显示数值的Label
        /// </summary>
        private Label textBox;
        #endregion

        #region 附加属性

        /// <summary>
        /// 当前值
        /// </summary>
        public double? Num
        {
            get { return (double?)GetValue(NumProperty); }
            // Setting Num runs OnCoerceNumChangedCallback first, so out-of-range input is stored
            // clamped. For example, 35 with the default MaxNum of 30 reads back as 30, and
            // OnChanged fires only if the stored value actually changes.
            set { SetValue(NumProperty, value); }
        }

        /// <summary>
        /// 当前值附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty NumProperty =
          DependencyProperty.Register("Num", typeof(Nullable<Double>), typeof(NumberUpDown), new FrameworkPropertyMetadata(
              default(double?),
              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
              new PropertyChangedCallback(OnChanged),
              new CoerceValueCallback(OnCoerceNumChangedCallback)));

        /// <summary>
        /// 最大值
        /// </summary>
        public Nullable<double> MaxNum
        {
            get { return (Nullable<double>)GetValue(MaxNumProperty); }
            // MaxNum has no change callback, so lowering it does not re-clamp the current Num; the
            // new bound applies the next time Num is set or stepped.
            set { SetValue(MaxNumProperty, value); }
        }
        /// <summary>
        /// 最大值附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty MaxNumProperty =
            DependencyProperty.Register("MaxNum", typeof(Nullable<Double>), typeof(NumberUpDown), new UIPropertyMetadata(30.0));
        /// <summary>
        /// 最小值
        /// </summary>
        public Nullable<double> MinNum
        {
            get { return (Nullable<double>)GetValue(MinNumProperty); }
            // Besides clamping, MinNum is the value GetDefaultValue falls back to and the value
            // Num is reset to when IsDateTime is turned off.
            set { SetValue(MinNumProperty, value); }
        }
        /// <summary>
        /// 最小值附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty MinNumProperty =
            DependencyProperty.Register("MinNum", typeof(Nullable<Double>), typeof(NumberUpDown), new UIPropertyMetadata(0.0));
        /// <summary>
        /// 步长
        /// </summary>
        public Nullable<double> Interval
        {
            get { return (Nullable<double>)GetValue(IntervalProperty); }
            // In date mode Interval is a number of months and is truncated to an int before
            // AddMonths, so 1.5 steps by one month.
            set { SetValue(IntervalProperty, value); }
        }
        /// <summary>
        /// 步长附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(Nullable<Double>), typeof(NumberUpDown), new UIPropertyMetadata(1.0));

        /// <summary>
        /// 确定是否NumberUpDown为只读状态
        /// </summary>
        public Nullable<Boolean> IsReadOnly
        {
            get { return (Nullable<bool>)GetValue(IsReadOnlyProperty); }
            // A null IsReadOnly counts as editable: SetUnReadOnly receives GetValueOrDefault, and
            // ChangedValue and the wheel handler only stop on an explicit true.
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// 确定是否NumberUpDown为只读状态附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(Nullable<Boolean>), typeof(NumberUpDown), new PropertyMetadata(false, new PropertyChangedCallback(OnIsReadOnlyChanged)));

        /// <summary>
        /// 文化环境
        /// </summary>
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            // When Culture is null, GetCulture uses the culture of the element's Language. That
            // culture is used for yyyyMMdd date parsing and for parsing typed or pasted numbers.
            set { SetValue(CultureProperty, value); }
        }
        /// <summary>
        /// 文化环境附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty CultureProperty =
            DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(NumberUpDown), new PropertyMetadata(null, new PropertyChangedCallback(OnCultureChanged)));


        /// <summary>
        /// 日期最小值
        /// </summary>
        public Nullable<DateTime> MinDateTime
        {
            get { return (Nullable<DateTime>)GetValue(MinDateTimeProperty); }
            // These date bounds are only consulted when IsDateTime is true; they are compared
            // against the parsed yyyyMMdd form of Num.
            set { SetValue(MinDateTimeProperty, value); }
        }
        /// <summary>
        /// 日期最小值附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty MinDateTimeProperty =
            DependencyProperty.Register("MinDateTime", typeof(Nullable<DateTime>), typeof(NumberUpDown), new UIPropertyMetadata(new DateTime(1900, 1, 1)));
        /// <summary>
        /// 日期最大值
        /// </summary>
        public Nullable<DateTime> MaxDateTime
        {
            get { return (Nullable<DateTime>)GetValue(MaxDateTimeProperty); }
            set { SetValue(MaxDateTimeProperty, value); }
        }
        /// <summary>
        /// 日期最大值附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty MaxDateTimeProperty =
            DependencyProperty.Register("MaxDateTime", typeof(Nullable<DateTime>), typeof(NumberUpDown), new UIPropertyMetadata(new DateTime(1900, 9, 1)));
        /// <summary>
        /// 值类型是否为日期类型
        /// </summary>
        public bool IsDateTime
        {
            get { return (bool)GetValue(IsDateTimeProperty); }
            // Switching IsDateTime rewrites Num through OnIsDateTimeChanged, because the two modes
            // read the same double differently.
            set { SetValue(IsDateTimeProperty, value); }
        }
        /// <summary>
        /// 值类型是否为日期类型，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty IsDateTimeProperty =
            DependencyProperty.Register("IsDateTime", typeof(Boolean), typeof(NumberUpDown), new PropertyMetadata(false, new PropertyChangedCallback(OnIsDateTimeChanged)));

        /// <summary>
        /// 字符串格式
        /// </summary>
        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            // StringFormat has no change callback, so a new format only shows on the Label after
            // the next call to OnValueChanged.
            set { SetValue(StringFormatProperty, value); }
        }

        /// <summary>
        /// 字符串格式附属性，用于数据绑定
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat", typeof(string), typeof(NumberUpDown), new UIPropertyMetadata("{0:00}"));
        #endregion


        #region 方法

        /// <summary>
        /// 返回culture, 如果为空, 返回本地化属性对应的culture
        /// </summary>
        /// <returns>culture信息</returns>
        private CultureInfo GetCulture()
        {
            // Language is an XmlLanguage, and GetSpecificCulture maps its tag to a specific
            // CultureInfo.
            return Culture ?? Language.GetSpecificCulture();
        }

        /// <summary>
        /// 获取默认值
        /// </summary>
        /// <returns>默认值</returns>
        private object GetDefaultValue()
        {
            // Returns Num when it is usable and a fallback otherwise, and in the fallback case it
            // also disables the down button. The mouse-up handlers call it only for that side
            // effect, while OnValueChanged uses its result in date mode.
            if (IsDateTime)
            {
                DateTime dateResult;
                // Nullable double ToString gives, for example, 19000101 as "19000101", which
                // parses as a date. A null Num gives an empty string, and a fractional value such
                // as 19000101.5 keeps its decimal part; neither parses.
                if (DateTime.TryParseExact(Num.ToString(), "yyyyMMdd", GetCulture(), DateTimeStyles.None, out dateResult) == true)
                {
                    return Num;
                }
                if (this.numberDown != null)
                {
                    this.numberDown.IsEnabled = false;
                }
                // The fallback for an unreadable date is MinDateTime, converted through its
                // yyyyMMdd text.
                return double.Parse(MinDateTime.Value.ToString("yyyyMMdd"));
            }
            else
            {
                // Lifted comparisons with a null on either side are false, so a null Num or a null
                // bound keeps Num as it is.
                if (this.Num > this.MaxNum || this.Num < this.MinNum)
                {
                    if (numberDown != null)
                    {
                        numberDown.IsEnabled = false;
                    }
                    // The value falls back to the minimum, which is why the down button was just
                    // disabled.
                    return MinNum;
                }
                return Num;
            }
        }


        /// <summary>
        /// 状态
        /// </summary>
        /// <param name="d">参数1</param>
        /// <param name="e">参数2</param>
        /// <returns>状态</returns>
        private static object OnCoerceNumChangedCallback(DependencyObject d, object e)
        {
            // A null value passes straight through, and null is how the control represents having
            // no value.
            if (e == null)
            {
                return null;
            }
            NumberUpDown numberUpDown = (NumberUpDown)d;
            double baseValue = 0;
            // The value arrives either as a yyyyMMdd string from the date paths or as a boxed
            // double from the numeric paths. If its text does not parse, TryParse has set
            // baseValue to 0, and that 0 is returned without any clamping.
            if (!double.TryParse(e.ToString(), out baseValue))
            {
                return baseValue;
            }

            if (numberUpDown.IsDateTime)
            {
                DateTime dateResult;
                // On a failed parse TryParseExact leaves dateResult at DateTime.MinValue, which
                // compares below MinDateTime. An unreadable number such as 19001345 is therefore
                // clamped to MinDateTime.
                DateTime.TryParseExact(baseValue.ToString(), "yyyyMMdd", numberUpDown.GetCulture(), DateTimeStyles.None, out dateResult);
                if (dateResult.CompareTo(numberUpDown.MinDateTime) < 0)
                {
                    // A clamped date is stored as the double obtained by parsing its yyyyMMdd
                    // text, the same conversion used wherever a date becomes Num.
                    return double.Parse(numberUpDown.MinDateTime.GetValueOrDefault().ToString("yyyyMMdd"));
                }
                if (dateResult.CompareTo(numberUpDown.MaxDateTime) > 0)
                {
                    return double.Parse(numberUpDown.MaxDateTime.GetValueOrDefault().ToString("yyyyMMdd"));
                }
            }
            else
            {
                // Plain numeric clamp. For example, with MinNum 0 and MaxNum 30, -2 becomes 0 and
                // 31 becomes 30; a null bound makes its comparison false, so that side is left
                // unclamped.
                if (baseValue < numberUpDown.MinNum)
                {
                    return numberUpDown.MinNum;
                }
                if (baseValue > numberUpDown.MaxNum)
                {
                    return numberUpDown.MaxNum;
                }
            }
            // An in-range value is returned as a plain double, even when it arrived as a string.
            return baseValue;
        }

        /// <summary>
        /// 值改变
        /// </summary>
        /// <param name="d">数值</param>
        /// <param name="e">参数</param>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumberUpDown numberUpDown = (NumberUpDown)d;
            // The property system boxes the double? values as either null or a double, so both
            // casts back to double? hold.
            numberUpDown.OnValueChanged((Nullable<double>)e.OldValue, (Nullable<double>)e.NewValue);
        }

        /// <summary>
        /// 当PropertyValue(NumberUpDown的Num属性)值发生改变
        /// </summary>
        /// <param name="oldValue">旧值</param>
        /// <param name="newValue">新值</param>
        protected virtual void OnValueChanged(Nullable<double> oldValue, Nullable<double> newValue)
        {
            // Clearing the value empties the Label but leaves the button states as they were.
            if (newValue == null)
            {
                if (textBox != null)
                {
                    textBox.Content = null;
                }
                return;
            }

            //数值改变时设置按钮是否可点击
            if (this.numberUp != null && !this.numberUp.IsEnabled)
            {
                this.numberUp.IsEnabled = true;
            }
            if (this.numberDown != null && !this.numberDown.IsEnabled)
            {
                this.numberDown.IsEnabled = true;
            }

            if (IsDateTime)
            {
                DateTime dateResult;
                // Num already holds newValue here: the change callback runs after the value is
                // stored, and the other callers pass Num for both arguments.
                if (DateTime.TryParseExact(Num.ToString(), "yyyyMMdd", GetCulture(), DateTimeStyles.None, out dateResult) == true)
                {
                    // At or before MinDateTime the down button is disabled; at or after
                    // MaxDateTime the up button is disabled.
                    if (dateResult.CompareTo(MinDateTime) <= 0 && this.numberDown != null)
                    {
                        this.numberDown.IsEnabled = false;
                    }
                    if (dateResult.CompareTo(MaxDateTime) >= 0 && this.numberUp != null)
                    {
                        this.numberUp.IsEnabled = false;
                    }
                }
                else
                {
                    // For an unreadable date the Label shows GetDefaultValue's fallback,
                    // MinDateTime as a yyyyMMdd number, but only this local changes and Num keeps
                    // its stored value.
                    newValue = (Nullable<double>)GetDefaultValue();
                }
            }
            else
            {
                double? maxNum = newValue;
                double? minNum = this.MinNum;
                // The down button is disabled when the value is at or below MinNum, and the up
                // button when it is at or above MaxNum. For example, 30 with MaxNum 30 disables
                // up.
                if (maxNum <= minNum && maxNum != null && minNum != null && numberDown != null)
                {
                    numberDown.IsEnabled = false;
                }
                double? minNum2 = newValue;
                double? maxNum2 = this.MaxNum;
                if (minNum2 >= maxNum2 && minNum2 != null && maxNum2 != null && numberUp != null)
                {
                    numberUp.IsEnabled = false;
                }
            }

            //设置Label显示的值
            if (textBox != null)
            {
                if (newValue == null)
                {
                    textBox.Content = null;
                }
                else
                {
                    // StringFormat is a composite format with the value as argument 0. The default
                    // is "{0:00}".
                    textBox.Content = string.Format(StringFormat, newValue.Value);
                }
            }
        }

        /// <summary>
        /// 设置NumberUpDown的IsReadOnly标志位是否改变的回调函数
        /// </summary>
        /// <param name="d">参数1</param>
        /// <param name="e">参数2</param>
        private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                NumberUpDown numberUpDown = (NumberUpDown)d;
                // A read-only control detaches the Label's input handlers and an editable one
                // attaches them; the display is then refreshed with the current Num.
                numberUpDown.SetUnReadOnly(((Nullable<bool>)e.NewValue).GetValueOrDefault());
                numberUpDown.OnValueChanged(numberUpDown.Num, numberUpDown.Num);
            }
        }

        /// <summary>
        /// 检查文化环境Culture是否发生改变
        /// </summary>
        /// <param name="d">变量1</param>
        /// <param name="e">变量2</param>
        private static void OnCultureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumberUpDown numberUpDown = (NumberUpDown)d;
            if (e.NewValue != e.OldValue)
            {
                // Only the display is refreshed; Num keeps its stored number, and only how dates
                // in it are parsed depends on the culture.
                numberUpDown.OnValueChanged(numberUpDown.Num, numberUpDown.Num);
            }
        }

        /// <summary>
        /// 值类型是否为日期类型改变的回调函数
        /// </summary>
        /// <param name="d">参数1</param>
        /// <param name="e">参数2</param>
        private static void OnIsDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            NumberUpDown numberUpDown = (NumberUpDown)d;
            // Turning date mode on replaces Num with MinDateTime as a number, so the default
            // 1900-01-01 gives 19000101; turning it off resets Num to MinNum. The assignment is
            // coerced under the new mode, because the property already holds its new value when
            // this callback runs.
            if ((bool)e.NewValue)
            {
                numberUpDown.Num = Convert.ToDouble(numberUpDown.MinDateTime.Value.ToString("yyyyMMdd"));
            }
            else
            {
                numberUpDown.Num = numberUpDown.MinNum;
            }
            // The explicit refresh also covers the case where the assigned Num equals the old one,
            // when no change callback fires.
            numberUpDown.OnValueChanged(numberUpDown.Num, numberUpDown.Num);

        }

        /// <summary>
        /// 覆盖基础组件
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each named part is looked up in the applied template, and any missing or wrongly
            // typed part causes the exception below.
            this.numberUp = this.GetTemplateChild("PART_NumberUp") as RepeatButton;
            this.numberDown = this.GetTemplateChild("PART_NumberDown") as RepeatButton;
            this.textBox = this.GetTemplateChild("PART_TextBox") as Label;
            if (this.numberUp == null || this.numberDown == null || this.textBox == null)
            {
                throw new InvalidOperationException(string.Format("必须在NumberUpDown组件中包括{0}和{1}组件.", "PART_NumberUp", "PART_NumberDown", "PART_TextBox"));
            }
            bool flag = this.IsReadOnly.GetValueOrDefault();
            // SetUnReadOnly does nothing while the parts are null, so the read-only state set
            // before the template was applied only takes effect here.
            this.SetUnReadOnly(flag);
            this.numberUp.Click += new RoutedEventHandler(this.NumberUp_Click);
            this.numberDown.Click += new RoutedEventHandler(this.NumberDown_Click);
            this.numberUp.PreviewMouseUp += new MouseButtonEventHandler(this.NumberUp_PreviewMouseUp);
            this.numberDown.PreviewMouseUp += new MouseButtonEventHandler(this.NumberDown_PreviewMouseUp);
            // The first display of the Label and the first button states, computed from whatever
            // Num was set before the template existed.
            this.OnValueChanged(this.Num, this.Num);
        }

        /// <summary>
        /// 鼠标滚轮滚动时按步长调整数值
        /// </summary>
        /// <param name="e">MouseWheelEventArgs引发事件的参数</param>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);
            // The wheel only changes the value while the Label is focused or under the mouse
            // pointer.
            if (!this.textBox.IsFocused && !this.textBox.IsMouseOver)
            {
                return;
            }
            if (this.IsReadOnly == true)
            {
                return;
            }

            // Delta is divided as integers, so each full 120 units counts as one step; for
            // example, -240 gives -2 and 60 gives 0.
            double delta = e.Delta / 120;
            if (IsDateTime)
            {
                DateTime dateResult;
                if (DateTime.TryParseExact(Num.GetValueOrDefault().ToString(), "yyyyMMdd", GetCulture(), DateTimeStyles.None, out dateResult) == true)
                {
                    // In date mode the wheel moves the date by months, so 19000115 with Interval 1
                    // and one notch up becomes "19000215" and is then clamped against MaxDateTime.
                    Num = (Nullable<double>)OnCoerceNumChangedCallback(this, dateResult.AddMonths((int)(delta * Interval).Value).ToString("yyyyMMdd"));
                }
                else
                {
                    // When the current value does not read as a yyyyMMdd date, a wheel step
                    // resets the value to MinDateTime instead of moving it.
                    Num = (Nullable<double>)OnCoerceNumChangedCallback(this, MinDateTime.Value.ToString("yyyyMMdd"));
                }
            }
            else
            {
                // A null Num steps from 0. A null Interval makes the sum null, which the coerce
                // step returns as null, clearing the value.
                Num = (Nullable<double>)OnCoerceNumChangedCallback(this, Num.GetValueOrDefault() + (delta * this.Interval));
            }
        }

        /// <summary>
        /// 设置NumberUpDown的状态
        /// </summary>
        /// <param name="IsReadOnly">指定NumberUpDown的可读性</param>
        private void SetUnReadOnly(bool IsReadOnly)
        {
            // Before the template is applied there is nothing to wire, and OnApplyTemplate calls
            // this method again once the parts exist.
            if (numberDown == null || numberUp == null || textBox == null)
            {
                return;
            }
            // Editable mode attaches the keyboard, text-input, focus and paste handlers to the
            // Label, and read-only mode detaches them. Removing a handler with a new delegate
            // works because delegates compare equal by target and method.
            if (!IsReadOnly)
            {
                textBox.PreviewKeyDown += new KeyEventHandler(this.TextBox_PreviewKeyDown);
                textBox.PreviewTextInput += new TextCompositionEventHandler(this.TextBox_PreviewTextInput);
                textBox.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                DataObject.AddPastingHandler(textBox, new DataObjectPastingEventHandler(this.TextBox_Pasting));
                return;
            }
            if (textBox != null)
            {
                textBox.PreviewKeyDown -= new KeyEventHandler(this.TextBox_PreviewKeyDown);
                textBox.PreviewTextInput -= new TextCompositionEventHandler(this.TextBox_PreviewTextInput);
                textBox.LostFocus -= new RoutedEventHandler(this.TextBox_LostFocus);
                DataObject.RemovePastingHandler(textBox, new DataObjectPastingEventHandler(this.TextBox_Pasting));
            }
        }

        /// <summary>
        /// 当输入焦点离开元素时调用。
        /// </summary>
        /// <param name="sender">事件发生的对象</param>
        /// <param name="e">事件参数</param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 按下键盘按键
        /// </summary>
        /// <param name="sender">触发时访问的对象</param>
        /// <param name="e">按键参数</param>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 当启用元素中的文本合成时发生（PreviewTextInput 附加事件到达其路由中的类）。
        /// </summary>
        /// <param name="sender">事件发生的对象</param>
        /// <param name="e">事件状态</param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// 文本改变时，根据文本设置数值
        /// </summary>
        /// <param name="sender">事件发生的对象</param>
        /// <param name="e">事件参数</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text clears Num. Text that does not parse leaves Num unchanged, and parsable
            // text such as "12" is clamped through the coerce step before it is assigned.
            TextBox currentTextBox = (TextBox)sender;
            if (string.IsNullOrEmpty(currentTextBox.Text))
            {
                this.Num = null;
                return;
            }
            double d;
            if (!this.StringToNum(currentTextBox.Text, out d))
            {
                e.Handled = true;
                return;
            }
            this.Num = (Nullable<double>)OnCoerceNumChangedCallback(this, d);
            e.Handled = true;
        }

        /// <summary>
        /// 当控件输入前，检查这个文本是否合法
        /// </summary>
        /// <param name="sender">发送事件的对象</param>
        /// <param name="e">执行参数</param>
        private void TextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            TextBox currentTextBox = (TextBox)sender;
            string baseString = (string)currentTextBox.Text;
            // Pastes that carry no text format are let through untouched.
            bool isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            if (!isText)
            {
                return;
            }
            string text = e.SourceDataObject.GetData(DataFormats.Text) as string;

            // Builds the text as it would read after the paste replaces the selection. For
            // example, "123" with "2" selected and "45" pasted gives "1453"; if that does not
            // parse as a number, the paste is cancelled.
            string NumString = baseString.Substring(0, currentTextBox.SelectionStart) + text + baseString.Substring(currentTextBox.SelectionStart + currentTextBox.SelectionLength);
            double d;
            if (!this.StringToNum(NumString, out d))
            {
                e.CancelCommand();
            }
            return;
        }

        /// <summary>
        /// 判断强制转换的可行性
        /// </summary>
        /// <param name="s">强制转换的字符串</param>
        /// <param name="d">接受数值的参数</param>
        private bool StringToNum(string s, out double d)
        {
            // NumberStyles.Any accepts signs, group separators, a currency symbol, exponents and
            // parentheses, following the culture from GetCulture.
            return double.TryParse(s, NumberStyles.Any, this.GetCulture(), out d);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NumberUpDown()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 按下"减少"按钮
        /// </summary>
        /// <param name="sender">触发事件按钮</param>
        /// <param name="e">事件参数</param>
        private void NumberDown_Click(object sender, RoutedEventArgs e)
        {
            // Down passes isDown true, so ChangedValue steps the value by minus one Interval.
            ChangedValue(true);
        }
        
        /// <summary>
        /// 按下"增加"按钮
        /// </summary>
        /// <param name="sender">触发事件按钮</param>
        /// <param name="e">事件参数</param>
        private void NumberUp_Click(object sender, RoutedEventArgs e)
        {
            ChangedValue(false);
        }

        /// <summary>
        /// "增加"按钮上松开鼠标
        /// </summary>
        /// <param name="sender">触发事件按钮</param>
        /// <param name="e">事件参数</param>
        private void NumberUp_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The return value is discarded; on mouse-up this only re-runs GetDefaultValue's
            // check, which may disable the down button when Num is out of range or not a date.
            GetDefaultValue();
        }

        /// <summary>
        /// "减少"按钮上松开鼠标
        /// </summary>
        /// <param name="sender">触发事件按钮</param>
        /// <param name="e">事件参数</param>
        private void NumberDown_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            GetDefaultValue();
        }

        /// <summary>
        /// 按步长改变数值
        /// </summary>
        /// <param name="isDown">是否减小</param>
        private void ChangedValue(bool isDown)
        {
            // Read-only stops stepping even though the buttons themselves stay clickable.
            if (this.IsReadOnly == true)
            {
                return;
            }
            double value = isDown ? -1 : 1;
            if (IsDateTime)
            {
                DateTime dateResult;
                if (DateTime.TryParseExact(Num.ToString(), "yyyyMMdd", GetCulture(), DateTimeStyles.None, out dateResult) == true)
                {
                    // The step counts in months, and AddMonths caps the day at the month's end, so
                    // 1900-01-31 plus one month gives 1900-02-28.
                    double delta = value * Interval.Value;
                    DateTime date = dateResult.AddMonths((int)delta);

                    this.Num = (Nullable<double>)OnCoerceNumChangedCallback(this, date.ToString("yyyyMMdd"));
                }
                else
                {
                    // When the current value is not a readable date, a button step resets it to
                    // MinDateTime.
                    this.Num = (Nullable<double>)OnCoerceNumChangedCallback(this, MinDateTime.Value.ToString("yyyyMMdd"));
                }
            }
            else
            {
                // A null Num steps from 0. For example, Num 29.5 with Interval 1 stepped up gives
                // 30.5, which the coerce step clamps to the default MaxNum of 30.
                double num = this.Num.GetValueOrDefault();
                double? delta = value * this.Interval;
                this.Num = (Nullable<double>)OnCoerceNumChangedCallback(this, num + delta);
            }
        }

        /// <summary>
        /// 构建默认数值
        /// </summary>
        static NumberUpDown()
        {
            // The default style key is this type, so the theme style that supplies the template
            // parts is used; content alignment defaults to right and centred.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberUpDown), new FrameworkPropertyMetadata(typeof(NumberUpDown)));
            HorizontalContentAlignmentProperty.OverrideMetadata(typeof(NumberUpDown), new FrameworkPropertyMetadata(HorizontalAlignment.Right));
            VerticalContentAlignmentProperty.OverrideMetadata(typeof(NumberUpDown), new FrameworkPropertyMetadata(VerticalAlignment.Center));
        }
        #endregion
    }
}
