/*
 * Code-behind for an edit window whose view model is set as its DataContext. On load, it puts
 * keyboard focus in sb_ym. It offers helpers that locate a DataGrid row or cell even when
 * virtualization has not yet created it, by scrolling it into view and asking again. Key and
 * lost-focus handlers send focus back to the field that raised them.
 */
using ETRIMP_ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvmeBex;
using Entities;
using ETRIMP_Common;
using ElraDor.ResourceDic;
using DetailEntities;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddWMExportForeignExchange.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddWMExportForeignExchange : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddWMExportForeignExchange()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdCkshInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all the text means the first keystroke replaces the shown value.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        /// <summary>
        /// Gets the row through GetRow, then searches the row's visual tree for its cells presenter
        /// and asks it for the cell at the column index. Returns null when the row cannot be
        /// obtained.
        /// </summary>
        public System.Windows.Controls.DataGridCell GetCell(System.Windows.Controls.DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            System.Windows.Controls.DataGridRow row = GetRow(dataGrid, rowIndex);
            if (null != row)
            {
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
                System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (null != cell)
                {
                    return cell;
                }
                // With column virtualization, an off-screen column has no cell yet, so the grid
                // scrolls to both row and column before the second lookup.
                dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                return cell;
            }
            return null;
        }

        /// <summary>
        /// ContainerFromIndex returns null for rows not generated yet. For example, row 200 of a
        /// grid showing 20 rows stays null until layout is updated and the item is scrolled into
        /// view, after which the lookup is repeated.
        /// </summary>
        public System.Windows.Controls.DataGridRow GetRow(System.Windows.Controls.DataGrid dataGrid, int rowIndex)
        {
            System.Windows.Controls.DataGridRow row = (System.Windows.Controls.DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (null == row)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (System.Windows.Controls.DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        /// <summary>
        /// Depth-first search that fully explores each child before the next sibling and returns
        /// the first match found. Returns default (null) when no descendant is of type T.
        /// </summary>
        public T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)VisualTreeHelper.GetChild(parent, i);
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

        private void yb_amt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                yb_amt.Focus();
            }
        }

        private void yb_amt_LostFocus(object sender, EventArgs e)
        {
            yb_amt.Focus();
        }
       
        /// <summary>
        /// Unlike the other handlers, this one also selects all the text after refocusing.
        /// </summary>
        private void sh_yb_amt_LostFocus(object sender, EventArgs e)
        {
            this.sh_yb_amt.Focus();
            this.sh_yb_amt.SelectAll();
        }

        private void sh_yb_amt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.sh_yb_amt.Focus();
            }
        }

        private void bkcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                bkcode.Focus();
            }
        }

        private void bkcode_LostFocus(object sender, EventArgs e)
        {
            bkcode.Focus();
        }
    }
}
