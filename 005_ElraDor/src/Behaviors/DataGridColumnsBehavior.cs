/*
 * Makes a WPF DataGrid's columns follow an ObservableCollection<DataGridColumn> that is attached
 * through the BindableColumns property. When that property changes, the change callback unhooks
 * the handler stored for the previous list, clears the grid, and copies the new list's columns in
 * order. It then builds a handler that replays the list's Add, Move, Remove, Replace and Reset
 * notifications onto the grid. That handler is stored on the grid in a private attached property,
 * so the next assignment can detach it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.Behaviors
{
    /// <summary>
    /// All members are static, and per-grid state lives in attached property values on each grid
    /// rather than in instances.
    /// </summary>
    public class DataGridColumnsBehavior
    {
        /// <summary>
        /// The default value is null, and OnBindableColumnsChanged runs on each change of the
        /// value, including a change back to null.
        /// </summary>
        public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.RegisterAttached("BindableColumns",typeof(ObservableCollection<DataGridColumn>), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null, DataGridColumnsBehavior.OnBindableColumnsChanged));

        /// <summary>
        /// Holds the handler subscribed to the current list for this grid, so it can be removed
        /// from that list when the property gets a new value.
        /// </summary>
        private static readonly DependencyProperty ColumnsHandlerProperty = DependencyProperty.RegisterAttached("ColumnsHandler", typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// The code uses d as a DataGrid, reading its Columns and attached values directly.
        /// </summary>
        private static void OnBindableColumnsChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = d as DataGrid;
            ObservableCollection<DataGridColumn> observableCollection = e.NewValue as ObservableCollection<DataGridColumn>;
            ObservableCollection<DataGridColumn> oldCollection = e.OldValue as ObservableCollection<DataGridColumn>;
            // This handler was stored by the previous run of this method; it is read before the
            // new one replaces it further down.
            System.Collections.Specialized.NotifyCollectionChangedEventHandler oldHandler = dataGrid.GetValue(DataGridColumnsBehavior.ColumnsHandlerProperty) as System.Collections.Specialized.NotifyCollectionChangedEventHandler;
            // On the first assignment there is no old list and no stored handler, so nothing is
            // detached.
            if (oldCollection != null && oldHandler != null)
            {
                oldCollection.CollectionChanged -= oldHandler;
            }
            // Clearing runs even when the new value is null, so setting the property to null
            // leaves the grid with no columns.
            dataGrid.Columns.Clear();
            if (observableCollection != null)
            {
                // The enumerator is walked by hand and disposed in the finally block, which is
                // what a foreach loop would do.
                IEnumerator enumerator = observableCollection.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        DataGridColumn o = (DataGridColumn)enumerator.Current;
                        dataGrid.Columns.Add(o);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // The handler captures this dataGrid, so later edits to the list reach the same
                // grid. The grid mirrors the list only while both keep the same column order. It is
                // kept on the grid so that it is unhooked when another list replaces this one.
                System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e2)
                {
                    System.Collections.Specialized.NotifyCollectionChangedEventArgs c;
                    if (e2.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                    {
                        c = e2;
                        IEnumerator enumerator2 = ((IEnumerable)c.NewItems).GetEnumerator();
                        // For example, if the list reports NewItems [A, B] at NewStartingIndex 2,
                        // the loop calls Insert(2, A) and then Insert(3, B), so the two columns
                        // keep the list's order.
                        int index = c.NewStartingIndex;
                        try
                        {
                            while (enumerator2.MoveNext())
                            {
                                DataGridColumn dataGridColumn = (DataGridColumn)enumerator2.Current;
                                // New columns go to the index the event reports.
                                dataGrid.Columns.Insert(index++, dataGridColumn);
                            }
                            return;
                        }
                        finally
                        {
                            IDisposable disposable2 = enumerator2 as IDisposable;
                            if (disposable2 != null)
                            {
                                disposable2.Dispose();
                            }
                        }
                    }
                    // Move uses the list's old and new indexes directly, so it places the right
                    // column only while the grid's column order still equals the list's order.
                    if (e2.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
                    {
                        dataGrid.Columns.Move(e2.OldStartingIndex, e2.NewStartingIndex);
                        return;
                    }
                    // Columns are removed by reference, not by index, so each one is found
                    // wherever it currently sits in the grid.
                    if (e2.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                    {
                        IEnumerator enumerator3 = e2.OldItems.GetEnumerator();
                        try
                        {
                            while (enumerator3.MoveNext())
                            {
                                DataGridColumn o2 = (DataGridColumn)enumerator3.Current;
                                dataGrid.Columns.Remove(o2);
                            }
                            return;
                        }
                        finally
                        {
                            IDisposable disposable3 = enumerator3 as IDisposable;
                            if (disposable3 != null)
                            {
                                disposable3.Dispose();
                            }
                        }
                    }
                    // Only the first new item is used, and it is written at NewStartingIndex; an
                    // ObservableCollection indexer set reports one item per event.
                    if (e2.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
                    {
                        dataGrid.Columns[e2.NewStartingIndex] = (e2.NewItems[0] as DataGridColumn);
                        return;
                    }
                    // An ObservableCollection raises Reset when the list is cleared, and clearing
                    // the grid matches that empty list.
                    if (e2.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                    {
                        dataGrid.Columns.Clear();
                        c = e2;
                        try
                        {
                            IEnumerator enumerator4 = ((IEnumerable)c.NewItems).GetEnumerator();
                            try
                            {
                                while (enumerator4.MoveNext())
                                {
                                    DataGridColumn dataGridColumn2 = (DataGridColumn)enumerator4.Current;
                                    dataGrid.Columns.Add(dataGridColumn2);
                                }
                            }
                            finally
                            {
                                IDisposable disposable4 = enumerator4 as IDisposable;
                                if (disposable4 != null)
                                {
                                    disposable4.Dispose();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                };
                // The handler is stored before it is subscribed, so a later property change can
                // read it back and unhook it.
                dataGrid.SetValue(DataGridColumnsBehavior.ColumnsHandlerProperty, handler);
                observableCollection.CollectionChanged += handler;
            }
        }

        /// <summary>
        /// This setter and the getter below are the static accessors that code and XAML use to set
        /// or read the attached property.
        /// </summary>
        public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            element.SetValue(DataGridColumnsBehavior.BindableColumnsProperty, value);
        }

        public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            // The cast returns null when the property was never set, because the registered
            // default is null.
            return (ObservableCollection<DataGridColumn>)element.GetValue(DataGridColumnsBehavior.BindableColumnsProperty);
        }
    }
}
