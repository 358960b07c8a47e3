/*
 * Runs paged list queries and collects pending deletions for the detail-collecting view model.
 * QueryExecute_SC picks a database view and its trailing arguments from the runtime type name of
 * AsEntity, then passes the condition and paging values to _dataBizLogic. Deletion takes two
 * steps. DeleteData clears _sqlStatements, runs GatherDeleteStatements on the UI dispatcher, and
 * sends whatever was gathered to DeleteDataListEntityName in a single call.
 * DeleteCkmxDataSetBgdFlag adds values to _sqlStatements and appends the quoted id to one of four
 * id builders, chosen by IsDeclare and isExport; DeleteData empties those builders in its finally
 * block.
 */
using System;
using System.Linq;
using ElraDor.Helper;
using System.Windows;
using System.Data;
using ETRIMP_Common;
using Entities;
using ETRIMP_BusinessLogic;
using TorvoNix;
using System.Collections.ObjectModel;
using DetailEntities;
using DetailEntities.SC;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 与实体类无关的方法
        /// <summary>
        /// 通用查询方法
        /// 进出口用 条件生成是同理的
        /// 申报前 通关申报
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="currentPage">当前页码</param>
        /// <param name="displayCount">数据总数</param>
        /// <returns>返回所有数据集</returns>
        public ObservableCollection<Selected> QueryExecute_SC(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The out parameter must be assigned on every path, so a type name that matches no
            // case returns an empty collection with a count of 0.
            displayCount = 0;
            ObservableCollection<Selected> ds = new ObservableCollection<Selected>();

            // Type.Name is the short class name without its namespace, so each case string must
            // match the entity class name exactly, including case; any other type falls through to
            // default.
            switch (AsEntity.GetType().Name)
            {
                case "hwcksb_info"://货物出库申报
                    // The first five cases pass the literal strings ID and IEPORT_FLAG as the
                    // trailing arguments. From nsb_info onward, DeclarationSorting is passed in
                    // their place.
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.hwcksb_info>("V_QUERY_BGD_CKD_HWCKSB_INFO", condition, null, pageSize, currentPage, out displayCount, "ID", "IEPORT_FLAG"));
                    break;
                case "cmdy_info"://残损单元
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.cmdy_info>("V_QUERY_BGD_CKD_CMDY_INFO", condition, null, pageSize, currentPage, out displayCount, "ID", "IEPORT_FLAG"));
                    break;
                case "cysm_info"://抽样说明单
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.cysm_info>("V_QUERY_BGD_CKD_CYSM_INFO", condition, null, pageSize, currentPage, out displayCount, "ID", "IEPORT_FLAG"));
                    break;
                case "cksh_info"://出库审核
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.cksh_info>("V_QUERY_BGD_CKD_CKSH_INFO", condition, null, pageSize, currentPage, out displayCount, "ID", "IEPORT_FLAG"));
                    break;
                case "bnsh_info"://布控审核
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.bnsh_info>("V_QUERY_BGD_CKD_BNSH_INFO", condition, null, pageSize, currentPage, out displayCount, "ID", "IEPORT_FLAG"));
                    break;
                case "nsb_info"://内审
                    // From here down the trailing argument is DeclarationSorting, so all of these
                    // views share whatever ordering that value describes.
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.nsb_info>("V_QUERY_BGD_CKD_NSB_INFO", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "tshz_info"://退税核注
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.tshz_info>("V_QUERY_BGD_CKD_TSHZ_INFO", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "tshz_fb"://核注反馈
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.tshz_fb>("V_QUERY_BGD_CKD_TSHZ_FB", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "tszl_sb"://退税资料
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.tszl_sb>("V_QUERY_BGD_CKD_TSZL_SB", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "hwck_ba"://计收
                    // This case reads a view under BGD_JC, not BGD_CKD like its neighbours.
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.hwck_ba>("V_QUERY_BGD_JC_HWCK_BA", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "jljg_info"://查验记录
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.jljg_info>("V_QUERY_BGD_CKD_JLJG_INFO", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                case "shyd_fk"://收汇凭证
                    // This view name lacks the QUERY segment that the other view names share, so a
                    // change to the naming pattern has to handle it separately.
                    ds = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.shyd_fk>("V_BGD_CKD_SHYDJBFK", condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
                    break;
                default:
                    break;
            }
            // A new collection is built on every call, so no rows from an earlier page or entity
            // type carry over.
            return ds;
        }
        
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        public void DeleteData()
        {
                  
            try
            {
                // The id list is emptied before the dispatcher call, so it holds only what
                // GatherDeleteStatements gathers in this pass and no ids from an earlier delete.
                _sqlStatements.Clear();
                // Dispatcher.Invoke is synchronous: it runs GatherDeleteStatements on the UI
                // thread and blocks until it returns. _sqlStatements is therefore complete before
                // the count check below; new object[0] passes no arguments.
                Application.Current.Dispatcher.Invoke(new Action(GatherDeleteStatements), new object[0]);
                #region 删除数据库
                // If the gathering pass added nothing, no database call is made and the method
                // returns quietly.
                if (_sqlStatements != null && _sqlStatements.Count > 0)
                {
                    _dataBizLogic.DeleteDataListEntityName(_sqlStatements);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown wrapped, with the original exception
                // kept as the inner exception, so callers get a generic message without losing the
                // cause.
                Logger.Error(ex, "DeleteDataSet");
                throw new Exception("删除失败", ex);
            }
            finally
            {
                // These four builders are emptied whether the delete succeeds or fails, so the
                // next delete starts from empty id lists. _sqlStatements is not cleared here; it
                // is cleared at the start of the next DeleteData.
                _exportIds.Clear();
                _nonExportIds.Clear();
                _declareExportIds.Clear();
                _declareNonExportIds.Clear();
            }

        }

        /// <summary>
        /// 货物出库申报-删除
        /// </summary>
        /// <param name="guid">记录ID</param>
        /// <param name="isExport">是否是导出删除</param>
        public void DeleteCkmxDataSetBgdFlag(string guid, bool isExport)
        { 
            try
            {
                // IsDeclare selects the declaration-stage tables, and isExport selects the branch
                // within each stage. For example, with IsDeclare and isExport both true, a guid g
                // adds the GetValue results for TSHZ_INFO and TSHZ_FB keyed on DOCU_ID, and g is
                // appended to _declareExportIds.
                if (IsDeclare)
                {
                    if (isExport)
                    {
                        // Whatever GetValue returns for the table, key column and guid is added to
                        // _sqlStatements as-is, and later sent to DeleteDataListEntityName.
                        _sqlStatements.Add(_dataBizLogic.GetValue("TSHZ_INFO", "DOCU_ID", guid));
                        _sqlStatements.Add(_dataBizLogic.GetValue("TSHZ_FB", "DOCU_ID", guid));
                        // A comma goes in front of every id except the first. For ids a then b,
                        // the builder goes from empty to 'a' to 'a','b', giving a quoted,
                        // comma-separated list.
                        if (_declareExportIds.Length > 0)
                        {
                            _declareExportIds.Append(",'" + guid + "'");
                        }
                        else
                        {
                            _declareExportIds.Append("'" + guid + "'");
                        }
                    }
                    else
                    {
                        // The non-export declaration branch keys both of its tables on DECLARE_ID
                        // instead of DOCU_ID.
                        _sqlStatements.Add(_dataBizLogic.GetValue("TSZL_SB", "DECLARE_ID", guid));
                        _sqlStatements.Add(_dataBizLogic.GetValue("NSB_INFO", "DECLARE_ID", guid));
                        if (_declareNonExportIds.Length > 0)
                        {
                            _declareNonExportIds.Append(",'" + guid + "'");
                        }
                        else
                        {
                            _declareNonExportIds.Append("'" + guid + "'");
                        }
                    }
                }
                else
                {
                    // Outside the declaration stage, each branch adds one value: HWCKSB_INFO by
                    // DOCU_ID for export, or CMDY_INFO by DECLARE_ID otherwise.
                    if (isExport)
                    {
                        _sqlStatements.Add(_dataBizLogic.GetValue("HWCKSB_INFO", "DOCU_ID", guid));
                        if (_exportIds.Length > 0)
                        {
                            _exportIds.Append(",'" + guid + "'");
                        }
                        else
                        {
                            _exportIds.Append("'" + guid + "'");
                        }
                    }
                    else
                    {
                        // This follows the same append pattern as the other branches, but into
                        // _nonExportIds, which DeleteData also clears.
                        _sqlStatements.Add(_dataBizLogic.GetValue("CMDY_INFO", "DECLARE_ID", guid));
                        if (_nonExportIds.Length > 0)
                        {
                            _nonExportIds.Append(",'" + guid + "'");
                        }
                        else
                        {
                            _nonExportIds.Append("'" + guid + "'");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "删除申报记录失败");
                // Unlike DeleteData, this throw does not pass the caught exception, so only the
                // logged entry keeps the cause. Items added before the failure stay in _sqlStatements.
                throw new Exception("删除失败");
            }

        }
        #endregion
    }
}
