/*
 * Puts a tray icon in the Windows notification area for the WPF window whose DataContext is a
 * given view model. Start creates the icon with a double-click handler and an Open/Exit context
 * menu. Double-click and Open bring the window back into view, and Exit hides and closes it. The
 * window is found lazily by scanning the application's windows and is cached until it raises
 * Closed, after which the next access searches again. No icon appears until Start is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using ElraDor.ViewModel;
using System.Runtime.CompilerServices;

namespace GardeDex.ViewModel
{
    public class NotifyIconServer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NotifyIconServer(SCBaseViewModel viewModel, Icon icon, string title)
        {
            this.ViewModel = viewModel;
            _icon = icon;
            _title = title;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
            // Later calls to Start keep the existing icon instead of adding a second tray entry.
            if (_notifyIcon == null)
            {
                _notifyIcon = new NotifyIcon();
                _notifyIcon.Icon = _icon;
                _notifyIcon.Text = _title;
                _notifyIcon.Visible = true;
                _notifyIcon.MouseDoubleClick += HandleDoubleClick;


                ContextMenu iconContextMenu = new ContextMenu();
                iconContextMenu.MenuItems.Add("Open", HandleOpen);
                iconContextMenu.MenuItems.Add("Exit", HandleExit);

                _notifyIcon.ContextMenu = iconContextMenu;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWindow()
        {
            // When no open window has this view model as its DataContext, tray actions do nothing.
            if (Window == null)
            {
                return;
            }

            // Each step runs only when needed: a hidden window is shown, a minimized one is
            // restored, and then it is activated so it comes to the front.
            if (!_containingWindow.IsVisible)
            {
                Window.Show();
            }

            if (Window.WindowState == WindowState.Minimized)
            {
                Window.WindowState = WindowState.Normal;
            }

            if (!Window.IsActive)
            {
                Window.Activate();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleDoubleClick(Object sender, MouseEventArgs e)
        {
            ShowWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOpen(Object sender, EventArgs e)
        {
            ShowWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleExit(Object sender, EventArgs e)
        {
            if (Window != null)
            {
                Window.Hide();
                // Close raises Closed, and the handler attached in the Window getter then clears
                // the cached reference.
                Window.Close();
            }
        }

        private Window Window
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_containingWindow == null)
                {
                    // Only a found window is cached. A null result is not, so the search runs
                    // again on each access until a matching window exists.
                    _containingWindow = GetWindow();
                    if (_containingWindow != null)
                    {
                        _containingWindow.Closed += (s, e) =>
                        {
                            // Checking the sender means a Closed event from an earlier window
                            // cannot clear a newer cached window.
                            if (_containingWindow == s)
                            {
                                _containingWindow = null;
                            }
                        };
                    }
                }
                return _containingWindow;
            }
        }

        private Icon _icon;
        private string _title;
        private NotifyIcon _notifyIcon;
        private Window _containingWindow;
        public SCBaseViewModel ViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Window GetWindow()
        {
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                // This is a reference comparison, so the window must hold this exact view model
                // instance. The first match in the collection's order is returned.
                if (window.DataContext == (object)this.ViewModel)
                {
                    return window;
                }
            }
            
            return null;
        }
    }
}
