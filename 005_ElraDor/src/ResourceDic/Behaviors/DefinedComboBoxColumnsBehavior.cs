/*
 * Mirrors a supplied ObservableCollection of DataGridColumn into a DefinedComboBox's Columns
 * through an attached property. When the property changes, the callback unhooks the handler kept
 * for the previous collection and clears Columns. It then copies the new collection in and
 * subscribes a handler that replays later Add, Remove, Replace, Move and Reset notifications. That
 * handler is stored in a private attached property on the same element, so the next change can
 * detach it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using ElraDor.ResourceDic.Combobox;
using System.Collections.Generic;

namespace ElraDor.ResourceDic.Behaviors
{
    /// <summary>
    /// 傳入設定完成的DataGridColumns集合
    /// </summary>
    public class DefinedComboBoxColumnsBehavior
    {
        /// <summary>
        /// Each new value set on a DefinedComboBox runs HandleBindableColumnsPropertyChanged, which
        /// does all the syncing.
        /// </summary>
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached("BindableColumns",
                                                typeof(ObservableCollection<DataGridColumn>),
                                                typeof(DefinedComboBoxColumnsBehavior),
                                                new UIPropertyMetadata(null, HandleBindableColumnsPropertyChanged));

        /// <summary>
        /// Per-element storage for the handler subscribed to the current collection; it is read
        /// back on the next change so the handler can be unsubscribed.
        /// </summary>
        private static readonly DependencyProperty ColumnsHandlerProperty =
            DependencyProperty.RegisterAttached("ColumnsHandler",
                                                typeof(NotifyCollectionChangedEventHandler),
                                                typeof(DefinedComboBoxColumnsBehavior),
                                                new UIPropertyMetadata(null));

        private static void HandleBindableColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is the DefinedComboBox, e.NewValue is the set of DataGridColumns
            var definedComboBox = d as DefinedComboBox;
            var newCols = e.NewValue as ObservableCollection<DataGridColumn>;
            var oldCols = e.OldValue as ObservableCollection<DataGridColumn>;
            var oldHandler = d.GetValue(ColumnsHandlerProperty) as NotifyCollectionChangedEventHandler;
            // Without this unsubscribe, the replaced collection would keep pushing its edits into
            // the combo box.
            if (oldCols != null && oldHandler != null)
            {
                oldCols.CollectionChanged -= oldHandler;
            }

            // update columns in the DefinedComboBox
            definedComboBox.Columns.Clear();
            // Setting the property to null leaves Columns empty with no handler subscribed. The
            // stored handler value stays, but its collection is already detached.
            if (newCols == null)
            {
                return;
            }

            foreach (var col in newCols)
            {
                definedComboBox.Columns.Add(col);
            }

            NotifyCollectionChangedEventHandler handler = delegate(object sender, NotifyCollectionChangedEventArgs args)
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        {
                            foreach (var item in args.NewItems)
                            {
                                definedComboBox.Columns.Add(item as DataGridColumn);
                            }
                            break;

                        }
                    case NotifyCollectionChangedAction.Remove:
                        {
                            foreach (var item in args.OldItems)
                            {
                                definedComboBox.Columns.Remove(item as DataGridColumn);
                            }
                            break;
                        }
                    case NotifyCollectionChangedAction.Replace:
                        {
                            // Only the first new item is applied at NewStartingIndex. For example,
                            // replacing index 2 of the bound collection overwrites Columns[2],
                            // which lines up because both lists were filled in the same order.
                            definedComboBox.Columns[args.NewStartingIndex] = args.NewItems[0] as DataGridColumn;
                            break;
                        }
                    case NotifyCollectionChangedAction.Move:
                        {
                            definedComboBox.Columns.Move(args.OldStartingIndex, args.NewStartingIndex);
                            break;
                        }
                    case NotifyCollectionChangedAction.Reset:
                        {
                            // ObservableCollection raises Reset when it is cleared, so emptying
                            // Columns keeps it matching the bound collection.
                            definedComboBox.Columns.Clear();
                            break;
                        }
                }
            };

            // subscribe to collection changed event
            d.SetValue(ColumnsHandlerProperty, handler);
            newCols.CollectionChanged += handler;
        }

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
