/*
 * Shows a notice window that slides up into the lower-right corner of the work area, and slides
 * back down before it really closes. Show plays a 0.7-second animation of Top. When auto-close is
 * on, the end of that animation starts a 5-second DispatcherTimer, whose tick closes the window
 * unless the view model asks to keep it open. Each close first goes through OnClosing, which
 * cancels it and plays the slide-out; when that animation completes, it sets
 * windowCloseRealAfterAnimation and calls Close again, which then goes through. Settings come from
 * the LowerRightMsgViewModel in DataContext, with the constructor flag as the auto-close fallback.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Threading;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// WinLowerRightMsg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinLowerRightMsg : MetroWindow
    {
        /// <summary>
        /// Auto-close fallback, read only when DataContext holds no LowerRightMsgViewModel.
        /// </summary>
        private bool isAutoClose = true;
        private double workAreaHeight;
        /// <summary>
        /// Primary screen height is where the slide-in starts and the slide-out ends, so the window
        /// moves from below the screen edge.
        /// </summary>
        private double windowTempHeight;
        private double workAreaWidth;
        private double windowTempWidth;
        /// <summary>
        /// Set only once the slide-out has finished; until then OnClosing cancels each close so the
        /// animation can play.
        /// </summary>
        private bool windowCloseRealAfterAnimation;
        private DispatcherTimer timer;

        public WinLowerRightMsg(bool isAutoClose = true)
        {
            this.workAreaHeight = SystemParameters.WorkArea.Height;
            this.windowTempHeight = SystemParameters.PrimaryScreenHeight;
            this.workAreaWidth = SystemParameters.WorkArea.Width;
            this.windowTempWidth = SystemParameters.PrimaryScreenWidth;

            InitializeComponent();
            // callers read the notice's view model from DataContext and set its settings there
            DataContext = new ElraDor.ViewModel.LowerRightMsgViewModel { IsAutoClose = isAutoClose };
            this.isAutoClose = isAutoClose;
            // Runs after InitializeComponent so that Width and Height hold the XAML values; with a
            // 1920 by 1040 work area and a 300 by 200 window, Left is 1620 and Top is 840.
            this.Left = workAreaWidth - Width;
            this.Top = workAreaHeight - Height;
        }

        /// <summary>The notice's view model, whose settings the window reads (null for another DataContext).</summary>
        private ElraDor.ViewModel.LowerRightMsgViewModel Model
        {
            get { return DataContext as ElraDor.ViewModel.LowerRightMsgViewModel; }
        }

        /// <summary>Hands the notice its view model (another version's callers: 014 ExemptionTaxViewModel).</summary>
        public void InitializeWindow(ElraDor.ViewModel.LowerRightMsgViewModel model)
        {
            this.DataContext = model;
        }

        /// <summary>Slides the notice in (as Show).</summary>
        public void ShowWindow()
        {
            this.Show();
        }

        # region Show & Close Animations

        /// <summary>
        /// Hides Window.Show rather than overriding it, so a call through a Window-typed reference
        /// shows the window without the slide-in.
        /// </summary>
        new public void Show()
        {
            // show animation
            var storyboard = new System.Windows.Media.Animation.Storyboard();
            if (Model != null ? Model.IsAutoClose : this.isAutoClose)
            {
                storyboard.Completed += new EventHandler(this.storyboardTop_Completed);
            }

            var doubleAnimationTop = new System.Windows.Media.Animation.DoubleAnimation();
             
            // Example: a 1080-high screen, a 1040-high work area and a 200-high window slide Top
            // from 1080 to 840.
            doubleAnimationTop.From = windowTempHeight;
            doubleAnimationTop.To = workAreaHeight - Height;
            doubleAnimationTop.Duration = new Duration(TimeSpan.FromSeconds(0.7));

            System.Windows.Media.Animation.Storyboard.SetTarget(doubleAnimationTop, this);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimationTop, new PropertyPath(Window.TopProperty));

            storyboard.Children.Add(doubleAnimationTop);
            
            storyboard.Begin();

            base.Show();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (windowCloseRealAfterAnimation)
            {
                base.OnClosing(e);
                return;
            }

            // Cancelling keeps the window open while the slide-out plays; the completion handler
            // then closes it for real.
            e.Cancel = true;

            var storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Completed += new EventHandler(this.storyboardForClose_Completed);

            var doubleAnimationTopForClose = new System.Windows.Media.Animation.DoubleAnimation();
            doubleAnimationTopForClose.To = this.windowTempHeight;
            doubleAnimationTopForClose.From = workAreaHeight - Height;
            doubleAnimationTopForClose.Duration = new Duration(TimeSpan.FromSeconds(0.7));

            System.Windows.Media.Animation.Storyboard.SetTarget(doubleAnimationTopForClose, this);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimationTopForClose, new PropertyPath(Window.TopProperty));

            storyboard.Children.Add(doubleAnimationTopForClose);

            storyboard.Begin();

            base.OnClosing(e);
        }

        private void storyboardForClose_Completed(object sender, EventArgs e)
        {
            windowCloseRealAfterAnimation = true;

            if(this.timer != null)
                timer.Stop();

            // Re-enters OnClosing with the flag set, so this close goes through.
            this.Close();
        }

        void storyboardTop_Completed(object sender, EventArgs e)
        {
            // A new timer is made each time the slide-in completes; its tick five seconds later
            // calls Close, which starts the slide-out.
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 5);
            timer.Tick += new EventHandler(dispatcherTimer_Tick);
            timer.Start();
        }
        
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {    
            // Asked to offer its close button once the countdown is over, the notice stays until
            // the user closes it.
            if (Model != null && Model.IsShowBtnCancelWhenCountdownOver)
            {
                timer.Stop();
                return;
            }
            this.Close();
        }

        #endregion

        /// <summary>Drags the notice where its view model allows it.</summary>
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Model != null && Model.IsMoveWindowEnabled)
            {
                this.DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
