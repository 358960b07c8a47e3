/*
 * Opens the add dialog for the document type picked by the current menu tag and reports what the
 * user entered. ShowAddView builds the matching view, takes its view model from the view's
 * DataContext, prepares that view model for adding, links it back to the view, subscribes this
 * class's OnChangedDatasChanged to its change event and then shows the view modally. After the
 * dialog closes, the view model, held in a dynamic variable, supplies the selected items for the
 * returned EditDataResult. A tag that matches no case yields EditDataResult.Failed.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument;
using ETRIMP_Common;
using ElraDor.Model;
using ElraDor.WPFWindow;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 显示添加界面
        /// </summary>
        /// <returns>添加结果</returns>
        protected override EditDataResult ShowAddView(object parentWindow)
        {
            // Typed as dynamic because each branch stores a different view model type;
            // SelectedItem and its Count are looked up at run time, so every view model stored
            // here must expose them or the return line throws.
            dynamic result = null;
            // Each document type has its own view and view model pair; only the pair for the
            // matched case is assigned, and the rest stay null.
            ModifyOrAddPackingList modifyOrAddPackingListV = null;
            ModifyOrAddPackingListVM modifyOrAddPackingList = null;
            ModifyOrAddPostReceipt modifyOrAddPostReceiptV = null;
            ModifyOrAddPostReceiptVM modifyOrAddPostReceipt = null;
            ModifyOrAddRailwayBill modifyOrAddRailwayBillV = null;
            ModifyOrAddRailwayBillVM modifyOrAddRailwayBill = null;
            ModifyOrAddShippingList modifyOrAddShippingListV = null;
            ModifyOrAddShippingListVM modifyOrAddShippingList = null;

            ModifyOrAddAirWaybill modifyOrAddAirWaybillV = null;
            ModifyOrAddAirWaybillVM modifyOrAddAirWaybill = null;
            ModifyOrAddOceanBillOfLading modifyOrAddOceanBillOfLadingV = null;
            ModifyOrAddOceanBillOfLadingVM modifyOrAddOceanBillOfLading = null;
            ModifyOrAddDomesticTransportationVoucher modifyOrAddDomesticTransportationV = null;
            ModifyOrAddDomesticTransportationVoucherVM modifyOrAddDomesticTransportation = null;
            ModifyOrAddSCTaxTable modifyOrAddSCTaxTableV = null;
            ModifyOrAddSCTaxTableVM modifyOrAddSCTaxTable = null;
            ModifyOrAddExportInvoice modifyOrAddExportInvoiceV = null;
            ModifyOrAddExportInvoiceVM modifyOrAddExportInvoice = null;

            // MenuTag is inherited state and alone decides which dialog opens; a value matching
            // none of the cases leaves result null.
            string s = MenuTag;

            switch (s)
            {
                // Every case follows the same order: create the view, show its add controls, set
                // the owner, then take the view model from DataContext. The view must already hold
                // a view model of exactly the cast type, or the cast throws InvalidCastException.
                case RC_Def.packingList://装箱单
                    modifyOrAddPackingListV = new ModifyOrAddPackingList();
                    modifyOrAddPackingListV.AddVisibility = System.Windows.Visibility.Visible;
                    // The as operator gives null when parentWindow is not a Window, so the dialog
                    // then opens without an owner instead of failing.
                    modifyOrAddPackingListV.Owner = parentWindow as Window;
                    modifyOrAddPackingList = (ModifyOrAddPackingListVM)modifyOrAddPackingListV.DataContext;
                    // Stored before the dialog opens; this is the same object the dialog edits, so
                    // once ShowDialog returns it carries the user's final selection.
                    result = modifyOrAddPackingList;
                    // InitAdd runs before SetView, so the view model is put into its add state
                    // before it is handed its view.
                    modifyOrAddPackingList.InitAdd();
                    modifyOrAddPackingList.SetView(modifyOrAddPackingListV);
                    // Subscribed before ShowDialog so that change notifications raised while the
                    // modal dialog is open reach OnChangedDatasChanged.
                    modifyOrAddPackingList.ChangedDatasChanged += OnChangedDatasChanged;
                    // ShowDialog blocks until the window closes, so the code after the switch runs
                    // only once the user has finished with the dialog.
                    modifyOrAddPackingListV.ShowDialog();
                    break;
                case RC_Def.bill_lading://海运提单
                    modifyOrAddOceanBillOfLadingV = new ModifyOrAddOceanBillOfLading();
                    modifyOrAddOceanBillOfLadingV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddOceanBillOfLadingV.Owner = parentWindow as Window;
                    modifyOrAddOceanBillOfLading = (ModifyOrAddOceanBillOfLadingVM)modifyOrAddOceanBillOfLadingV.DataContext;
                    result = modifyOrAddOceanBillOfLading;
                    modifyOrAddOceanBillOfLading.InitAdd();
                    modifyOrAddOceanBillOfLading.SetView(modifyOrAddOceanBillOfLadingV);
                    modifyOrAddOceanBillOfLading.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddOceanBillOfLadingV.ShowDialog();
                    break;
                case RC_Def.waybill://航空运单
                    modifyOrAddAirWaybillV = new ModifyOrAddAirWaybill();
                    modifyOrAddAirWaybillV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddAirWaybillV.Owner = parentWindow as Window;
                    modifyOrAddAirWaybill = (ModifyOrAddAirWaybillVM)modifyOrAddAirWaybillV.DataContext;
                    result = modifyOrAddAirWaybill;
                    modifyOrAddAirWaybill.InitAdd();
                    modifyOrAddAirWaybill.SetView(modifyOrAddAirWaybillV);
                    modifyOrAddAirWaybill.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddAirWaybillV.ShowDialog();
                    break;
                case RC_Def.railway_bill://铁路运单
                    modifyOrAddRailwayBillV = new ModifyOrAddRailwayBill();
                    modifyOrAddRailwayBillV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddRailwayBillV.Owner = parentWindow as Window;
                    modifyOrAddRailwayBill = (ModifyOrAddRailwayBillVM)modifyOrAddRailwayBillV.DataContext;
                    result = modifyOrAddRailwayBill;
                    modifyOrAddRailwayBill.InitAdd();
                    modifyOrAddRailwayBill.SetView(modifyOrAddRailwayBillV);
                    modifyOrAddRailwayBill.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddRailwayBillV.ShowDialog();
                    break;
                case RC_Def.invoice://出口电子发票
                    modifyOrAddExportInvoiceV = new ModifyOrAddExportInvoice();
                    modifyOrAddExportInvoiceV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddExportInvoiceV.Owner = parentWindow as Window;
                    modifyOrAddExportInvoice = (ModifyOrAddExportInvoiceVM)modifyOrAddExportInvoiceV.DataContext;
                    result = modifyOrAddExportInvoice;
                    modifyOrAddExportInvoice.InitAdd();
                    modifyOrAddExportInvoice.SetView(modifyOrAddExportInvoiceV);
                    modifyOrAddExportInvoice.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddExportInvoiceV.ShowDialog();
                    break;
                // This tag opens the domestic transportation voucher pair, while the separate
                // scitaxtable tag below opens the SCTaxTable pair.
                case RC_Def.sctax://国内运输凭证/内销电子发票
                    modifyOrAddDomesticTransportationV = new ModifyOrAddDomesticTransportationVoucher();
                    modifyOrAddDomesticTransportationV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddDomesticTransportationV.Owner = parentWindow as Window;
                    modifyOrAddDomesticTransportation = (ModifyOrAddDomesticTransportationVoucherVM)modifyOrAddDomesticTransportationV.DataContext;
                    result = modifyOrAddDomesticTransportation;
                    modifyOrAddDomesticTransportation.InitAdd();
                    modifyOrAddDomesticTransportation.SetView(modifyOrAddDomesticTransportationV);
                    modifyOrAddDomesticTransportation.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddDomesticTransportationV.ShowDialog();
                    break;
                case RC_Def.scitaxtable://内贸报关单
                    modifyOrAddSCTaxTableV = new ModifyOrAddSCTaxTable();
                    modifyOrAddSCTaxTableV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddSCTaxTableV.Owner = parentWindow as Window;
                    modifyOrAddSCTaxTable = (ModifyOrAddSCTaxTableVM)modifyOrAddSCTaxTableV.DataContext;
                    result = modifyOrAddSCTaxTable;
                    modifyOrAddSCTaxTable.InitAdd();
                    modifyOrAddSCTaxTable.SetView(modifyOrAddSCTaxTableV);
                    modifyOrAddSCTaxTable.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddSCTaxTableV.ShowDialog();
                    break;
                // Same sequence as the cases above; adding a new document type means adding a case
                // with the same steps in the same order.
                case RC_Def.post_receipt://场站收据
                    modifyOrAddPostReceiptV = new ModifyOrAddPostReceipt();
                    modifyOrAddPostReceiptV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddPostReceiptV.Owner = parentWindow as Window;
                    modifyOrAddPostReceipt = (ModifyOrAddPostReceiptVM)modifyOrAddPostReceiptV.DataContext;
                    result = modifyOrAddPostReceipt;
                    modifyOrAddPostReceipt.InitAdd();
                    modifyOrAddPostReceipt.SetView(modifyOrAddPostReceiptV);
                    modifyOrAddPostReceipt.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddPostReceiptV.ShowDialog();
                    break;
                case RC_Def.shipping_list://配舱清单
                    modifyOrAddShippingListV = new ModifyOrAddShippingList();
                    modifyOrAddShippingListV.AddVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddShippingListV.Owner = parentWindow as Window;
                    modifyOrAddShippingList = (ModifyOrAddShippingListVM)modifyOrAddShippingListV.DataContext;
                    result = modifyOrAddShippingList;
                    modifyOrAddShippingList.InitAdd();
                    modifyOrAddShippingList.SetView(modifyOrAddShippingListV);
                    modifyOrAddShippingList.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddShippingListV.ShowDialog();
                    break;
            }

            // Null only when no case matched; a dialog the user closed without saving still leaves
            // result set, so it still reaches the return below.
            if (result != null)
            {
                // Success is judged by the selection count alone. For example, a dialog closed
                // with two selected items returns an Add result marked successful, while zero
                // selected items returns an Add result marked unsuccessful rather than
                // EditDataResult.Failed.
                return new EditDataResult(result.SelectedItem, EditAction.Add, result.SelectedItem.Count != 0);
            }
            // Reached only for an unmatched MenuTag, in which case no dialog is shown.
            return EditDataResult.Failed;
        }
    }
}
