/*
 * Lets a DataGrid's columns be bound through an attached property that holds an observable
 * collection of columns. When the property changes, the callback unhooks the handler stored for
 * the previous collection, clears the grid's columns, copies in the new collection's columns and
 * subscribes a handler that mirrors later collection changes onto the grid. That handler is stored
 * in a private attached property on the same grid, so each grid tracks only the subscription for
 * its current collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace JalraVel.Command
{
    public class DataGridColumnsBehavior
    {
        /// <summary>
        /// In the change callback, o is the element carrying the property and s holds the old and
        /// new collections.
        /// </summary>
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached(
            "BindableColumns", typeof(ObservableCollection<DataGridColumn>),
            typeof(DataGridColumnsBehavior),
            new UIPropertyMetadata(null, (o, s) =>
            {
                var newValue = s.NewValue as ObservableCollection<DataGridColumn>;
                var oldValue = s.OldValue as ObservableCollection<DataGridColumn>;
                // This reads the handler stored by the previous assignment; both it and the old
                // collection must exist to unsubscribe, so the first assignment skips this step.
                var oldHandler = o.GetValue(ColumnsHandlerProperty) as NotifyCollectionChangedEventHandler;
                if (oldValue != null && oldHandler != null)
                {
                    oldValue.CollectionChanged -= oldHandler;
                }

                var dataGrid = o as DataGrid;
                // Clearing before the null check means that assigning null leaves the grid with no
                // columns and no subscription.
                dataGrid.Columns.Clear();
                if (newValue == null) return;
                foreach (var column in newValue)
                {
                    dataGrid.Columns.Add(column);
                }

                // The handler mirrors each change onto the grid; it is kept on the grid so that it
                // is unhooked when another collection replaces this one.
                NotifyCollectionChangedEventHandler handler = (os, es) =>
                {
                    if (es.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (DataGridColumn column in es.OldItems)
                        {
                            dataGrid.Columns.Remove(column);
                        }
                    }
                    else if(es.Action == NotifyCollectionChangedAction.Replace)
                    {
                        dataGrid.Columns[es.NewStartingIndex] = es.NewItems[0] as DataGridColumn;
                    }
                    else if(es.Action == NotifyCollectionChangedAction.Add)
                    {
                        // Columns are inserted from the reported start index, which advances per
                        // item so a batch keeps its order; for example, two columns added at index
                        // 1 land at 1 and 2.
                        int index = es.NewStartingIndex;
                        foreach (DataGridColumn column in es.NewItems)
                        {
                            dataGrid.Columns.Insert(index++, column);
                        }
                    }
                    else if (es.Action == NotifyCollectionChangedAction.Move)
                    {
                        // The collection's indices apply directly because the grid's columns were
                        // copied in the same order.
                        dataGrid.Columns.Move(es.OldStartingIndex, es.NewStartingIndex);
                    }
                    else if (es.Action == NotifyCollectionChangedAction.Reset)
                    {
                        dataGrid.Columns.Clear();
                        try
                        {
                            foreach (DataGridColumn column in es.NewItems)
                            {
                                dataGrid.Columns.Add(column);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                };
                o.SetValue(ColumnsHandlerProperty, handler);
                newValue.CollectionChanged += handler;
            }));

        /// <summary>
        /// This holds the handler for each grid so that the next assignment can unsubscribe it.
        /// </summary>
        private static readonly DependencyProperty ColumnsHandlerProperty =
            DependencyProperty.RegisterAttached(
            "ColumnsHandler", typeof(NotifyCollectionChangedEventHandler),
            typeof(DataGridColumnsBehavior),
            new UIPropertyMetadata(null));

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
