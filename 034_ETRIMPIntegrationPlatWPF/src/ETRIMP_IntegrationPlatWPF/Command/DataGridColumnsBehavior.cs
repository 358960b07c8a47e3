/*
 * Lets a DataGrid's columns come from an ObservableCollection of DataGridColumn through an
 * attached property. When the property is assigned, the change callback copies the collection's
 * columns into the grid. It then subscribes a CollectionChanged handler that mirrors each later
 * add, remove, replace, move and reset onto DataGrid.Columns. SetBindableColumns and
 * GetBindableColumns are the static accessors that WPF uses for the attached property.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.Command
{
    public class DataGridColumnsBehavior
    {
        //绑定属性  
        public static readonly System.Windows.DependencyProperty BindableColumnsProperty =
            System.Windows.DependencyProperty.RegisterAttached(
                "BindableColumns",
                typeof(System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn>),
                typeof(DataGridColumnsBehavior),
                new System.Windows.UIPropertyMetadata((object)null,
                                                                        new System.Windows.PropertyChangedCallback(DataGridColumnsBehavior.BindableColumnsPropertyChanged)));

        //改变处理方法  
        private static void BindableColumnsPropertyChanged(System.Windows.DependencyObject dependencyObject, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dependencyObject as DataGrid;


            System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> columns =
                e.NewValue as ObservableCollection<DataGridColumn>;
            // A null value, or a value that is not an ObservableCollection, leaves the grid's
            // current columns untouched.
            if (columns != null)
            {
                // Clearing first makes the grid hold exactly the collection's columns, in the same
                // order.
                dataGrid.Columns.Clear();
                foreach (DataGridColumn item in columns)
                {
                    dataGrid.Columns.Add(item);
                }
                // The handler captures dataGrid, so every later change to this collection keeps
                // updating the same grid.
                columns.CollectionChanged += (sender, e2) =>
                {
                    switch (e2.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            // For example, two columns added at NewStartingIndex 2 are inserted at
                            // positions 2 and 3, keeping their order.
                            int index = e2.NewStartingIndex;
                            foreach (DataGridColumn item in e2.NewItems)
                            {
                                dataGrid.Columns.Insert(index++, item);
                            }
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            // Columns are removed by reference, not by OldStartingIndex.
                            foreach (DataGridColumn item in e2.OldItems)
                            {
                                dataGrid.Columns.Remove(item);
                            }
                            break;
                        case NotifyCollectionChangedAction.Replace:
                            // Only the first new item is used, and it is written at the index of
                            // the item it replaces.
                            dataGrid.Columns[e2.NewStartingIndex] = e2.NewItems[0] as DataGridColumn;
                            break;
                        case NotifyCollectionChangedAction.Move:

                            // One column is moved from its old position to its new one.
                            dataGrid.Columns.Move(e2.OldStartingIndex, e2.NewStartingIndex);
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            dataGrid.Columns.Clear();//集合重置
                            // Any exception while re-adding is swallowed, and the grid keeps
                            // whatever columns were added before it.
                            try
                            {
                                foreach (DataGridColumn item in e2.NewItems)
                                {
                                    dataGrid.Columns.Add(item);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        default:
                            break;
                    }
                };
            }
        }
        //set方法  
        public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);//设置附加属性  
        }

        //get方法  
        public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            // An unset property returns the metadata default of null.
            return (ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);//获取绑定属性返回  
        }
    }
}
