/*
 * Code-behind for a WPF window that adds or modifies an export record. The constructor builds the
 * named controls and attaches a fresh view model. The handlers only move keyboard focus between
 * fields and open or close two popup dropdown grids. On Down arrow, the dropdown handlers select
 * row 0 and focus its first cell through GetCell, which uses GetRow and GetVisualChild to force
 * virtualized containers into existence. Enter, closing a combo box, or text longer than three
 * characters sends focus to the next field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.ResourceDic.Windows;
namespace ETRIMP_DetailCollectingApp
{

    /// <summary>
    /// ModifyOrAddSCExport.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCExport : WinModification
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddSCExport()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.ModifyOrAddSCExportViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }

        #region 报关单
        /// <summary>
        /// 窗体加载后申报年月得到焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_WBXXGJZHI_GotFocus(object sender, RoutedEventArgs e)
        {
            // Whichever control raises this event, focus is redirected to sb_ym and its text is
            // selected, so typing replaces the whole value.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }
        /// <summary>
        /// Returns the cell at the given row and column, or null when GetRow cannot produce the row
        /// container; callers must null-check the result.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {

            DataGridRow rowContainer = GetRow(dataGrid, rowIndex);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                // try to get the cell but it may possibly be virtualized
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                // A null cell means the column is virtualized, so the row and column are scrolled
                // into view and the lookup is repeated; the second attempt can still yield null.
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }
        /// <summary>
        /// rowIndex must lie within dataGrid.Items, because when the container is missing
        /// Items[rowIndex] is indexed directly.
        /// </summary>
        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (rowContainer == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid.UpdateLayout();
                // The layout pass before ScrollIntoView and the retry after it let the generator
                // realize a row that was virtualized away; the result may still be null.
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return rowContainer;
        }
        /// <summary>
        /// Depth-first search that returns the first visual descendant of type T in child order, or
        /// null (default) if none exists.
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
                    // A child that is not a T is searched recursively before its next sibling is
                    // checked, so a deep match in an earlier branch wins over a shallow match in a
                    // later one.
                    child = GetVisualChild<T>(v);   
                } 
                if (child != null) 
                {    
                    break;   
                }  
            } 
            return child; 
        }

        /// <summary>
        /// 关键字下拉框--键盘上下键操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmcode_dropdown_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
            {
                // Down arrow moves from the input into the popup list only when it has rows; an
                // empty list just closes the popup.
                if (cmcode_dropdown.Items.Count > 0)
                {
                    cmcode_dropdown.Focus();
                    cmcode_dropdown.ScrollIntoView(cmcode_dropdown.Items[0]);
                    // UpdateLayout after ScrollIntoView makes row 0's container exist before
                    // GetCell looks for it.
                    cmcode_dropdown.UpdateLayout();
                    cmcode_dropdown.SelectedIndex = 0;
                    // Focusing the cell itself, not only the grid, places keyboard focus on the
                    // selected first row.
                    DataGridCell DataGridCell = this.GetCell(this.cmcode_dropdown, 0, 0);
                    if (DataGridCell != null)
                    {
                        DataGridCell.Focus();
                    }
                }
                else
                {
                    cmcode_Popup.IsOpen = false;
                }
            }
            // Up arrow closes the popup whether or not the list has rows.
            if (Key.Up == e.Key)
            {
                cmcode_Popup.IsOpen = false;
            }
        }
        /// <summary>
        /// 关键字下拉框--回车键确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmcode_dropdown_KeyUp(object sender, KeyEventArgs e)
        {
            //回车键按下
            if (Key.Return == e.Key)
            {
                // Enter in the keyword list moves focus on to sbcmcode, the next field, rather
                // than back to cmcode.
                sbcmcode.Focus();
            }
        }

        /// <summary>
        /// 海关名称下拉框--键盘上下键操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sbcmcode_dropdown_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
            {
                // Same Down and Up handling as cmcode_dropdown, applied to the sbcmcode grid and
                // its popup.
                if (sbcmcode_dropdown.Items.Count > 0)
                {
                    sbcmcode_dropdown.Focus();
                    sbcmcode_dropdown.ScrollIntoView(sbcmcode_dropdown.Items[0]);
                    sbcmcode_dropdown.UpdateLayout();
                    sbcmcode_dropdown.SelectedIndex = 0;
                    DataGridCell DataGridCell = this.GetCell(this.sbcmcode_dropdown, 0, 0);
                    if (DataGridCell != null)
                    {
                        DataGridCell.Focus();
                    }
                }
                else
                {
                    sbcmcode_Popup.IsOpen = false;
                }
            }
            if (Key.Up == e.Key)
            {
                sbcmcode_Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// 离境日期选择后焦点跳转到下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_WBXXGJZHI_GotFocus1(object sender, RoutedEventArgs e)
        {
            // Focus is handed straight to inv_no with its text selected.
            inv_no.Focus();
            inv_no.SelectAll();
        }

        /// <summary>
        /// 日期选择后焦点跳转到下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_WBXXGJZHI_GotFocus2(object sender, RoutedEventArgs e)
        {
            // Focus is handed straight to hgdjc_no with its text selected.
            hgdjc_no.Focus();
            hgdjc_no.SelectAll();
        }

        /// <summary>
        /// 币制已选择时焦点跳转到下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bicode_DropDownClosed(object sender, EventArgs e)
        {
            // Focus advances only when a currency is shown; closing the list with empty text
            // leaves focus on bicode.
            if (bicode.Text.Length > 0)
            {
                yb_hl.Focus();
                yb_hl.SelectAll();
            }
        }

        /// <summary>
        /// 下拉框关闭后，长度大于3时焦点跳转到数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sbcmcode_SelectionChanged(object sender, EventArgs e)
        {
            // The threshold is strict: "abcd" (4 characters) moves focus to qnt, while "abc" (3)
            // keeps it here.
            if (sbcmcode.Text.Length > 3)
            {
                qnt.Focus();
                qnt.SelectAll();
            }
        }

        /// <summary>
        /// 下拉框关闭后，长度大于3时焦点跳转到下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LostFocus11(object sender, EventArgs e)
        {
            // Same strict rule for cmcode: more than 3 characters sends focus to sbcmcode with its
            // text selected.
            if (cmcode.Text.Length > 3)
            {
                sbcmcode.Focus();
                sbcmcode.SelectAll();
            }
        }


        /// <summary>
        /// 回车键事件，焦点跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_KeyUp(object sender, KeyEventArgs e)
        {

            // Only Enter acts; qnt gets focus without SelectAll, so its existing text is not
            // selected.
            if (Key.Return == e.Key)
            {
                qnt.Focus();
            }

        }

        /// <summary>
        /// 在文本框中回车将焦点跳转到下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyUp_3(object sender, KeyEventArgs e)
        {
            
            //回车键按下
            if (Key.Return == e.Key)
            {
                // Enter sends focus to yb_hl, also without selecting its text.
                yb_hl.Focus();
            }
        }
        #endregion
    }
}
