/*
 * Shows a notification window at the lower-right corner of the work area. It slides up from below
 * the primary screen when created and slides back down before closing. The constructor animates
 * Top from the screen height to the work-area bottom minus the window height. OnClosing cancels
 * the first close request and runs the reverse animation. Its Completed handler then sets a flag
 * and calls Close again, which the flag lets through. The close button goes through this same
 * path.
 */
using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinLowerRightMsgRemind.xaml 的交互逻辑
    /// </summary>
    public partial class WinLowerRightMsgRemind : MetroWindow
    {
        /// <summary>
        /// These sizes are read once, when the window is created. The work area leaves out the
        /// taskbar, so a 1080-pixel screen with a 40-pixel taskbar gives 1040 here.
        /// </summary>
        private double workAreaHeight = SystemParameters.WorkArea.Height;
        private double screenHeight = SystemParameters.PrimaryScreenHeight;
        private double workAreaWidth = SystemParameters.WorkArea.Width;
        private double screenWidth = SystemParameters.PrimaryScreenWidth;
        private bool closeAnimationDone;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinLowerRightMsgRemind()
        {
            InitializeComponent();
            Left = workAreaWidth - Width;
            Top = workAreaHeight - Height;
            Storyboard storyboard = new Storyboard();
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = screenHeight;
            doubleAnimation.To = workAreaHeight - Height;
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.7);
            Storyboard.SetTarget(doubleAnimation, this);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(Window.TopProperty));
            storyboard.Children.Add(doubleAnimation);
            storyboard.Begin();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!closeAnimationDone)
            {
                // Cancelling keeps the window on screen while it slides off; without this, the
                // window would disappear before the animation ran.
                e.Cancel = true;
                Storyboard storyboard = new Storyboard();
                storyboard.Completed += Storyboard_Completed;
                DoubleAnimation doubleAnimation = new DoubleAnimation();
                doubleAnimation.To = screenHeight;
                doubleAnimation.From = workAreaHeight - Height;
                doubleAnimation.Duration = TimeSpan.FromSeconds(0.7);
                Storyboard.SetTarget(doubleAnimation, this);
                Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(Window.TopProperty));
                storyboard.Children.Add(doubleAnimation);
                storyboard.Begin();
            }
            base.OnClosing(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // The flag must be set before Close, or OnClosing would cancel again and restart the
            // animation endlessly.
            closeAnimationDone = true;
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
