/*
 * Code-behind for a WPF window that enters one zero-tax receipt detail, mostly by moving keyboard
 * focus from field to field as the user types. Focus starts on sb_ym when the window loads. It
 * moves to skpz_no when the date calendar closes, to yb_amt or fkdw_bank once a code box holds
 * more than three characters, and to those same fields when Return is pressed. The public helpers
 * find a DataGrid row or cell by index, scrolling it into view when virtualization has not created
 * it yet. They use a depth-first search of the visual tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddZeroTaxReceiptDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddZeroTaxReceiptDetail
    {
        #region 构造函数

        public ModifyOrAddZeroTaxReceiptDetail()
        {
            InitializeComponent();
        }

        #endregion

        #region 私有方法

        #region 公共事件（新增、修改）

        /// <summary>
        /// 视窗加载，获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZeroTaxReceiptDetail_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Selecting all the text means the first keystroke replaces whatever sb_ym already
            // holds.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        /// <summary>
        /// 选择收款日期后转移到收款凭证号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sk_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            skpz_no.Focus();
            skpz_no.SelectAll();
        }

        /// <summary>
        /// 转移到原币金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yb_amt_TextChanged(object sender, EventArgs e)
        {
            // Only bicode text longer than three characters triggers the jump: a four-character
            // code moves focus to yb_amt, while three or fewer keeps focus where it is.
            if (bicode.Text.Length > 3)
            {
                yb_amt.Focus();
                yb_amt.SelectAll();
            }
        }
        
        /// <summary>
        /// 转移到原币金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yb_amt_KeyDown(object sender, KeyEventArgs e)
        {
            // Return moves focus without selecting the text, unlike the text-length jump above.
            if (e.Key == Key.Return)
            {
                yb_amt.Focus();
            }
        }

        /// <summary>
        /// 转移到付款单位银行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fkdw_bank_TextChanged(object sender, EventArgs e)
        {
            // Same rule as for bicode: gbcode needs at least four characters before focus jumps to
            // fkdw_bank.
            if (gbcode.Text.Length > 3)
            {
                fkdw_bank.Focus();
                fkdw_bank.SelectAll();
            }
        }

        /// <summary>
        /// 转移到付款单位银行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sb_no_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                fkdw_bank.Focus();
            }
        }


        #endregion
        #endregion

        #region 共有方法

        /// <summary>
        ///     声明获取行、获取单元格方法：
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            var row = GetRow(dataGrid, rowIndex);
            // A row that still cannot be created even after scrolling makes the whole lookup
            // return null.
            if (row == null) return null;
            // Found by searching the row's visual tree depth-first, so the first presenter in
            // child order is used.
            var presenter = GetVisualChild<DataGridCellsPresenter>(row);
            // try to get the cell but it may possibly be virtualized
            var cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                // now try to bring into view and retreive the cell
                dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]); 
                cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            var row = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (row == null)
            {
                // A virtualized row has no container yet; laying out and scrolling to the item
                // creates it before the retry.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Stays null if no descendant of type T exists, so callers get null for no match.
            T child = null;
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual) VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // Recursing before moving to the next sibling means a deep match under an
                    // earlier child wins over a later sibling.
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        #endregion
    }
}
