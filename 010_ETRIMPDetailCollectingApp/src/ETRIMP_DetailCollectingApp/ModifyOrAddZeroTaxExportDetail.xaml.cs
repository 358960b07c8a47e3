/*
 * Moves keyboard focus through the form for adding or modifying an export detail, so entry can
 * continue without the mouse. Load, key and drop-down close handlers pass focus along a chain:
 * ldlp_no first, the product code popup to ht_no, gbcode to usd_total, and ywlxcode to note.
 * Pressing Down in cmcode moves focus into the first cell of the cmcode_dropdown grid through
 * GetCell. GetCell relies on GetRow and GetVisualChild to reach row and cell containers, scrolling
 * them into view when a virtualized grid has not yet created them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using ElraDor.ResourceDic.Combobox;
using DetailEntities;
using System.Windows.Threading;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// 修改或新增出口明细
    /// </summary>
    public partial class ModifyOrAddZeroTaxExportDetail : ElraDor.ResourceDic.Windows.WinModification
    {
        /// <summary>
        /// 修改或新增出口明细的构造方法
        /// </summary>
        public ModifyOrAddZeroTaxExportDetail()
        {
            // The named controls used by every handler below exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// 点验详细信息窗体的加载
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据加载完毕的事件</param>
        private void ht_no_Loaded(object sender, RoutedEventArgs e)
        {
            //文本框得到焦点
            Keyboard.Focus(ldlp_no);

            //选中文本框中所有内容
            ldlp_no.SelectAll();
        }

        /// <summary>
        /// 点验详细信息的商品编号TextBox之方向键按下的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据按键按下的事件</param>
        private void cmcode_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Down and Up are handled here, and other keys are left alone.
            if (e.Key == Key.Down)
            {
                // An empty list has no row to focus, so the popup is closed instead.
                if (cmcode_dropdown.Items.Count > 0)
                {
                    cmcode_dropdown.Focus();
                    // Scrolling and then UpdateLayout makes the grid generate the container for
                    // row 0 before GetCell looks it up.
                    cmcode_dropdown.ScrollIntoView(cmcode_dropdown.Items[0]);
                    cmcode_dropdown.UpdateLayout();
                    cmcode_dropdown.SelectedIndex = 0;
                    // Focusing the cell rather than the whole grid lets arrow keys and Enter act
                    // on rows at once; the cell can still be null if its container was not
                    // generated.
                    DataGridCell vCell = GetCell(cmcode_dropdown, 0, 0);
                    if (vCell != null)
                    {
                        // 设置焦点
                        vCell.Focus();
                    }
                }
                else
                {
                    cmcode_Popup.IsOpen = false;//关闭商品编号下拉信息
                }
            }
            else if (e.Key == Key.Up)
            {
                cmcode_Popup.IsOpen = false;//关闭商品编号下拉信息
            }
        }

        /// <summary>
        /// 商品下拉框关闭的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据关闭的事件</param>
        private void cmcode_Popup_Closed(object sender, EventArgs e)
        {
            if ("当前商品编号输入是否是4位以上" != null)
            {
                // Focus moves on only when more than three characters were entered: "1234" (length
                // 4) jumps to ht_no, while "123" keeps focus here.
                if (cmcode.Text.Length > 3)
                {
                    //发票号码文本框得到焦点
                    ht_no.Focus();
                    // Selecting the text means typing replaces the existing invoice number instead
                    // of appending to it.
                    ht_no.SelectAll();
                }
            }
        }

        /// <summary>
        /// 商品编号下拉列表之回车按键按下的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据回车按键按下的事件</param>
        private void cmcode_dropdown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This runs in the preview phase, so Enter moves focus to ht_no from whichever cell of
            // the grid holds focus.
            if (e.Key == Key.Return)
            {
                ht_no.Focus();
            }
        }

        /// <summary>
        /// 点验详细信息国标编码下拉框关闭的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据关闭的事件</param>
        private void gbcode_DropDownClosed(object sender, EventArgs e)
        {
            // The same rule as the product code: text longer than three characters moves focus to
            // usd_total, and shorter text keeps it here.
            if (gbcode.Text.Length > 3)
            {
                usd_total.Focus();
                usd_total.SelectAll();
            }
        }

        /// <summary>
        /// 点验详细信息PreviewKeyDown中的GBCodePreviewKeyDown的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据按键按下的事件</param>
        private void gb_code_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves on without the length check that the close handler applies.
            if (e.Key == Key.Return)
            {
                usd_total.Focus();
            }
        }

        /// <summary>
        /// 点验详细信息业务类别下拉框关闭的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据关闭的事件</param>
        private void ywlxcode_DropDownClosed(object sender, EventArgs e)
        {
            // Text longer than three characters moves focus to the note field; shorter text leaves
            // focus in the drop-down.
            if (ywlxcode.Text.Length > 3)
            {
                note.Focus();
                note.SelectAll();
            }
        }

        /// <summary>
        /// 点验详细信息業務類別预览键按下的响应事件
        /// </summary>
        /// <param name="sender">被引起事件的对象</param>
        /// <param name="e">保存事件数据按键按下的事件</param>
        private void ywlxcode_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // As with gbcode, Enter skips the length check.
                note.Focus();
            }
        }

        /// <summary>
        /// 获取单元格（在预览键按下的响应事件是使用）
        /// </summary>
        /// <param name="dataGrid">datagrid表名</param>
        /// <param name="rowIndex">行标</param>
        /// <param name="columnIndex">列标</param>
        /// <returns></returns>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            DataGridRow row = null;
            DataGridCell cell = null;
            DataGridCellsPresenter presenter = null;
            if ("获取行" != null)
            {
                row = this.GetRow(dataGrid, rowIndex);
                // A row that cannot be realized yields null, which cmcode_KeyUp checks before
                // focusing.
                if (row == null)
                {
                    return null;
                }
            }
            presenter = this.GetVisualChild<DataGridCellsPresenter>(row);
            if ("获取行单元格" != null)
            {
                // A cell of a column that is off screen may not be generated, so the column is
                // scrolled into view and the lookup tried once more.
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
            }
            return cell;
        }

        /// <summary>
        /// 获取dataGrid行
        /// </summary>
        /// <param name="dataGrid">dataGrid表名</param>
        /// <param name="rowIndex">行标</param>
        /// <returns>dataGrid行</returns>
        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // Under row virtualization this returns null for rows that have not been realized.
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            if (row == null)
            {
                //在DataGrid需要更新的情况下调用UpdateLayout方法，或者调用ScrollIntoView滚动至未加载行
                dataGrid.UpdateLayout();
                // rowIndex must lie within Items, or the indexer throws.
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        /// <summary>
        ///  获取元素（在预览键按下的响应事件是使用）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            // Searches the visual tree depth-first, starting at the parent.
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // Descendants of a child are searched before its next sibling, so the result
                    // is the first match in depth-first pre-order.
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            // This is null when the parent has no children or no descendant is of type T.
            return child;
        }
    }
}
