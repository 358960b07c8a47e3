/*
 * Builds the customer-information grid and runs its filtered query. Entity definitions for
 * "khxx_info" are loaded first, and they are used to pick the displayed columns. From those
 * columns the DataGrid column set is built, with a check box column placed first. QueryData then
 * turns the filter list box items and the text search into a where clause on the UI thread. It
 * runs the query on a background task and replaces DeclarationsCollection with the rows that come
 * back.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.WPFControl;
using Entities.WM.WZFEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 客户信息视图模型
    /// </summary>
    public partial class CustomerInfoViewModel: ObservableObject
    {
        #region 命令

        /// <summary>
        /// Each of these command properties builds a new RelayCommand every time it is read, so a
        /// binding gets a fresh instance on each access.
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown =>
            new RelayCommand<ExCommandParameter>(Window_MouseLeftButtonDown);

        public ICommand btnInvoiceQuery_Click => new RelayCommand<ExCommandParameter>(InvoiceQuery_Click);

        /// <summary>
        /// 高级筛选按钮事件
        /// </summary>
        public ICommand AdvancedFilterCommand => new RelayCommand(AdvancedFilter_Click);

        /// <summary>
        /// 空文本框点击清空事件
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown => new RelayCommand(EmptyFilter_MouseLeftButtonDown);

        #endregion

        /// <summary>
        /// 获取实体定义
        /// </summary>
        private bool ConfigEntityDefinitions()
        {
            // Returns false when the platform gives no definition, so callers can stop before
            // LoadInitialGridColumns passes a null _entityProperty on.
            _entityProperty = _platformLogic.GetEntityProperty("khxx_info");

            if (_entityProperty == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 为列表创造CheckBox的column
        /// </summary>
        private void CreateCheckBoxColumn()
        {
            var columnCheckBox = new DefinedDataGridCheckBoxColumn();
            // Each row's check box is bound two-way to the row's IsChecked. The PropertyChanged
            // trigger writes a click to the row at once instead of on focus loss.
            Binding columnCheckBox_IsChecked = new Binding("IsChecked");
            columnCheckBox_IsChecked.Mode = BindingMode.TwoWay;
            columnCheckBox_IsChecked.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            columnCheckBox_IsChecked.NotifyOnSourceUpdated = true;
            columnCheckBox.Binding = columnCheckBox_IsChecked;

            // With Source set to this view model, the header check box follows the view model's
            // own IsChecked rather than any row's.
            Binding columnCheckBoxHeader_IsChecked = new Binding("IsChecked");
            columnCheckBoxHeader_IsChecked.Source = this;
            columnCheckBox.HeaderIsCheckedBinding = columnCheckBoxHeader_IsChecked;

            //设置列复选框触发的命令
            columnCheckBox.CheckAllCommand = CheckAll;

            GridColumnsCollection.Add(columnCheckBox);
        }

        /// <summary>
        /// 获取载入列表将要显示的列头
        /// </summary>
        private void LoadInitialGridColumns(string language = "ghs")
        {
            if (Mrtqq201QQt != null)
            {
                Mrtqq201QQt.Clear();
            }
            else
            {
                Mrtqq201QQt = new Dictionary<string, string>();
            }

            // Only entries whose "IsDisplayInGrid" value is exactly "check" become grid columns.
            // Each one is stored with its Code as the key (later the binding path) and its Name as
            // the header text.
            _entityColumns = _platformLogic.GetEntityColums(_entityProperty, language);

            foreach (var key in _entityColumns.Keys)
            {
                if (_entityColumns[key]["IsDisplayInGrid"] != "check")
                {
                    continue;
                }

                DeclarationColumns.Add(_entityColumns[key]["Code"].ToString(), _entityColumns[key]["Name"]);
            }
        }

        /// <summary>
        /// 生成DataGrid中的Column
        /// </summary>
        protected void InitialCall()
        {
            // Any failure while rebuilding columns is shown and recorded here instead of being
            // rethrown to the caller.
            try
            {
                //清除列表Column的勾选，否则会造成重复绑定事件
                ClearCheckBox();

                //重新生成列集合
                InitColumns();
            }
            catch (Exception ex)
            {
                _platformLogic.ShowAndRecordExceptionMessage(ex, "单证管理——源单维护生成Column出错！");
            }
        }

        /// <summary>
        /// 生成列
        /// </summary>
        private void InitColumns()
        {
            // The collection is cleared first so that repeated calls do not pile up columns; the
            // check box column is always re-added at index 0.
            GridColumnsCollection.Clear();
            //Create upper left corner check column
            CreateCheckBoxColumn();

            foreach (var item in DeclarationColumns)
            {
                // Every data column is read-only and binds to the property named by its key, so
                // keys must match khxx_info property names.
                var column = new DataGridTextColumn();
                column.IsReadOnly = true;
                column.Binding = new Binding(item.Key);
                column.Header = item.Value;

                if (column.Header.ToString() == "企业内部编号" || column.Header.ToString() == "企业名称")
                {
                    column.Binding.StringFormat = "{0}";
                }

                GridColumnsCollection.Add(column);
            }
        }

        /// <summary>
        ///  查询表格数据
        /// </summary>  
        public void QueryData()
        {
            //查询字句
            string swhere = string.Empty;

            // InputCollection reads ListBoxItems, which are WPF controls, so it must run on the
            // dispatcher thread. Invoke blocks until the clause is ready, and only then does the
            // query start.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                swhere = InputCollection();
            }), new object[0]);

            // The query fetches at most 50000 rows (page 1) off the UI thread. The total count it
            // returns is discarded, and DeclarationsCollection is assigned from the worker thread.
            Action execute = () =>
            {
                //数据
                DeclarationsCollection = new ObservableCollection<khxx_info>(QueryExecuteData(swhere, 50000, 1, out var temp));
            };

            Task.Factory.StartNew(execute);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="condition">待查询的条件</param>
        /// <param name="pageSize">每页显示的条数</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">总条数</param>
        /// <returns>查询结果</returns>
        protected ObservableCollection<khxx_info> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<khxx_info> collection = new ObservableCollection<khxx_info>();
            // The first empty collection is replaced here. The rows come from
            // QueryAndPagingGroupBy, called with "KHXH" as its first argument and the given page
            // size and page, and it also fills displayCount.
            collection = new ObservableCollection<khxx_info>(_bizLogic.QueryAndPagingGroupBy<khxx_info>("KHXH", condition, null, pageSize, currentPage, out displayCount, null));


            return collection;
        }

        /// <summary>
        /// 构建高级查询界面查询条件.
        /// </summary>
        /// <returns>The built high-level found interface query criteria</returns>
        public string InputCollection()
        {
            //查询条件.
            StringBuilder swhere = new StringBuilder();

            // checkItems starts as a copy of every item's text. Items handled as PZ or KHXH
            // filters are removed from it, so only the rest go to the text search.
            var checkItems = ListBoxItems.Select(p => (string) p.Content).ToList();

            foreach (ListBoxItemClickWPF item in ListBoxItems)
            {
                var filter = (string) item.Content;

                //格式：来源.备案编号 like '%W2017%'
                string[] filterItem = filter.Split(new[] {" like '%"}, StringSplitOptions.None);

                if (filterItem.Length <= 1)
                {
                    continue;
                }

                if (filterItem[0] == "PZ")
                {
                    checkItems.Remove((string)item.Content);

                    if (filterItem[1] == "Not")
                    {
                        swhere.Append("(PZ = 'Not') ");
                    }
                    else if (filterItem[1] == "#0")
                    {
                        swhere.Append("(PZ = '#0') ");
                    }
                    else if (filterItem[1] == "没入")
                    {
                        swhere.Append("(PZ = '没入') ");
                    }
                    else if (filterItem[1] == "")
                    {
                        swhere.Append("(PZ = '') ");
                    }
                }
                else if (filterItem[0] == "KHXH")
                {
                    checkItems.Remove((string)item.Content);

                    if (filterItem[1] == "W2017%")
                    {
                        swhere.Append("(KHXH like 'W2017%') ");
                    }
                    else if (filterItem[1] == "0%")
                    {
                        swhere.Append("(KHXH like '0%') ");
                    }
                }
                else
                {
                    continue;
                }

                // Every handled item leaves a trailing "and " after its clause whenever the
                // builder is non-empty. That trailing text is either joined to the text search
                // clause or cut off below.
                if (swhere.Length > 0)
                {
                    swhere.Append("and ");
                }
            }

            //文本框搜索
            //实现 AND or AND or 的查询条件
            string strWhere = AdvancedFilter.GetStrWhereByShowTextAndCols(checkItems, ColumnsCollection, null, null);

            if (strWhere.Length > 1)
            {
                swhere.Append(strWhere);
            }
            //没有文本框搜索时，去掉末尾的AND
            else if (swhere.Length > 3)
            {
                // This cuts the final 4-character "and ". For example, a single "PZ like '%Not"
                // item with no text search gives "(PZ = 'Not') and ", which becomes "(PZ = 'Not')
                // ".
                swhere = swhere.Remove(swhere.Length - 4, 4);
            }

            return swhere.ToString();
        }

        /// <summary>
        /// 修改显示的数据列集
        /// </summary>
        public void ModifyViewData()
        {
            // PZ is set from fixed KHXH values, and the continue statements make the first
            // matching check win for each row. Rows with any other KHXH keep their PZ.
            foreach (khxx_info khxx in DeclarationsCollection)
            {
                if (khxx.KHXH == "W2017001")
                {
                    khxx.PZ = "Not";
                    continue;
                }

                if (khxx.KHXH == "W2017002")
                {
                    khxx.PZ = "#0";
                    continue;
                }

                if (khxx.KHXH == "W2017001")
                {
                    khxx.PZ = "没入";
                    continue;
                }

                if (khxx.KHXH == "W2011001")
                {
                    khxx.PZ = "";
                    continue;
                }
            }
        }
    }
}
