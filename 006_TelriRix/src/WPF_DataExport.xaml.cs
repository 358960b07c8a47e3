/*
 * Defines a Metro-styled window whose code-behind only loads its XAML layout and lets the user
 * move the window by pressing on a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using MiroMex;
using WelveLio;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using Microsoft.Win32;
using EvmeBex;

namespace TelriRix
{
    /// <summary>
    /// WPF_DataExport.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataExport : MahApps.Metro.Controls.MetroWindow
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public WPF_DataExport()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 顶上名称的拖拽方法
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be down, which holds because this handler
            // runs on a left-button press.
            this.DragMove();
        }
        #endregion
    }
}
