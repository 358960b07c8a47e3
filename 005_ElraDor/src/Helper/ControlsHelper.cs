/*
 * Runs the WPF Measure pass to find the largest or smallest desired size, either of one element or
 * of the visible items of an ItemsControl, and adds a fixed offset to it. A separate helper walks
 * the visual tree depth-first to return the first descendant of a requested type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace ElraDor.Helper
{
    /// <summary>
    /// 自身听过measure方法测量控件的大小
    /// </summary>
    public static class ControlsHelper
    {
        /// <summary>
        /// 获取控件的最大尺寸，根据该尺寸设置控件的高宽，用于列表等功能
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public static Size GetMaxSize(UIElement element, Size size, Size offset)
        {
            // Starting at zero means that when nothing visible is measured the result is just the
            // offset.
            double width = 0d;
            double height = 0d;
            // For an ItemsControl the items are measured one by one rather than the control
            // itself; items that are plain data objects, not UIElements, are skipped.
            if (element is ItemsControl)
            {
                foreach (object child2 in ((ItemsControl)element).Items)
                {
                    var item = child2 as ContentControl;
                    UIElement visual;
                    // A ContentControl item with content is measured through its content while
                    // visibility is read from the container; one with null content falls through
                    // and is measured itself.
                    if (item != null && item.Content != null)
                    {
                        visual = item.Content as UIElement;
                        if (visual == null || item.Visibility != Visibility.Visible)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        visual = child2 as UIElement;
                        if (visual == null || visual.Visibility != Visibility.Visible)
                        {
                            continue;
                        }
                    }
                    // Measure with the given available size fills DesiredSize; width and height
                    // are maximised separately, so items 40x10 and 20x30 with offset 5x5 give
                    // 45x35.
                    visual.Measure(size);
                    height = Math.Max(height, visual.DesiredSize.Height);
                    width = Math.Max(width, visual.DesiredSize.Width);
                }
            }
            else if (element != null && element.IsVisible)
            {
                element.Measure(size);
                height = Math.Max(height, element.DesiredSize.Height);
                width = Math.Max(width, element.DesiredSize.Width);
            }
            return new Size(width + offset.Width, height + offset.Height);
        }

        /// <summary>
        /// 获取控件的最小尺寸
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public static Size GetContentMinSize(UIElement element, Size size, Size offset)
        {
            // If nothing is measured both sides stay at double.MaxValue, since adding a small
            // offset does not change it.
            double height = double.MaxValue;
            double width = double.MaxValue;
            if (element is ItemsControl)
            {
                foreach (object child2 in ((ItemsControl)element).Items)
                {
                    var item = child2 as ContentControl;
                    UIElement visual;
                    if (item != null && item.Content != null)
                    {
                        visual = item.Content as UIElement;
                        if (visual == null || item.Visibility != Visibility.Visible)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        visual = child2 as UIElement;
                        if (visual == null || visual.Visibility != Visibility.Visible)
                        {
                            continue;
                        }
                    }
                    visual.Measure(size);
                    // Minima are taken per dimension, so items 40x10 and 20x30 give 20x10 before
                    // the offset.
                    height = Math.Min(height, visual.DesiredSize.Height);
                    width = Math.Min(width, visual.DesiredSize.Width);
                }
            }
            else if (element != null && element.IsVisible)
            {
                element.Measure(size);
                height = Math.Min(height, element.DesiredSize.Height);
                width = Math.Min(width, element.DesiredSize.Width);
            }
            return new Size(width + offset.Width, height + offset.Height);
        }

        /// <summary>
        /// 获取子控件第一个可用的视元素
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T result = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            // Each child is tested, then its whole subtree searched, before the next sibling, so a
            // match nested under the first child wins over a direct match in the second; null
            // comes back when none is found.
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                result = v as T;
                if (result == null)
                {
                    result = GetVisualChild<T>(v);
                }
                if (result != null)
                {
                    break;
                }
            }
            return result;
        }
    }
}
