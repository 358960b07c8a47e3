/*
 * Drives keyboard focus through a WPF data-entry window for an export record. On load it focuses
 * and selects the first number box. The cmcode and sbcmcode fields each have a popup DataGrid
 * dropdown: Down moves into it, Up closes it. Return, a popup closing, or the calendar closing
 * then moves focus to the next input. GetCell, GetRow and GetVisualChild pull realized containers
 * out of a possibly virtualized DataGrid so focus can land on a real cell.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElraDor;
using ElraDor.ResourceDic;
using ElraDor.ResourceDic.Combobox;
using TorvoNix;
using DetailEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddWMExport.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddWMExport : WinModification
    {
        /// <summary>
        /// 初始化新控件
        /// </summary>
        public ModifyOrAddWMExport()
        {
            InitializeComponent();
        }

        #region 控件处理方法
        /// <summary>
        /// 加载时全选要修改的项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing and then selecting all means the first keystroke replaces the existing
            // value instead of appending to it.
            Keyboard.Focus(ldlp_no);
            ldlp_no.SelectAll();
        }

        /// <summary>
        /// 商品备案号键盘松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmcode_KeyDown(object sender, KeyEventArgs e)
        {
            // 上下箭头选择备案号
            if (e.Key == Key.Down)
            {
                // If the dropdown has rows, Down moves focus into it and selects the first row. If
                // it has no rows, the popup is closed so an empty list is not left open. Up always
                // closes it.
                if (cmcode_dropdown.Items.Count > 0)
                {
                    cmcode_dropdown.Focus();
                    // Scrolling and forcing a layout pass gets the first row container generated
                    // before GetCell looks for it; without this GetRow may find nothing.
                    cmcode_dropdown.ScrollIntoView(cmcode_dropdown.Items[0]);
                    cmcode_dropdown.UpdateLayout();
                    cmcode_dropdown.SelectedIndex = 0;
                    // Focusing the cell at row 0, column 0 lets further arrow keys move between
                    // rows inside the grid rather than in the text box.
                    DataGridCell cell = GetCell(cmcode_dropdown, 0, 0);
                    if (cell != null)
                    {
                        cell.Focus();
                    }
                }
                else
                {
                    cmcode_Popup.IsOpen = false;
                }
            }
            else if (e.Key == Key.Up)
            {
                cmcode_Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// 获得Grid的某个单元格
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // Returns null when the row container cannot be realized even after GetRow's retry.
            DataGridRow row = GetRow(dataGrid, rowIndex);
            if (row != null)
            {
                // The presenter holding the row's cells is the first DataGridCellsPresenter found
                // by GetVisualChild's depth-first search under the row.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    // A null cell means the column container was not generated, so the row and
                    // column are scrolled into view and the lookup is tried once more; the result
                    // can still be null.
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// 据指定的位置获得Grid行
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {

            // Under UI virtualization, ContainerFromIndex returns null for items that have no
            // generated container yet.
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid.UpdateLayout();
                // Items[rowIndex] is indexed directly; in this file the callers pass 0 only after
                // checking that Items.Count is greater than 0.
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }
        /// <summary>
        /// 查找直接最外层可视元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Stays default(T), which is null for reference types, when no descendant matches.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // Searches this child's whole subtree before moving to the next sibling. For
                    // example, a match two levels down under child 0 wins over a direct match at
                    // child 1.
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

        /// <summary>
        /// 备案号下拉列表键盘按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmcode_KeyUp(object sender, KeyEventArgs e)
        {
            // Return in the cmcode box moves focus to cmname.
            if (e.Key == Key.Return)
            {
                cmname.Focus();
            }
        }
        /// <summary>
        /// 商品备案号下拉框关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMEDIT_Closed(object sender, EventArgs e)
        {
            // Moves on only when more than three characters were entered: closing with "123"
            // leaves focus in place, while "1234" moves to cmname and selects its text.
            if (cmcode.Text.Length > 3)
            {
                cmname.Focus();
                cmname.SelectAll();
            }
        }

        /// <summary>
        /// 商品编码键盘松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sbcmcode_KeyDown(object sender, KeyEventArgs e)
        {
            // 上下箭头选择备案号
            if (e.Key == Key.Down)
            {
                // Same dropdown handling as cmcode_KeyDown, applied to the sbcmcode grid and
                // popup.
                if (sbcmcode_dropdown.Items.Count > 0)
                {
                    sbcmcode_dropdown.Focus();
                    sbcmcode_dropdown.ScrollIntoView(sbcmcode_dropdown.Items[0]);
                    sbcmcode_dropdown.UpdateLayout();
                    sbcmcode_dropdown.SelectedIndex = 0;
                    DataGridCell cell = GetCell(sbcmcode_dropdown, 0, 0);
                    if (cell != null)
                    {
                        cell.Focus();
                    }
                }
                else
                {
                    sbcmcode_Popup.IsOpen = false;
                }
            }
            else if (e.Key == Key.Up)
            {
                sbcmcode_Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// 商品编码键盘松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sbcmcode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return in the sbcmcode box moves focus to sbcmname.
                sbcmname.Focus();
            }
        }

        /// <summary>
        /// 商品编码下拉框关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Closed(object sender, EventArgs e)
        {
            // Uses the same more-than-three-characters threshold, but jumps straight to qnt and
            // skips sbcmname.
            if (sbcmcode.Text.Length > 3)
            {
                qnt.Focus();
                qnt.SelectAll();
            }
        }

        /// <summary>
        /// 商品编码下拉列表键盘按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sbcmname_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return in sbcmname moves focus to the quantity box.
                qnt.Focus();
            }
        }

        /// <summary>
        /// 录入日期日历关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // After a date is picked, focus goes to bgd_no with its text selected so the next
            // entry overwrites it.
            bgd_no.Focus();
            bgd_no.SelectAll();
        }
    }
}
