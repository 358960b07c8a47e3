/*
 * An attached boolean property that, when set true on a TextBox, filters what can be typed into
 * it. A shared static dictionary keyed by TextBox holds the last accepted text for each box.
 * TextChanged checks every edit against a pattern and either stores the new text or puts the
 * stored text back. Empty text, and text that parses as integer zero, is first replaced by a fixed
 * string. Loaded and Unloaded add and remove the dictionary entry, and TextChanged ignores any box
 * that has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace ElraDor.ResourceDic.TextBoxs
{
    public partial class DecimalHelperZero
    {
        public DecimalHelperZero()
        {
            InitializeRuntime();
            a6af4LFCcJd0aSObodg(this);
        }
        private static void a6af4LFCcJd0aSObodg(object obj) { }
        /// <summary>
        /// Holds each box's last text that matched filterPattern, or its text when first attached
        /// or loaded.
        /// </summary>
        private static Dictionary<TextBox, string> dictionaryOriginalValue;
        private static String filterPattern;
        /// <summary>
        /// Defaults to false, and each change is routed to IsDecimalChangedCallback.
        /// </summary>
        public static readonly DependencyProperty IsDecimalProperty;
        public static bool GetIsDecimal(DependencyObject obj) { return (bool)obj.GetValue(IsDecimalProperty); }
        public static void SetIsDecimal(DependencyObject obj, bool value) { obj.SetValue(IsDecimalProperty, value); }
        private static void IsDecimalChangedCallback(object d, DependencyPropertyChangedEventArgs e)
        {
            var txt = d as TextBox;
            // Every box gets an entry here, holding its text, so the lookup when restoring a
            // rejected value never misses. The entry is removed when the box unloads and added
            // again when it loads.
            if (!dictionaryOriginalValue.Keys.Contains(txt))
                dictionaryOriginalValue.Add(txt, txt.Text);
            // Detaching first keeps each handler attached at most once when true is set again, and
            // setting false leaves them all detached.
            txt.TextChanged -= new TextChangedEventHandler(textBox_TextChanged);
            txt.LostFocus -= new RoutedEventHandler(textBox_LostFocus);
            txt.Loaded -= new RoutedEventHandler(textBox_Loaded);
            txt.Unloaded -= new RoutedEventHandler(textBox_Unloaded);
            if ((bool)e.NewValue)
            {
                txt.TextChanged += new TextChangedEventHandler(textBox_TextChanged);
                txt.LostFocus += new RoutedEventHandler(textBox_LostFocus);
                txt.Loaded += new RoutedEventHandler(textBox_Loaded);
                txt.Unloaded += new RoutedEventHandler(textBox_Unloaded);
            }
        }
        private static void textBox_Loaded(object sender, object e)
        {
            var txt = sender as TextBox;
            if (!dictionaryOriginalValue.ContainsKey(txt))
                dictionaryOriginalValue.Add(txt, txt.Text);
        }
        private static void textBox_Unloaded(object sender, object e)
        {
            // After removal, TextChanged does nothing for this box until Loaded adds it back.
            dictionaryOriginalValue.Remove(sender as TextBox);
        }
        /// <summary>
        /// Creates the dictionary and pattern and registers the attached property, so all of these
        /// exist before any callback or handler runs.
        /// </summary>
        static DecimalHelperZero()
        {
            InitializeRuntime();
            dictionaryOriginalValue = new Dictionary<TextBox, string>();
            filterPattern = (string)GetString(6770);
            IsDecimalProperty = DependencyProperty.RegisterAttached((string)GetString(6702), typeof(bool), typeof(DecimalHelperZero), new PropertyMetadata(false, IsDecimalChangedCallback));
        }
        private static void textBox_LostFocus(object sender, object e)
        {
            var txt = sender as TextBox;
            // When focus leaves with text equal to the string from GetString(6724), it is replaced
            // by the GetString(6730) string with the caret at 1.
            if (txt.Text == (string)GetString(6724))
            {
                txt.Text = (string)GetString(6730);
                txt.SelectionStart = 1;
            }
        }
        private static void textBox_TextChanged(object sender, object e)
        {
            var txt = sender as TextBox;
            if (!dictionaryOriginalValue.ContainsKey(txt))
                return;
            // The caret is captured before any rewrite, so a rejected edit can move it back by
            // one.
            var cursorPosition = txt.SelectionStart;

            if (string.IsNullOrEmpty(txt.Text))
            {
                txt.Text = (string)GetString(6730);
                txt.SelectionStart = 1;
            }
            int value = 0;
            // Any text parsing to zero is reset too, for example "00" or "-0", since int.TryParse
            // gives 0 for both.
            if (int.TryParse(txt.Text, out value) && value == 0)
            {
                txt.Text = (string)GetString(6730);
                txt.SelectionStart = 1;
            }
            if (new Regex(filterPattern).IsMatch(txt.Text))
            {
                dictionaryOriginalValue[txt] = txt.Text;
                // When this second pattern also matches the accepted text, leading copies of the
                // GetString(6730) string are stripped from the stored value, one character per
                // pass, and the result is written back.
                if (new Regex((string)GetString(6736)).IsMatch(txt.Text))
                {
                    while (dictionaryOriginalValue[txt].StartsWith((string)GetString(6730)))
                        dictionaryOriginalValue[txt] = dictionaryOriginalValue[txt].Remove(0, 1);
                    txt.Text = dictionaryOriginalValue[txt];
                    txt.SelectionStart = 1;
                }
            }
            else
            {
                // A rejected edit restores the last accepted text. For example, a caret at 4 moves
                // to 3, while a caret at 0 is left where the restore puts it.
                txt.Text = dictionaryOriginalValue[txt];

                if (cursorPosition - 1 >= 0)
                    txt.SelectionStart = cursorPosition - 1;
            }
        }
        /// <summary>
        /// Returns the stored value for the given number as an object, and callers cast it to
        /// string.
        /// </summary>
        internal static object GetString(int d)
        {
            return StringResources.HiddenStrings.Get(d);
        }
        internal static void InitializeRuntime()
        {
            AppBootstrap.Bootstrapper.Initialize();
        }
    }
}
