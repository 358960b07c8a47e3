/*
 * Window whose bindings are served by a SpecialCompanyViewModel set as DataContext when it is
 * created; pressing the mouse on the handled element drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using System.Windows.Threading;
using System.Data.SqlClient;
using MahApps.Metro;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp
{
    public partial class WPF_SupplierMaintain : MetroWindow
    {
        #region 构造函数
        public WPF_SupplierMaintain()
        {
            InitializeComponent();
            DataContext = new ViewModel.SpecialCompanyViewModel();
        }

        #endregion
        #region 拖动窗口
        /// <summary>
        /// 按住鼠标左键拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownSupplier_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held down, so the handler must
            // stay attached to a button-down event.
            this.DragMove();
        }

        #endregion
    }
}
