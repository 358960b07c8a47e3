/*
 * Code-behind for a WPF edit window derived from WinModification. It handles focus: on load sb_ym
 * is focused and selected, and focus moves to hphz_amt when yslb loses focus with more than three
 * characters or when Return is released. It also fetches DataGrid rows and cells whose containers
 * virtualization has not yet created. GetCell calls GetRow, which forces layout and scrolls the
 * item into view when the row is missing. It then uses GetVisualChild to find the row's cells
 * presenter and scrolls the column into view if the cell is missing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using WelveLio;
using Microsoft.Win32;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddRailwayTransportationDetail.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyOrAddRailwayTransportationDetail : WinModification
    {
        public ModifyOrAddRailwayTransportationDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void This_Loader(object e, RoutedEventArgs o)
        {
             // Selecting all lets the first keystroke replace the existing sb_ym value.
             Keyboard.Focus(sb_ym);
             sb_ym.SelectAll();
        }

        /// <summary>
        /// 运输类别失去焦点时跳转到下一输入框
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void yslb_LostFocus(object e, EventArgs o)
        {
            // Text of three characters or fewer, empty included, leaves focus wherever it went;
            // only longer text jumps to hphz_amt.
            if (yslb.Text.Length <= 3)
            {
                return;
            }
            hphz_amt.Focus();
            hphz_amt.SelectAll();
        }

        /// <summary>
        /// 回车时焦点移到下一输入框
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void IntToTab_KeyUp(object e, KeyEventArgs o)
        {
            // Only Return moves focus, on key release, and unlike yslb_LostFocus it does not
            // select the text.
            if (o.Key == Key.Return)
            {
                hphz_amt.Focus();
            }
        }

        #region 处理DataGrid上不能滚动问题

        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // Null comes back when the row container cannot be obtained even after scrolling.
            var dataGridRow = GetRow(dataGrid, rowIndex);
            if (dataGridRow != null)
            {
                // The row's cells sit inside a DataGridCellsPresenter, found by depth-first search
                // of the row's visual tree.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    // A virtualized column may have no cell container yet; scrolling it into view
                    // creates it before the second lookup, which can still yield null.
                    dataGrid.ScrollIntoView(dataGridRow, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }

            return null;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // ContainerFromIndex gives null for rows virtualization has not realised.
            DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (dataGridRow == null)
            {
                // UpdateLayout then ScrollIntoView realises the row so the second lookup can find
                // it; a rowIndex outside Items throws here.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return dataGridRow;
        }

        #region 查找子children可视化元素

        /// <summary>
        /// 查找子children可视化元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            // Depth-first: each child is tested, then its whole subtree before the next sibling,
            // so the first match in that order wins, and null means no match anywhere.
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

        #endregion
        #endregion

    }
}
