/*
 * Rejects any edit that leaves a digit in a TextBox marked with IsChar, by restoring the last
 * accepted text. Setting IsChar wires the TextBox's events. Loaded and Unloaded keep the TextHash
 * entry in step with the control's presence in the tree. TextChanged checks each new text against
 * _REGEX_ and either stores it as accepted or rolls back to the stored text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace ElraDor.ResourceDic.TextBoxs
{
    public class CharHelper
    {
        /// <summary>
        /// One entry per loaded TextBox that has IsChar set; holds the last text that passed the
        /// check, used to roll back a rejected edit.
        /// </summary>
        private static Dictionary<TextBox, string> TextHash = new Dictionary<TextBox, string>();

        /// <summary>
        /// Matches only strings that contain no character 0 to 9, so "abc" and the empty string
        /// pass while "a1" fails.
        /// </summary>
        private static string _REGEX_ = @"^[^0-9]*$";

        public static readonly DependencyProperty IsCharProperty =
            DependencyProperty.RegisterAttached(
                "IsChar", typeof(bool), typeof(CharHelper),
                new PropertyMetadata(false, IsCharCallBack));

        public static bool GetIsChar(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsCharProperty);
        }

        public static void SetIsChar(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCharProperty, value);
        }

        private static void IsCharCallBack(object d, DependencyPropertyChangedEventArgs e)
        {
            TextBox txt = d as TextBox;
            if (txt != null)
            {
                //将当前文本添加进HASH表中
                if (!TextHash.Keys.Contains(txt))
                {
                    TextHash.Add(txt, txt.Text);
                }
                // Handlers are removed before being added, so setting IsChar true more than once
                // does not attach them twice; when the new value is false they stay removed.
                txt.TextChanged -= new TextChangedEventHandler(Text_TextChanged);
                txt.LostFocus -= new RoutedEventHandler(Text_LostFocus);
                txt.Loaded -= new RoutedEventHandler(Text_Loaded);
                txt.Unloaded -= new RoutedEventHandler(Text_Unloaded);
                //注册事件
                if ((bool)e.NewValue == true)
                {
                    txt.TextChanged += new TextChangedEventHandler(Text_TextChanged);
                    txt.LostFocus += new RoutedEventHandler(Text_LostFocus);
                    txt.Loaded += new RoutedEventHandler(Text_Loaded);
                    txt.Unloaded += new RoutedEventHandler(Text_Unloaded);
                }
            }
        }


        private static void Text_Loaded(object d, object e)
        {
            TextBox txt = d as TextBox;
            if (!TextHash.ContainsKey(txt))
            {
                TextHash.Add(txt, txt.Text);
            }
        }

        private static void Text_Unloaded(object d, object e)
        {
            // With the entry gone, TextChanged returns early until Loaded adds the current text
            // back.
            TextHash.Remove(d as TextBox);
        }

        private static void Text_LostFocus(object d, object e)
        {
            TextBox txt = d as TextBox;
            int selectedIndex = txt.SelectionStart;
        }

        private static void Text_TextChanged(object d, object e)
        {
            TextBox txt = d as TextBox;
            if (!TextHash.ContainsKey(txt))
            {
                return;
            }
            int selectedIndex = txt.SelectionStart;
            //字符类型
            if (Regex.IsMatch(txt.Text, _REGEX_))
            {
                TextHash[txt] = txt.Text;
            }
            else
            {
                // The caret is moved one place left, treating the rejected edit as one inserted
                // character: typing "1" into "ab" puts the caret at 3, and after the restore to
                // "ab" it sits at 2.
                txt.Text = TextHash[txt];
                if (selectedIndex - 1 >= 0)
                {
                    txt.SelectionStart = selectedIndex - 1;
                }
            }
        }
    }
}
