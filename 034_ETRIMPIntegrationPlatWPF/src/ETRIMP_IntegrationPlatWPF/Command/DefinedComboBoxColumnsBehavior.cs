/*
 * Mirrors an ObservableCollection of DataGridColumn, assigned through an attached property, into
 * the Columns of a DefinedComboBox. When the property receives a new collection, the change
 * callback clears the target's columns, copies the current items in order, then subscribes a
 * handler that replays later Add, Remove, Replace, Move and Reset notifications onto the target.
 * SetBindableColumns and GetBindableColumns are the accessors XAML uses to read and write the
 * property.
 */
namespace ETRIMP_IntegrationPlatWPF.Command
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using ElraDor.ResourceDic.Combobox;

    public class DefinedComboBoxColumnsBehavior
    {
        // Using a DependencyProperty as the backing store for BindableColumns.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.RegisterAttached("BindableColumns", typeof(System.Collections.ObjectModel.ObservableCollection<DataGridColumn>), typeof(DefinedComboBoxColumnsBehavior), new UIPropertyMetadata(null, new PropertyChangedCallback(DefinedComboBoxColumnsBehavior.BindableColumnsPropertyChanged)));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BindableColumnsPropertyChanged(object b, DependencyPropertyChangedEventArgs c)
        {
            var _definedComboBox = b as DefinedComboBox;

            System.Collections.ObjectModel.ObservableCollection<DataGridColumn> value = c.NewValue as System.Collections.ObjectModel.ObservableCollection<DataGridColumn>;

            // Clearing first means a null value leaves the combo box with no columns, and a new
            // collection replaces earlier columns instead of appending to them.
            _definedComboBox.Columns.Clear();

            if (value != null)
            {
                // Copying in source order keeps indexes aligned for Replace and Move, e.g. source
                // [A,B,C] gives target [A,B,C], and a source Move(0,2) yields [B,C,A] in both.
                foreach (var column in value)
                {
                    _definedComboBox.Columns.Add(column);
                }

                // The delegate captures _definedComboBox, so it updates only the element whose
                // property was set.
                NotifyCollectionChangedEventHandler handler = delegate (object sender, NotifyCollectionChangedEventArgs ee)
                {
                    switch (ee.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            foreach (DataGridColumn column in (IEnumerable)ee.NewItems)
                            {
                                _definedComboBox.Columns.Add(column);
                            }
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            {
                                foreach (DataGridColumn column in (IEnumerable)ee.OldItems)
                                {
                                    _definedComboBox.Columns.Remove(column);
                                }
                                break;
                            }
                        case NotifyCollectionChangedAction.Replace:
                            // Only the first new item is written, at the same index it occupies in
                            // the source.
                            _definedComboBox.Columns[ee.NewStartingIndex] = ee.NewItems[0] as DataGridColumn;
                            break;
                        case NotifyCollectionChangedAction.Move:
                            _definedComboBox.Columns.Move(ee.OldStartingIndex, ee.NewStartingIndex);
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            // ObservableCollection.Clear raises Reset, so clearing the source
                            // empties the target too.
                            _definedComboBox.Columns.Clear();
                            break;
                        default:
                            break;
                    }
                };

                value.CollectionChanged -= handler;
                value.CollectionChanged += handler;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBindableColumns(DependencyObject element, System.Collections.ObjectModel.ObservableCollection<DataGridColumn> value)
        {
            // Assigning a new value here triggers the change callback above.
            element.SetValue(BindableColumnsProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Collections.ObjectModel.ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            return (System.Collections.ObjectModel.ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);
        }
    }
}
