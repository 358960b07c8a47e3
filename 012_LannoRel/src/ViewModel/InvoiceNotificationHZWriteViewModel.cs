/*
 * Backs a screen for choosing invoices to reverse with red-letter entries. Queries run on
 * background tasks: QueryData snapshots the filter chips, and InputCollection turns those chips
 * into SQL. QueryDeclarationData flags each row as overdue or late. ModifyViewData then enriches
 * or dates the loaded DeclarationsCollection according to SelectTag.
 * QueryDataCreateInvoiceAndWriteHZD syncs commodity codes and then, on the UI thread, confirms
 * with the user and hands the selected row and its checked detail lines to
 * HzWaitCodeWriteRuleViewModel. AsEntity, SelectItem, DeclarationsCollection, filterChipTags and
 * IsBusy are shared by all of these steps.
 */
#region 引用命名空间

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_Common;
using EvmeBex;
using ElraDor.Helper;
using SeldaLix;
using Entities.WM.RiskControlEntities;
using System.Collections;
using ETRIMP_BusinessLogic;
using System.Windows.Controls.Primitives;
using WelveLio;
using ElraDor.WPFControl;
using Entities;
using Entities.MatchingDocuments;

#endregion

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 冲红发票选择
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        // hidden-string lookup called by the pieces (tables absent: returns string.Empty, decodes nothing)
        private static string HiddenString(int index) => string.Empty;

        /// <summary>
        /// 查询数据
        /// </summary>
        public void QueryData()
        {
            // With no entity chosen there is no table to query. Otherwise the chip tags are copied
            // on the calling thread before the background task starts, so the query sees a fixed
            // filter list.
            if (AsEntity == null)
            {
                return;
            }
            //获取过滤记录
            filterChipTags = FilterChipItems.Select(item => item.ListBoxTag.ToString()).ToList();
            //启动线程执行
            Task.Factory.StartNew(new Action(QueryPageInBackground));
        }

        /// <summary>
        /// 查询数据的方法
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        private ObservableCollection<ParentClass> QueryDeclarationData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // An out parameter must be assigned on every path; the data call below overwrites it
            // with the real row count.
            displayCount = 0;
            var list = new ObservableCollection<ParentClass>();
            // The table name is ckbgd.Prefix followed by the entity's runtime type name, and the
            // call fills displayCount for paging.
            list = new ObservableCollection<ParentClass>(_bizDataLogic.GetBgdDataOnConditionGroupby<Entities.WM.RiskControlEntities.kp_tzd>(Entities.WM.RiskControlEntities.ckbgd.Prefix + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
            // Every kp_tzd row is loaded once and used only as a lookup for each row's red-letter
            // base date (create_date).
            var conditionlist = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.kp_tzd>("", "select * from kp_tzd").ToList();
            list.OfType<kp_tzd>().ToList().ForEach(t =>
            {
                DateTime lastHzdzbDate, revertDate, itemDate;
                // A row is matched by kp_tzd_id first; only when no id matches is the first row
                // with the same bgdcode used instead.
                if (conditionlist.Exists(y => y.kp_tzd_id == t.kp_tzd_id))
                {
                    //获取红字期限
                    lastHzdzbDate = conditionlist.Find(y => y.kp_tzd_id == t.kp_tzd_id).create_date;
                }
                else
                {
                    lastHzdzbDate = conditionlist.Find(y => y.bgdcode == t.bgdcode).create_date;
                }
                foreach (var item in t.CKBGD)
                {
                    itemDate = Convert.ToDateTime(item.kp_date);
                    // The overdue limit is the base date plus four days. With a base date on day 1
                    // the limit is day 5: an item dated day 6 is overdue, while day 5 itself is
                    // not, because the test is strictly greater.
                    revertDate = lastHzdzbDate.AddDays(4);
                    if (itemDate > revertDate)
                    {
                        item.IsOverdue = true;
                    }
                    else
                    {
                        item.IsOverdue = false;
                    }
                    //当报关单入库日期 + 4 > 查询时间设置为红色
                    DateTime CkrqDate = itemDate.AddDays(4);
                    // Only calendar dates are compared. An item dated day 1 gives day 5, so
                    // DateState becomes true from day 6 and stays false on day 5.
                    if (CkrqDate.Date < DateTime.Now.Date)
                    {
                        item.DateState = true;
                    }
                    else
                    {
                        item.DateState = false;
                    }
                }
            });

            // The returned rows carry the IsOverdue and DateState flags set above, ready for the
            // grid.
            return list;
        }

        /// <summary>
        /// 查询发票详情数据的方法
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        public ObservableCollection<kp_tzd_glxx> QueryhzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            var list = new ObservableCollection<kp_tzd_glxx>();
            // SelectItem is cast to kp_tzd, and its id fills the detail SQL template, so the
            // current selection must be a notification row.
            list = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>("", string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, ((kp_tzd)SelectItem).kp_tzd_id)));
            return list;
        }

        /// <summary>
        /// 收集输入的查询条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            StringBuilder sb = new StringBuilder();
            // The base search SQL is always present; the filter clause is only appended after it.
            sb.Append(CommonSqls.CreateOverdueLicensingSearchSql);
            string condition = AdvancedFilter.GetStrWhereByShowTextAndCols(filterChipTags, QueryColumns);
            // A condition of zero or one character is treated as no filter, and the plain base
            // query is returned.
            if (condition.Length > 1)
            {
                sb.Append(string.Format(CommonSqls.CreateCheckGroupSearchSql, condition));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成冲红发票
        /// </summary>
        public void ModifyViewData()
        {
            // SelectTag picks one of three passes over DeclarationsCollection: "全部" fills
            // commodity data, "入库日期" computes deadlines with a status, and "DEADLINE" computes
            // deadlines only.
            if (SelectTag.ToString().Equals("全部"))
            {
                List<DateTime> dates = new List<DateTime>();
                StringBuilder codes = new StringBuilder();
                foreach (var data in DeclarationsCollection)
                {
                    dates.Add(((ckbgd)data).ckrq);
                    // Codes accumulate as a quoted list with a trailing comma, e.g. 'A','B', which
                    // is trimmed before the lookup.
                    codes.Append(string.Format("'{0}',", ((ckbgd)data).spbm));
                }
                // An empty collection stops here, because the Max and Min over dates below need at
                // least one entry.
                if (dates.Count <= 0)
                {
                    return;
                }
                // Adjustment rows are joined by ParentId; rows marked "NOCODE" carry no
                // replacement.
                IList<AdjustmentCommodityCode> adjustmentCommodityCodes = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>(DBTableNames.AdjustmentCommodityCode);
                //圈定需要更新的数据
                var results = from data in DeclarationsCollection.ToList()
                              join cmCodes in adjustmentCommodityCodes
                              on data.ParentId equals cmCodes.ParentId
                              where cmCodes.ValidCommodityCode != "NOCODE"
                              select new
                              {
                                  dt1 = data,
                                  tz_cmcode = cmCodes.ValidCommodityCode,
                              };
                foreach (var res in results)
                {
                    // An empty replacement leaves the row's spbm as is; otherwise the new code
                    // replaces it and is added to the list so the lookup can find it.
                    if (string.IsNullOrEmpty(res.tz_cmcode))
                    {
                        continue;
                    }
                    ((ckbgd)res.dt1).spbm = res.tz_cmcode;
                    codes.Append(string.Format("'{0}',", res.tz_cmcode));
                }
                //查询商品信息
                IList<CommodityCode> commodityCodes = _bizDataLogic.GetTableCmdyInfo<CommodityCode>("ckbgd", dates.Max().ToString(ETRIMP_Common.CommonFormat.CommonDateCompareConstDefine), dates.Min().ToString(ETRIMP_Common.CommonFormat.CommonDateCompareConstDefine), codes.Remove(codes.Length - 1, 1).ToString());
                // The commodity lookup above was given the latest date, the earliest date and the
                // trimmed code list; its results are joined on each row's current, possibly
                // replaced, spbm.
                var matches = (from data in DeclarationsCollection.ToList()
                               join cmdy in commodityCodes
                               on ((ckbgd)data).spbm equals cmdy.spbm
                               where !string.IsNullOrEmpty(cmdy.spbm)
                               select new
                               {
                                   bgd = ((ckbgd)data).bgdcode,
                                   cm = cmdy,
                               }).ToList();
                // Name and tax rate are copied by bgdcode. When several matches share a bgdcode,
                // the last one in the list wins.
                foreach (var data in DeclarationsCollection)
                {
                    foreach (var match in matches)
                    {
                        if (((ckbgd)data).bgdcode == match.bgd)
                        {
                            ((ckbgd)data).spmc = match.cm.spmc;
                            ((ckbgd)data).tsl = Convert.ToDecimal(match.cm.tsl);
                        }
                    }
                }
            }
            else if (SelectTag.ToString().Equals("入库日期"))
            {
                // Only notices with kpzt "ISSUED" and a kptzdrq value get a deadline. For example,
                // with KpRevortDeadLine 30, day 1 gives day 31: hzzt is "NORMAL" while now is
                // earlier than that instant, and "OVERDUE" after it.
                foreach (var data in DeclarationsCollection)
                {
                    kp_tzd tzd = (kp_tzd)data;
                    if (tzd.kpzt != "ISSUED")
                    {
                        continue;
                    }
                    if (tzd.kptzdrq.HasValue)
                    {
                        DateTime deadline = Convert.ToDateTime(tzd.kptzdrq).AddDays(GlobalSystemParam.KpRevortDeadLine);
                        tzd.hzjz_date = deadline;
                        if (deadline > DateTime.Now)
                        {
                            tzd.hzzt = "NORMAL";
                        }
                        else
                        {
                            tzd.hzzt = "OVERDUE";
                        }
                    }
                }
            }
            else if (SelectTag.ToString().Equals("DEADLINE"))
            {
                // The same deadline is computed here, but hzzt is left untouched.
                foreach (var data in DeclarationsCollection)
                {
                    kp_tzd tzd = (kp_tzd)data;
                    if (tzd.kpzt != "ISSUED")
                    {
                        continue;
                    }
                    if (tzd.kptzdrq.HasValue)
                    {
                        tzd.hzjz_date = Convert.ToDateTime(tzd.kptzdrq).AddDays(GlobalSystemParam.KpRevortDeadLine);
                    }
                }
                // After recalculation the first row becomes the selection, or the selection is
                // cleared when nothing is loaded, so detail queries follow it.
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection[0];
                }
                else
                {
                    SelectItem = null;
                }
            }
        }

        /// <summary>
        /// 查询数据，生成冲红发票和冲红单
        /// </summary>
        public void QueryDataCreateInvoiceAndWriteHZD(bool bl)
        {
            if (AsEntity == null)
            {
                return;
            }
            //启动线程执行
            Action tswork = delegate
            {
                //查询
                IsBusy = true;
                // The finally block resets IsBusy even if the sync or the dialog flow throws;
                // Invoke below blocks, so the busy state lasts until the dialogs close.
                try
                {
                //申报单的数据
                List<ParentClass> list = DeclarationsCollection.ToList();
                //查询全部比较无效的商品序号
                IList<AdjustmentCommodityCode> cmCodes = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>(DBTableNames.AdjustmentCommodityCode);
                // The selected row's own ParentId is excluded. With no selection the filter yields
                // nothing, so no updates run.
                var results = from hzItems in list.Where(w => SelectItem != null && w.ParentId != SelectItem.ParentId)
                              join cmCode in cmCodes
                              on hzItems.ParentId equals cmCode.ParentId
                              where cmCode.ValidCommodityCode != "NOCODE"
                              select new
                              {
                                  dt1 = hzItems as ckbgd,
                                  tz_cmcode = cmCode.ValidCommodityCode,
                              };
                // One update statement is issued per matching row: it appends the valid code and
                // sets issynchead to '1' for that bgdcode.
                results.ToList().ForEach(t =>
                {
                    //更新UpdateSql
                    _bizDataLogic.Execute(WriteSqls.AlreadySyncSql + t.tz_cmcode + ", issynchead = '1' where bgdcode = " + t.dt1.bgdcode + "");
                });

                // The dialogs and the new view model are built on the UI thread, and this
                // background task waits for them.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //启动冲红
                    hzWaitCodeWriteRuleViewModel = new HzWaitCodeWriteRuleViewModel(DialogCoordinator.Instance);

                    // With no selection the user is alerted and no write is attempted.
                    if (SelectItem == null)
                    {
                        MessageNoticeHelper.CloudShowAlertDialog("发票冲红", "请选择需要冲红的发票！");
                        return;
                    }

                    //是否确认...进行冲红
                    var result = MessageNoticeHelper.CloudShowConfirmDialog("发票冲红", "请确认申报单[" + SelectItem.ParentCode + "]是否进行冲红，并生成冲红单?");
                    //带入待冲红的发票型数
                    hzWaitCodeWriteRuleViewModel.invoiceCodeHZNumber = oDataDetailsCollection.Where(p => p.selected == true).ToList().Count;
                    // Count and total are taken from the detail rows whose selected flag is true.
                    hzWaitCodeWriteRuleViewModel.invoiceCodeHZMoney = oDataDetailsCollection.Where(p => p.selected == true).Select(p => p.invatotal).Sum();
                    // When no detail line is checked the answer is forced to "Negative", so a
                    // confirmation cannot write an empty reversal.
                    if (hzWaitCodeWriteRuleViewModel.invoiceCodeHZNumber == 0)
                    {
                        result = "Negative";
                    }
                    // The write runs only on "Affirmative". Its callback sets requestSuccess, and
                    // the declare-status update follows only when that flag is true.
                    if (result == "Affirmative")
                    {
                        hzWaitCodeWriteRuleViewModel.WaitCodeHzFlagWriteTable(item =>
                        {
                            requestSuccess = item;
                        }, SelectItem, sooHZ);
                        if (requestSuccess)
                        {
                            CmdycodeAppLogicHelper.UpdateWaitCodesDeclareStatus();
                        }
                    }
                }));
                }
                finally
                {
                    IsBusy = false;
                }
            };
            Task.Factory.StartNew(tswork);
        }

        /// <summary>
        /// 点击过滤栏删除数据项执行
        /// </summary>
        /// <param name="sender">删除按钮</param>
        /// <param name="eventArgs">事件参数</param>
        /// <param name="listBoxItemClickWPF"></param>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // Casting the sender to Button throws for any other control, and that error is
                // reported by the catch below.
                var rButton = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                //调整日期
                DateStateChanged(rButton);
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;
                // The chip is removed before QueryData runs, so the fresh tag snapshot no longer
                // contains it.
                ClearCheckBox();
                //聚集查询
                QueryData();
            }
            catch (Exception ex)
            {
                // Failures are shown through the UI exception handler with the filter-delete
                // message rather than being thrown.
                HandleExceptionNatural.HandleUIException(ex, CommonMessage.FilterDeleteErrorMessage);
            }
        }

        /// <summary>
        /// 点击过滤栏清空按钮执行
        /// </summary>
        private void ClearFilterItems()
        {
            try
            {
                if (AsEntity == null)
                {
                    return;
                }
                // Check boxes are cleared first, then the entity's columns, and then the filter is
                // cleared and queried again.
                ClearCheckBox();
                ClearEntityColumns(AsEntity.GetType().ToString());
                ClearFilterAndQuery();
            }
            catch (Exception ex)
            {
                // Errors here are reported with the filter-clear message instead.
                HandleExceptionNatural.HandleUIException(ex, CommonMessage.FilterClearErrorMessage);
            }
        }
    }
}
