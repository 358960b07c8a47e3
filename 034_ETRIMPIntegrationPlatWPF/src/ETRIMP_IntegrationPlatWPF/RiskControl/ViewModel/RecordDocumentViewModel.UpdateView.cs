/*
 * Opens an edit or view dialog for the record selected in a risk-control document list, picking
 * the dialog from MenuTag. The record is taken from SelectedDC if it has entries, otherwise from
 * SelectItem. It is cast to the entity type that matches the menu, and one of its key fields is
 * handed to the dialog's view model before the dialog is shown modally. Most branches subscribe
 * OnChangedDatasChanged to the view model so that edits are reported while the dialog is open.
 * When the dialog closes, the view model's ChangedDatas, the record and whether the dialog
 * returned true are packed into an EditDataResult; branches that set no view model yield
 * EditDataResult.Failed.
 */
using ElraDor.Model;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument;
using Entities.WM.RiskControlEntities;
using Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Entities.CustomsDeclaration;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        /// <summary>
        /// isView reaches the view model's IsView only in the packing, post, railway, shipping,
        /// air, ocean and domestic branches; the other branches ignore it, apart from passing it on
        /// to ShowClearanceListView.
        /// </summary>
        protected override EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass selectedRecord = null;
            // A multi-selection takes priority: only the Value of its first entry is used. Every
            // branch below reads a field of the record, so some record must be selected.
            if (SelectedDC.Count() > 0)
            {
                selectedRecord = SelectedDC.First().Value;
            }
            else
            {
                selectedRecord = SelectItem;
            }
            bool? dialogResult = null;
            // This is dynamic because each branch stores a different view model type. ChangedDatas
            // at the end is resolved at runtime, so every view model assigned here must expose
            // that member.
            dynamic viewModel = null;
            switch (MenuTag)
            {
                case "menu127_zhd":
                    // Each window branch follows the same order: set the window state, open it
                    // against the parent, take the view model the window placed in its
                    // DataContext, assign KeyValue, call LoadData, then set IsView and
                    // OwnerWindow, subscribe to changes and block in ShowDialog.
                    ModifyOrAddPackingList packingList = new ModifyOrAddPackingList();
                    packingList.ImportButtonVisibility = Visibility.Collapsed;
                    packingList.Visibility = Visibility.Visible;
                    packingList.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(packingList, parentWindow as Window);
                    // This cast relies on the window having already created its own view model as
                    // its DataContext; a different DataContext type throws InvalidCastException.
                    ModifyOrAddPackingListVM packingListVM = (ModifyOrAddPackingListVM)packingList.DataContext;
                    viewModel = packingListVM;
                    // Each menu casts the record to its own entity type, and a record of another
                    // type throws InvalidCastException. The key field differs per type: params_
                    // here, title_num for the post, railway, air and ocean bills.
                    packingListVM.KeyValue = ((zhd)selectedRecord).params_;
                    packingListVM.LoadData();
                    packingListVM.IsView = isView;
                    packingListVM.OwnerWindow = packingList;
                    packingListVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    // ShowDialog blocks until the window closes; it returns true only when the
                    // window set DialogResult to true.
                    dialogResult = packingList.ShowDialog();
                    break;
                case "menu127_yzsj":
                    ModifyOrAddPostReceipt postReceipt = new ModifyOrAddPostReceipt();
                    postReceipt.ImportButtonVisibility = Visibility.Collapsed;
                    postReceipt.Visibility = Visibility.Visible;
                    postReceipt.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(postReceipt, parentWindow as Window);
                    ModifyOrAddPostReceiptVM postReceiptVM = (ModifyOrAddPostReceiptVM)postReceipt.DataContext;
                    viewModel = postReceiptVM;
                    postReceiptVM.KeyValue = ((yzsj)selectedRecord).title_num;
                    postReceiptVM.LoadData();
                    postReceiptVM.IsView = isView;
                    postReceiptVM.OwnerWindow = postReceipt;
                    postReceiptVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = postReceipt.ShowDialog();
                    break;
                case "menu127_tlyd":
                    ModifyOrAddRailwayBill railwayBill = new ModifyOrAddRailwayBill();
                    railwayBill.ImportButtonVisibility = Visibility.Collapsed;
                    railwayBill.Visibility = Visibility.Visible;
                    railwayBill.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(railwayBill, parentWindow as Window);
                    ModifyOrAddRailwayBillVM railwayVM = (ModifyOrAddRailwayBillVM)railwayBill.DataContext;
                    viewModel = railwayVM;
                    railwayVM.KeyValue = ((tlyd)selectedRecord).title_num;
                    railwayVM.LoadData();
                    railwayVM.IsView = isView;
                    railwayVM.OwnerWindow = railwayBill;
                    railwayVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = railwayBill.ShowDialog();
                    break;
                case "menu127_zxd":
                    ModifyOrAddShippingList shipping = new ModifyOrAddShippingList();
                    shipping.ImportButtonVisibility = Visibility.Collapsed;
                    shipping.Visibility = Visibility.Visible;
                    shipping.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(shipping, parentWindow as Window);
                    ModifyOrAddShippingListVM shippingVM = (ModifyOrAddShippingListVM)shipping.DataContext;
                    viewModel = shippingVM;
                    // Shipping lists are keyed by the fahuoren field rather than a title number.
                    shippingVM.KeyValue = ((zxd)selectedRecord).fahuoren;
                    shippingVM.LoadData();
                    shippingVM.IsView = isView;
                    shippingVM.OwnerWindow = shipping;
                    shippingVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = shipping.ShowDialog();
                    break;
                case "menu127_hkyd":
                    ModifyOrAddAirWaybill airWaybill = new ModifyOrAddAirWaybill();
                    airWaybill.ImportButtonVisibility = Visibility.Collapsed;
                    airWaybill.Visibility = Visibility.Visible;
                    airWaybill.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(airWaybill, parentWindow as Window);
                    ModifyOrAddAirWaybillVM airWaybillVM = (ModifyOrAddAirWaybillVM)airWaybill.DataContext;
                    viewModel = airWaybillVM;
                    airWaybillVM.KeyValue = ((hkyd)selectedRecord).title_num;
                    airWaybillVM.LoadData();
                    airWaybillVM.IsView = isView;
                    airWaybillVM.OwnerWindow = airWaybill;
                    airWaybillVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = airWaybill.ShowDialog();
                    break;
                //HYD   海运条
                case "menu127_childmenu6":
                    // Same sequence as the waybill branches, keyed by the ocean record's
                    // title_num.
                    ModifyOrAddOceanBillOfLading oceanBill = new ModifyOrAddOceanBillOfLading();
                    oceanBill.ImportButtonVisibility = Visibility.Collapsed;
                    oceanBill.Visibility = Visibility.Visible;
                    oceanBill.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(oceanBill, parentWindow as Window);
                    ModifyOrAddOceanBillOfLadingVM oceanVM = (ModifyOrAddOceanBillOfLadingVM)oceanBill.DataContext;
                    viewModel = oceanVM;
                    oceanVM.KeyValue = ((hytd)selectedRecord).title_num;
                    oceanVM.LoadData();
                    oceanVM.IsView = isView;
                    oceanVM.OwnerWindow = oceanBill;
                    oceanVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = oceanBill.ShowDialog();
                    break;
                //DSYSD   内贸运输单
                case "menu127_childmenu7":
                    ModifyOrAddDomesticTransportationVoucher domesticVoucher = new ModifyOrAddDomesticTransportationVoucher();
                    domesticVoucher.ImportButtonVisibility = Visibility.Collapsed;
                    domesticVoucher.Visibility = Visibility.Visible;
                    domesticVoucher.ModificationState = WinModificationState.Modify;
                    WindowOpenHelper.OpenWindow(domesticVoucher, parentWindow as Window);
                    ModifyOrAddDomesticTransportationVoucherVM domesticVM = (ModifyOrAddDomesticTransportationVoucherVM)domesticVoucher.DataContext;
                    viewModel = domesticVM;
                    // Domestic transport records are keyed by syddh.
                    domesticVM.KeyValue = ((gnysdz)selectedRecord).syddh;
                    domesticVM.LoadData();
                    domesticVM.IsView = isView;
                    domesticVM.OwnerWindow = domesticVoucher;
                    domesticVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = domesticVoucher.ShowDialog();
                    break;
                case "menu127_childmenu9":
                    // Customs declarations are fetched here by the record's bgdno instead of
                    // through a window-owned view model's LoadData.
                    IList<CustomsDeclarationForExport> customsData = _bizLogic.GetBgdDataByBgdnoPrint(((ckbgd)selectedRecord).bgdno);
                    // isView is not consulted in this branch; every fetched item is set IsEditable
                    // = false instead.
                    customsData.ToList<CustomsDeclarationForExport>().ForEach(item => item.IsEditable = false);
                    // Here the view model is built first and handed to the window through
                    // DataContext, the reverse of the other branches. No OnChangedDatasChanged
                    // subscription is made for it.
                    ModifyOrAddCustomsDeclarationVM customsVM = new ModifyOrAddCustomsDeclarationVM();
                    viewModel = customsVM;
                    // The fetched list is wrapped in an ObservableCollection before InitData is
                    // called on the nested cdVm.
                    customsVM.cdVm.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(customsData);
                    customsVM.cdVm.InitData();
                    ModifyOrAddCustomsDeclaration customs = new ModifyOrAddCustomsDeclaration();
                    customs.DataContext = customsVM;
                    WindowOpenHelper.OpenWindow(customs, parentWindow as Window);
                    dialogResult = customs.ShowDialog();
                    break;
                case "menu127_childmenu1":
                    ModifyOrAddAddedValueTaxInvoice addValueTax = new ModifyOrAddAddedValueTaxInvoice();
                    WindowOpenHelper.OpenWindow(addValueTax, parentWindow as Window);
                    // The invoice window's outer view model is what gets returned, so its
                    // ChangedDatas are read at the end. The key, status, loading and change
                    // subscription all go to the nested AddFpVm instead.
                    ModifyOrAddAddedValueTaxInvoiceVM addValueTaxVM = (ModifyOrAddAddedValueTaxInvoiceVM)addValueTax.DataContext;
                    viewModel = addValueTaxVM;
                    // CurrentStatus is set to ViewZzsfp before LoadData, and the invoice is looked
                    // up by its fphm field.
                    addValueTaxVM.AddFpVm.CurrentStatus = ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common.CurrentStatus.ViewZzsfp;
                    addValueTaxVM.AddFpVm.KeyValue = ((zzsfp)selectedRecord).fphm;
                    addValueTaxVM.AddFpVm.LoadData();
                    addValueTaxVM.AddFpVm.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = addValueTax.ShowDialog();
                    break;
                //NSB  纳税保函
                case "menu127_childmenu3":
                    ModifyOrAddSCTaxTable sctax = new ModifyOrAddSCTaxTable();
                    // Unlike the other window branches, this one leaves the import button visible.
                    // It also sets neither ModificationState nor IsView.
                    sctax.ImportButtonVisibility = Visibility.Visible;
                    WindowOpenHelper.OpenWindow(sctax, parentWindow as Window);
                    ModifyOrAddSCTaxTableVM sctaxVM = (ModifyOrAddSCTaxTableVM)sctax.DataContext;
                    viewModel = sctaxVM;
                    // Tax-table records are keyed by ordernumber.
                    sctaxVM.KeyValue = ((nsb_info)selectedRecord).ordernumber;
                    sctaxVM.LoadData();
                    sctaxVM.OwnerWindow = sctax;
                    sctaxVM.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    dialogResult = sctax.ShowDialog();
                    break;
                case "menu127_childmenu15":
                    // The clearance list handles its own dialog. viewModel stays null here, so
                    // this menu always returns EditDataResult.Failed, whatever happens in that
                    // dialog.
                    ShowClearanceListView(parentWindow, isView, selectedRecord);
                    break;
                // Unrecognised menu tags open nothing and also fall through to
                // EditDataResult.Failed.
                default:
                    break;
            }
            if (viewModel != null)
            {
                // dialogResult == true maps both null and false to false, so only an explicit true
                // counts as confirmed. The original selected record is returned together with the
                // view model's change list.
                return new EditDataResult(viewModel.ChangedDatas, selectedRecord, dialogResult == true);
            }
            return EditDataResult.Failed;
        }
    }
}
