/*
 * Reacts to selection changes in List with a rotating fade of the Gri grid. The selection handler
 * compares the new index with the previous one stored in lindex, and that comparison sets
 * _direction. The direction-dependent angle properties then choose where the rotation around the
 * grid's bottom-right corner starts, while the grid fades in. A second animation turns and fades
 * the grid out, and when its rotation completes it starts the entrance animation. The window can
 * also be dragged by its title and closed from a button, and Enter moves focus to the next
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ElraDor.WPFWindow
{
    public partial class WPF_Options
    {
        /// <summary>
        /// Animation lengths in milliseconds, converted through TimeSpan.FromMilliseconds. The
        /// first field times the exit fade and the second the exit rotation; the last two time the
        /// entrance fade and the entrance rotation.
        /// </summary>
        private double _effectDurationMilliSeconds2;
        private double _iconEffectDurationMilliSeconds;
        private double _inOpacityDurationMilliSeconds;
        private double _effectDurationMilliSeconds;

        #region 传值属性      
        /// <summary>
        /// Holds the index that was selected before the current change. List_OnSelectionChanged
        /// reads it before overwriting it.
        /// </summary>
        public int lindex { get; set; }
        #endregion

        #region 动效属性

        private enum Direction
        {
            Right,
            Left
        }

        /// <summary>
        /// Starts as Left until the first selection change sets it.
        /// </summary>
        private Direction _direction = Direction.Left;

        /// <summary>
        /// Start angle of the rotation in OutMydg. It is 0 for both directions.
        /// </summary>
        public int AnimInFromAngle
        {
            get
            {
                switch (_direction)
                {
                    case Direction.Right: return 0;
                    case Direction.Left:
                        return 0;
                    default: return 0;
                }
            }
        }
        /// <summary>
        /// End angle of the rotation in OutMydg: 90 degrees for Left and -90 for Right.
        /// </summary>
        public int AnimInToAngle
        {
            get
            {
                switch (_direction)
                {
                    case Direction.Right: return -90;
                    case Direction.Left:
                        return 90;
                    default: return 0;
                }
            }
        }
        /// <summary>
        /// Start angle of the rotation in Mydg, the sign-flipped counterpart of AnimInToAngle: -90
        /// for Left and 90 for Right.
        /// </summary>
        public int AnimOutFromAngle
        {
            get
            {
                switch (_direction)
                {
                    case Direction.Right: return 90;
                    case Direction.Left:
                        return -90;
                    default: return 0;
                }
            }
        }
        /// <summary>
        /// End angle of the rotation in Mydg. It is 0 for either direction, so the grid always
        /// comes to rest unrotated.
        /// </summary>
        public int AnimOutToAngle
        {
            get
            {
                switch (_direction)
                {
                    case Direction.Right: return 0;
                    case Direction.Left:
                        return 0;
                    default: return 0;
                }
            }
        }
        #endregion
        public WPF_Options()
        {
            InitializeComponent();
        }

        private void List_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Example: with lindex 1, selecting index 3 gives Left, so Mydg swings in from -90.
            // Selecting index 0 gives Right, so it swings in from 90. An equal index also counts
            // as Right.
            if (List.SelectedIndex > lindex)
            {
                _direction = Direction.Left;
            }
            else
            {
                _direction = Direction.Right;
            }
            // The animation runs only while the window is shown; the direction and lindex are
            // still updated when it is hidden.
            if (IsVisible)
            {
                Mydg();
            }
            // Stored after the comparison so that the next change is measured against this
            // selection.
            lindex = List.SelectedIndex;
        }

        #region 加载 出场 关闭

        private void RightWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 出场动画
        /// </summary>
        private void Mydg()
        {
            #region 创建动画

            // With origin (1,1) and a transform center of 0,0, the grid pivots on its bottom-right
            // corner.
            Gri.RenderTransformOrigin = new Point(1, 1);
            Gri.Margin = new Thickness(0, 0, 0, 0);

            // 创建旋转旋转动画
            var animteGridRotate = new DoubleAnimation();
            // 设置旋转动画参数 具体含义可以去百度下
            animteGridRotate.From = AnimOutFromAngle;
            animteGridRotate.To = AnimOutToAngle;
            animteGridRotate.Duration = new Duration(TimeSpan.FromMilliseconds(_effectDurationMilliSeconds));

            // A new transform is built on each call and replaces the grid's previous one, so a
            // rotation still running on the old transform stops affecting what is drawn.
            var rotateTranform = new RotateTransform(0, 0, 0);
            Gri.RenderTransform = rotateTranform;

            // 创建不透明度动画 参数意义和layoutTransform Rotate 动画一样的
            var animteGridOpacity = new DoubleAnimation();
            animteGridOpacity.From = 0;
            animteGridOpacity.To = 1;
            animteGridOpacity.Duration = new Duration(TimeSpan.FromMilliseconds(_inOpacityDurationMilliSeconds));

            // 绑定动画 这个时候应用程序窗口内的windowGrid就会开始运动了
            rotateTranform.BeginAnimation(RotateTransform.AngleProperty, animteGridRotate);
            // The fade and the rotation start together but run for their own durations.
            Gri.BeginAnimation(OpacityProperty, animteGridOpacity);

            #endregion
        }
        /// <summary>
        /// 关闭动画
        /// </summary>
        private void OutMydg()
        {
            #region 创建动画

            Gri.RenderTransformOrigin = new Point(1, 1);

            // 创建旋转旋转动画
            var animteGridRotate = new DoubleAnimation();
            // 设置旋转动画参数 具体含义可以去百度下
            animteGridRotate.From = AnimInFromAngle;
            animteGridRotate.To = AnimInToAngle;
            animteGridRotate.Duration = new Duration(TimeSpan.FromMilliseconds(_iconEffectDurationMilliSeconds));

            // 当动画播放完成后调用完成的方法
            animteGridRotate.Completed += rightWindowRotateComplete;

            var rotateTranform = new RotateTransform(0, 0, 0);
            Gri.RenderTransform = rotateTranform;

            // 创建不透明度动画 参数意义和layoutTransform Rotate 动画一样的
            var animteGridOpacity = new DoubleAnimation();
            animteGridOpacity.From = 1;
            animteGridOpacity.To = 0;
            animteGridOpacity.Duration = new Duration(TimeSpan.FromMilliseconds(_effectDurationMilliSeconds2));

            // 绑定动画 这个时候应用程序窗口内的windowGrid就会开始运动了
            rotateTranform.BeginAnimation(RotateTransform.AngleProperty, animteGridRotate);
            Gri.BeginAnimation(OpacityProperty, animteGridOpacity);

            #endregion
        }

        // 动画播放完成时的处理方法
        void rightWindowRotateComplete(object sender, EventArgs e)
        {
            // Mydg uses whatever _direction holds at completion time.
            Mydg();
        }
        #endregion

        #region 标题拖动、关闭、快捷搜索键、其他

        /// <summary>
        /// 标题拖动
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is used here as the window's mouse-driven move.
            this.DragMove();
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 回车移到下一个控件
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var req = new TraversalRequest(FocusNavigationDirection.Next);
                // Nothing happens unless the focused element is a UIElement.
                var ue = Keyboard.FocusedElement as UIElement;
                if (ue != null)
                {
                    ue.MoveFocus(req);
                    // Read again because MoveFocus changed the focused element.
                    ue = Keyboard.FocusedElement as UIElement;
                    if (ue is TextBox)
                    {
                        ((TextBox)ue).SelectAll();//获得焦点后全选
                    }
                }
                // Marks Enter as handled; base.OnKeyDown still runs afterwards.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #endregion

    }
}
