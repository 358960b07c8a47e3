/*
 * Walks WPF element trees: upward through visual parents with a logical-tree fallback, and
 * downward through visual children only. It also reads a property name from an expression and
 * selects a grid row. The lookups return null, an empty list or nothing on null input instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ElraDor.Interactivity;

namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// 控件树查找帮助类
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// 查找最近的 T 类型父控件（不含自身），没有时为 null
        /// </summary>
        public static T GetParentObject<T>(this DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = obj == null ? null : GetParent(obj);
            while (parent != null)
            {
                if (parent is T found)
                    return found;
                parent = GetParent(parent);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject obj)
        {
            // Visual elements use the visual parent and fall back to the logical parent when that
            // is null; non-visual objects, such as a Run inside text, can only be climbed through
            // the logical tree.
            if (obj is Visual || obj is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(obj) ?? LogicalTreeHelper.GetParent(obj);
            return LogicalTreeHelper.GetParent(obj);
        }

        /// <summary>
        /// 查找全部 T 类型子控件（视觉树，深度优先）
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : DependencyObject
        {
            List<T> list = new List<T>();
            if (obj == null)
                return list;
            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T found)
                    list.Add(found);
                // Recursion continues below a match, so nested T elements are all returned, each
                // parent before its descendants; only children already in the visual tree, such as
                // those created once templates are applied, are found.
                list.AddRange(GetChildObjects<T>(child));
            }
            return list;
        }

        /// <summary>
        /// 获取子控件第一个可用的视元素
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            return ElraDor.Helper.ControlsHelper.GetVisualChild<T>(parent);
        }

        /// <summary>
        /// 取得属性表达式的属性名
        /// </summary>
        public static string GetMemberName<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            // For () => Name the body is a member access and "Name" comes back; a method call or
            // any other body gives null.
            return member != null ? member.Member.Name : null;
        }

        /// <summary>
        /// 选中表格中的指定行并滚动到该行；parameter 为表格，或 Sender / Parameter 为表格的命令参数
        /// </summary>
        public static void SetSelectedItemFirstRow(object parameter, object item)
        {
            DataGrid dataGrid = parameter as DataGrid;
            if (dataGrid == null && parameter is ExCommandParameter exParameter)
                dataGrid = (exParameter.Sender as DataGrid) ?? (exParameter.Parameter as DataGrid);
            if (dataGrid == null || item == null)
                return;
            // The item passed in, not necessarily the first row, is the one that ends up selected
            // and scrolled into view.
            dataGrid.SelectedItem = item;
            dataGrid.ScrollIntoView(item);
        }
    }
}
