/*
 * Keeps a DataGrid's Columns in step with an ObservableCollection of DataGridColumn objects,
 * supplied through an attached property. When the property gets a new collection, the change
 * callback clears the grid's columns, copies the collection's columns in order, and then
 * subscribes to the collection's CollectionChanged event. From then on, adds, moves, removals,
 * replacements and resets on the collection are applied to the grid's Columns at the matching
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace SyneTia.Command
{
    public class DataGridColumnsBehavior
    {

        public static readonly DependencyProperty BindableColumnsProperty =
           DependencyProperty.RegisterAttached("BindableColumns", typeof(ObservableCollection<DataGridColumn>), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null, (e, o) =>
           {

               ObservableCollection<DataGridColumn> BindableColumns = o.NewValue as ObservableCollection<DataGridColumn>;

               DataGrid dataGrid = e as DataGrid;

               // A null new value returns before the grid is touched, so the columns already shown
               // stay as they are.
               if (BindableColumns == null)
                   return;

               // Clearing first makes the grid's column order match the collection index for
               // index, which the change handler relies on when it reuses the collection's
               // indices.
               dataGrid.Columns.Clear();

               foreach (DataGridColumn column in BindableColumns)
               {
                   dataGrid.Columns.Add(column);
               }

               BindableColumns.CollectionChanged += (s, t) =>
               {

                   switch (t.Action)
                   {
                       case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                           // New columns go into consecutive slots from NewStartingIndex; for
                           // example, two columns added at index 3 land at 3 and 4.
                           int index = t.NewStartingIndex;
                           foreach (DataGridColumn column in t.NewItems)
                           {
                               dataGrid.Columns.Insert(index++, column);
                           }

                           break;

                       case System.Collections.Specialized.NotifyCollectionChangedAction.Move:

                           dataGrid.Columns.Move(t.OldStartingIndex, t.NewStartingIndex);

                           break;

                       case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:

                           // Removal is by column reference, not by index.
                           foreach (DataGridColumn column in t.OldItems)
                           {
                               dataGrid.Columns.Remove(column);
                           }

                           break;

                       case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:

                           // Only the first new item is written, into the slot at
                           // NewStartingIndex.
                           dataGrid.Columns[t.NewStartingIndex] = t.NewItems[0] as DataGridColumn;

                           break;

                       case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:

                           dataGrid.Columns.Clear();

                           // Any exception raised while re-adding columns is caught and ignored,
                           // which can leave the grid empty or partly filled.
                           try
                           {
                               foreach (DataGridColumn column in t.NewItems)
                               {
                                   dataGrid.Columns.Add(column);
                               }
                           }
                           catch (Exception)
                           {

                           }

                           break;
                   }

               };

           }));

        /// <summary>
        /// These accessors follow the static Set/Get pattern that WPF uses to assign and read an
        /// attached property.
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
