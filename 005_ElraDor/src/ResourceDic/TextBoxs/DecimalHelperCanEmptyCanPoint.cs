/*
 * Uses the same attached-flag scheme as DecimalHelperCanEmpty but keeps its own dictionary and a
 * looser pattern. A TextBox with IsDecimal set true keeps only text that fits the pattern, and any
 * other edit is replaced by its last accepted text. Setting the flag stores the box's text and
 * wires its text, focus and load handlers. Unload forgets the box and load registers it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.ResourceDic.TextBoxs
{
    public class DecimalHelperCanEmptyCanPoint//空值和小数 bool IsDecimalProperty
    {
        #region IsDecimalProperty
        /// <summary>
        /// This registration is separate from the sibling class, so the two IsDecimal flags are
        /// independent properties despite sharing a name.
        /// </summary>
        public static readonly DependencyProperty IsDecimalProperty =
           DependencyProperty.RegisterAttached(
               "IsDecimal",
               typeof(bool),
               typeof(ElraDor.ResourceDic.TextBoxs.DecimalHelperCanEmptyCanPoint),
               new PropertyMetadata(false, new PropertyChangedCallback(OnLimitToDecimalChanged))
           );

        public static bool GetIsDecimal(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDecimalProperty);
        }

        //设置是否可输入小数的DependencyProperty属性值  
        public static void SetIsDecimal(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDecimalProperty, value);
        }
        #endregion
        /// <summary>
        /// Last accepted text per loaded box, used to undo a rejected edit. An entry is removed when
        /// its box unloads.
        /// </summary>
        private static Dictionary<TextBox, string> currentValues;
        static string IsDecimalValidationPattern;
        private static void OnLimitToDecimalChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            TextBox limitToDecimalTextBox = d as TextBox;

            // Seeds the stored text from the box when the flag changes, so that a rejected first
            // edit has a value to restore.
            if (limitToDecimalTextBox != null && !currentValues.Keys.Contains(limitToDecimalTextBox))
            {
                currentValues.Add(limitToDecimalTextBox, limitToDecimalTextBox.Text);
            }

            // Removing before adding keeps at most one subscription per event, however often the
            // flag is set.
            limitToDecimalTextBox.TextChanged -= LimitToDecimalTextBox_TextChanged;
            limitToDecimalTextBox.LostFocus -= limitToDecimalTextBox_LostFocus;
            limitToDecimalTextBox.Loaded -= limitToDecimalTextBox_Loaded;
            limitToDecimalTextBox.Unloaded -= limitToDecimalTextBox_Unloaded;

            if ((bool)e.NewValue)
            {
                limitToDecimalTextBox.TextChanged += LimitToDecimalTextBox_TextChanged;
                limitToDecimalTextBox.LostFocus += limitToDecimalTextBox_LostFocus;
                limitToDecimalTextBox.Loaded += limitToDecimalTextBox_Loaded;
                limitToDecimalTextBox.Unloaded += limitToDecimalTextBox_Unloaded;
            }
        }

        private static void limitToDecimalTextBox_Loaded(object d, object e)
        {
            TextBox limitToDecimalTextBox = d as TextBox;
            if (!currentValues.ContainsKey(limitToDecimalTextBox))
            {
                currentValues.Add(limitToDecimalTextBox, limitToDecimalTextBox.Text);
            }
        }

        private static void limitToDecimalTextBox_Unloaded(object d, object e)
        {
            currentValues.Remove(d as TextBox);
        }

        private static void limitToDecimalTextBox_LostFocus(object d, object e)
        {
            TextBox limitToDecimalTextBox = d as TextBox;
            // Writes '0' back unchanged and puts the caret after it, at index 1.
            if (limitToDecimalTextBox.Text == (string)"0")
            {
                limitToDecimalTextBox.Text = "0";
                limitToDecimalTextBox.SelectionStart = 1;
            }
        }

        private static void LimitToDecimalTextBox_TextChanged(object d, object e)
        {
            TextBox limitToDecimalTextBox = d as TextBox;
            // Boxes without an entry, for example after unloading, are not checked.
            if (!currentValues.ContainsKey(limitToDecimalTextBox))
            {
                return;
            }
            int textBoxLength = limitToDecimalTextBox.SelectionStart;//修改之前的值长度
            // A Regex is built from the pattern on every change. A match becomes the box's new
            // last accepted text.
            if (new Regex(IsDecimalValidationPattern).IsMatch((string)limitToDecimalTextBox.Text))
            {
                currentValues[limitToDecimalTextBox] = (string)limitToDecimalTextBox.Text;
                return;
            }
            else
            {
                // Writing the stored text back runs this handler again on that text. The caret
                // then moves one place left of where the edit left it, unless it was at 0.
                limitToDecimalTextBox.Text = currentValues[limitToDecimalTextBox];
                if ((textBoxLength - 1) < 0)
                    return;
                limitToDecimalTextBox.SelectionStart = (textBoxLength - 1);
            }
        }
        static DecimalHelperCanEmptyCanPoint()
        {
            currentValues = new Dictionary<TextBox, string>();
            // Accepts '', '0', '12', '12.', and digits followed by a dot and exactly one more
            // character, such as '3.5'. '3.55' is rejected.
            IsDecimalValidationPattern = @"(^[1-9]([0-9]+)?\.?$)|(^(0)$)|(^\d+\..$)|(^$)";
        }
    }
}
