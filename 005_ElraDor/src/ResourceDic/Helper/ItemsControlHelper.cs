/*
 * Attached properties that let an ItemsControl flag its item containers as first or last, number
 * them, and give each one a step-like ItemState. Setting MonitorItemChanged to true subscribes to
 * the generator's StatusChanged event and, for a Selector, also to SelectionChanged. When
 * containers finish generating, the visible ones are numbered and flagged, and then every
 * container gets a state chosen by the FlowModel of the owning control. On a selection change the
 * same state pass runs around the selected container. The resulting state is copied into
 * SelectedItemState, whose change callback writes it back onto the selected container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// Holds no instance state; every value lives in attached properties on the control or on its
    /// item containers.
    /// </summary>
    public class ItemsControlHelper
    {

        /// <summary>
        /// 项是否为尾部
        /// </summary>
        public static readonly DependencyProperty IsLastItemProperty = DependencyProperty.RegisterAttached("IsLastItem", typeof(bool), typeof(ItemsControlHelper), new PropertyMetadata(false));
        /// <summary>
        /// 子项是否为首部
        /// </summary>
        public static readonly DependencyProperty IsFirstItemProperty = DependencyProperty.RegisterAttached("IsFirstItem", typeof(bool), typeof(ItemsControlHelper), new PropertyMetadata(false));
        /// <summary>
        /// 子项的序号
        /// </summary>
        public static readonly DependencyProperty ItemIndexProperty = DependencyProperty.RegisterAttached("ItemIndex", typeof(string), typeof(ItemsControlHelper), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 子项的选择状态
        /// </summary>
        public static readonly DependencyProperty SelectedItemStateProperty = DependencyProperty.RegisterAttached("SelectedItemState", typeof(ItemState), typeof(ItemsControlHelper), new FrameworkPropertyMetadata(ItemState.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedItemStateChanged));
        /// <summary>
        /// 子项的状态
        /// </summary>
        public static readonly DependencyProperty ItemStateProperty = DependencyProperty.RegisterAttached("ItemState", typeof(ItemState), typeof(ItemsControlHelper), new FrameworkPropertyMetadata(ItemState.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 子项的模式
        /// </summary>
        public static readonly DependencyProperty FlowModelProperty = DependencyProperty.RegisterAttached("FlowModel", typeof(FlowModel), typeof(ItemsControlHelper), new UIPropertyMetadata(FlowModel.ChangeAll));
        /// <summary>
        /// 监视子项变化
        /// </summary>
        public static readonly DependencyProperty MonitorItemChangedProperty = DependencyProperty.RegisterAttached("MonitorItemChanged", typeof(bool), typeof(ItemsControlHelper), new PropertyMetadata(false, MonitorItemChangedPropertyChanged));
        public static bool GetIsLastItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsLastItemProperty);
        }

        public static void SetIsLastItem(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLastItemProperty, value);
        }

        public static bool GetIsFirstItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFirstItemProperty);
        }

        public static void SetIsFirstItem(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFirstItemProperty, value);
        }

        public static string GetItemIndex(DependencyObject obj)
        {
            return (string)obj.GetValue(ItemIndexProperty);
        }

        public static void SetItemIndex(DependencyObject obj, string value)
        {
            obj.SetValue(ItemIndexProperty, value);
        }

        public static ItemState GetSelectedItemState(DependencyObject obj)
        {
            return (ItemState)obj.GetValue(SelectedItemStateProperty);
        }

        public static void SetSelectedItemState(DependencyObject obj, ItemState value)
        {
            obj.SetValue(SelectedItemStateProperty, value);
        }

        private static void SelectedItemStateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Selector sel)
            {
                var state = (ItemState)e.NewValue;

                // If the selected item has no generated container, the new state is not applied to
                // any element.
                var obj = sel.ItemContainerGenerator.ContainerFromItem(sel.SelectedItem) as UIElement;

                if (obj is not null)
                    obj.SetValue(ItemStateProperty, state);
            }
        }

        public static ItemState GetItemState(DependencyObject obj)
        {
            return (ItemState)obj.GetValue(ItemStateProperty);
        }

        public static void SetItemState(DependencyObject obj, ItemState value)
        {
            obj.SetValue(ItemStateProperty, value);
        }

        public static FlowModel GetFlowModel(DependencyObject obj)
        {
            return (FlowModel)obj.GetValue(FlowModelProperty);
        }

        public static void SetFlowModel(DependencyObject obj, FlowModel value)
        {
            obj.SetValue(FlowModelProperty, value);
        }
        public static bool GetMonitorItemChanged(DependencyObject obj)
        {
            return (bool)obj.GetValue(MonitorItemChangedProperty);
        }

        public static void SetMonitorItemChanged(DependencyObject obj, bool value)
        {
            obj.SetValue(MonitorItemChangedProperty, value);
        }


        private static void MonitorItemChangedPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Selector sel)
            {
                // Handlers are removed before anything is added, so setting true twice does not
                // attach them twice, and setting false leaves none attached.
                sel.SelectionChanged -= SelectionChanged;
                sel.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
            }

            if (d is ItemsControl itemsControl)
            {
                // A Selector is also an ItemsControl, so this removes the handler a second time;
                // removing a handler that is not attached has no effect.
                itemsControl.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
            }

            if ((bool)e.NewValue)
            {
                // Only a Selector gets SelectionChanged; any other ItemsControl is refreshed only
                // when its containers are generated.
                if (d is Selector sel1)
                {
                    sel1.SelectionChanged += SelectionChanged;
                    sel1.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
                }
                else if (d is ItemsControl itemsControl1)
                    itemsControl1.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
            }
        }


        private static void SelectionChanged(object d, object e)
        {
            if (d is Selector sel)
            {
                // Clearing the selection leaves every container's state as it was.
                if (sel.SelectedItem == null) return;

                var obj = sel.ItemContainerGenerator.ContainerFromItem(sel.SelectedItem) as UIElement;

                var items = GetAllContainerObjects(sel.ItemContainerGenerator);

                if (obj is not null)
                {
                    // The selector's own FlowModel is passed in, so ChangeItemsStateByMode skips
                    // its lookup of the parent control.
                    ChangeItemsStateByMode(items, GetFlowModel(sel), obj);

                    // Publishes the state the selected container ended up with; this re-enters
                    // SelectedItemStateChanged, which sets that same value on the same container.
                    sel.SetValue(SelectedItemStateProperty, obj.GetValue(ItemStateProperty));
                }

            }
        }

        /// <summary>
        /// 容器与子项集合的可行性
        /// </summary>
        /// <param name="d"></param>
        private static void ItemContainerGenerator_StatusChanged(object d, object e)
        {
            // The sender is the generator itself, and work is done only once all of its containers
            // exist.
            if (d is ItemContainerGenerator generator && generator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                var obj = GetAllContainerObjects(generator);

                // Flags and indexes are set before the states; the two passes do not read each
                // other's results.
                SetValue(obj);

                // No model or selected container is passed, so both are worked out from the
                // containers themselves.
                ChangeItemsStateByMode(obj);
            }

        }

        private static List<UIElement> GetAllContainerObjects(object d)
        {
            List<UIElement> elements = new List<UIElement>();

            UIElement obj = null;

            var index = 0;

            // Walks indexes from 0 and stops at the first index that yields no UIElement
            // container, so containers after such a gap are not collected.
            obj = (d as ItemContainerGenerator).ContainerFromIndex(index) as UIElement;

            while (obj is not null)
            {
                elements.Add(obj);

                index++;

                obj = (d as ItemContainerGenerator).ContainerFromIndex(index) as UIElement;

            }

            return elements;
        }

        private static void SetValue(IEnumerable<UIElement> objs)
        {
            // Only visible containers take part; hidden ones keep whatever flags and index they
            // already had.
            Func<UIElement, bool> Visible = (d) => d?.Visibility == Visibility.Visible;

            var first = objs.FirstOrDefault(Visible);
            var last = objs.LastOrDefault(Visible);

            if (first is not null && last is not null)
            {
                // Stale flags are cleared before the new ones are set, so when one visible
                // container is both first and last (first == last) it ends up with both flags
                // true.
                first.SetValue(IsLastItemProperty, false);
                last.SetValue(IsFirstItemProperty, false);

                first.SetValue(IsFirstItemProperty, true);
                last.SetValue(IsLastItemProperty, true);

                // Example: visible A, hidden X, visible B, visible C gives A "1", B "2", C "3"; X
                // is skipped and does not advance the count.
                var index = 1;

                first.SetValue(ItemIndexProperty, index + "");

                foreach (var o in objs)
                {
                    if (o is not null && o.Visibility == Visibility.Visible && o != first && o != last)
                    {
                        index++;

                        o.SetValue(IsFirstItemProperty, false);
                        o.SetValue(IsLastItemProperty, false);

                        o.SetValue(ItemIndexProperty, index + "");
                    }
                }

                // With one visible container, first and last are the same element, so it keeps "1"
                // instead of being numbered twice.
                if (last != first) index++;

                last.SetValue(ItemIndexProperty, index + "");
            }
        }


        private static void ChangeItemsStateByMode(ICollection<UIElement> objs, FlowModel? flowModel = null, UIElement obj = null)
        {
            // With no model given, the FlowModel is taken from the ItemsControl found from the
            // first container.
            if (flowModel == null && objs != null && objs.Count > 0)
            {
                var objTemp = objs.First();
                if (objTemp is not null)
                {
                    flowModel = GetFlowModel(objTemp.GetParentObject<ItemsControl>());
                }
            }

            var modeTemp = flowModel ?? (FlowModel)FlowModelProperty.DefaultMetadata.DefaultValue;

            // Falls back to the last visible container whose Selector.IsSelected is true; for
            // containers that never set IsSelected this gives null, and every visible container
            // then becomes None in ChangeAfter and ChangeAll.
            if (obj == null) obj = objs.LastOrDefault(d => d is not null && d.Visibility == Visibility.Visible && (bool)d.GetValue(Selector.IsSelectedProperty));

            switch (modeTemp)
            {
                case FlowModel.ChangeAfter:
                    ChangeAfter(objs, obj);
                    break;
                case FlowModel.ChangeCurrentOnly:
                    ChangeCurrentOnly(objs, obj);
                    break;
                case FlowModel.ChangeAll:
                    ChangeAll(objs, obj);
                    break;
            }

        }

        /// <summary>
        /// 选中项之前的项保持不变,之后的项为正常状态
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="obj"></param>
        private static void ChangeAfter(ICollection<UIElement> objs, object obj)
        {
            // Example with visible A, B, C and B selected: A keeps its current state, B becomes
            // SelectedItem, C becomes NomalItem. With no selected container, every visible one
            // becomes None.
            var initSelectState = obj is not null;

            var change = false;

            foreach (var o in objs)
            {
                if (o is not null)
                {

                    // Hidden containers are always reset to None, whatever their position.
                    if (o.Visibility == Visibility.Visible)
                    {
                        if (initSelectState && !change)
                        {
                            if (o == obj)
                            {
                                o.SetValue(ItemStateProperty, ItemState.SelectedItem);
                                change = true;
                            }
                        }
                        else
                        {
                            if (initSelectState && change != false)
                                o.SetValue(ItemStateProperty, ItemState.NomalItem);
                            else
                                o.SetValue(ItemStateProperty, ItemState.None);
                        }
                    }
                    else
                    {
                        o.SetValue(ItemStateProperty, ItemState.None);
                    }

                }


            }
        }

        /// <summary>
        /// 仅仅选中的值改变
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="obj"></param>
        private static void ChangeCurrentOnly(ICollection<UIElement> objs, object obj)
        {

            // Without a selected container nothing changes. Containers that were SelectedItem
            // earlier keep that state, because only the new selection is touched.
            if (obj == null) return;

            foreach (var o in objs)
            {
                // Stops at the first match; a hidden match is found but left unchanged.
                if (o is not null && o == obj)
                {
                    if (o.Visibility == Visibility.Visible)
                        o.SetValue(ItemStateProperty, ItemState.SelectedItem);
                    break;
                }
            }
        }

        /// <summary>
        /// 选中项之前的项为成功状态,之后的项为正常状态
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="obj"></param>
        private static void ChangeAll(ICollection<UIElement> objs, object obj)
        {
            // Example with visible A, B, C and B selected: A becomes SuccessItem, B becomes
            // SelectedItem, C becomes NomalItem.
            var initSelectState = obj is not null;

            var change = false;

            foreach (var o in objs)
            {
                if (o is not null)
                {
                    if (o.Visibility == Visibility.Visible)
                    {
                        if (initSelectState && !change)
                        {
                            if (o == obj)
                            {
                                o.SetValue(ItemStateProperty, ItemState.SelectedItem);
                                change = true;
                            }
                            else
                            {
                                // If the selected container is not in the list, change never turns
                                // true and every visible container ends up as SuccessItem.
                                o.SetValue(ItemStateProperty, ItemState.SuccessItem);
                            }
                        }
                        else
                        {
                            // Reached only after the selected container has been passed, or when
                            // there is no selection at all; the second case gives None.
                            if (initSelectState && change != false)
                                o.SetValue(ItemStateProperty, ItemState.NomalItem);
                            else
                                o.SetValue(ItemStateProperty, ItemState.None);
                        }
                    }
                    else
                    {
                        o.SetValue(ItemStateProperty, ItemState.None);
                    }
                }


            }
        }
    }
}
