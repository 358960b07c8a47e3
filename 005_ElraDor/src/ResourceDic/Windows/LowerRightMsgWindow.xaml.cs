/*
 * Shows a notification window that slides up into the lower-right corner of the primary work area
 * and slides back below the screen before closing. The constructor records the work-area and
 * screen sizes and places the window, and OnInitialized and Show each animate Top upward over 0.7
 * seconds. With auto-close on, the end of the slide-in starts a five-second timer that calls
 * Close. OnClosing cancels the first close request, plays the slide-out, and closes again once
 * allowClose is set.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MahApps.Metro.Controls;
namespace ElraDor.ResourceDic.Windows
{
    /// <summary>
    /// LowerRightMsgWindow.xaml 的互動邏輯
    /// </summary>
    public partial class LowerRightMsgWindow : MetroWindow
    {
        /// <summary>
        /// When true, Show arms a timer that closes the window five seconds after the slide-in
        /// ends.
        /// </summary>
        private bool isAutoClose = true;
        private double screenWidth;
        private double screenHeight;
        /// <summary>
        /// Despite their names, windowWidth and windowHeight hold the work-area size (the primary
        /// screen minus taskbars), used as the resting right and bottom edges.
        /// </summary>
        private double windowWidth;
        private double windowHeight;
        private DispatcherTimer timer;
        /// <summary>
        /// Stays false until the slide-out animation finishes; while it is false, OnClosing cancels
        /// the close and animates instead.
        /// </summary>
        private bool allowClose = false;
        /// <summary>
        /// This window has no XAML of its own (windows derive from it in XAML): loads the derived
        /// window's XAML now, so that its Width and Height are set. The derived window's own later
        /// call does nothing once its content is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            (this as System.Windows.Markup.IComponentConnector)?.InitializeComponent();
        }
        public LowerRightMsgWindow(bool isAutoClose = true)
        {
            this.isAutoClose = isAutoClose;
            #region 获取Window四个角的坐标
            Rect workArea = SystemParameters.WorkArea;
            this.windowWidth = workArea.Width;
            this.screenWidth = SystemParameters.PrimaryScreenWidth;
            this.windowHeight = workArea.Height;
            this.screenHeight = SystemParameters.PrimaryScreenHeight;
            InitializeComponent();
            // Aligns the window's bottom-right corner with the work area's: with a 1920x1040 work
            // area and a 300x150 window, Left is 1620 and Top is 890.
            this.Left = windowWidth - this.Width;
            this.Top = windowHeight - this.Height;
            #endregion
        }
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.Left = windowWidth - this.Width;
            this.Top = windowHeight - this.Height;
            #region storyboard animation
            Storyboard storyboard = new Storyboard();
            DoubleAnimation animationTop = new DoubleAnimation();
            // Starts at the primary screen's full height, so the window begins just off the bottom
            // edge.
            animationTop.From = screenHeight;
            animationTop.To = windowHeight - this.Height;
            animationTop.Duration = TimeSpan.FromSeconds(0.7);
            Storyboard.SetTarget(animationTop, this);
            Storyboard.SetTargetProperty(animationTop, new PropertyPath(Window.TopProperty));
            storyboard.Children.Add(animationTop);
            storyboard.Begin();
            #endregion
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (timer != null)
            {
                // Stops the auto-close timer so its tick cannot call Close again during the
                // slide-out.
                timer.Stop();
            }
            #region storyboard animation
            Storyboard storyboard = new Storyboard();
            DoubleAnimation animationTop = new DoubleAnimation();
            animationTop.From = windowHeight - this.Height;
            animationTop.To = screenHeight;
            animationTop.Duration = TimeSpan.FromSeconds(0.7);
            Storyboard.SetTarget(animationTop, this);
            Storyboard.SetTargetProperty(animationTop, new PropertyPath(Window.TopProperty));
            storyboard.Children.Add(animationTop);
            storyboard.Completed += delegate
            {
                allowClose = true;
                this.Close();
            };
            if (allowClose)
            {
                base.OnClosing(e);
            }
            else
            {
                // Cancels this first request; the Completed handler sets allowClose and calls
                // Close again, and that second pass takes the branch above and lets the window
                // close.
                e.Cancel = true;
                storyboard.Begin();
                base.OnClosing(e);
            }
            #endregion
        }
        public void Show()
        {
            #region storyboard animation
            Storyboard storyboard = new Storyboard();
            if (isAutoClose)
            {
                // The timer is created only after the slide-in ends, so the five seconds count
                // from when the window is in place.
                storyboard.Completed += (d, e) =>
                {
                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromSeconds(5);
                    timer.Tick += delegate(object ds, EventArgs es)
                    {
                        this.Close();
                    };
                    timer.Start();
                };
            }
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = screenHeight;
            animation.To = windowHeight - this.Height;
            animation.Duration = TimeSpan.FromSeconds(0.7);
            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.TopProperty));
            storyboard.Children.Add(animation);//storyboard lists
            storyboard.Begin();//begin Storyboard animation
            #endregion
            base.Show();
        }
    }
}
