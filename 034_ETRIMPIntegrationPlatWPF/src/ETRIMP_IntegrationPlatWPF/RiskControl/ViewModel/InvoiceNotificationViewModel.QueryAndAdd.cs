/*
 * Runs paged queries and opens the add dialog for a view model that serves several menu entries,
 * choosing its behaviour from the MenuTag string. QueryExecuteData fills the main grid through
 * _bizLogic. For some tags it also reloads DeclarationsCollectionYsc, DeclarationsCollectionBgd or
 * DeclarationsCollectionYscHzd and resets their select-all flags. QueryhzdExecuteData and
 * QueryYscHzdExecuteData fill detail collections, one from SelectItem and one from a paged query.
 * ShowAddView opens a modal editor whose view model reports changes back through
 * OnChangedDatasChanged.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Returns an empty collection with displayCount 0 for RCJSCKDTZD-like tags not listed here
        /// and for the default case; each listed tag replaces both through the out parameter of its
        /// paging call.
        /// </summary>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            var result = new ObservableCollection<ParentClass>();
            switch (MenuTag)
            {
                   
                case "RCJSCKD": //生产出库单-----未开票
                     // The first argument here is a fixed literal, while the other tags pass
                     // AsEntity's runtime type name or "kp_tzd".
                     result =new  ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ckbgd>(" sfrz=0 and sfkp=0 and sssg = 1 ",condition,null, pageSize, currentPage, out displayCount));
                    DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizLogic.QueryAllData<kp_tzd>(YscKpData, "(PreCusDeclNo+ '' +[PreCusEntNo])"));
                    IsyscAllSelected = false;
                    // DeclarationsCollectionYsc is rebuilt on every query, so the select-all flag
                    // is cleared and IfAllYscHzdSelectMethod(false) is called to keep it in step.
                    IfAllYscHzdSelectMethod(false);
                    break;
                case "RCJSCKDTZD": //生产开票通知单 
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_tzd>(string.Format("{0}", this.AsEntity.GetType().Name), condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "RCJSCKBQD": //保全开票通知单 
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_tzd>(string.Format("{0}", this.AsEntity.GetType().Name), condition, null, pageSize, currentPage, out displayCount));
                    // Only the first returned row drives the detail list: its kp_tzd_id selects
                    // kp_tzd_glxx rows, which are then all selected. With no rows the list is
                    // emptied and deselected, so rows from an earlier query do not remain.
                    if (result != null && result.Count > 0)
                    {                       
                        // Prefixing with an empty string turns a null id into an empty string, and
                        // single quotes are doubled so the id stays inside the quoted SQL literal.
                        DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>("select * from kp_tzd_glxx where kp_tzd_id ='" + ("" + ((kp_tzd)(result[0])).kp_tzd_id).Replace("'", "''") + "'"));
                        IshzdAllSelected = true;
                        IfAllhzdSelectMethod(true);
                    }
                    else
                    {
                        DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>();
                        IshzdAllSelected = false;
                        IfAllhzdSelectMethod(false);
                    }
                    break;
                case "RCJSCHZD": //生产汇总单 
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_hzd>(string.Format("{0}", this.AsEntity.GetType().Name), condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "RCJSCKDGL": //生产开票通知单与出库单关联
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_tzd>("kp_tzd", condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "RCJSCKDGL_HZD": //生产开票通知单与出库单关联
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_tzd>("kp_tzd", condition, null, pageSize, currentPage, out displayCount));
                    // The pending kp_hzd list is reloaded from YscKpHzdData on each query, before
                    // the rows below are compared against it.
                    DeclarationsCollectionYscHzd= new ObservableCollection<kp_hzd>(_bizLogic.QueryAllData<kp_hzd>(YscKpHzdData, "Declave_ID"));
                    // Dispatcher.Invoke runs the marking synchronously on the UI thread, so WaitKp
                    // is set before result is returned. A row gets 是 when
                    // DeclarationsCollectionYscHzd contains it by Equals and 否 otherwise. If that
                    // collection is empty, no row is touched.
                    Application.Current.Dispatcher.Invoke(new Action(()=> {
                        if (DeclarationsCollectionYscHzd.Count > 0)
                        {
                            foreach (kp_hzd item in result)
                            {
                                if (DeclarationsCollectionYscHzd.Contains(item))
                                {
                                    ((kp_hzd)item).WaitKp = "是";
                                }
                                else
                                {
                                    ((kp_hzd)item).WaitKp = "否";
                                }
                            }

                        }
                    }));
                    break;
                case "RCJSCHZDBQ": //生产开票通知单与入库单关联
                    result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_hzd>(string.Format("{0}", this.AsEntity.GetType().Name), condition, null, pageSize, currentPage, out displayCount));
                    break;
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// 查询DeclarationsCollection数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        public ObservableCollection<kp_tzd_glxx> QueryhzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount =0;
            var result = new ObservableCollection<kp_tzd_glxx>();
            switch (MenuTag)
            {
                case "RCJSCKDTZD": //生产开票通知单 
                   // Ignores condition and paging and leaves displayCount at 0. Because kp_tzd_id
                   // is read from SelectItem, a null SelectItem throws NullReferenceException and
                   // a SelectItem of another type throws InvalidCastException.
                   result = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>("select * from kp_tzd_glxx where kp_tzd_id ='" + ("" + ((kp_tzd)SelectItem).kp_tzd_id).Replace("'", "''") + "'"));
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 查询DeclarationsCollection数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        public ObservableCollection<kp_hzd> QueryYscHzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            var result = new ObservableCollection<kp_hzd>();
            // Only RCJSCKD returns data. Any other tag yields an empty collection with
            // displayCount 0.
            switch (MenuTag)
            {
                case "RCJSCKD": //生产出库单
                    result = new ObservableCollection<kp_hzd>(_bizLogic.QueryAndPagingGroupBy<kp_hzd>(string.Format("{0}", this.AsEntity.GetType().Name), condition, null, pageSize, currentPage, out displayCount));
                    break;
                default:
                    break;
            }
            return result;
        }
        protected override EditDataResult ShowAddView(object parentWindow)
        {
            ModifyOrAddSCInvoiceNotificationJSVM vM = null;
            Window window = null;
            if (vM == null)
                vM = new ModifyOrAddSCInvoiceNotificationJSVM();
            // Every listed tag opens the same ModifyOrAddSCInvoiceNotificationJS window.
            // RCJSCHZDBQ and unknown tags leave window null, so the method returns Failed without
            // showing anything.
            switch (MenuTag)
            {
                case "RCJSCKD": //生产出库单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    break;
                case "RCJSCKDTZD": //生产开票通知单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    // For RCJSCKDTZD and RCJSCKBQD the editor view model gets IsHaveSubItem false;
                    // the other tags keep its default.
                    vM.IsHaveSubItem = false;
                    break;
                case "RCJSCKBQD": //生产开票通知单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    vM.IsHaveSubItem = false;
                    break;
                case "RCJSCKDGL": //生产开票通知单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    break;
                case "RCJSCKDGL_HZD": //生产开票通知单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    break;
                case "RCJSCHZD": //生产汇总单
                    window = new ModifyOrAddSCInvoiceNotificationJS();
                    break;
                default:
                    break;
            }
            if (window != null)
            {
                // The as cast leaves Owner null when parentWindow is not a Window.
                window.Owner = parentWindow as Window;
                window.DataContext = vM;
                // The handler is attached before ShowDialog so change notifications raised while
                // the dialog is open reach OnChangedDatasChanged.
                vM.ChangedDatasChanged += OnChangedDatasChanged;
                window.ShowDialog();
                // ShowDialog blocks until the window closes. Success is reported only when the
                // editor's kpTzdState is add; any other state gives Failed.
                return vM.kpTzdState == KpTzdJsState.add ? EditDataResult.Success : EditDataResult.Failed;
            }
            return EditDataResult.Failed;
        }
    }
}
