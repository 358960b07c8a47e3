/*
 * Finds the row and cell containers of a WPF DataGrid by index. GetCell calls GetRow first, then
 * looks for the cell inside that row. Both ask the item container generator first. When
 * virtualization has not built the container yet, they scroll the target into view and ask again,
 * so calling them can move the grid's scroll position.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace ElraDor.ResourceDic.Helper
{
    public class DataGridHelper
    {
        /// <summary>
        /// 获取指定行列的表格单元格
        /// </summary>
        /// <param name="dataGrid">列表容器</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="columnIndex">列索引</param>
        /// <returns>单元格</returns>
        public static DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            DataGridRow dataGridRow = (DataGridRow)GetRow(dataGrid, rowIndex);
            if (dataGridRow != null)
            {
                DataGridCellsPresenter presenter = ControlHelper.GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                if (presenter == null)
                {
                    // No presenter means the row's template has not been applied yet; applying it
                    // builds the cells presenter so the second lookup can find it.
                    dataGridRow.ApplyTemplate();
                    presenter = ControlHelper.GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                    if (presenter == null)
                    {
                        return null;
                    }
                }

                //如果获取才开始单元格为null,则重新刷新每个单元格
                DataGridCell dataGridCell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (dataGridCell == null)
                {
                    // Scrolling to the column lets horizontal virtualization create the cell; the
                    // second lookup can still give null, and that null is returned as is.
                    dataGrid.ScrollIntoView(dataGridRow, dataGrid.Columns[columnIndex]);
                    dataGridCell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return dataGridCell;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获取指定行索引行控件
        /// </summary>
        /// <param name="dataGrid">列表容器</param>
        /// <param name="rowIndex">行索引</param>
        /// <returns>行</returns>
        public static DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            DataGridRow dataGridRow = null;
            // An empty grid returns null without touching the generator; otherwise callers must
            // pass a rowIndex below Items.Count, since Items[rowIndex] is read when the container
            // is missing.
            if (dataGrid.Items.Count > 0)
            {
                dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                if (dataGridRow == null)
                {
                    // Finishes pending layout before scrolling, then ScrollIntoView realizes the
                    // row so the repeated lookup can return it.
                    dataGrid.UpdateLayout();
                    dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                    dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                }
            }
            return dataGridRow;
        }

    }
}
