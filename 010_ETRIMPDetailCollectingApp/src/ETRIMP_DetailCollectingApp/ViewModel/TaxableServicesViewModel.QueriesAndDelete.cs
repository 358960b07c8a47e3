/*
 * Selects, queries and deletes the rows behind a declaration list view. IfAllSelectMethod marks
 * every loaded row and, when selecting, refills the checkedRows cache. It does this by running the
 * same paged query the view uses, chosen by the current declaration system (WM or SC) and built
 * from InputCollection(). QueryExecute_WM and QueryExecute_SC choose a named query and group-by
 * columns from EntityName. The InputCollection overloads build the condition string from SQLHelper
 * fragments, putting CommonClause17 between fragments once the builder is non-empty. DeleteData
 * gathers the entity name of each loaded row and passes the list to _dataBizLogic for deletion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.Common;
using TorvoNix;
using EvmeBex;
using Entities;
using DetailEntities;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 全部选择或全部取消方法
        /// </summary>
        /// <param name="bl">全部选择标志</param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // The flag is set on a snapshot list of the loaded rows only; checkedRows below is
                // what records the selection across the queried result.
                DeclarationsCollection.ToList().ForEach(p => p.IfSelected = bl);
                // Starts empty, so when the system type is neither WM nor SC the cache stays
                // cleared even though rows were marked selected.
                ObservableCollection<Selected> oc = new ObservableCollection<Selected>();
                if (bl == true)
                {
                    //清空声明责任人缓存
                    checkedRows.Clear();

                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.WM)
                    {
                        // Requests page 1 with NMax rows under the same condition as the list
                        // view, so rows not currently shown are cached too, up to NMax; the total
                        // count is discarded.
                        oc = QueryExecute_WM(InputCollection(), NMax, 1, out int i);
                    }
                    else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SC)
                    {
                        oc = QueryExecute_SC(InputCollection(), NMax, 1, out int i);
                    }

                    foreach (var item in oc)
                    {
                        // Each row is stored under the value of its first PkColumns entry.
                        checkedRows.Add(item.GetFieldValue(item.PkColumns[0]), item);
                    }
                }
                else
                {
                    //清空声明责任人缓存
                    checkedRows.Clear();
                }
                // The cursor is reset on both the success and the failure path, so a busy cursor
                // does not remain after an error.
                dataLoading.ResetCursor();
            }
            catch (Exception e)
            {
                dataLoading.ResetCursor();
                // Errors go to MessageBoxPrompt.HandleException and are not rethrown to the
                // caller.
                MessageBoxPrompt.HandleException(e);
            }
        }

        /// <summary>
        /// 往业务实体查询发生额数据
        /// </summary>
        /// <param name="condition">查询语句</param>
        /// <param name="pageSize">页面数量</param>
        /// <param name="currentPage">当前页面</param>
        /// <param name="displayCount">总数量</param>
        /// <returns></returns>
        public ObservableCollection<Selected> QueryExecute_WM(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The out value must be set before any return; an unrecognized EntityName leaves it at
            // 0 and returns an empty collection.
            displayCount = 0;
            ObservableCollection<Selected> oc = new ObservableCollection<Selected>();
            switch (EntityName)
            {
                // IsDeclare true uses the "lsjh_info_Q" query and false uses "declarelsjh_info_Q";
                // both group by the same three columns.
                case "lsjh_info":
                    //国际空部接客
                    if (IsDeclare)
                        oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.WM.lsjh_info>("lsjh_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "申报状态", "货运代理代码" }));
                    else
                        oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.WM.lsjh_info>("declarelsjh_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "申报状态", "货运代理代码" }));
                    break;
                // Same pattern as above, but the third group-by column is the taxpayer
                // identification column instead of the freight agent code.
                case "lsck_info"://离岛离境免税销售
                    if (IsDeclare)
                        oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.WM.lsck_info>("lsck_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "申报状态", "纳税人识别号" }));
                    else
                        oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.WM.lsck_info>("declarelsck_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "申报状态", "纳税人识别号" }));
                    break;
                default:
                    break;
            }
            return oc;
        }

        /// <summary>
        /// SC counterpart with no IsDeclare branch: every case uses the query named EntityName plus
        /// "_Q" and groups by declaration month and taxpayer identification number.
        /// </summary>
        public ObservableCollection<Selected> QueryExecute_SC(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<Selected> oc = new ObservableCollection<Selected>();
            switch (EntityName)
            {
                case "kyqd_sb":
                    // The entity name is kyqd_sb, but rows are materialized as the kyqd_info type.
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.kyqd_info>("kyqd_sb_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "gjys_sb":
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.gjys_sb>("gjys_sb_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "htsk_info"://会议及展览服务收入
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.htsk_info>("htsk_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "htys_info"://国际船公司
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.htys_info>("htys_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "hkys_info":
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.hkys_info>("hkys_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "yfsj_sb":
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.yfsj_sb>("yfsj_sb_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "tlhy_info":
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.tlhy_info>("tlhy_info_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                case "syyk_sb":
                    oc = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.syyk_sb>("syyk_sb_Q", condition, null, pageSize, currentPage, out displayCount, new string[] { "申报年月", "纳税人识别号" }));
                    break;
                default:
                    break;
            }
            return oc;
        }

        /// <summary>
        /// 输入查询条件
        /// </summary>
        public string InputCollection()
        {
            // Fragments are appended in a fixed order, and each later fragment adds CommonClause17
            // first only if something is already in the builder.
            StringBuilder sb = new StringBuilder();
            // This check reads IsDeclare from the shared DetailCollectingViewModel.instance, while
            // the later check reads this view model's own IsDeclare. If both are false,
            // TaxMClassifyIsNullClause21 is appended twice.
            if (DetailCollectingViewModel.instance.IsDeclare)
            {
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.WM)
                {
                    sb.Append(SQLHelper.DeclareWMClause);
                }
            }
            else
            {
                //商贸部分有且仅有一个分类税目
                sb.Append(SQLHelper.TaxMClassifyIsNullClause21);
            }

            // With a template set, TemplateDateClause is filled with its date column, and under WM
            // TemplateIntClause is also added when ColumnInt is non-empty. With no template,
            // NoTemplateClause is used instead.
            if (VE5bzHHPCg != null)
            {
                if (sb.Length != 0)
                {
                    sb.Append(SQLHelper.CommonClause17);
                }
                sb.Append(string.Format(SQLHelper.TemplateDateClause, VE5bzHHPCg.ColumnDate));
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.WM
                    && !string.IsNullOrEmpty(VE5bzHHPCg.ColumnInt))
                {
                    sb.Append(string.Format(SQLHelper.TemplateIntClause, VE5bzHHPCg.ColumnInt));
                }
            }
            else
            {
                if (sb.Length != 0)
                {
                    sb.Append(SQLHelper.CommonClause17);
                }
                sb.Append(SQLHelper.NoTemplateClause);
            }

            if (!IsDeclare)
            {
                //商贸部分有且仅有一个分类税目
                if (sb.Length != 0)
                {
                    sb.Append(SQLHelper.CommonClause17);
                }
                sb.Append(SQLHelper.TaxMClassifyIsNullClause21);
            }

            // Applies only when the flag is on and KssbWhere has text. filterTexts is cleared
            // first, and KssbJoinClause is passed as the first format argument only when the
            // builder already holds text.
            if (IsKssbFlag && !string.IsNullOrEmpty(KssbWhere))
            {
                filterTexts.Clear();
                sb.AppendFormat(SQLHelper.KssbWhereClause, sb.Length > 0 ? SQLHelper.KssbJoinClause : "", KssbWhere);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 输入查询条件
        /// </summary>
        public string InputCollection(string dateBegin, string dateEnd, List<ColumnTemp> listColumnTemp)
        {
            // Takes either a list of template columns or, when the list is null, a begin/end
            // range; the list takes precedence over the dates.
            StringBuilder sb = new StringBuilder();
            if (DetailCollectingViewModel.instance.IsDeclare)
            {
                sb.Append(SQLHelper.TaxMClassifyIsNullClause3);
            }
            else
            {
                sb.Append(SQLHelper.TaxMClassifyIsNullClause21);
            }
            if (listColumnTemp != null)
            {
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.WM)
                {
                    sb.Append(SQLHelper.JobTypeIsSalesClause62);
                    // Each column adds one TimeRangeClause9 entry. The last two characters are
                    // then removed and TimeRangeClause8 closes the group, so with an empty list
                    // the trim cuts the end of JobTypeIsSalesClause62 instead.
                    foreach (var item in listColumnTemp)
                    {
                        sb.AppendFormat(SQLHelper.TimeRangeClause9, item.ColumnDate, item.ColumnInt);
                    }
                    sb.Remove(sb.Length - 2, 2);
                    sb.Append(SQLHelper.TimeRangeClause8);
                }
                else
                {
                    // Under SC only ColumnDate is used, with TimeRangeClause10.
                    sb.Append(SQLHelper.JobTypeIsSalesClause1);
                    foreach (var item in listColumnTemp)
                    {
                        sb.AppendFormat(SQLHelper.TimeRangeClause10, item.ColumnDate);
                    }
                    sb.Remove(sb.Length - 2, 2);
                    sb.Append(SQLHelper.TimeRangeClause8);
                }
            }
            else
            {
                // The dates must be non-null on this path. A four-character year bound is widened
                // to a full year: begin "1234" becomes "123401" and end "1234" becomes "123412";
                // other lengths pass unchanged.
                if (dateBegin.Length == 4)
                    dateBegin += "01";
                if (dateEnd.Length == 4)
                    dateEnd += "12";
                if (sb.Length != 0)
                {
                    sb.Append(SQLHelper.CommonClause17);
                }

                // BackMoneyCollection receives begin as its first argument and end as its second.
                sb.Append(string.Format(SQLHelper.BackMoneyCollection, dateBegin, dateEnd));

                // Unlike the other overload, both IsDeclare checks here read the shared instance,
                // so the classify clause can be appended twice when it is false.
                if (!DetailCollectingViewModel.instance.IsDeclare)
                {
                    if (sb.Length != 0)
                    {
                        sb.Append(SQLHelper.CommonClause17);
                    }
                    sb.Append(SQLHelper.TaxMClassifyIsNullClause21);
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// 删除临时数据
        /// </summary>
        public void DeleteData()
        {
            try
            {
                // noSortStatements is reused across calls, so it is cleared first to stop names
                // from an earlier call from being deleted again.
                noSortStatements.Clear();
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        // One entry is added per loaded row.
                        noSortStatements.Add(item.EntityName);
                    }
                }

                // The cursor is reset before the delete call runs, not after it.
                dataLoading.ResetCursor();
                // Deletion runs only when at least one row was loaded.
                if (noSortStatements != null && noSortStatements.Count > 0)
                    _dataBizLogic.DeleteDataListEntityName(noSortStatements);
            }
            catch (Exception e)
            {
                // The error is logged and then wrapped with the original as its inner exception.
                // Unlike IfAllSelectMethod, this method passes failures on to its caller.
                LogTracer.ErrorFormat(e, "Exception 函数名：{0}", "DeleteData ");
                throw new Exception("检查数据存储是否异常！", e);
            }

        }
    }
}
