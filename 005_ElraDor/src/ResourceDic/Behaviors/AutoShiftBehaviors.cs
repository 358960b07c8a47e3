/*
 * Keeps an element inside a TreeViewItem's template vertically within the height of a parent
 * TreeView menu. When the behavior attaches, and again when the parent or the element resizes, it
 * records both sizes and sums the heights of the root items above the owning item. From these it
 * computes a Canvas.Top offset that is zero or negative, lifting the element by however much it
 * would overflow the parent's bottom. OnAttached reads Parent at once, so Parent must already be
 * set to the TreeView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ElraDor.ResourceDic.Behaviors
{
    using Panel = System.Windows.Controls.Panel;
    using TreeView = System.Windows.Controls.TreeView;
    /// <summary>
    /// 说明：通过行为自动识别右边子元素位置
    /// </summary>
    public class AutoShiftBehaviors : Behavior<FrameworkElement>
    {
        /// <summary>
        /// 左边菜单父元素
        /// </summary>
        public static readonly DependencyProperty ParentProperty =
            DependencyProperty.Register("Parent", typeof (Control), typeof (AutoShiftBehaviors),
                new UIPropertyMetadata(null, OnParentChanged));

        public Control Parent
        {
            get { return (Control) GetValue(ParentProperty); }
            set { SetValue(ParentProperty, value); }
        }

        /// <summary>
        /// 往下偏移的高度
        /// </summary>
        public double OffsetHeight
        {
            get { return _offsetHeight; }
            // The private setter applies the value to the element at once, so every recalculation
            // moves it.
            private set
            {
                _offsetHeight = value;
                SetElementPos();
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Removing the handler first keeps it from being registered twice if the behavior is
            // attached again.
            AssociatedObject.SizeChanged -= ActualView_SizeChanged;
            AssociatedObject.SizeChanged += ActualView_SizeChanged;

            TreeViewContainer = AssociatedObject.TemplatedParent as TreeViewItem;
            ParentSize = Parent.DesiredSize;
            ActualViewSize = AssociatedObject.DesiredSize;
            RootMenusHeight = GetRootMenusTotalHeight();
            OffsetHeight = CalcOffset();
        }

        private void SetElementPos()
        {
            if (AssociatedObject != null)
            {
                // Canvas.Top only takes effect when the element's panel is a Canvas. The low
                // ZIndex keeps the element behind its siblings in that panel.
                AssociatedObject.SetValue(Canvas.TopProperty, OffsetHeight);
                AssociatedObject.SetValue(Panel.ZIndexProperty, -999);
            }
        }

        // 子元素超出父元素底部时向上偏移
        private double CalcOffset()
        {
            double height = 0.0;
            // Example: a parent 400 high with 300 of root items above leaves 100. An element 150
            // high gets an offset of -50, and one 80 high stays at 0.
            double available = ParentSize.Height - RootMenusHeight;
            if (ActualViewSize.Height > available)
            {
                height = available - ActualViewSize.Height;
            }

            return height;
        }

        // 当前菜单项之前所有可见根菜单项的高度之和
        private double GetRootMenusTotalHeight()
        {
            var treeView = (Parent as TreeView);

            double totalHeight = 0;
            // If the container is not among the items, IndexOf returns -1 and the loop adds
            // nothing.
            int index = treeView.Items.IndexOf(TreeViewContainer);
            for (int k = 0; k < index; k++)
            {
                // Items are cast straight to UIElement, so the tree view must hold its
                // TreeViewItems directly rather than data objects.
                var item = (UIElement) treeView.Items[k];
                // Unmeasured items have no reliable DesiredSize and are skipped, as are hidden or
                // collapsed ones.
                if (item.IsMeasureValid == false)
                {
                    continue;
                }

                if (item.Visibility != Visibility.Visible)
                {
                    continue;
                }

                totalHeight = totalHeight + item.DesiredSize.Height;
            }

            return totalHeight;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        protected static void OnParentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var autoShiftBehavior = d as AutoShiftBehaviors;
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            var control = e.NewValue as Control;
            if (control != null)
            {
                // Each new parent gets a handler that refreshes every measurement, including the
                // root item total.
                control.SizeChanged += (objectControl, eControl) =>
                {
                    autoShiftBehavior.ParentSize = eControl.NewSize;
                    autoShiftBehavior.ActualViewSize = autoShiftBehavior.AssociatedObject != null
                        ? autoShiftBehavior.AssociatedObject.DesiredSize
                        : default(Size);
                    autoShiftBehavior.RootMenusHeight = autoShiftBehavior.GetRootMenusTotalHeight();
                    autoShiftBehavior.OffsetHeight = autoShiftBehavior.CalcOffset();
                };
                // Seeds the parent size from its current actual size before any resize event
                // fires.
                autoShiftBehavior.ParentSize = new Size(
                    control.ActualWidth, control.ActualHeight);
            }
        }

        #region 私有方法、变量声明

        private double _offsetHeight;
        private Size ActualViewSize;
        private Size ParentSize;
        private double RootMenusHeight;
        private TreeViewItem TreeViewContainer;

        /// <summary>  
        /// 依附对象SizeChanged，目的在于后续容器尺寸变化后重新定位其子元素的相对位置  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        private void ActualView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the element's size and offset are refreshed here. The root item total stays as
            // last computed.
            ActualViewSize = e.NewSize;
            OffsetHeight = CalcOffset();
        }

        #endregion
    }
}
