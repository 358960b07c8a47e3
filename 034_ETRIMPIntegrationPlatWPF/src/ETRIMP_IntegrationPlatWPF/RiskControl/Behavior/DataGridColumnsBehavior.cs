/*
 * Attached property that keeps a DataGrid's Columns in step with an ObservableCollection of
 * DataGridColumn. Setting the value, usually through a XAML binding, runs the change callback. The
 * callback empties the grid, copies the collection's current columns in, and then subscribes to
 * the collection's CollectionChanged event. That handler replays each add, remove, move, replace
 * or reset on the grid, so the collection should stay the single place where columns are edited.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Behavior
{
    public class DataGridColumnsBehavior
    {
        // Using a DependencyProperty as the backing store forBindableColumns. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached("BindableColumns", typeof(ObservableCollection<DataGridColumn>), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null, BindableColumnsPropertyChanged));
        /// <summary>
        /// Runs whenever the attached value changes. The grid is cleared first so that columns from
        /// an earlier value do not stay next to the new ones.
        /// </summary>
        private static void BindableColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid datagrid = d as DataGrid;
            var newValue = e.NewValue as ObservableCollection<DataGridColumn>;

            datagrid.Columns.Clear();

            //listen the collectionchanged event.
            if (newValue != null)
            {
                foreach (DataGridColumn column in newValue)
                {
                    datagrid.Columns.Add(column);
                }

                newValue.CollectionChanged += new NotifyCollectionChangedEventHandler((sender, e2) =>
                {
                    if (e2.Action == NotifyCollectionChangedAction.Add)
                    {
                        // Inserting from NewStartingIndex and counting up keeps the collection's
                        // order. For example, two columns added at index 2 land at grid positions
                        // 2 and 3.
                        int index = e2.NewStartingIndex;
                        foreach (var column in e2.NewItems)
                        {
                            datagrid.Columns.Insert(index++, (DataGridColumn)column);
                        }
                    }
                    else if (e2.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (var column in e2.OldItems)
                        {
                            // Columns are removed by reference, so the grid's positions do not
                            // need to match OldStartingIndex here.
                            datagrid.Columns.Remove((DataGridColumn)column);
                        }
                    }
                    else if (e2.Action == NotifyCollectionChangedAction.Move)
                    {
                        // Moving by index relies on the grid's positions matching the
                        // collection's.
                        datagrid.Columns.Move(e2.OldStartingIndex, e2.NewStartingIndex);
                    }
                    else if (e2.Action == NotifyCollectionChangedAction.Replace)
                    {
                        // Only the first new item is used, at the position it replaced.
                        datagrid.Columns[e2.NewStartingIndex] = e2.NewItems[0] as DataGridColumn;
                    }
                    else if (e2.Action == NotifyCollectionChangedAction.Reset)
                    {
                        // ObservableCollection.Clear raises Reset, so the grid is emptied to
                        // match.
                        datagrid.Columns.Clear();
                    }
                });
            }
        }

        /// <summary>
        /// Assigning a collection here fires BindableColumnsPropertyChanged, which rebuilds the
        /// grid's columns.
        /// </summary>
        public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }
        public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            return (ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);
        }
    }

}
