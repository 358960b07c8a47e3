/*
 * Fetches exchange rates for the rate rows in _comboBoxCollections_HL, saves them, and drives the
 * selection state and window commands of the adjust-data view. RateData builds a query key from
 * each row's year and month and calls LoadDayRate again only when that key changes. It writes
 * matching column rates back through the UI dispatcher. InsertHLData turns every rate row into one
 * SQL statement and runs them as a batch, and ConfirmCommand closes the window only when that
 * batch does not report failure. Selection is kept in Lx1JAB2inO, keyed by InvoiceOrderNo, which
 * SelectedCustomsCollection keeps in step with DataCollection and ClearCheckBox resets.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ETRIMP_Common;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ObservableObject
    {
        #region 运算

        /// <summary>
        /// RateData returns early without touching any row when this check reports no connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IfHaveConnect()
        {
            int description = 0;
            return InternetGetConnectedState(description, 0);
        }

        /***计算汇率 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RateData()
        {
            try
            {
                string tempCheackTime = "";
                if (!IfHaveConnect())
                {
                    return;
                }
                // Rows are processed in order, and tempCheackTime holds the previous key.
                // Consecutive rows that share a key cause one LoadDayRate call, while a key that
                // comes back after a different one is loaded again.
                foreach (var item in _comboBoxCollections_HL)
                {
                    // Getvalue must return at least six characters: the first four are the year
                    // and the next two the month. For a value starting 201503, the key is built
                    // from 2015, 03 and wgDJqtATgE.
                    string queryDay = string.Format(DefineConst.CONST_INT_YYYEAR, Getvalue(item).Substring(0, 4), Getvalue(item).Substring(4, 2), wgDJqtATgE);
                    // For years before 2016 the key uses DefineConst.DEFAULT_CUSTOMER instead of
                    // wgDJqtATgE, so 201503 takes the default and 201603 does not. A non-numeric
                    // year throws and ends the whole loop in the catch below.
                    if (DefineConst.DEFAULT_CUSTOMER != wgDJqtATgE && Convert.ToInt32(Getvalue(item).Substring(0, 4)) < 2016)
                    {
                        queryDay = string.Format(DefineConst.CONST_INT_YYYEAR, Getvalue(item).Substring(0, 4), Getvalue(item).Substring(4, 2), DefineConst.DEFAULT_CUSTOMER);
                    }
                    if (tempCheackTime != queryDay)
                    {
                        ExchangeRateHelperLogic rateHelper = new ExchangeRateHelperLogic();
                        // Wait blocks until the load finishes, so the table check below runs after
                        // it. Exceptions from LoadDayRate surface here wrapped in an
                        // AggregateException.
                        Task.Factory.StartNew(() => LoadDayRate(rateHelper, queryDay, item)).Wait();
                        tempCheackTime = queryDay;
                    }
                    // Rows with no rate data are left unchanged, and they also skip the
                    // local-currency default below.
                    if (LhmJvXvyYi == null || LhmJvXvyYi.Rows.Count == 0)
                    {
                        continue;
                    }

                    Action action = null;
                    int columnIndex = 1;
                    // Column 0 is skipped. Each later column name is mapped from its table name to
                    // its field name, and the first column whose mapped name equals the row's
                    // Getservervalue is used.
                    for (columnIndex = 1; columnIndex < LhmJvXvyYi.Columns.Count; columnIndex++)
                    {
                        string name = LhmJvXvyYi.Columns[columnIndex].ColumnName;
                        if (name == DefineConst.CONST_STR_HL_COLUMN_1)
                        {
                            name = DefineConst.CONST_STR_HL_FIELD_1;
                        }
                        if (name == DefineConst.CONST_STR_HL_COLUMN_2)
                        {
                            name = DefineConst.CONST_STR_HL_FIELD_2;
                        }
                        if (name == DefineConst.CONST_STR_HL_COLUMN_3)
                        {
                            name = DefineConst.CONST_STR_HL_FIELD_3;
                        }
                        if (name == DefineConst.CONST_STR_HL_COLUMN_4)
                        {
                            name = DefineConst.CONST_STR_HL_FIELD_4;
                        }
                        if (name != Getservervalue(item))
                        {
                            continue;
                        }
                        /*判断值是否为0，如是0则跳过不处理*/
                        if (GetListOrganizationid(item) != 0)
                        {
                            // Dispatcher.Invoke runs synchronously, so SetColumnRate receives the
                            // index of the matching column before the loop breaks. Rows with
                            // organization id 0 are matched but not updated.
                            Application.Current.Dispatcher.Invoke(action ?? (action = () => SetColumnRate(queryDay, item, columnIndex)), new object[0]);
                        }
                        break;
                    }

                    // Rows whose server value is the local field get the fixed default rate
                    // instead of a column rate, again only when the organization id is non-zero.
                    if (Getservervalue(item) == DefineConst.CONST_STR_HL_FIELD_LOCAL && GetListOrganizationid(item) != 0)
                    {
                        SetValue(item, Convert.ToDecimal(DefineConst.CONST_STR_HL_DEFAULT_VALUE));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining rows, and rows already updated keep their new
                // values.
                MessageBox.Show(ex.Message);
            }
        }
        /***导入数据 */

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertHLData()
        {
            try
            {
                List<String> sqlList = new List<string>();
                // One statement per rate row, built from its read value, server value, value and
                // organization id.
                foreach (DalraRex.Model.HLModelEntity Item in _comboBoxCollections_HL)
                {
                    sqlList.Add(ydUJUUXilC.ImportToDemandProject(GetreadValue(Item),
                        Getservervalue(Item), Getvalue(Item), GetListOrganizationid(Item)));
                }
                // An empty list is not executed and counts as success, so no rows gives 0. The
                // method returns -1 when the batch reports failure or an exception is thrown.
                if (sqlList.Count > 0 && !ydUJUUXilC.UserDefineExecute(sqlList))
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // Replacing the dictionary drops every remembered selection.
            Lx1JAB2inO = new Dictionary<string, AdjustEntity>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AllChangeCheck()
        {
            // With an empty DataCollection neither branch runs and IsAllSelected keeps its value.
            // For example, 3 rows with 1 unselected gives false, and 3 of 3 selected gives true.
            if (DataCollection.Count(p => p.IfSelected == false) == 0 && DataCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DataCollection.Count(p => p.IfSelected == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new command object is created on every read of the property.
                return new RelayCommand<ExCommandParameter>(env => InvertDataCollectionStatus(env));
            }
        }
        /***是否全选 */

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                Action action = null;
                // The task is started and not awaited, so this method returns before
                // SelectedPersonalCustomsCollection finishes. Exceptions inside the task do not
                // reach the catch below.
                Task.Factory.StartNew(action ?? (action = () =>
                {
                    /*选完之后移除点击 */
                    SelectedPersonalCustomsCollection(bl);
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /***筛选出来已经点击过的数据 */

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedCustomsCollection()
        {
            try
            {
                if (DataCollection.Count > 0)
                {
                    // A selected row not yet stored is added, a stored row that is now unselected
                    // is removed, and a stored selected row is replaced with the current entity.
                    // Stored rows that are not in DataCollection stay as they are.
                    foreach (AdjustEntity Item in DataCollection)
                    {
                        bool tempFlag = false;
                        if(Lx1JAB2inO.Keys.Contains(Item.InvoiceOrderNo)){
                            tempFlag = true;
                        }
                        if(!tempFlag){
                            if(!Item.IfSelected){
                                continue;
                            }
                            Lx1JAB2inO.Add(Item.InvoiceOrderNo, Item);
                            continue;
                        }
                        if(!Item.IfSelected){
                            Lx1JAB2inO.Remove(Item.InvoiceOrderNo);
                            continue;
                        }
                        Lx1JAB2inO[Item.InvoiceOrderNo] = Item;

                    }
                }
            }
            catch { }

        }
        public ICommand ConfirmCommandHl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Closes the rate dialog without saving anything.
                return new RelayCommand<Window>(paraWindow =>
                {
                    paraWindow.Close();
                });
            }
        }
        public ICommand CancelCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand<Window>(paraWindow => DeleteEvent(paraWindow));
            }
        }
        public ICommand ConfirmCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand<Window>(paraWindow =>
                {
                    /*往数据库中插入各种数据 */

                    if (InsertHLData() == -1)
                    {
                        // The window stays open so the error text is shown and confirming can be
                        // retried.
                        this.HlCheckErrowText = "保存汇率失败";
                        return;
                    }
                    paraWindow.Close();
                });
            }
        }
        public RelayCommand CheckAll
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(() =>
                {
                    // Passes the value IsAllSelected holds at the moment the command runs.
                    IfAllSelectMethod(IsAllSelected);
                });
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadOrHideProgress()
        {
            // Only hides the progress bar; nothing here makes it visible.
            ProgressBarVisibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
