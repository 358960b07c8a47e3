/*
 * Code-behind for a WinModification dialog that moves keyboard focus between its input fields. Its
 * Loaded, key and close handlers send the caret forward, usually only once a linked code field
 * holds more than three characters, and select the target's text so that typing replaces it.
 * Pressing Down in cmcode moves focus to the first cell of the cmcode_dropdown grid through
 * GetCell, which uses GetRow and GetVisualChild to reach row and cell containers that may not
 * exist yet.
 */
using ElraDor.ResourceDic.Combobox;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using global::ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    public partial class ModifyOrAddZeroTaxDeclareDetail : WinModification
    {
        public ModifyOrAddZeroTaxDeclareDetail()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gives sb_ym keyboard focus as soon as it loads and selects its text, so the first
        /// keystroke overwrites any existing value.
        /// </summary>
        private void sb_ym_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        /// <summary>
        /// After a date is picked from lj_date's calendar, focus continues to cmcode with its text
        /// selected.
        /// </summary>
        private void lj_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            cmcode.Focus();
            cmcode.SelectAll();
        }

        private void cmcode_KeyUp(object sender, KeyEventArgs e)
        {
            DataGridCell aCell = null;

            // Only Up and Down are handled, so normal typing in cmcode passes through untouched.
            switch(e.Key)
            {
                case Key.Up:
                    cmcode_Popup.IsOpen = false;
                    break;
                case Key.Down:
                    if (cmcode_dropdown.Items.Count > 0)
                    {
                        cmcode_dropdown.Focus();
                        // Scrolling and UpdateLayout run before GetCell so the first row's
                        // container is generated; without them the cell lookup can come back null
                        // when rows are virtualized.
                        cmcode_dropdown.ScrollIntoView(cmcode_dropdown.Items[0]);
                        cmcode_dropdown.UpdateLayout();
                        cmcode_dropdown.SelectedIndex = 0;
                        aCell = this.GetCell(cmcode_dropdown, 0, 0);
                       
                        // GetCell can still return null, and then the grid keeps focus without a
                        // focused cell.
                        if (aCell != null)
                        {
                            aCell.Focus();
                        }
                    }
                    else
                    {
                        cmcode_Popup.IsOpen = false;
                    }
                    break;
            }
        }
        
        private void cmcode_Popup_Closed(object sender, EventArgs e)
        {
            // Focus moves to ht_no only when cmcode holds more than three characters: "1234" moves
            // on, while "123" leaves focus where it was.
            if (cmcode.Text.Length > 3)
            {
                ht_no.Focus();
                ht_no.SelectAll();
            }
        }

        private void cmcode_dropdown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ht_no.Focus();
            }
        }

        private void rmb_total_Loaded(object sender, EventArgs e)
        {
            // The check reads gbcode, not rmb_total, so rmb_total takes focus only once gbcode has
            // more than three characters.
            if (gbcode.Text.Length > 3)
            {
                rmb_total.Focus();
                rmb_total.SelectAll();
            }
        }

        private void rmb_total_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                rmb_total.Focus();
            }
        }

        private void sk_bicode_Loaded(object sender, EventArgs e)
        {
            if (sk_bicode.Text.Length > 3)
            {
                sk_yb_amt.Focus();
                sk_yb_amt.SelectAll();
            }
        }

        private void sk_yb_amt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sk_yb_amt.Focus();
            }
        }

        private void yb_amt_Loaded(object sender, EventArgs e)
        {
            if (bicode.Text.Length > 3)
            {
                yb_amt.Focus();
                yb_amt.SelectAll();
            }
        }

        private void yb_amt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                yb_amt.Focus();
            }
        }

        private void ywlxcode_Loaded(object sender, EventArgs e)
        {
            if (ywlxcode.Text.Length > 3)
            {
                note.Focus();
                note.SelectAll();
            }
        }

        private void ywlx_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                note.Focus();
            }
        }

        #region 通用方法
        
        /// <summary>
        /// Returns the cell at the given row and column, or null when no row container can be
        /// produced. The cell is found through the row's DataGridCellsPresenter; if it is missing,
        /// the column is scrolled into view once and the lookup is repeated.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            var row = GetRow(dataGrid, rowIndex);
            if (row == null)
            {
                return null;
            }
            var presenter = this.GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
            var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // ContainerFromIndex returns null for rows that are not yet realized. On a miss, the
            // grid is laid out and scrolled to the item before one retry, and the result can still
            // be null.
            var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (row == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        /// <summary>
        /// Depth-first search of the visual tree under parent that returns the first descendant of
        /// type T, or default (null) if there is none.
        /// </summary>
        public T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // The search recurses only when the child itself is not a T, so a matching
                    // node wins over any matches deeper in its own subtree.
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
