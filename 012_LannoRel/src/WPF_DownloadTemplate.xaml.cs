/*
 * Code-behind for a MetroWindow: the constructor builds it and passes it to AppStateManager and
 * AppUtils.Init, and a left-button handler lets the user drag it.
 */
using ETRIMP_Common;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LannoRel
{
    /// <summary>
    /// WPF_DownloadTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DownloadTemplate : MetroWindow
    {
        public WPF_DownloadTemplate()
        {
            InitializeComponent();
            AppStateManager.Instance().SetTopMostWithInFunction(this);
            ///语言包
            AppUtils.Init(this);
        }

        private void grideMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is true inside this handler.
            this.DragMove();
        }

    }
}
