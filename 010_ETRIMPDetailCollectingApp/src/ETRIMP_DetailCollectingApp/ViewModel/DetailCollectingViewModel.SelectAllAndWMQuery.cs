/*
 * Handles select-all and deselect-all for the detail collection view, plus a paged, grouped query
 * that returns rows as Selected items. IfAllSelectMethod turns on collection-change monitoring on
 * every mould config through the UI dispatcher. It then flags the loaded declarations and rebuilds
 * SelectedDC from QueryExecute_SC or QueryExecute_WM, depending on the current declare system
 * type. After calling RefreshSelectedState it turns monitoring off again; the catch path also
 * turns it off before handing the exception to ExceptionMethod. QueryExecute_WM maps the runtime
 * class name of AsEntity to a table name and grouping columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Entities;
using TorvoNix;
using DetailEntities;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region selected
        /// <summary>
        /// When bl is true, every row matching the current input conditions is selected; when
        /// false, the selection set is emptied.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // Wait blocks until the dispatched delegate has run, so monitoring is already on
                // before any selection state changes below.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => MouldServer.mould.Values.ToList().ForEach(mou => mou.Config.IsMonitorCollectionChange = true)), new object[0]).Wait(); //多方查询打开监视
                Thread.Sleep(80);

                // Only the items currently held in DeclarationsCollection get the flag;
                // SelectedDC, filled below, can cover rows that are not loaded.
                DeclarationsCollection.ToList().ForEach(x => x.IsSelected = bl);

                // dCount only satisfies the out parameter; its value is not read afterwards.
                int dCount;
                ObservableCollection<DetailEntities.Selected> collection = new ObservableCollection<Selected>();
                // Page 1 with page size NMax fetches at most NMax rows, so a select-all selects at
                // most NMax matching rows.
                if (bl) //查询全部符合条件的
                {
                    // If the system type is neither of these two values, collection stays empty
                    // and SelectedDC ends up cleared.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
                    {
                        collection = QueryExecute_SC(InputCollection(), NMax, 1, out dCount);
                    }
                    else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.普通报关)
                    {
                        collection = QueryExecute_WM(InputCollection(), NMax, 1, out dCount);
                    }
                    // Clearing first means SelectedDC holds only this query's result, not rows
                    // left from an earlier selection.
                    PassValueHelper.Clear(SelectedDC);
                    foreach (var v in collection)
                    {
                        // Entries are keyed by RelevancyCodeKey, so lookups against the selection
                        // go through that key.
                        SelectedDC.Add(v.RelevancyCodeKey, v);
                    }
                }
                else //取消所有查询到的条目
                {
                    PassValueHelper.Clear(SelectedDC);
                }
                // This runs after SelectedDC is rebuilt and while monitoring is still on, so the
                // refreshed state reflects the new set.
                RefreshSelectedState();
                // Invoke is synchronous, so monitoring is off again before the method returns.
                Application.Current.Dispatcher.Invoke(new Action(() => MouldServer.mould.Values.ToList().ForEach(mou => mou.Config.IsMonitorCollectionChange = false)), new object[0]); //多方查询关闭监视
            }
            catch (Exception ex)
            {
                // Turns monitoring off on failure as well, so an exception anywhere above does not
                // leave the mould configs monitoring.
                Application.Current.Dispatcher.Invoke(new Action(() => MouldServer.mould.Values.ToList().ForEach(mou => mou.Config.IsMonitorCollectionChange = false)), new object[0]);
                ExceptionMethod(ex);
            }
        }

        /// <summary>
        /// WMS版本查询方法，
        /// </summary>
        /// <param name="condition">查询执行条件</param>
        /// <param name="pageSize">每页显示数据条数</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">返回一共检索出来的数据条数</param>
        /// <returns>返回要显示当前页的数据</returns>
        public ObservableCollection<Selected> QueryExecute_WM(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // If the class name of AsEntity matches no case below, the caller gets an empty
            // collection and a count of 0.
            displayCount = 0;
            var returnValue = new ObservableCollection<Selected>();

            // Matching uses the short type name, without the namespace, so two entity classes with
            // the same name in different namespaces land in the same case.
            switch (AsEntity.GetType().Name)
            {
                case "cmdy_info":
                    {
                        // The column names are passed as grouping columns, so each returned row
                        // stands for one DBID and BarCode combination.
                        returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<cmdy_info>("EntLib.cmdy_info", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "BarCode" }));
                        break;
                    }
                case "qksm_info"://清空申请记录表，快速查询
                    {
                        // This table also groups by RelevancyCode, which the cmdy_info and
                        // cksh_info cases do not.
                        returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<qksm_info>("EntLib.qksm_info", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "RelevancyCode", "BarCode" }));
                        break;
                    }
                case "cksh_info"://入库/出库审核记录表
                    {
                        returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<cksh_info>("EntLib.cksh_info", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "BarCode" }));
                        break;
                    }
                case "bnsh_info":
                    {
                        // The rows pass through a List before being wrapped, which gives the same
                        // items as the other cases.
                        var values = new List<bnsh_info>(_dataBizLogic.QueryAndPagingGroupBy<bnsh_info>("EntLib.bnsh_info", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "BarCode" }));
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
                case "PurchaseDeclarationEntity":
                    {
                        // IsDeclare chooses the source prefix: Entlib when false, EntCommon
                        // otherwise; the entity type and columns stay the same.
                        if (IsDeclare == false)
                        {
                            // In this case the rows are read as ExportDetailDeclarationEntity, not
                            // as the type named in the case label.
                            returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<ExportDetailDeclarationEntity>("Entlib.ExportDetailDeclarationEntity", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "RelevancyCode", "MasterCode" }));
                        }
                        else
                        {
                            returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<ExportDetailDeclarationEntity>("EntCommon.ExportDetailDeclarationEntity", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "RelevancyCode", "MasterCode" }));
                        }
                        break;
                    }
                case "PurchaseDetailDeclarationEntity":
                    {
                        if (IsDeclare == false)
                        {
                            returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<PurchaseDetailDeclarationEntity>("Entlib.PurchaseDetailDeclarationEntity", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "DBID", "RelevancyCode", "MasterCode" }));
                        }
                        else
                        {
                            // Only this EntCommon branch groups by MasterDBID instead of DBID, so
                            // rows sharing a master record collapse into one group.
                            returnValue = new ObservableCollection<Selected>(_dataBizLogic.QueryAndPagingGroupBy<PurchaseDetailDeclarationEntity>("EntCommon.PurchaseDetailDeclarationEntity", condition, orderByString: null, pageSize: pageSize, currentPageIndex: currentPage, displayCount: out displayCount, columnNames: new[] { "MasterDBID", "RelevancyCode", "MasterCode" }));
                        }
                        break;
                    }
                case "cjsb_info"://门禁查询
                    {
                        // These cases pass the arguments by position and group only by the column
                        // named in DeclarationSorting.
                        var values = _dataBizLogic.QueryAndPagingGroupBy<cjsb_info>("EntLib.cjsb_info", condition, null, pageSize, currentPage, out displayCount, columnNames: new[] { DeclarationSorting });
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
                case "tshzb_info":
                    {
                        var values = _dataBizLogic.QueryAndPagingGroupBy<tshzb_info>("EntLib.tshzb_info", condition, null, pageSize, currentPage, out displayCount, columnNames: new[] { DeclarationSorting });
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
                case "ckba_info":
                    {
                        var values = _dataBizLogic.QueryAndPagingGroupBy<ckba_info>("EntLib.ckba_info", condition, null, pageSize, currentPage, out displayCount, columnNames: new[] { DeclarationSorting });
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
                case "hdqk_info"://核对情况查询操作
                    {
                        var values = _dataBizLogic.QueryAndPagingGroupBy<hdqk_info>("EntLib.hdqk_info", condition, null, pageSize, currentPage, out displayCount, columnNames: new[] { DeclarationSorting });
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
                case "shyd_fk":
                    {
                        // The shyd_fk type comes from the DetailEntities.SC namespace, although
                        // the other WM cases use types imported from the WM namespace.
                        var values = _dataBizLogic.QueryAndPagingGroupBy<DetailEntities.SC.shyd_fk>("EntLib.shyd_fk", condition, null, pageSize, currentPage, out displayCount, columnNames: new[] { DeclarationSorting });
                        returnValue = new ObservableCollection<Selected>(values);
                        break;
                    }
            }
            // displayCount has already been set by whichever query ran, or is still 0 if no case
            // matched.
            return returnValue;
        }
        #endregion
    }
}
