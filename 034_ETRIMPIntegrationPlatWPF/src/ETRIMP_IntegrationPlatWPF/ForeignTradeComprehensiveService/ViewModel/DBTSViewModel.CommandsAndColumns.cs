/*
 * Wires the short-transfer declaration grid's UI actions to view-model handlers and builds the
 * grid's columns from an entity definition fetched through _platformLogic. Column setup runs in a
 * fixed order: the entity definition is loaded, the declaration columns are filtered from it, then
 * a check-box column and one read-only text column per declaration column are added. Paging,
 * refresh and filter-removal paths clear the check boxes before querying again. QueryExecuteData
 * fetches one page of wtdb_info records and marks the ones already selected. InputCollection turns
 * the filter chips in ListBoxItems into a where-condition string.
 */
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using LiveCharts.Wpf;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Entities;
using ETRIMP_BusinessLogic;
using DradaZo;
using ElraDor.ResourceDic.DataGridColumns;
using ResHandle = ElraDor.ResourceDic;
using Entities.WM.WZFEntities;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 短提送报简体ViewModel
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        #region Property
        /// <summary>
        /// Every command getter here builds a new RelayCommand on each read, so bindings that read
        /// the property twice get two separate command objects.
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(ClearCheckBoxAndQueryData);
            }
        }

        public RelayCommand LoadedCommand
        {
            get
            {
                return new RelayCommand(Query);
            }
        }

        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OperateCheck);
            }
        }

        public ICommand DataGridDoubleClickCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ExecuteDoubleClickOpenChildForm);
            }
        }

        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(SelectAll);
            }
        }
        public ICommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(RefreshData);
            }
        }

        public ICommand BtnExtractCommand
        {
            get
            {
                return new RelayCommand(ExtractData);
            }
        }

        public ICommand BtnFeedBackCommand
        {
            get
            {
                // Only the Action delegate is cached in _showReadInAction; a new command wrapping
                // it is still created on every read.
                if (_showReadInAction == null)
                {
                    _showReadInAction = new Action(ExecuteShowReadIn);
                }
                return new RelayCommand(_showReadInAction);
            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ExecuteStateListBoxSelected);
            }
        }

        /// <summary>
        /// Removes a filter chip, then re-runs the query so the grid reflects the smaller filter
        /// set.
        /// </summary>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                Button button = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                // A button whose caption equals the same marker that InputCollection looks for in
                // a chip's first segment also resets the state list box to no selection (-1),
                // keeping it in step with the removed chip.
                if (button.Content != null && button.Content.ToString() == (string)HiddenString(136452))
                {
                    ListBoxStateItemIndex = -1;
                }
                // The clear-filter control is shown only while at least one chip remains.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                //刷新
                ClearCheckBox();
                QueryData();
            }
            catch (Exception exception)
            {
                ExceptionManager.Manage(exception);
            }
        }

        #region
        public ICommand AdvancedFilterCommand
        {
            get
            {
                return new RelayCommand(ExecuteShowAdvancedFilter);
            }
        }

        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(ExecuteClearFilter);
            }
        }
        #endregion
        public ICommand btnQuery_Click { get { return new RelayCommand<ExCommandParameter>(ExecuteQueryByNsrdjNo); } }

        public ICommand BtnDeclareCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(ExecuteDeclareData);
            }
        }

        public ICommand BtnCxDeclareCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(GongcDiyicBaoguan);
            }
        }

        public ICommand BtnPrintCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(ExeShowPicCommand);
            }
        }
        #endregion

        #region PrivateMethod
        /// <summary>
        /// Returns false when no definition is found, leaving _entityProperty null;
        /// LoadDeclarationColumns passes _entityProperty on to GetEntityColums.
        /// </summary>
        private bool LoadEntityProperty()
        {
            string rootName = (string)HiddenString(42824);
            _entityProperty = string.IsNullOrEmpty(rootName) ? null : _platformLogic.GetEntityProperty(rootName); // an unnamed root (hidden name read as "") has no definition
            if (_entityProperty == null) { return false; }
            return true;
        }

        /// <summary>
        /// Builds the selection column that InitGridColumns always places first.
        /// </summary>
        private void AddCheckBoxColumn()
        {
            DefinedDataGridCheckBoxColumn checkbox = new DefinedDataGridCheckBoxColumn();
            Binding bindings = new Binding((string)HiddenString(42834));
            bindings.Mode = BindingMode.TwoWay;
            bindings.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // PropertyChanged with NotifyOnSourceUpdated pushes each tick to the row at once and
            // raises SourceUpdated for it, rather than waiting for the cell to lose focus.
            bindings.NotifyOnSourceUpdated = true;
            checkbox.Binding = bindings;
            // The header's content is bound to a property of this view model rather than of the
            // row, hence Source = this.
            Binding header = new Binding((string)HiddenString(3884));
            header.Source = this;
            checkbox.HeaderBinding = header;
            checkbox.CheckAllCommand = CheckAll;
            GridColumnsCollection.Add(checkbox);
        }

        /// <summary>
        /// Keeps only the entity columns whose attribute under one key equals a fixed value; for
        /// each one, the text under a second key becomes the binding path and the text under a
        /// third key the header.
        /// </summary>
        private void LoadDeclarationColumns(string tableName = "wtdb_info")
        {
            // uJiHW0nBTU is reused if it exists and emptied, otherwise created.
            if (uJiHW0nBTU != null)
            {
                uJiHW0nBTU.Clear();
            }
            else
            {
                uJiHW0nBTU = new Dictionary<string, string>();
            }
            _entityColumns = _platformLogic.GetEntityColums(_entityProperty, tableName);
            foreach (string s in _entityColumns.Keys)
            {
                if (_entityColumns[s][(string)HiddenString(37264)] == (string)HiddenString(37252))
                {
                    DeclarationColumns.Add(_entityColumns[s][(string)HiddenString(33646)].ToString(), _entityColumns[s][(string)HiddenString(36660)]);
                }
            }
        }

        /// <summary>
        /// Order matters: InitGridColumns reads DeclarationColumns, so the columns must be loaded
        /// first; any failure is passed to ExceptionManager with a message.
        /// </summary>
        protected void InitialCall()
        {
            try
            {
                ClearCheckBox();
                LoadDeclarationColumns((string)HiddenString(86536));
                InitGridColumns();
            }
            catch (Exception exception)
            {
                ExceptionManager.Manage(exception, (string)HiddenString(136480));
            }
        }
        private void InitGridColumns()
        {
            // Clearing first lets the method run again without duplicating columns.
            GridColumnsCollection.Clear();
            AddCheckBoxColumn();
            foreach (KeyValuePair<string, string> item in DeclarationColumns)
            {
                DataGridTextColumn col = new DataGridTextColumn();
                col.Header = item.Value;
                col.Binding = new Binding(item.Key);
                col.IsReadOnly = true;
                DataGridColumn obj = col;
                // Headers containing either of two markers get a display string format, for
                // example to show a value such as a date or amount in a fixed layout.
                if (obj.Header.ToString().Contains((string)HiddenString(40382))
                    || obj.Header.ToString().Contains((string)HiddenString(40390)))
                {
                    col.Binding.StringFormat = (string)HiddenString(18836);
                }
                GridColumnsCollection.Add(obj);
            }
        }


        /// <summary>
        /// displayCount receives the total reported by the paging query, which the caller can use
        /// for the pager.
        /// </summary>
        protected ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> collection = new ObservableCollection<ParentClass>();
            #region
            // The first argument names the data source, condition is the where text (for example
            // from InputCollection), and currentPage and pageSize select the slice.
            IList<wtdb_info> hdwzfList = _bizLogic.QueryAndPagingGroupBy<wtdb_info>(StringResources.HiddenStrings.Get(15350), condition, (string)null, pageSize, currentPage, out displayCount, (string[])null);
            if (_markIfSelectedAction == null)
            {
                _markIfSelectedAction = new Action<wtdb_info>(MarkIfSelected);
            }
            // Each record is passed to MarkIfSelected before it is wrapped for the grid. ToList copies
            // the list first, so the callback walks over that copy.
            hdwzfList.ToList().ForEach(_markIfSelectedAction);
            // wtdb_info items are wrapped directly as ParentClass entries, so the collection built
            // at the start of the method is replaced.
            collection = new ObservableCollection<ParentClass>(hdwzfList);
            #endregion
            return collection;
        }


        //获得输入条件集合
        public string InputCollection()
        {
            // Chips whose text has the state marker become fixed clauses built here; all other
            // chip texts go to AdvancedFilter, which maps them against ColumnsCollection.
            StringBuilder sbWhere = new StringBuilder();
            if (_showTextSelector == null)
            {
                _showTextSelector = new Func<ListBoxItemClickWPF, string>(GetShowText);
            }
            // hs starts with every chip's text; handled state chips are removed one by one, so
            // only the rest reach GetStrWhereByShowTextAndCols.
            List<string> hs = ListBoxItems.Select(_showTextSelector).ToList();
            foreach (ListBoxItemClickWPF item in ListBoxItems)
            {
                string str = item.ShowText;
                if (!str.Contains((string)HiddenString(136492)))
                {
                    continue;
                }
                // A chip is treated as a state chip only if its text splits into at least two
                // parts and the first part holds the marker; otherwise it stays in hs.
                string[] s = str.Split(new string[] { (string)HiddenString(136506) }, StringSplitOptions.None);
                if (s.Length <= 1)
                {
                    continue;
                }
                if (!s[0].Contains((string)HiddenString(136452)))
                {
                    continue;
                }
                hs.Remove(item.ShowText);
                if (s[1].Contains((string)HiddenString(44648)))
                {
                    sbWhere.Append((string)HiddenString(136512));
                }
                else if (s[1].Contains((string)HiddenString(44682)))
                {
                    sbWhere.Append((string)HiddenString(136544));
                }
                // After each handled state chip, a joining text is appended once sbWhere holds
                // anything, so the next clause can follow it.
                if (sbWhere.Length > 0)
                {
                    sbWhere.Append((string)HiddenString(136580));
                }
            }
            string where = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(hs, ColumnsCollection, null, null);
            // With an advanced-filter result it follows the joiner; without one, the last four
            // characters are cut off when sbWhere is longer than three, so the condition does not
            // end in the joiner.
            if (where.Length > 1)
            {
                sbWhere.Append(where);
            }
            else if (sbWhere.Length > 3)
            {
                sbWhere = sbWhere.Remove(sbWhere.Length - 4, 4);
            }
            return sbWhere.ToString();
        }
        public void ModifyViewData()
        {
        }
        #endregion
    }
}
