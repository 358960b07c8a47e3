/*
 * Supplies text lookup for combo box searching. Item text is read by reflection from a named
 * property, falling back to the item's ToString. FindMatchingPrefix walks the items once, looking
 * for the first item whose text under any of the given property names contains the typed text. The
 * test is a case-sensitive substring match, not a true prefix match.
 */
#pragma warning disable CS0108 // 參考項目隱藏繼承的名稱
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElraDor.ResourceDic.Combobox
{
    public class TextSearch : DependencyObject
    {
        public static string GetPrimaryTextFromItem(DefinedComboBox itemsControl, object item, string displayMemberPath)
        {
            if (item == null)
            {
                // A null item gives empty text, and PropValue is never reached with it.
                return string.Empty;
            }

            return (string)PropValue(itemsControl, item, displayMemberPath);
        }

        private static string PropValue(object itemsControl, object item, object displayMemberPath)
        {
            // A null or empty path means the item's own ToString is the display text.
            if (String.IsNullOrEmpty((string)displayMemberPath))
            {
                return item.ToString();
            }
            else
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty((string)displayMemberPath);
                if (pi != null)
                {
                    // Concatenating with an empty string turns a null property value into empty
                    // text and any other value into its string form. For example, a property
                    // holding 5 gives "5".
                    return (string)(pi.GetValue(item, null) + "");
                }
                else
                {
                    // A path that names no public property falls back to the item's own text.
                    string text = item.ToString();
                    if (text != null)
                    {
                        return text;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        public static bool FindMatchingPrefix(ItemsControl itemsControl, IEnumerable<string> filters, string prefix, out int matchedItemIndex, out string matchedItemString)
        {
            ItemCollection items = itemsControl.Items;
            // Callers can tell a miss by matchedItemIndex still being -1 after the call.
            matchedItemIndex = -1;
            matchedItemString = string.Empty;
            int num = -1;
            int count = items.Count;
            if (count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(prefix))
            {
                return false;
            }
            int index = 0;
            while (index < count)
            {
                object item = items[index];
                if (item != null)
                {
                    bool flag = false;
                    foreach (string filter in filters)
                    {
                        // Appending an empty string turns a null filter into an empty path, so
                        // that filter compares against the item's ToString.
                        string temp = (string)PropValue(itemsControl, item, filter + ""); //具有ComboBox.DisplayMemeberPath属性的值
                        bool isTextSearchCaseSensitive = itemsControl.IsTextSearchCaseSensitive;
                        if (temp != null && temp.Contains(prefix))
                        {
                            matchedItemIndex = index;
                            matchedItemString = temp;
                            flag = true;
                            // The first filter that matches wins, and flag then breaks the outer
                            // loop as well.
                            break;
                        }
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                index++;
                // Wrapping to 0 and then breaking ends the scan after one pass from index 0, so
                // each item is tested at most once.
                if (index >= count)
                {
                    index = 0;
                }
                if (index == 0)
                {
                    break;
                }
            }
            if (matchedItemIndex == -1 && num != -1)
            {
                matchedItemIndex = num;
                matchedItemString = string.Empty;
                return false;
            }
            return true;
        }
    }
}
