/*
 * Loads one page of declaration rows for the export list on a background task, behind a progress
 * window. QueryData builds the condition and starts ShowDeclaration, which picks the
 * ShowDeclarationByOrder or ShowDeclarationZz path from
 * GuidanceOfInvoiceViewModel.instance.IsPtFp. Each path clears CollectionsDkfp on the dispatcher
 * and, when asked, runs the matching UpdateBgdData batch. It then queries the page, fills and
 * refreshes the list, re-marks rows whose key is already in SelectedDC, and recomputes
 * IsAllSelected. The bound collection is changed only through Application.Current.Dispatcher, but
 * the worker reads it when re-marking selections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 导出Dkfp数据视图模型
    /// </summary>
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// 计算选择列表全选状态
        /// </summary>
        void CheckSelectDc()
        {
            // IsAllSelected becomes true only when no row is unchecked and the list is not empty.
            // On an empty list neither branch runs, so IsAllSelected keeps whatever value it had
            // before.
            if (CollectionsDkfp.Count(s => !s.is_check) == 0)
            {
                if (CollectionsDkfp.Count > 0)
                {
                    IsAllSelected = true;
                    return;
                }
            }
            // A single unchecked row is enough to clear the flag. For example, 3 rows with 2
            // checked give a count of 1, so IsAllSelected becomes false.
            if (CollectionsDkfp.Count(s => !s.is_check) > 0)
            {
                IsAllSelected = false;
            }
        }
        /// <summary>
        /// 单选发票号查询方法
        /// </summary>
        /// <param name="isInsert"></param>
        public void QueryData(bool isInsert = false)
        {
            try
            {
                // The condition is read on the calling thread before the task starts. This try
                // covers only that step and the scheduling. Errors inside the task are handled by
                // ShowDeclaration's own catch.
                string condition = InputCollection();
                Task.Factory.StartNew(() => ShowDeclaration(condition, isInsert));
            }
            catch (Exception e)
            {
                HanldException(e);
            }
        }
        /// <summary>
        /// 显示待开发票列表
        /// </summary>
        /// <param name="b">查询条件</param>
        /// <param name="c">是否更新客户信息</param>
        void ShowDeclaration(string b, bool c = false)
        {
            // action1 opens and action3 closes the progress window. Both must run on the UI
            // thread, because this method runs on a worker task.
            System.Action action1 = () => ProgressShow.Show();
            System.Action action3 = () => ProgressShow.Close();
            // BeginInvoke(...).Wait() blocks the worker until the progress window has been shown,
            // so loading never starts before it appears.
            try
            {
                //显示加载进度条
                Application.Current.Dispatcher.BeginInvoke(action1).Wait();
                // IsPtFp selects the data source. When true, the ckbgd_fp query keys rows by
                // declaration, gh_no and invoice number. When false, the Fpzz query keys them by
                // declaration and gh_no only.
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    ShowDeclarationByOrder(b, c);
                }
                else
                {
                    ShowDeclarationZz(b, c);
                }
            }
            catch (Exception e)
            {
                HanldException(e, "查询数据失败！");
                // After a failure the progress window is closed here, synchronously, so the window
                // does not stay open once the task has ended.
                Application.Current.Dispatcher.Invoke(action3);
            }
        }
        /// <summary>
        /// 初始化查询发票列表的数据
        /// </summary>
        public void UpdateBgdDataPt(bool isUpdate)
        {
            try
            {
                // When isUpdate is false nothing is read or written. When it is true, the first
                // row of GetUnderBargain's first table supplies two counts, zs and up_count. They
                // gate which SQL statements are queued.
                if (isUpdate)
                {
                    int ckbgdCount = default(int);  // 符合条件的的报关单数
                    int ckbgdCountUpAnNum = default(int);   // 需更新按件数的报关单数
                    List<string> listSqlStr = new List<string>();
                    using (DataSet dataSet = _invoice.GetUnderBargain())
                    {
                        // 读取数据
                        if (dataSet != null && dataSet.Tables.Count > 0)
                        {
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                DataRow drReadSelect = dataSet.Tables[0].Rows[0];
                                // A missing table or row leaves both counts at 0, so no SQL runs.
                                // A value that cannot be parsed as an integer throws, and the
                                // catch below reports it with no statement executed.
                                ckbgdCount = Convert.ToInt32(drReadSelect["zs"].ToString());
                                ckbgdCountUpAnNum = Convert.ToInt32(drReadSelect["up_count"].ToString());
                            }
                        }
                    }
                    // 插入追踪信息，得到条数作为判断
                    if (ckbgdCount > 0)
                    {
                        // 插入追踪信息
                        listSqlStr.Add(_invoice.SqlUpGByDate());
                        // 更新客户信息
                        var dataTable = _invoice.SJTq_BgdInsertCmcodefpQ<cmcode_fp>(ZdkpSysinf.First().zzsswdjh);
                        if (dataTable != null && dataTable.Any())
                        {
                            foreach (var item in dataTable)
                            {
                                // One update statement is queued per returned customer item.
                                // Single quotes in khsh, khyhzh and khyhmc are doubled so each
                                // value stays inside its SQL string literal.
                                listSqlStr.Add($@"update khdw_fp set khmc=Convert(varchar(512),{ZdkpSysinf[0].zdkpsysinf_id}) + khmc,
                                                                      khsh='{(item.khsh ?? "").Replace("'", "''")}',
                                                                      khyhzh='{(item.khyhzh ?? "").Replace("'", "''")}',
                                                                      khyhmc='{(item.khyhmc ?? "").Replace("'", "''")}'
                                                                where khmc=Convert(varchar(512),CustomerRecordNo) + khmc;");
                            }
                        }
                    }
                    if (ckbgdCountUpAnNum > 0)
                    {
                        listSqlStr.Add(_invoice.Sql_BgdInsert_UpAnNumQ()); // 更新按件数
                    }
                    if (listSqlStr.Count() > 0)
                    {
                        // All queued statements go to the database in a single ExcuteSql call, in
                        // the order they were added. That order is the tracking insert, then the
                        // customer updates, then the 按件数 update.
                        _invoice.ExcuteSql(listSqlStr);
                    }
                }
            }
            catch (Exception e)
            {
                HanldException(e, "更新客户信息！");
            }
        }
        /// <summary>
        /// Uses the same zs and up_count gate as UpdateBgdDataPt. When zs is positive it queues
        /// Sql_UpZwMc instead of the tracking insert and customer updates. Errors are reported
        /// through HanldException and are not rethrown.
        /// </summary>
        public void UpdateBgdDataZz(bool isUpdate)
        {
            try
            {
                if (isUpdate)
                {
                    int ckbgdCount = default(int);  // 符合条件的的报关单数
                    int ckbgdCountUpAnNum = default(int);   // 需更新按件数的报关单数
                    List<string> listSqlStr = new List<string>();
                    using (DataSet dataSet = _invoice.GetUnderBargain())
                    {
                        // 读取数据
                        if (dataSet != null && dataSet.Tables.Count > 0)
                        {
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                DataRow drReadSelect = dataSet.Tables[0].Rows[0];
                                ckbgdCount = Convert.ToInt32(drReadSelect["zs"].ToString());
                                ckbgdCountUpAnNum = Convert.ToInt32(drReadSelect["up_count"].ToString());
                            }
                        }
                    }
                    if (ckbgdCount > 0)
                    {
                        listSqlStr.Add(_invoice.Sql_UpZwMc()); // 更新主要成品名称
                    }

                    if (ckbgdCountUpAnNum > 0)
                    {
                        listSqlStr.Add(_invoice.Sql_BgdInsert_UpAnNumQ()); // 更新按件数
                    }
                    if (listSqlStr.Count() > 0)
                    {
                        _invoice.ExcuteSql(listSqlStr);
                    }
                }
            }
            catch (Exception e)
            {
                HanldException(e, "更新客户信息！");
            }
        }
        /// <summary>
        /// 显示报关单列表
        /// </summary>
        /// <param name="b">查询条件</param>
        /// <param name="c">是否更新客户信息</param>
        void ShowDeclarationByOrder(string b, bool c = false)
        {
            System.Action action1 = () =>
            {
                CollectionsDkfp.Clear();
                CheckSelectDc();
            };
            // Invoke is synchronous, so the bound list is already empty and IsAllSelected
            // recomputed before any new rows are loaded.
            Application.Current.Dispatcher.Invoke(action1);
            System.Threading.Thread.Sleep(80);
            // 更新客户信息
            UpdateBgdDataPt(c);
            // 读取数据
            int displayCount = 0;
            // displayCount returns the total matching count across all pages, not the size of this
            // page. NMax keeps it for paging.
            List<GuidanceInvoiceCkbgd> guidanceInvoiceCkbgd = QueryDeclarationExecute(b, PageSize, PageCurrent, out displayCount);
            NMax = displayCount;
            var ckbgdGrnoNo = guidanceInvoiceCkbgd.GroupBy(c1 => c1.ckbg_no).ToList();
            DataTable dtSysinf = _invoice.GetSysinfTable();
            try
            {
                // The cast goes through object and uses as, so a result of another type gives null
                // instead of throwing. That null is then handed to FpmxExport.
                List<fkdw_fp> khInfoColleciton = (object)_invoice.SelectKhInfo<fkdw_fp>() as List<fkdw_fp>;
                // The export rows are made by FpmxExport (.InvoiceDetailExport), one per declaration, split document and invoice.
                List<GuidanceInvoiceCkbgdFpModel> fpRows = new List<GuidanceInvoiceCkbgdFpModel>();
                FpmxExport(dtSysinf, guidanceInvoiceCkbgd, fpRows, khInfoColleciton);
                // Rows are built off the UI thread and then added to the bound collection in one
                // dispatcher call.
                Application.Current.Dispatcher.Invoke(new System.Action(() => fpRows.ForEach(r => CollectionsDkfp.Add(r))));
            }
            finally
            {
                // The finally disposes the sysinf table even when building rows throws. The
                // exception still propagates to ShowDeclaration's catch.
                if (dtSysinf != null)
                {
                    dtSysinf.Dispose();
                }
            }
            Application.Current.Dispatcher.Invoke(new System.Action(RefreshDeclarationView));
            // 回填已选中的数据
            if (SelectedDC.Count > 0)
            {
                // Selection keys join ckbg_no, gh_no and fp_hm with commas, so ckbg_no "B1", gh_no
                // "2", fp_hm "F3" gives "B1,2,F3". A matching row is marked is_compose, and its
                // dictionary entry is repointed to the new row object.
                foreach (var i in CollectionsDkfp)
                {
                    // The cast assumes every row in CollectionsDkfp is a
                    // GuidanceInvoiceCkbgdFpModel. Any other row type throws InvalidCastException.
                    GuidanceInvoiceCkbgdFpModel sel = (GuidanceInvoiceCkbgdFpModel)i;
                    if (!SelectedDC.Keys.Contains(string.Concat(sel.ckbg_no, ",", sel.gh_no, ",", sel.fp_hm))) continue;
                    sel.is_compose = true;
                    SelectedDC[string.Concat(sel.ckbg_no, ",", sel.gh_no, ",", sel.fp_hm)] = (Selected)sel;
                }
            }
            // 设置全选状态
            CheckSelectDc();
        }

        /// <summary>
        /// Follows the same sequence as ShowDeclarationByOrder but uses the Fpzz query, grouped by
        /// ck_no. Each group is handed to ShowCarsDetails together with the first sysinf row.
        /// Selection keys have two parts, ckbg_no and gh_no.
        /// </summary>
        void ShowDeclarationZz(string b, bool c = false)
        {
            System.Action action1 = () =>
            {
                CollectionsDkfp.Clear();
                CheckSelectDc();
            };
            Application.Current.Dispatcher.Invoke(action1);
            System.Threading.Thread.Sleep(80);
            // 更新客户信息
            UpdateBgdDataZz(c);
            // 读取数据
            int displayCount = 0;
            List<ckbgd_fpzz> ckbgdFpzz = QueryDeclarationExecuteFpzz(b, PageSize, PageCurrent, out displayCount);
            NMax = displayCount;
            var ckbgdGrnoNo = ckbgdFpzz.GroupBy(c1 => c1.ck_no).ToList();
            DataTable dtSysinf = _invoice.GetSysinfTable();
            try
            {
                // An empty sysinf table throws here, before any group is shown.
                DataRow drSys = dtSysinf.Rows[0];//这里取巧，假定报关单导入时就是按单一公司导入的，列表出来的出口报关信息均属于这一上级公司。
                _invoice.SelectKhInfo<fkdw_fp>();
                ckbgdGrnoNo.ForEach(c1 => ShowCarsDetails(drSys, c1));
            }
            finally
            {
                if (dtSysinf != null)
                {
                    dtSysinf.Dispose();
                }
            }
            Application.Current.Dispatcher.Invoke(new System.Action(RefreshDeclarationZzView));
            // 回填已选中的数据
            if (SelectedDC.Count > 0)
            {
                foreach (var i in CollectionsDkfp)
                {
                    // Keys on this path omit the invoice number. For example, "B1,2" matches every
                    // row with that declaration and gh_no.
                    GuindanceInvoiceCkbgdFpZzModel sel = (GuindanceInvoiceCkbgdFpZzModel)i;
                    if (!SelectedDC.Keys.Contains(string.Concat(sel.ckbg_no, ",", sel.gh_no))) continue;
                    sel.is_compose = true;
                    SelectedDC[string.Concat(sel.ckbg_no, ",", sel.gh_no)] = (Selected)sel;
                }
            }
            // 设置全选状态
            CheckSelectDc();
        }
        /// <summary>
        /// 查询报关单
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="currentPage">当前页码</param>
        /// <param name="displayCount">报关单总数</param>
        /// <returns>报关单列表</returns>
        public List<GuidanceInvoiceCkbgd> QueryDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // A non-empty DeclarationSorting is passed as an "order by" clause. When it is empty,
            // the clause is an empty string. The result is copied into an ObservableCollection and
            // then into a new List.
            string strSorting = "";
            if (!string.IsNullOrEmpty(DeclarationSorting))
            {
                strSorting = "order by " + DeclarationSorting;
            }
            System.Collections.ObjectModel.ObservableCollection<GuidanceInvoiceCkbgd> Coll = new System.Collections.ObjectModel.ObservableCollection<GuidanceInvoiceCkbgd>(_invoice.GetBgdDataOnConditionGroupby<GuidanceInvoiceCkbgd>("select * ", condition, "from ckbgd_fp ", pageSize, currentPage, out displayCount, new string[] { strSorting }));
            return Coll.ToList<GuidanceInvoiceCkbgd>();
        }
    }
}
