/*
 * Code-behind for a chrome-less Metro window that supplies its own title-bar behaviour: minimise,
 * a maximise/restore toggle that swaps its button image, close, and dragging by the title bar.
 * Pressing Enter moves focus to the next control, as Tab does. Selecting a tab focuses the search
 * box after a short wait. Both that wait and the sleep run on a background task, which hands back
 * to the UI dispatcher.
 */
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.ResourceDic.Combobox;
using LannoRel.ViewModel;
using SeldaLix;
using CylaVio;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;

namespace LannoRel
{
    /// <summary>
    /// WPF_Invoice.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Invoice : MetroWindow
    {
        public WPF_Invoice()
        {
            InitializeComponent();
        }

        #region Form

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than Normal restores the window, including Minimized. Afterwards the
            // button image shows the action the next click will take.
            if (WindowState != WindowState.Normal)
            {
                WindowState = WindowState.Normal;
                this.BtnMaxImg.Source = new BitmapImage(new Uri("Images/共享-maxmize.png", UriKind.Relative));
            }
            else
            {
                WindowState = WindowState.Maximized;
                this.BtnMaxImg.Source = new BitmapImage(new Uri("Images/共享-restore.png", UriKind.Relative));
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void GridTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which this handler's event guarantees.
            this.DragMove();
        }

        private void TextBlock_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Render_KeyDown(object sender, KeyEventArgs e)
        {
            // Focus moves to the next element in tab order. If that element is a TextBox, its text
            // is selected so typing replaces it. Marking the event handled stops Enter reaching
            // other handlers.
            if (e.Key == Key.Return)
            {
                TraversalRequest a = new TraversalRequest(FocusNavigationDirection.Next);
                var control = Keyboard.FocusedElement as UIElement;
                if (control != null)
                {
                    control.MoveFocus(a);
                    var d = Keyboard.FocusedElement as UIElement;
                    if (d is TextBox)
                    {
                        ((TextBox)d).SelectAll();
                    }
                }
                e.Handled = true;
            }
        }

        #endregion

        #region flymenu

        private void TabItem_Selected(object sender, RoutedEventArgs e)
        {
            // The 300 ms sleep runs on a pool thread, so the UI thread stays free while the tab
            // switch completes.
            Task.Factory.StartNew(new Action(FocusSearchDelayed));
        }

        private void FocusSearchDelayed()
        {
            Thread.Sleep(300);
            // Invoke marshals the focus call onto the UI thread, because WPF controls may only be
            // touched there. It blocks the background thread until that call finishes.
            Application.Current.Dispatcher.Invoke(new Action(FocusSearch), new object[0]);
        }

        private void FocusSearch()
        {
            this.tb_Search.Focus();
            this.tb_Search.SelectAll();
        }
        #endregion

        private void SysButton_Click(object sender, RoutedEventArgs e)
        {
            // Focus is moved to fp_dm before sv3 scrolls one page left.
            this.fp_dm.Focus();
            this.sv3.PageLeft();
        }
    }
}
