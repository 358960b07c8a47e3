/*
 * Code-behind for a modification window that steers keyboard focus between input fields as they
 * load or when Return is pressed, and offers helpers for reaching DataGrid rows and cells. On
 * window load, focus goes to sb_ym with its text selected. Some Loaded handlers move focus onward
 * only when a code box holds more than three characters. GetCell uses GetRow to get the row
 * container, then GetVisualChild to find the cells presenter inside that row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ETRIMP_Common;
using Entities;
using DetailEntities;


namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddAstronauticsReceiptDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddAstronauticsReceiptDetail : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddAstronauticsReceiptDetail()
        {
            InitializeComponent();

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }
        private void sk_date_Loaded(object sender, RoutedEventArgs e)
        {
            skpz_no.Focus();
            skpz_no.SelectAll();
        }
        /// <summary>
        /// Focus moves to yb_amt only when bicode holds more than three characters; a
        /// three-character code leaves focus where it was.
        /// </summary>
        private void yb_amt_Loaded(object sender, EventArgs e)
        {
            if (bicode.Text.Length > 3)
            {
                yb_amt.Focus();
                yb_amt.SelectAll();
            }
        }

        /// <summary>
        /// On Return, focus is set on yb_amt, the control that raised the event.
        /// </summary>
        private void yb_amt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                        yb_amt.Focus();
            }
        }
        /// <summary>
        /// Same rule as yb_amt_Loaded: a gbcode longer than three characters sends focus to
        /// fkdw_bank.
        /// </summary>
        private void gbcode_Loaded(object sender, EventArgs e)
        {
            if (gbcode.Text.Length > 3)
            {
                fkdw_bank.Focus();
                fkdw_bank.SelectAll();
            }
        }
        private void fkdw_bank_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                fkdw_bank.Focus();
            }
        }
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            DataGridRow aRow = this.GetRow(dataGrid, rowIndex);
            if (aRow == null)
            {
                return null;
            }
            DataGridCellsPresenter dataGridCellspresenter = GetVisualChild<DataGridCellsPresenter>(aRow);
            // Cell containers may not exist yet for columns out of view, so a null result triggers
            // scrolling that column into view and a second lookup.
            DataGridCell aDataGridCell = (DataGridCell)dataGridCellspresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (aDataGridCell == null)
            {
                dataGrid.ScrollIntoView(aRow, dataGrid.Columns[columnIndex]);
                aDataGridCell = (DataGridCell)dataGridCellspresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return aDataGridCell;
        }
        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            // A null container means the row is not generated yet; updating layout and scrolling
            // to the item creates it before the retry, which can still return null.
            if (row == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);

                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }
        /// <summary>
        /// Depth-first search that checks each child before its subtree and returns the first match
        /// of type T, or null when none exists.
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
    }

}
