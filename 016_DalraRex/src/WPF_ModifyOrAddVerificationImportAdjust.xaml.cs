/*
 * A WPF window based on WinModification for adding or modifying a record, whose code mostly moves
 * keyboard focus between its input fields. When the window loads, focus goes to sb_ym. Pressing
 * Return in a code field, or closing a code dropdown, moves focus to the next field: cmcode to
 * cmname, tdcode to hgDm, and hgDm to note. Pressing Down moves focus into the first cell of
 * cmcode_dropdown through GetRow, GetCell and GetVisualChild, which force virtualized row and cell
 * containers to be generated. AdjustTypeVisibility and ModifyState only store values for other
 * code to read.
 */
using ElraDor.ResourceDic.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ETRIMP_Common;

namespace DalraRex
{
    /// <summary>
    /// 增加 修改核销进口调整
    /// </summary>
    public partial class WPF_ModifyOrAddVerificationImportAdjust : WinModification
    {
        public WPF_ModifyOrAddVerificationImportAdjust()
        {
            InitializeComponent();
            // Focus can only land on a control that is already in a laid-out visual tree, so the
            // first focus waits for Loaded instead of being set in the constructor.
            Loaded += new RoutedEventHandler(WPF_ModifyOrAddIE_Loaded);
        }

        /// <summary>
        /// Shown state of the adjustment type field, set by the opener.
        /// </summary>
        public Visibility AdjustTypeVisibility { get; set; }

        /// <summary>
        /// Sets whether the window adds or modifies a record (the window's save/continue buttons follow WinState).
        /// </summary>
        public void ModifyState(WinModificationState state)
        {
            WinState = state;
        }

        void WPF_ModifyOrAddIE_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        /// <summary>
        /// 商品编码dropdown table 下键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dropdown_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // The Count check keeps GetRow from indexing Items[0] on an empty grid, which
                // would throw.
                if (cmcode_dropdown.Items.Count > 0)
                {
                    cmcode_dropdown.Focus();
                    // Scrolling item 0 into view and calling UpdateLayout makes the grid generate
                    // row 0, so GetCell can usually find a container instead of getting null.
                    cmcode_dropdown.ScrollIntoView(cmcode_dropdown.Items[0]);
                    cmcode_dropdown.UpdateLayout();
                    cmcode_dropdown.SelectedIndex = 0;
                    // Focusing the cell moves keyboard focus into the grid, so later arrow keys
                    // move between its rows.
                    DataGridCell cell = GetCell(cmcode_dropdown, 0, 0);
                    if (cell != null)
                    {
                        cell.Focus();
                    }


                }

            }
        }
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            var row = GetRow(dataGrid, rowIndex);
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);

                //try to get the cell but it may possibly be virtualized
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                // A column container can be missing when columns are virtualized, so the code
                // scrolls that cell into view and tries once more. The result can still be null,
                // and callers must check for it.
                if (cell == null)
                {
                    //now try to bring into view and retreive the cell
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }

        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            // ContainerFromIndex returns null for a row that has not been realized. UpdateLayout
            // followed by ScrollIntoView realizes the row, and then the lookup runs again.
            if (row == null)
            {
                //may be virtualized, bring into view and try again
                dataGrid.UpdateLayout();
                // rowIndex must be within Items, or this indexer throws.
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                // get row again
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        /// <summary>
        /// Searches depth first: each child is tested before its own children are searched. It
        /// returns the first match in child order, or null if the subtree has none.
        /// </summary>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = null;
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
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
        /// 商品编码KEYUP事件
        /// </summary>
        private void KeyUp_CMCode(object c, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                cmname.Focus();
            }
        }

        private void Closed_CMCode(object c, EventArgs e)
        {
            // Focus moves only once the code has more than 3 characters. For example, "1234"
            // advances to cmname, while "123" stays put.
            if (cmcode.Text.Length > 3)
            {
                cmname.Focus();
                cmname.SelectAll();
            }
        }

        private void KeyUp_SBRQ(object c, RoutedEventArgs e)
        {
            // There is no key test, so every event routed to this handler moves focus to sbrq.
            sbrq.Focus();
        }

        private void KeyUp_BGD_NO(object c, RoutedEventArgs e)
        {
            bgd_no.Focus();
            bgd_no.SelectAll();
        }

        private void Closed_TD(object c, EventArgs e)
        {
            // Closing the tdcode dropdown advances only when tdcode has at least 2 characters.
            if (tdcode.Text.Length > 1)
            {
                hgDm.Focus();
                hgDm.SelectAll();
            }
        }

        /// <summary>
        /// 特定企业经营裁定文件代码KEYUP事件
        /// </summary>
        private void KeyUp_TDCode(object c, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                hgDm.Focus();
            }
        }

        /// <summary>
        /// 科技协定代码KEYUP事件
        /// </summary>
        private void KeyUp_CDCode(object c, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                note.Focus();
            }
        }

        private void Closed_CDCode(object c, EventArgs e)
        {
            // Closing the hgDm dropdown moves to note only when hgDm holds at least 2 characters.
            // With 1 character, focus stays where it is.
            if (hgDm.Text.Length > 1)
            {
                note.Focus();
                note.SelectAll();
            }
        }
    }
}
