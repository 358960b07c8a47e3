/*
 * Code-behind for an edit dialog that steers keyboard focus between its input fields and provides
 * helpers for reaching DataGrid cells. On load, sb_ym gets focus with its text selected. Enter
 * keys, text changes and a closed drop-down each put focus back on the control that raised the
 * event. GetCell uses GetRow to get a realized row, then GetVisualChild to find that row's cells
 * presenter. Both GetCell and GetRow fall back to scrolling when virtualization has not yet
 * created the needed container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// ModifyOrAddSCCantExchange.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCCantExchange : WinModification
    {
        public ModifyOrAddSCCantExchange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting all of the text on load lets the first keystrokes replace the prefilled value
        /// instead of appending to it.
        /// </summary>
        private void ModifyOrQueryAccountHead_Loaded(object obj, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        /// <summary>
        /// 通过行和列索引获取 DataGrid 表格单元格
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            var dataGridRow = GetRow(dataGrid, rowIndex);
            if (dataGridRow != null)
            {
                // Cells are containers of the row's DataGridCellsPresenter, not of the DataGrid
                // itself, so the presenter is found inside the row's visual tree first.
                var presenter = GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                var dataGridCell = presenter.ItemContainerGenerator
                    .ContainerFromIndex(columnIndex) as DataGridCell;
                // A null cell means its column has not been generated yet, so the row and column
                // are scrolled into view and the lookup is repeated once.
                if (dataGridCell == null)
                {
                    dataGrid.ScrollIntoView(dataGridRow, dataGrid.Columns[columnIndex]);
                    dataGridCell = presenter.ItemContainerGenerator
                        .ContainerFromIndex(columnIndex) as DataGridCell;
                }
                return dataGridCell;
            }

            // Returns null when no row container could be obtained, so callers must check the
            // result.
            return null;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // ContainerFromIndex gives null for rows that have not been generated yet, as happens
            // with virtualized rows that are off-screen.
            var dataGridRow = dataGrid.ItemContainerGenerator
                .ContainerFromIndex(rowIndex) as DataGridRow;
            if (dataGridRow == null)
            {
                // Layout is brought up to date and the item is scrolled into view so WPF creates
                // the row container; then the lookup is repeated. An index outside Items throws
                // here.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                dataGridRow = dataGrid.ItemContainerGenerator
                    .ContainerFromIndex(rowIndex) as DataGridRow;
            }

            return dataGridRow;
        }

        /// <summary>
        /// 通过递归遍历可视化树 获取指定类型的子元素
        /// </summary>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // The search is depth-first: each child is tested, then its subtree, before the next
            // sibling, so the first match in that order wins; it returns null when nothing
            // matches.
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

        /// <summary>
        /// Pressing Enter puts keyboard focus back on this amount box.
        /// </summary>
        private void yb_amt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                yb_amt.Focus();
            }
        }

        /// <summary>
        /// Each text change keeps keyboard focus on this box.
        /// </summary>
        private void yb_amt_TextChanged(object sender, System.EventArgs e)
        {
            yb_amt.Focus();
        }

        private void ysh_yb_amt_TextChanged(object sender, System.EventArgs e)
        {
            // Focus state must be read before calling Focus, since afterwards the box would always
            // report having focus.
            bool hadFocus = ysh_yb_amt.IsKeyboardFocusWithin;
            ysh_yb_amt.Focus();
            // Select the whole value only when focus arrives here, so the next typing overwrites it.
            if (!hadFocus)
            {
                ysh_yb_amt.SelectAll();
            }
        }

        private void ysh_yb_amt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ysh_yb_amt.Focus();
            }
        }

        /// <summary>
        /// Closing the drop-down returns focus to this control so keyboard entry can continue.
        /// </summary>
        private void htsh_date_DropDownClosed(object sender, System.EventArgs e)
        {
            htsh_date.Focus();
        }

        private void htsh_date_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                htsh_date.Focus();
            }
        }
    }
}
