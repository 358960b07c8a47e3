/*
 * Runs a WPF window that sets a view model as its data context when built, chains keyboard focus
 * from one input field to the next on Enter or on losing focus, and offers helpers that reach a
 * DataGrid cell by row and column index. GetCell relies on GetRow to get a row container
 * generated, then on GetVisualChild to find the row's cells presenter in its visual tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// 不可交换凭证
    /// </summary>
    public partial class ModifyOrAddWMCantExchange : WinModification
    {
        public ModifyOrAddWMCantExchange()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdBnshInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all the text puts the cursor in sb_ym at load, so typing replaces any
            // value already shown.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            DataGridRow rw = this.GetRow(dataGrid, rowIndex);
            if (rw == null)
                return null;
            DataGridCellsPresenter pre = this.GetVisualChild<DataGridCellsPresenter>(rw);
            DataGridCell cell = (DataGridCell)pre.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            // Cells scrolled out of view may have no container yet, so the row and column are
            // scrolled into view and the lookup is tried once more; the result can still be null.
            if (cell == null)
            {
                dataGrid.ScrollIntoView(rw, dataGrid.Columns[columnIndex]);
                cell = (DataGridCell)pre.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            DataGridRow rw = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            // A virtualized row has no container until shown, so layout is refreshed and the item
            // scrolled into view before retrying; rowIndex must lie within Items or the indexer
            // throws.
            if (rw == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rw = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return rw;
        }

        /// <summary>
        /// Searches depth-first, finishing each child's subtree before its next sibling, and
        /// returns the first match or null if none is found.
        /// </summary>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        #region 原币汇率

        /// <summary>
        /// 原币汇率 键盘事件
        /// </summary>
        private void yb_hl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                yb_amt.Focus();
            }
        }

        /// <summary>
        /// 原币汇率 离开事件
        /// </summary>
        private void yb_hl_LostFocus(object sender, System.EventArgs e)
        {
            // Losing focus by Tab or a click also sends focus to yb_amt, not only Enter.
            yb_amt.Focus();
        }

        #endregion

        #region wsh_yb_amt

        /// <summary>
        /// 离开事件
        /// </summary>
        private void wsh_yb_amt_LostFocus(object sender, System.EventArgs e)
        {
            ysh_yb_amt.Focus();
            // Unlike the Enter path below, leaving the field also selects ysh_yb_amt's text.
            ysh_yb_amt.SelectAll();
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        private void wsh_yb_amt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ysh_yb_amt.Focus();
            }
        }

        #endregion

        #region zm_type

        /// <summary>
        /// 离开事件
        /// </summary>
        private void zm_type_LostFocus(object sender, System.EventArgs e)
        {
            // Leaving zm_type moves focus to htsh_date, the same target Enter reaches below.
            htsh_date.Focus();
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        private void zm_type_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                htsh_date.Focus();
            }
        }

        #endregion
    }
}
