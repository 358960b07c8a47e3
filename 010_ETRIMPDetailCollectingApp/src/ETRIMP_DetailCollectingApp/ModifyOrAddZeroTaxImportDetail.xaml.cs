/*
 * A window for editing or adding a detail row, whose handlers steer keyboard focus from ldlp_no to
 * cmcode, into the cmcode_dropdown grid inside cmcode_Popup, and then on to amt. The Down key in
 * cmcode hands focus to the first cell of the dropdown grid, located through GetCell. GetCell
 * builds on GetRow and GetVisualChild. Both GetCell and GetRow force WPF to generate virtualized
 * containers by updating layout or scrolling before they retry a lookup.
 */
using ElraDor;
using ElraDor.ResourceDic;
using ElraDor.ResourceDic.Windows;
using TorvoNix;
using Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ETRIMP_DetailCollectingApp
{
    public partial class ModifyOrAddZeroTaxImportDetail : WinModification
    {
        public ModifyOrAddZeroTaxImportDetail()
        {
            // Builds the XAML-defined controls that every handler below reads by name.
            InitializeComponent();
            
        }


        #region 事件

      #region 获取焦点

        private void GotfocusSb_no(object sender, RoutedEventArgs e)
        {
            // Focus is redirected to ldlp_no with its text selected, so typing replaces the old
            // value.
            Keyboard.Focus(this.ldlp_no);
            this.ldlp_no.SelectAll();    
        }

        #region 焦点触发事件

        private void GotfocuskpdateSb_no(object sender, RoutedEventArgs e)
        {
            // The same redirect-and-select pattern, aimed at cmcode.
            this.cmcode.Focus();
            this.cmcode.SelectAll();
        }

        private void cmcodeKeyUp(object sender, KeyEventArgs e)
        {
            // Down enters the dropdown only when it has rows. An empty list, or the Up key, closes
            // the popup instead.
            if (e.Key == Key.Down)
            {
                if (this.cmcode_dropdown.Items.Count > 0)
                {
                    this.cmcode_dropdown.Focus();
                    this.cmcode_dropdown.ScrollIntoView(this.cmcode_dropdown.Items[0]);
                    // Forces row containers to be generated after scrolling, so GetCell can find
                    // row 0 rather than getting null.
                    this.cmcode_dropdown.UpdateLayout();
                    this.cmcode_dropdown.SelectedIndex = 0;
                    DataGridCell cell = this.GetCell(this.cmcode_dropdown, 0, 0);
                    if (cell != null)
                    {
                        cell.Focus();
                    }
                }
                else
                {
                    this.cmcode_Popup.IsOpen = false;
                }
            }
            else if (e.Key == Key.Up)
            {
                this.cmcode_Popup.IsOpen = false;
            }
        }

        private void popupClosedEvent(object sender, EventArgs e)
        {
            // Focus advances to amt only once cmcode holds more than three characters. For
            // example, "1234" (length 4) moves on, while "123" keeps focus where it is.
            if (this.cmcode.Text.Length > 3)
            {
                this.amt.Focus();
                this.amt.SelectAll();
            }

        }

        private void popupKeyUpEvent(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter is the only key handled here; any other key leaves focus unchanged.
                case Key.Enter:
                    this.amt.Focus();
                    break;
            }
        }

        #endregion


        #endregion



        #region 获取DataGridCell

        /// <summary>
        /// 获取DataGridCell
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // A cell is found by first finding its row container, then the cells presenter inside
            // it, then the cell at the column index.
            DataGridRow rowContainer = GetRow(dataGrid, rowIndex);
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = this.GetVisualChild<DataGridCellsPresenter>(rowContainer);

                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {

                    // A null cell means the column is not realized, so it is scrolled into view
                    // and the lookup repeated. The result can still be null.
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[columnIndex]);

                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;

        }
        #endregion

        #region 获取DataGridRow
        /// <summary>
        /// 获取DataGridRow
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // ContainerFromIndex returns null for rows that virtualization has not generated.
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            if (rowContainer == null)
            {

                // Layout is updated and the item scrolled into view so the second lookup can find
                // a realized row.
                dataGrid.UpdateLayout();

                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);

                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }

            return rowContainer;

        }
        #endregion

        #region GetVisualChild
        /// <summary>
        /// GetVisualChild
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Stays default (null) when no descendant of type T exists.
            T childrenT = default(T);

            int childNumber = VisualTreeHelper.GetChildrenCount(parent);

            for (int childIndex = 0; childIndex < childNumber; childIndex++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(parent, childIndex);

                childrenT = child as T;

                if (childrenT == null)
                {
                    // The search is depth-first: a child's subtree is searched before its next
                    // sibling, and the first match found is returned.
                    childrenT = GetVisualChild<T>(child);
                }
                if (childrenT != null)
                {
                    break;
                }
            }
            return childrenT;
        }
        #endregion

        #endregion
    }
}
