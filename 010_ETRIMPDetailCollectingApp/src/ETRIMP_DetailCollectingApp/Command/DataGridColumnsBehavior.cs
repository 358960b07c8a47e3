/*
 * Lets a DataGrid's columns come from an ObservableCollection<DataGridColumn> that is set or bound
 * through the BindableColumns attached property. When that value changes, the grid's columns are
 * cleared and refilled from the new collection. A collection-changed handler is then subscribed
 * that copies adds, removes, replaces, moves and resets onto DataGrid.Columns. The handler is kept
 * in a private attached property on the same element, so the next change can unsubscribe it from
 * the old collection. The element must be a DataGrid, since the result of the cast is used without
 * a null check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
   
   namespace ETRIMP_DetailCollectingApp.Command {  
	public class DataGridColumnsBehavior {
	    public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.RegisterAttached("BindableColumns", typeof(ObservableCollection<DataGridColumn>), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null, BindableColumnsPropertyChanged));

	    /// <summary>
	    /// Holds the handler subscribed to the grid's current collection;
	    /// BindableColumnsPropertyChanged reads it back to detach that handler before wiring up a
	    /// new collection.
	    /// </summary>
	    private static readonly DependencyProperty ColumnsHandlerProperty = DependencyProperty.RegisterAttached("ColumnsHandler", typeof(NotifyCollectionChangedEventHandler), typeof(DataGridColumnsBehavior), new UIPropertyMetadata(null));
	   
	    static void BindableColumnsPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e) {
	        ObservableCollection<DataGridColumn> aNewColumns = e.NewValue as ObservableCollection<DataGridColumn>;
	        DataGrid aDataGrid = element as DataGrid;
	        ObservableCollection<DataGridColumn> aOldColumns = e.OldValue as ObservableCollection<DataGridColumn>;
	        NotifyCollectionChangedEventHandler aOldHandler = element.GetValue(ColumnsHandlerProperty) as NotifyCollectionChangedEventHandler;
	        // Unsubscribing here stops the previous collection from still editing this grid after
	        // it has been swapped out.
	        if (aOldColumns != null && aOldHandler != null) {
	            aOldColumns.CollectionChanged -= aOldHandler;
	        }
	           
	        //当绑定表头集合发生改变时，首先清空之前表头，再重新加入集合中的所有表头
	        aDataGrid.Columns.Clear();
	        if (aNewColumns != null) {
	            foreach (DataGridColumn aNewColumn in aNewColumns) {
	                aDataGrid.Columns.Add(aNewColumn);
	            }
                //监听当绑定表头集合发生改变时做出如下处理
	            // The handler is kept on the grid so that it is unhooked when another collection
	            // replaces this one.
	            NotifyCollectionChangedEventHandler aHandler = (sender, e2) => {
                    NotifyCollectionChangedEventArgs aNCArgs = e2;
	                switch (aNCArgs.Action) {//增加，删除，替换，移动，清除Datagrid表头
	                    case NotifyCollectionChangedAction.Add:
	                        // Inserts start at the collection's own index and advance, so adding
	                        // two columns at index 2 puts them at grid positions 2 and 3 and keeps
	                        // both orders aligned.
	                        int aIndex = aNCArgs.NewStartingIndex;
	                        foreach (DataGridColumn aNewItem in aNCArgs.NewItems) {
	                            aDataGrid.Columns.Insert(aIndex++, aNewItem);
	                        }
	                        break;
	                    case NotifyCollectionChangedAction.Remove:
	                        // Columns are removed by reference, not by OldStartingIndex.
	                        foreach (DataGridColumn aNewItem in aNCArgs.OldItems) {
	                            aDataGrid.Columns.Remove(aNewItem);
	                        }
	                        break;
	                    case NotifyCollectionChangedAction.Replace:
	                        // Only the first of NewItems is applied, at NewStartingIndex.
	                        aDataGrid.Columns[aNCArgs.NewStartingIndex] = aNCArgs.NewItems[0] as DataGridColumn;
	                        break;
	                    case NotifyCollectionChangedAction.Move:
	                        aDataGrid.Columns.Move(aNCArgs.OldStartingIndex, aNCArgs.NewStartingIndex);
	                        break;
	                    case NotifyCollectionChangedAction.Reset:
	                        aDataGrid.Columns.Clear();
	                        // After ObservableCollection.Clear the Reset event carries no
	                        // NewItems, so this loop throws and the empty catch leaves the grid
	                        // with no columns, matching the cleared collection.
	                        try {
	                            foreach (DataGridColumn aNewItem in aNCArgs.NewItems) {
	                                aDataGrid.Columns.Add(aNewItem);
	                            }
	                        } catch {
	                        }
	                        break;
	                }
	            };
	            // The handler is stored before it is subscribed, so a later change of
	            // BindableColumns can find it and detach it.
	            element.SetValue(ColumnsHandlerProperty, aHandler);
	            aNewColumns.CollectionChanged += aHandler;
	        }
	    }
    
	    /// <summary>
	    /// XAML uses this setter and GetBindableColumns as the accessor pair for the attached
	    /// property.
	    /// </summary>
	    public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value) {
	        element.SetValue(BindableColumnsProperty, value);
	    }
    
	    public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element) {
	        return (ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);
	    }
	}
}
