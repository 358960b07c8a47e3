/*
 * Opens the add-or-edit dialog for one kind of record document, chosen by the currently selected
 * page. MenuCommandMethod looks up _selectedPageTag in fm to get an index from 0 to 9. For that
 * index it builds the matching window, takes its view model, and passes both to
 * AlterAdd.ShowAddModify together with the owner window and the isModify flag. Only when that call
 * returns true does it load the selected record into the view model, attach OnChangedDatasChanged,
 * and show the window modally. The customs-declaration case works differently: it fetches its rows
 * through _bizLogic and fills a newly created view model's collection.
 */
using ElraDor.Helper;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using Entities.CustomsDeclaration;
using System.Linq;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ElraDor.ViewModel;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        #region 命令
        /// <summary>
        /// 菜单命令
        /// </summary>
        private RelayCommand<TreeViewItem> GetBaseMenuCommand()
        {
            // Returns the base view model's MenuCommand as it is; nothing here wraps or replaces
            // it.
            return base.MenuCommand;
        }
        #endregion 命令

        /// <summary>
        /// 菜单点击方法
        /// </summary>
        /// <param name="b"></param>
        /// <param name="isModify">字典是做为查看编辑还是添加编辑 true:编辑 false:添加</param>
        /// <param name="dic">选中的单证数据</param>
        private void MenuCommandMethod(object b, bool isModify, ParentClass dic)
        {
            int index;
            // A null tag, or a tag that is missing from fm, ends the call with no dialog. An index
            // that is found but lies outside 0 to 9 also does nothing, since the switch has no
            // default case.
            if (_selectedPageTag == null || !fm.TryGetValue(_selectedPageTag, out index))
            {
                return;
            }
            switch (index)
            {
                #region 装箱单
                case 0:
                    {
                        // Each case casts b to Window and dic to the record type of its page, so a
                        // mismatched type throws InvalidCastException. A null dic passes the cast
                        // and reaches LoadData as null.
                        var w = new ModifyOrAddPackingList();
                        var w_viewModel = (ModifyOrAddPackingListVM)w.DataContext;
                        // The window is collapsed before AlterAdd.ShowAddModify receives it, and
                        // it only appears through ShowDialog further down.
                        w.Visibility = Visibility.Collapsed;
                        // Only this case passes an extra message string to ShowAddModify along
                        // with the window, view model and isModify. If the call returns false, the
                        // window is never shown and no data is loaded.
                        if (AlterAdd.ShowAddModify((Window)b, w, w_viewModel, isModify, "保存时会自动进行单证资料关系的匹配"))
                        {
                            w_viewModel.LoadData((zhd)dic);
                            // The handler is attached after LoadData, so any ChangedDatasChanged
                            // raised while loading does not reach OnChangedDatasChanged. Changes
                            // raised while the modal dialog is open do reach it.
                            w_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            // ShowDialog blocks until the window closes, so MenuCommandMethod
                            // returns only after the user is done with the dialog.
                            w.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 后续单证表
                case 1:
                    {
                        // Cases 1 to 6 and case 9 repeat the case 0 steps with their own window,
                        // view model and record type, and pass no message string.
                        var x = new ModifyOrAddPostReceipt();
                        var xViewModel = (ModifyOrAddPostReceiptVM)x.DataContext;
                        x.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, x, xViewModel, isModify))
                        {
                            xViewModel.LoadData((yzsj)dic);
                            xViewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            x.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 铁路运单
                case 2:
                    {

                        var z = new ModifyOrAddRailwayBill();
                        var z_viewModel = (ModifyOrAddRailwayBillVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            z_viewModel.LoadData((tlyd)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 托书

                case 3:
                    {
                        var z = new ModifyOrAddShippingList();
                        var z_viewModel = (ModifyOrAddShippingListVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            z_viewModel.LoadData((zxd)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 航空运单
                case 4:
                    {

                        var z = new ModifyOrAddAirWaybill();
                        var z_viewModel = (ModifyOrAddAirWaybillVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            z_viewModel.LoadData((hkyd)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 海运提单
                case 5:
                    {

                        var z = new ModifyOrAddOceanBillOfLading();
                        var z_viewModel = (ModifyOrAddOceanBillOfLadingVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            z_viewModel.LoadData((hytd)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 国内运输凭证

                case 6:
                    {

                        var z = new ModifyOrAddDomesticTransportationVoucher();
                        var z_viewModel = (ModifyOrAddDomesticTransportationVoucherVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            z_viewModel.LoadData((gnysdz)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 报关单
                case 7:
                    {
                        // Unlike the other cases, the declaration data is fetched by the selected
                        // record's bgdno before ShowAddModify is called, so the fetch runs even if
                        // the dialog is not shown afterwards. A null dic throws here when bgdno is
                        // read.
                        var customData = _bizLogic.GetBgdDataByBgdnoPrint(((ckbgd)dic).bgdno);
                        var d = new View.RecordDocument.ModifyOrAddCustomsDeclaration();
                        // The view model is a new instance rather than the window's DataContext.
                        // ShowAddModify gets an empty message and isShowCustomsList set to false.
                        var vm = new ModifyOrAddCustomsDeclarationVM();
                        d.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, d, vm, isModify,"",isShowCustomsList:false))
                        {
                            // Every order in every fetched declaration goes through
                            // SetCustomsModelInfoForOper before the rows are wrapped in an
                            // ObservableCollection and assigned to CustomscCollection.
                            customData.ToList().ForEach(p =>
                            {
                                p.orderList.ForEach(pp => SetCustomsModelInfoForOper(ref pp));
                            });
                            vm.CustomscCollection = new System.Collections.ObjectModel.ObservableCollection<CustomsDeclarationForExport>(customData);

                            // No ChangedDatasChanged handler is attached in this case, so work
                            // done in this dialog does not call OnChangedDatasChanged.
                            d.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 增值税发票
                case 8:
                    {
                        var z = new ModifyOrAddAddedValueTaxInvoice();
                        var z_viewModel = (ModifyOrAddAddedValueTaxInvoiceVM)z.DataContext;
                        z.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, z, z_viewModel, isModify))
                        {
                            // CurrentStatus is set to ViewZzsfp before LoadData, so the view model
                            // already holds that status while the invoice record loads.
                            z_viewModel.CurrentStatus = CurrentStatus.ViewZzsfp;
                            z_viewModel.LoadData((zzsfp)dic);
                            z_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            z.ShowDialog();
                        }
                        break;
                    }
                #endregion

                #region 事前同意表
                case 9:
                    {
                        var zs = new ModifyOrAddSCTaxTable();
                        var zs_viewModel = (ModifyOrAddSCTaxTableVM)zs.DataContext;
                        zs.Visibility = Visibility.Collapsed;
                        if (AlterAdd.ShowAddModify((Window)b, zs, zs_viewModel, isModify))
                        {
                            // The steps are the same as in case 0, with nsb_info as the record
                            // type that dic is cast to.
                            zs_viewModel.LoadData((nsb_info)dic);
                            zs_viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                            zs.ShowDialog();
                        }
                        break;
                    }
                    #endregion
            }
        }


    }
}
