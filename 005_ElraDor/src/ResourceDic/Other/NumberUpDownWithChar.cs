/*
 * A WPF spin control that edits a whole number shown as a two-character code. The first character
 * is a digit 0–9 or an uppercase letter A–Z standing for 10–35, and the second is a digit, so the
 * value is first×10 + second and "Z9" is 359. Every Text value is coerced through TryParseValue
 * and FormatValue, and that coercion also stores the number in currentValue, which the step
 * buttons and the mouse wheel then move by Interval. MinValue and MaxValue are strings in the same
 * code, parsed into minNumber and maxNumber. After each change, OnTextChanged enables or disables
 * the two template buttons from currentValue and those limits.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.Generic;

namespace ElraDor.ResourceDic.Other
{
    [System.Windows.TemplatePart(Name = "PART_NumberUp", Type = typeof(System.Windows.Controls.Primitives.RepeatButton))]
    [System.Windows.TemplatePart(Name = "PART_NumberDown", Type = typeof(System.Windows.Controls.Primitives.RepeatButton))]
    public partial class NumberUpDownWithChar : System.Windows.Controls.Control
    {
        /// <summary>
        /// These stay null until a template is applied, which is why OnTextChanged and CheckValue
        /// test them before use.
        /// </summary>
        private RepeatButton numberUpLabel;
        private RepeatButton numberDownLabel;
        /// <summary>
        /// Letter digits for the first character: index 0 ('A') means 10 and index 25 ('Z') means
        /// 35. Lookups are case-sensitive, so lowercase letters never match.
        /// </summary>
        private List<char> letters;
        /// <summary>
        /// Numeric value last accepted by the Text coercion; the buttons and the wheel step from it
        /// instead of reparsing Text.
        /// </summary>
        private int currentValue;
        /// <summary>
        /// Parsed limits that follow MinValue and MaxValue. minNumber is updated only when MinValue
        /// actually changes, so until then the lower limit is 1.
        /// </summary>
        private int minNumber = 1;
        private int maxNumber = 359;

        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty MaxValueProperty;
        public static readonly DependencyProperty MinValueProperty;
        public static readonly DependencyProperty IntervalProperty;
        public static readonly DependencyProperty CultureProperty;

        static NumberUpDownWithChar()
        {
            #region ”√¿¥¥ÊΩ¡Õº∞¥≈•µƒ…Ë÷√

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberUpDownWithChar), new FrameworkPropertyMetadata(typeof(NumberUpDownWithChar)));

            #endregion

            #region ≤Œ ˝∂®“Â

            #region NetUI≥ﬂ¥Á◊¢≤·
            // Text binds two-way by default. Each value goes first through
            // OnPropertyValueChanging, which normalises or clamps it and sets currentValue, and
            // then through OnPropertyValueChanged, which refreshes the buttons.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(NumberUpDownWithChar), new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnPropertyValueChanged), new CoerceValueCallback(OnPropertyValueChanging)));
            #endregion

            #region MaxValueProperty◊¢≤·
            // The MaxValue coercion writes maxNumber as a side effect, so the limit follows even a
            // value that equals the current one.
            MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(string), typeof(NumberUpDownWithChar), new UIPropertyMetadata("359", new PropertyChangedCallback(OnMaxValueChanged), new CoerceValueCallback(OnMaxValueChanging)));
            #endregion

            #region MinValueProperty◊¢≤·
            MinValueProperty = DependencyProperty.Register("MinValue", typeof(string), typeof(NumberUpDownWithChar), new UIPropertyMetadata("0", new PropertyChangedCallback(OnMinValueChanged)));
            #endregion

            #region IntervalProperty◊¢≤·

            // Step size for the buttons and the wheel; it is read with .Value when stepping, so
            // stepping needs it set.
            IntervalProperty = DependencyProperty.Register("Interval", typeof(int?), typeof(NumberUpDownWithChar), new UIPropertyMetadata((int?)1));

            #endregion



            #region …Ë÷√Internal◊¢≤·

            Control.VerticalContentAlignmentProperty.OverrideMetadata(typeof(NumberUpDownWithChar), new FrameworkPropertyMetadata(VerticalAlignment.Center));
            Control.HorizontalContentAlignmentProperty.OverrideMetadata(typeof(NumberUpDownWithChar), new FrameworkPropertyMetadata(HorizontalAlignment.Right));

            #endregion

            #region CultureProperty◊¢≤·

            CultureProperty = DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(NumberUpDownWithChar), new PropertyMetadata(null, new PropertyChangedCallback(OnCultureChanged)));
            #endregion



            #endregion
        }

        #region …Ë÷√Internal◊¢≤·

        #region  ‰»Î
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion


        #region  ‰≥ˆ

        public string MaxValue
        {
            get { return (string)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        public string MinValue
        {
            get { return (string)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        public int? Interval
        {
            get { return (int?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        #endregion


        #endregion



        #region …Ë÷√Internal◊¢≤·

        /// <summary>
        /// Falls back to the element's Language when Culture is unset.
        /// </summary>
        private CultureInfo currentCulture { get { return Culture ?? Language.GetSpecificCulture(); } }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            numberUpLabel = this.GetTemplateChild("PART_NumberUp") as RepeatButton;
            numberDownLabel = this.GetTemplateChild("PART_NumberDown") as RepeatButton;
            // Both parts are required: a template missing either one throws, and handlers are
            // attached only when both exist.
            if (numberUpLabel != null)
            {
                if (numberDownLabel == null)
                {
                    throw new InvalidOperationException(string.Format("{0}  Ω≤ª‘⁄Template◊È¿Ô√Ê£¨«Î—È÷§TemplatePart{1}µƒ––º∞ «∑ÒΩ”Ã· ƒ“Ó‘⁄{1}≤ºæ÷∏››ª“—æ≠∫œ¿Ì°£", "PART_NumberUp", "PART_NumberDown"));
                }

                numberUpLabel.Click += NumberUp_Click;
                numberDownLabel.Click += NumberDown_Click;

                numberUpLabel.PreviewMouseUp += NumberUp_PreviewMouseUp;
                numberDownLabel.PreviewMouseUp += NumberDown_PreviewMouseUp;

                // Runs the button refresh once, so the enabled state matches currentValue and the
                // limits as soon as the template exists.
                OnTextChanged(Text, Text);
            }
            else
            {
                throw new InvalidOperationException(string.Format("{0}  Ω≤ª‘⁄Template◊È¿Ô√Ê£¨«Î—È÷§TemplatePart{1}µƒ––º∞ «∑ÒΩ”Ã· ƒ“Ó‘⁄{1}≤ºæ÷∏››ª“—æ≠∫œ¿Ì°£", "PART_NumberUp", "PART_NumberDown"));
            }
        }

        #region
        /// <summary>
        /// If currentValue lies within the limits, returns Text. Otherwise it disables the down
        /// button and returns MinValue.
        /// </summary>
        private object CheckValue()
        {
            if (currentValue <= maxNumber)
            {
                if (currentValue >= minNumber)
                {
                    return Text;
                }
            }
            if (numberDownLabel != null)
            {
                numberDownLabel.IsEnabled = false;
            }
            return MinValue;
        }


        /// <summary>
        /// When d is true the value steps up by Interval, otherwise down. The result is formatted
        /// and assigned to Text, which runs the coercion again and so refreshes currentValue and
        /// the buttons. Example: from 355 with Interval 10 going up gives 365, clamped to 359 and
        /// shown as "Z9".
        /// </summary>
        private void ChangeValue(bool d)
        {
            if (d)
            {
                // Unlike the wheel path, a step that would leave the limits is clamped to them
                // rather than ignored.
                currentValue += 1 * Interval.Value;
            }
            else
            {
                currentValue += -1 * Interval.Value;
            }
            currentValue = Math.Max(minNumber, Math.Min(maxNumber, currentValue));
            Text = FormatValue(currentValue);
        }

        /// <summary>
        /// Handles edits from a TextBox sender. An empty box sets Text to null, text that fails
        /// TryParseValue leaves Text unchanged, and a valid code is written back in canonical form,
        /// so "7" becomes "07".
        /// </summary>
        private void TextBox_TextChanged(object d, TextChangedEventArgs e)
        {
            int result;

            if (string.IsNullOrEmpty(((TextBox)d).Text))
            {
                Text = null;
                return;
            }
            else if (!TryParseValue(((TextBox)d).Text, out result))
            {
                e.Handled = true;
            }
            else
            {
                Text = FormatValue(result);
            }

            e.Handled = true;
        }


        #endregion
        #endregion

        #region Input
        #region Mouse


        /// <summary>
        /// Each 120 units of Delta is one step of Interval. Integer division drops partial deltas,
        /// so a Delta of 60 gives no step. Example: Delta -240 with Interval 5 from 30 gives 20. A
        /// step that would leave the limits is dropped whole.
        /// </summary>
        protected override void OnPreviewMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);

            if (IsFocused || IsMouseOver)
            {
                int mouseSlipLevel = e.Delta;
                int value = this.currentValue + ((int)(mouseSlipLevel / 120)) * Interval.Value;
                if (value < minNumber)
                    return;
                else if (value > maxNumber)
                    return;
                else
                {
                    currentValue = value;
                }
                Text = FormatValue(currentValue);
            }
        }

        #endregion




        #endregion

        #region Tool functions

        /// <summary>
        /// Accepts one digit, or two characters whose second is a digit and whose first is a digit
        /// or a letter from letters. Null, empty or longer text, a lone letter and lowercase
        /// letters all fail with e = 0. Examples: "7" gives 7, "07" gives 7, and "B3" gives
        /// (10+1)*10+3 = 113.
        /// </summary>
        private bool TryParseValue(string d, out int e)
        {
            int i, o;
            char id;

            e = 0;
            if (string.IsNullOrEmpty(d) || d.Length > 2)
            {
                e = 0;
                return false;
            }

            if (d.Length == 1 && int.TryParse(d, out e))
            {
                return true;
            }
            else if (d.Length == 2)
            {
                id = d[1];
                if (!int.TryParse(id.ToString(), out i))
                    return false;

                id = d[0];
                if (!int.TryParse(id.ToString(), out o))
                {
                    if (!letters.Contains(id))
                        return false;

                    o = 10 + letters.IndexOf(id);
                }

                e = o * 10 + i;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reverses TryParseValue and returns null for values outside [minNumber, maxNumber].
        /// Otherwise it writes tens then ones, using a letter once the tens reach 10. Examples: 7
        /// gives "07", 57 gives "57", and 359 gives letters[25] 'Z' plus "9".
        /// </summary>
        private string FormatValue(int d)
        {
            int r, o;

            if (d > maxNumber)
            {
                return null;
            }
            if (d >= minNumber)
            {
                r = d % 10;
                o = d / 10;
            }
            else
            {
                return null;
            }

            if (o <= 9)
                return o.ToString() + r;
            else
                return letters[o - 10] + r.ToString();

        }

        #endregion
        /// <summary>
        /// Fills the letter digits that TryParseValue and FormatValue index into.
        /// </summary>
        public NumberUpDownWithChar()
        {
            letters = new List<char> { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
        }
    }
    #region Dependency Properties
    public partial class NumberUpDownWithChar
    {
        /// <summary>
        /// An unparseable new MaxValue leaves maxNumber and the buttons as they were. A valid one
        /// sets the limit and refreshes the buttons.
        /// </summary>
        private static void OnMaxValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            int o;
            NumberUpDownWithChar nud = (NumberUpDownWithChar)d;
            // == on two object values compares references, not string contents.
            if (e.NewValue == e.OldValue)
                return;
            if (nud.TryParseValue((string)e.NewValue, out o))
            {
                nud.maxNumber = o;
            }
            else
            {
                return;
            }
            nud.OnTextChanged((string)nud.Text, (string)nud.Text);
        }

        private static object OnMaxValueChanging(object d, object e)
        {
            int o;
            NumberUpDownWithChar nud = (NumberUpDownWithChar)d;
            // string.Concat turns a null value into an empty string, which fails to parse and is
            // kept as the value.
            string maxValue = string.Concat(e);
            if (nud.TryParseValue((string)maxValue, out o))
            {
                nud.maxNumber = o;
                return maxValue;
            }
            return maxValue;
        }

        /// <summary>
        /// MinValue has no coercion, so minNumber changes only here, and only for parseable text.
        /// </summary>
        private static void OnMinValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            int o;
            NumberUpDownWithChar nud = (NumberUpDownWithChar)d;
            if (e.NewValue == e.OldValue)
                return;
            if (nud.TryParseValue((string)e.NewValue, out o))
            {
                nud.minNumber = o;
            }
            else
            {
                return;
            }
            nud.OnTextChanged((string)nud.Text, (string)nud.Text);
        }

        private static void OnPropertyValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            NumberUpDownWithChar nud = (NumberUpDownWithChar)d;
            nud.OnTextChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Coerces each Text value and records it in currentValue. Null passes through. Text that
        /// fails to parse is replaced by the formatted currentValue, so the shown value stays. A
        /// value outside the limits is clamped and the MinValue or MaxValue string is returned.
        /// Anything else comes back in canonical form. Example: with limits 1..359, "00" sets
        /// currentValue to 1 and returns MinValue, while "7" becomes "07".
        /// </summary>
        private static object OnPropertyValueChanging(object d, object e)
        {
            NumberUpDownWithChar nud;
            int value;

            if (e == null)
                return null;

            nud = (NumberUpDownWithChar)d;
            if (!nud.TryParseValue((string)e, out value))
            {
                return nud.FormatValue(nud.currentValue);
            }
            nud.currentValue = value;
            if (nud.currentValue < nud.minNumber)
            {
                nud.currentValue = nud.minNumber;
                return nud.MinValue;
            }
            else if (nud.currentValue > nud.maxNumber)
            {
                nud.currentValue = nud.maxNumber;
                return nud.MaxValue;
            }
            return nud.FormatValue(nud.currentValue);
        }

        /// <summary>
        /// A changed Culture only triggers the button refresh here.
        /// </summary>
        private static void OnCultureChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            NumberUpDownWithChar nud = (NumberUpDownWithChar)d;
            if (e.NewValue == e.OldValue)
                return;
            nud.OnTextChanged(nud.Text, nud.Text);
        }
    }
    #endregion

    #region Event Functions
    public partial class NumberUpDownWithChar
    {
        private void NumberDown_Click(object d, System.Windows.RoutedEventArgs e)
        { ChangeValue(false); }

        private void NumberUp_Click(object d, RoutedEventArgs e)
        {
            ChangeValue(true);
        }

        private void NumberUp_PreviewMouseUp(object d, MouseButtonEventArgs e)
        {
            CheckValue();
        }

        private void NumberDown_PreviewMouseUp(object d, MouseButtonEventArgs e)
        {
            CheckValue();
        }

        /// <summary>
        /// Works from currentValue and the limits, not from its arguments. Both buttons are
        /// re-enabled, then down is disabled at or below minNumber and up at or above maxNumber.
        /// Example: with limits 1..359 and currentValue 359, only the down button stays enabled.
        /// </summary>
        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            if (numberUpLabel != null && !numberUpLabel.IsEnabled)
            {
                numberUpLabel.IsEnabled = true;
            }
            if (numberDownLabel != null && !numberDownLabel.IsEnabled)
            {
                numberDownLabel.IsEnabled = true;
            }
            if (currentValue <= minNumber && numberDownLabel != null)
            {
                numberDownLabel.IsEnabled = false;
            }
            if (currentValue >= maxNumber && numberUpLabel != null)
            {
                numberUpLabel.IsEnabled = false;
            }
        }
        #endregion
    }
}
