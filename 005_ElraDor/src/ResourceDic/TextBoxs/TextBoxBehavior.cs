using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
namespace ElraDor.ResourceDic.TextBoxs
{
    public class TextBoxBehavior : Behavior<TextBox>
    {
        #region 是否可以为空

        //Dependency property starts here
        public static readonly DependencyProperty CanEmptyProperty =
            DependencyProperty.Register("CanEmpty", typeof(bool), typeof(TextBoxBehavior), new UIPropertyMetadata(true));

        //Dependency property ends here

        //Regular property starts here
        public bool CanEmpty
        {
            get { return (bool)GetValue(CanEmptyProperty); }//Getting the value from dependency property
            set { SetValue(CanEmptyProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here

        #endregion

        #region 设置整数位与小数位

        //Dependency property starts here
        public static readonly DependencyProperty IntegerProperty =
            DependencyProperty.Register("Integer", typeof(int), typeof(TextBoxBehavior), new UIPropertyMetadata(12));

        //Dependency property ends here

        //Regular property starts here
        public int Integer
        {
            get { return (int)GetValue(IntegerProperty); }//Getting the value from dependency property
            set { SetValue(IntegerProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here

        //Dependency property starts here
        public static readonly DependencyProperty DecimalProperty =
            DependencyProperty.Register("Decimal", typeof(int), typeof(TextBoxBehavior), new UIPropertyMetadata(5));

        //Dependency property ends here

        //Regular property starts here
        public int Decimal
        {
            get { return (int)GetValue(DecimalProperty); }//Getting the value from dependency property
            set { SetValue(DecimalProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here

        #endregion

        #region 自动补位

        //Dependency property starts here
        public static readonly DependencyProperty AutoPadDecimalProperty =
            DependencyProperty.Register("AutoPadDecimal", typeof(bool), typeof(TextBoxBehavior), new UIPropertyMetadata(true));

        //Dependency property ends here

        //Regular property starts here
        public bool AutoPadDecimal
        {
            get { return (bool)GetValue(AutoPadDecimalProperty); }//Getting the value from dependency property
            set { SetValue(AutoPadDecimalProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here


        #endregion

        #region 是否可以输入负数

        //Dependency property starts here
        public static readonly DependencyProperty CanMinusProperty =
            DependencyProperty.Register("CanMinus", typeof(bool), typeof(TextBoxBehavior), new UIPropertyMetadata(true));

        //Dependency property ends here

        //Regular property starts here
        public bool CanMinus
        {
            get { return (bool)GetValue(CanMinusProperty); }//Getting the value from dependency property
            set { SetValue(CanMinusProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here

        #endregion



        #region 类型

        //Dependency property starts here
        public static readonly DependencyProperty DataTypeProperty =
            DependencyProperty.Register("DataType", typeof(DataType), typeof(TextBoxBehavior), new UIPropertyMetadata(DataType.Decimal));

        //Dependency property ends here

        //Regular property starts here
        public DataType DataType
        {
            get { return (DataType)GetValue(DataTypeProperty); }//Getting the value from dependency property
            set { SetValue(DataTypeProperty, value); }//Setting the value to the dependency property
        }
        //Regular property ends here

        #endregion


        protected override void OnAttached()
        {
            base.AssociatedObject.TextChanged += TextBoxTextChanged;
            // The preview event fires before focus actually leaves, so the text is formatted while
            // the box still has focus.
            base.AssociatedObject.PreviewLostKeyboardFocus += KeyboardFocusChanged;
            base.OnAttached();
        }

        /// <summary>
        /// Formats the text when focus is about to leave. Unparseable non-empty text is left as
        /// typed, and only parseable text gets a leading zero and padding.
        /// </summary>
        private void KeyboardFocusChanged(object d, KeyboardFocusChangedEventArgs e)
        {
            var textBox = d as TextBox;
            string text;
            text = (string)textBox.Text;
            decimal tempDecimal = 0;
            if (decimal.TryParse(text, out tempDecimal))
            {
                //以小数点开头时在前面补0
                if (this.DataType == DataType.Decimal && text.StartsWith("."))
                {
                    text = "0" + text;
                }

                //自动补0
                if (AutoPadDecimal && this.DataType == DataType.Decimal)
                {
                    //判断是否出现小数点,以及小数点后的位数
                    int tempIndex = text.IndexOf('.');
                    int Num1 = 0;
                    if (tempIndex != -1)
                    {
                        // Counts the digits after the point, e.g. "1.2" has the point at index 1
                        // and length 3, so Num1 is 1.
                        Num1 = text.Length - tempIndex - 1;
                    }
                    if (Num1 < Decimal)
                    {
                        // With Decimal 5, "1.2" becomes "1.20000", and "12" gets a point first and
                        // becomes "12.00000".
                        text = text + (tempIndex == -1 ? "." : "") + new string('0', Decimal - Num1);
                    }
                }

                if (tempDecimal == 0 & text != "0")
                {
                    text = "0";
                }
            }
            else
            {
                // Only empty text is turned into "0". A String field with CanEmpty true keeps its
                // empty text.
                if (this.DataType != DataType.String || !CanEmpty)
                {
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        text = "0";
                    }
                }
            }

            // Writing Text raises TextChanged, so it is only written when the value really
            // changed.
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
        }

        private void TextBoxTextChanged(object d, TextChangedEventArgs e)
        {
            var textBox = d as TextBox;
            string regexString = string.Empty;

            switch (DataType)
            {
                case DataType.String:
                    regexString = string.Empty;

                    break;

                case DataType.Integer:

                    // Doubled braces escape string.Format, so Integer 12 gives ^(\d{0,12})$.
                    regexString = string.Format(@"^(\d{{0,{0}}})$", Integer);

                    break;
                case DataType.Decimal:
                    // With the defaults 12 and 5, "123.45" and "123." match, but a second point or
                    // a sixth decimal digit does not.
                    regexString = string.Format(@"^(\d{{0,{0}}})(\.?)?(\d{{0,{1}}})$", Integer, Decimal);

                    break;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(regexString))
            {
                return;
            }

            VerifyText(textBox, e, regexString);





        }

        #region 输入规则

        private void VerifyText(TextBox textBox, TextChangedEventArgs e, string input)
        {

            int CaretIndex;

            string val;

            // An empty box needs no checks. The focus handler fills it when the field is left.
            if (string.IsNullOrEmpty(textBox.Text))
            {
                return;
            }

            CaretIndex = textBox.SelectionStart;

            val = textBox.Text;

            //开头被删除的字符数
            int removedCount = 0;

            bool canMinus = false;
            // A minus sign counts only at the start, or typed at the end after a zero value such
            // as "00-". Anywhere else it is checked by the regex like any other character.
            int minusIndex = val.IndexOf("-");
            if (minusIndex == 0)
            {
                canMinus = true;
            }
            else if (minusIndex == val.Length - 1)
            {
                //在0后输入负号时，转为负数
                string head = val.Substring(0, minusIndex);
                double headValue = 0d;
                if (double.TryParse(head, out headValue) && headValue == 0d)
                {
                    canMinus = true;
                    // For "00-" this leaves "-", which the next step strips. The sign is put back
                    // in front later, giving "-".
                    val = val.Remove(0, minusIndex);
                    CaretIndex -= minusIndex;
                    removedCount += minusIndex;
                }
            }

            // The sign is taken off before the zero trimming and the regex check, since neither
            // pattern allows "-". removedCount keeps the later change offsets lined up with the
            // shortened text.
            if (canMinus)
            {
                val = val.Remove(0, 1);
                CaretIndex--;
                removedCount++;
            }

            //去掉多余的开头的0
            while (val.StartsWith("0") && val.Length != 1 && !val.StartsWith("0."))
            {
                val = val.Remove(0, 1);
                CaretIndex--;
                removedCount++;
            }

            var regex = new System.Text.RegularExpressions.Regex(input);


            if (!regex.IsMatch(val))
            {
                //找到当前修改不合理的地方，将其删除
                foreach (var change in e.Changes)
                {
                    // Change offsets refer to the text before trimming, so the removed leading
                    // characters are subtracted and the result is clamped at 0.
                    int start = Math.Max(change.Offset - removedCount, 0);

                    // Clamped so the removal never runs past the end of the shortened text.
                    int length = Math.Min(change.AddedLength, val.Length - start);

                    val = val.Remove(start, length);

                    //改变的位置在光标之后，则光标不移动
                    if (change.Offset > CaretIndex) continue;

                    CaretIndex -= length;

                }
            }

            // The sign taken off above is restored only when CanMinus allows it, so with CanMinus
            // false the minus is dropped.
            if (CanMinus & canMinus)
            {
                val = "-" + val;
                CaretIndex++;
            }

            // Setting Text runs this handler again. On that pass the text already matches, so
            // nothing is written and the recursion ends.
            if (val != textBox.Text)
            {
                textBox.Text = val;
                // The caret index can go below zero after the removals above, so it is clamped.
                textBox.SelectionStart = Math.Max(0, CaretIndex);
            }
        }

        #endregion

        protected override void OnDetaching()
        {
            base.AssociatedObject.TextChanged -= TextBoxTextChanged;
            base.AssociatedObject.PreviewLostKeyboardFocus -= KeyboardFocusChanged;
            base.OnDetaching();
        }
    }
}
