/*
 * Backs an advanced-filter dialog in which the user edits an ordered list of Filter rows, each
 * holding a field, an operator, a value and its relation to the next row. The add and delete
 * commands change FilterItems. The confirm command rebuilds ListBoxItems by grouping those rows
 * and then sets the dialog result. SearchFilter goes the other way, turning the stored entries'
 * conditions back into rows, so the two collections can be converted back and forth. Rows whose
 * relation lacks AND are merged into one entry shown with OR between them, while a relation
 * containing AND starts a new entry.
 */
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;


namespace ElraDor.ViewModel
{
    /// <summary>
    /// 進階查詢ViewModel
    /// </summary>
    public class AdvancedFilterViewModel : ObservableObject
    {

        #region "Properties"

        /// <summary>
        /// 查詢條件清單
        /// </summary>
        private Dictionary<string,string> _DicFilter;
        public Dictionary<string, string> DicFilter
        {
            get
            {
                return _DicFilter;
            }
            set
            {
                _DicFilter = value;
                RaisePropertyChanged("DicFilter");
            }
        }

        /// <summary>
        /// ListBox的Item
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        /// <summary>
        /// Holds the grouped entries that WindowClose builds and SearchFilter reads; WindowClose
        /// clears and refills this same instance, so bound views follow the changes through the
        /// collection's own notifications.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get
            {
                return _ListBoxItems;
            }
            set
            {
                _ListBoxItems = value;
            }
        }

        /// <summary>
        /// 查詢文字暫存
        /// </summary>
        private string _FilterTmp;
        public string FilterTmp
        {
            get
            {
                return _FilterTmp;
            }
            set
            {
                _FilterTmp=value;
                RaisePropertyChanged("FilterTmp");
            }
        }

        /// <summary>
        /// ItemsSource
        /// </summary>        
        private ObservableCollection<Filter> _InternalList = new ObservableCollection<Filter>();
        /// <summary>
        /// Rows edited in the dialog, kept in order; that order matters because each row's relation
        /// decides whether the next row joins the same entry in WindowClose.
        /// </summary>
        public ObservableCollection<Filter> FilterItems
        {
            get
            {          
                return _InternalList;
            }
            set
            {
                _InternalList = value;                
                RaisePropertyChanged("FilterItems");
            }
        }

        /// <summary>
        /// 選取的Filter項目
        /// </summary>
        private Object _SelectedFilterItems; 
        public object SelectedFilterItems
        {
            get
            {
                return _SelectedFilterItems;
            }
            set
            {
                _SelectedFilterItems= value;
                RaisePropertyChanged("SelectedFilterItems");
            }
        }

        /// <summary>
        /// Cbx自定義下拉選項
        /// </summary>
        private Object _CbxLogicalSelectItem;
        public object CbxLogicalSelectItem
        {
            get
            {
                return _CbxLogicalSelectItem;
            }
            set
            {                
                _CbxLogicalSelectItem = value;
                RaisePropertyChanged("CbxLogicalSelectItem");
            }
        }
        #endregion

        #region "Commands"

        /// <summary>
        /// Each read of a command property builds a new RelayCommand, so no command keeps state
        /// between reads.
        /// </summary>
        public ICommand AddFilter
        {
            get
            {
                return new RelayCommand(AddFilterExcute);
            }
        }

        /// <summary>
        /// Expects the dialog Window as its command parameter; a null parameter makes the command
        /// do nothing.
        /// </summary>
        public ICommand FilterOK
        {
            get
            {                
                return new RelayCommand<Window>(WindowClose);
            }
        }

        /// <summary>
        /// Expects the row to remove as its command parameter.
        /// </summary>
        public ICommand DeleteFilter
        {
            get
            {
                return new RelayCommand<Filter>(DeleteFilterExcute);
            }
        }

        #endregion
        #region "Methods"


        /// <summary>
        /// 讀取查詢條件做查詢
        /// </summary>
        public void SearchFilter()
        {
            // Turns saved entries back into one row per stored condition. It appends to
            // FilterItems without clearing it, so existing rows stay in place. Errors are written
            // to the console and swallowed.
            try
            {
                if(ListBoxItems!=null && ListBoxItems.Count>0)
                {
                    Filter item = new Filter { };
                    foreach (ListBoxItemClickWPF listTmp in ListBoxItems)
                    {
                        if (listTmp.ConditionList != null && listTmp.ConditionList.Count > 0)
                        {
                            foreach (ListBoxCondition condition in listTmp.ConditionList)
                            {
                                // A new Filter is made per condition, so each restored row is a
                                // separate object in FilterItems.
                                item = new Filter { };
                                // FConditionStr is assigned before FValue because its setter
                                // clears FValue; in the reverse order the stored value would be
                                // lost.
                                item.FConditionStr = condition.ConditionStr;
                                item.FLogicalCondition = condition.LogicStr;
                                item.FValue = condition.ValueStr;
                                // The relation is restored as well, so a later WindowClose
                                // regroups these rows into the same entries.
                                item.FLogicalRelation = condition.RelationStr;
                                
                                FilterItems.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 增加搜尋項目
        /// </summary>
        private void AddFilterExcute()
        {
            try
            {
                // Adds a blank row whose fields are all null; WindowClose skips it until a
                // condition is chosen.
                Filter item = new Filter { };
                FilterItems.Add(item);
              
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                
            }
        }

        private void WindowClose(Window win)
        {
            if (win != null)
            {
                // Entries are rebuilt from scratch, so the list box reflects only the current
                // rows.
                ListBoxItems.Clear();
                ListBoxItemClickWPF conditionTmp = new ListBoxItemClickWPF();
                // Starts as true so the first row that has a condition always opens an entry;
                // after that it is taken from the previous processed row's relation.
                bool isNewItem = true;
                foreach (Filter item in FilterItems)
                {
                    // Rows without a chosen condition are skipped and leave isNewItem unchanged,
                    // so a blank row between two rows does not split their grouping.
                    if (item.FConditionStr != null)
                    {
                        if (isNewItem)
                        {
                            conditionTmp = new ListBoxItemClickWPF();
                            conditionTmp.ConditionList = new List<ListBoxCondition>();
                            Guid id = Guid.NewGuid();
                            // Each entry gets a fresh GUID string as its ID.
                            conditionTmp.ID = id.ToString();

                            // Any operator containing '=' is shown as plain '=', 'like' as 'like',
                            // and any other operator is inserted as it stands, with a null one
                            // adding nothing; for example, A, '=', 1 shows 'A=1'.
                            if (item.FLogicalCondition != null && item.FLogicalCondition.Contains("="))
                            {
                                conditionTmp.ShowText = item.FConditionStr + "=" + item.FValue;
                            }
                            else if (item.FLogicalCondition == "like")
                            {
                                conditionTmp.ShowText = item.FConditionStr + "like" + item.FValue;
                            }
                            else
                            {
                                conditionTmp.ShowText = item.FConditionStr + item.FLogicalCondition + item.FValue;
                            }

                            conditionTmp.ConditionList.Add(new ListBoxCondition(item.FConditionStr, item.FLogicalCondition, item.FValue, item.FLogicalRelation));
                            ListBoxItems.Add(conditionTmp);
                        }
                        else if (ListBoxItems.Contains(conditionTmp))
                        {
                            // conditionTmp still refers to the entry opened last, because it is
                            // replaced only when a new entry starts.
                            ListBoxItemClickWPF MyItem = ListBoxItems[ListBoxItems.IndexOf(conditionTmp)];
                            if (item.FLogicalCondition != null && item.FLogicalCondition.Contains("="))
                            {
                                // 'OR' and the next condition are appended with no spaces; for
                                // example, 'A=1' followed by B like x becomes 'A=1ORBlikex'.
                                MyItem.ShowText = (string)MyItem.ShowText + "OR" + item.FConditionStr + "=" + item.FValue;
                            }
                            else if (item.FLogicalCondition == "like")
                            {
                                MyItem.ShowText = (string)MyItem.ShowText + "OR" + item.FConditionStr + "like" + item.FValue;
                            }
                            else
                            {
                                MyItem.ShowText = (string)MyItem.ShowText + "OR" + item.FConditionStr + item.FLogicalCondition + item.FValue;
                            }

                            // The condition is added to the same object that sits in ListBoxItems,
                            // so MyItem and conditionTmp share this list.
                            conditionTmp.ConditionList.Add(new ListBoxCondition(item.FConditionStr, item.FLogicalCondition, item.FValue, item.FLogicalRelation));
                        }

                        // Trace: rows A '=' 1 'OR', B 'like' x 'AND', C '>' 5 null give two
                        // entries, 'A=1ORBlikex' and 'C>5'; a null relation, or one without 'AND',
                        // keeps the next row in the current entry.
                        isNewItem = item.FLogicalRelation != null && item.FLogicalRelation.Contains("AND");
                    }
                }
                // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
                // return true.
                win.DialogResult = true;
            }
        }

        /// <summary>
        /// 刪除搜尋項目
        /// </summary>
        private void DeleteFilterExcute(Filter d)
        {
            try
            {
                // Remove returns false and changes nothing when the row is not in the collection.
                FilterItems.Remove(d);
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// 查詢條件
    /// </summary>
    public class Filter : ObservableObject
    {

        #region "Properties"

        /// <summary>
        /// 搜尋的條件
        /// </summary>
        private string _FConditionStr;
        public string FConditionStr
        {
            get
            {
                return _FConditionStr;
            }
            set
            {
                // FValue is cleared before the new condition is stored, even when the same
                // condition is set again, so choosing a field always starts with an empty value;
                // FValue's change notice is raised before FConditionStr's.
                FValue = string.Empty;
                _FConditionStr = value;
                RaisePropertyChanged("FConditionStr");


            }
        }

        /// <summary>
        /// 搜尋的條件值        
        /// </summary>
        private string _FValue;
        public string FValue
        {
            get
            {
                return _FValue;
            }
            set
            {
               
                 _FValue = value;
                RaisePropertyChanged("FValue");
                
            }

        }

        /// <summary>
        /// 邏輯條件
        /// </summary>
        private string _FLogicalCondition;
        public string FLogicalCondition
        {
            get
            {
                return _FLogicalCondition;
            }
            set
            {
                _FLogicalCondition = value;
                RaisePropertyChanged("FLogicalCondition");
            }

        }


        /// <summary>
        /// 查詢值之間的邏輯關係
        /// </summary>
        private string _FLogicalRelation;
        /// <summary>
        /// Read by WindowClose: a value containing 'AND' makes the next row start a new entry,
        /// while anything else joins that row to this one.
        /// </summary>
        public string FLogicalRelation
        {
            get
            {
                return _FLogicalRelation;
            }
            set
            {
                _FLogicalRelation = value;
                RaisePropertyChanged("FLogicalRelation");
            }
        }



        #endregion






    }
}
