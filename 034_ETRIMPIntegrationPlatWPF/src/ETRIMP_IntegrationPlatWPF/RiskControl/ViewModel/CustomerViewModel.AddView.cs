/*
 * Opens the modal add dialog that fits the customer page's current menu tag and returns the record
 * that dialog edited. ShowAddView first maps a tree tag through AddCaseOfTreeTag to one of the
 * case names MenuTag0 to MenuTag10, and falls back to the raw tag when the map has no entry. Each
 * case builds a window, sets its Owner to the parent, takes the window's view model from
 * ShowViewTools.GetViewModel, then configures and initialises it. It subscribes this class's
 * OnChangedDatasChanged to the view model's ChangedDatasChanged and calls ShowDialog, which blocks
 * until the window closes. Only then does the method read the view model's EntityModel to build
 * the EditDataResult, so the result reflects what happened in the dialog.
 */
using System.Runtime.CompilerServices;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Task;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ElraDor.Model;
using ElraDor.WPFWindow;
using System.Windows;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// <para>描述：客户基础信息管理视图模型                       </para>
    /// </summary>
    public partial class CustomerViewModel: RCBaseViewModel
    {
        /// <summary>
        /// The page's menu tag is the tree node's Tag (MenuLoaded, .MenuLoaded: "1".."15", "10888"); this file's cases are
        /// named MenuTag0..MenuTag10. A tag is paired with the case that adds the record kind it sets in .MenuLoaded: ghs_hmd,
        /// hdgs, hdgs_hmd, gou_ghs_hmd and wtdb_info ("3", 委托代办: AddUpdDBTSViewModel) each have one dialog; "8" (the only list offering 转正式供货商,
        /// which moves 转入 suppliers) adds through MenuTag4 (IsZR); the other ghs and gou_ghs tags add through
        /// MenuTag3 and MenuTag8, since MenuTag0..2 open the foreign-merchant dialog, which works with its own menu
        /// tags (ETFOREIGNMERCHANT...) that no tree node carries.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> AddCaseOfTreeTag = new System.Collections.Generic.Dictionary<string, string>
        {
            { "1", "MenuTag6" }, { "2", "MenuTag3" }, { "3", "MenuTag10" }, { "6", "MenuTag3" }, { "8", "MenuTag4" }, { "9", "MenuTag3" },
            { "10", "MenuTag8" }, { "11", "MenuTag5" }, { "12", "MenuTag8" }, { "14", "MenuTag7" }, { "15", "MenuTag9" }
        };

        /// <summary>
        /// 根据类型显示添加对象的界面
        /// </summary>
        /// <param name="parentWindow">父窗体</param>
        /// <returns>编辑窗体实体</returns>
        protected override EditDataResult ShowAddView(object parentWindow)
        {
            // Declared dynamic because each branch stores a different view model type; the return
            // line binds EntityModel on it at run time (so every view model placed here must expose
            // it) and reads ID through ParentClass, since the binder cannot see that extension.
            dynamic obj = null;
            // Tree tags are mapped first: "8" becomes "MenuTag4" and "10" becomes "MenuTag8". A
            // tag the map lacks, such as "MenuTag1", is matched as written, and a null MenuTag
            // skips the lookup and switches on null. A tag that matches no case, such as "4" or
            // "5", shows no dialog, leaves obj null and ends in EditDataResult.Failed.
            switch (MenuTag != null && AddCaseOfTreeTag.TryGetValue(MenuTag, out string addCase) ? addCase : MenuTag)
            {
                // No tree tag maps to these two labels, so this case runs only when MenuTag itself
                // reads MenuTag0 or MenuTag1; both open the foreign-merchant dialog on a new
                // ghs_cpxx.
                case "MenuTag0":
                case "MenuTag1":
                    ModifyOrAddForeignMerchantApply modifyOrAddForeignMerchantApply = new ModifyOrAddForeignMerchantApply();
                    modifyOrAddForeignMerchantApply.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddForeignMerchantApply.Owner = parentWindow as Window;
                    // The view model comes from the window rather than being constructed here; the
                    // cast throws InvalidCastException if GetViewModel returns any other type.
                    ModifyOrAddForeignMerchantVM modifyOrAddForeignMerchantVM = (ModifyOrAddForeignMerchantVM)ShowViewTools.GetViewModel(modifyOrAddForeignMerchantApply);
                    obj = modifyOrAddForeignMerchantVM;
                    modifyOrAddForeignMerchantVM.IsHaveSubItem = true;
                    // IsUnlock receives the unmapped MenuTag, which in this case can only be
                    // "MenuTag0" or "MenuTag1".
                    modifyOrAddForeignMerchantVM.IsUnlock(MenuTag);
                    modifyOrAddForeignMerchantVM.Init();
                    // EntityModel is assigned after Init, so the dialog works on this newly
                    // constructed ghs_cpxx, and the return line later reads this same object.
                    modifyOrAddForeignMerchantVM.EntityModel = new ghs_cpxx();
                    modifyOrAddForeignMerchantVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddForeignMerchantVM.SetView(modifyOrAddForeignMerchantApply);
                    // ShowDialog is modal: execution waits here until the window closes, and only
                    // afterwards does the method build its result.
                    modifyOrAddForeignMerchantApply.ShowDialog();
                    break;
                // Same dialog as MenuTag0 and MenuTag1, but on a gou_ghs_cpxx; here
                // ChangedDatasChanged is subscribed after SetView rather than before it.
                case "MenuTag2":
                    ModifyOrAddForeignMerchantApply modifyOrAddForeignMerchantApply2 = new ModifyOrAddForeignMerchantApply();
                    modifyOrAddForeignMerchantApply2.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddForeignMerchantApply2.Owner = parentWindow as Window;
                    ModifyOrAddForeignMerchantVM modifyOrAddForeignMerchantVM2 = (ModifyOrAddForeignMerchantVM)ShowViewTools.GetViewModel(modifyOrAddForeignMerchantApply2);
                    obj = modifyOrAddForeignMerchantVM2;
                    modifyOrAddForeignMerchantVM2.IsHaveSubItem = true;
                    // Receives "MenuTag2", the only raw tag that reaches this case.
                    modifyOrAddForeignMerchantVM2.IsUnlock(MenuTag);
                    modifyOrAddForeignMerchantVM2.Init();
                    modifyOrAddForeignMerchantVM2.EntityModel = new gou_ghs_cpxx();
                    modifyOrAddForeignMerchantVM2.SetView(modifyOrAddForeignMerchantApply2);
                    modifyOrAddForeignMerchantVM2.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddForeignMerchantApply2.ShowDialog();
                    break;
                case "MenuTag3":
                    // The choice between the company dialog and the supplier dialog depends on
                    // IsHaveSubType on the shared RiskControlViewModel.Instence. The same tree tag
                    // ("2", "6" or "9") can therefore open either dialog, depending on that state
                    // when the add is requested.
                    if (RiskControlViewModel.Instence.IsHaveSubType)
                    {
                        RCAddCompany companyViewer2 = new RCAddCompany();
                        companyViewer2.Owner = parentWindow as Window;
                        RCAddCompanyViewModel companyViewModel2 = (RCAddCompanyViewModel)ShowViewTools.GetViewModel(companyViewer2);
                        obj = companyViewModel2;
                        // Unlike most cases, SetView runs before Init here. The forwarder, trader,
                        // DBTS and supplier tabs are collapsed and tab 0 is selected before Init.
                        companyViewModel2.SetView(companyViewer2);
                        companyViewModel2.ForwarderTabVisibility = Visibility.Collapsed;
                        companyViewModel2.TraderTabVisibility = Visibility.Collapsed;
                        companyViewModel2.DBTSTabVisibility = Visibility.Collapsed;
                        companyViewModel2.IsSubmitSync = false;
                        companyViewModel2.SelectedTabIndex = 0;
                        companyViewModel2.SupplierTabVisibility = Visibility.Collapsed;
                        // This branch assigns no EntityModel, so the return line uses whatever
                        // entity the company view model holds after the dialog closes.
                        companyViewModel2.Init();
                        companyViewModel2.ChangedDatasChanged += OnChangedDatasChanged;
                        companyViewer2.ShowDialog();
                    }
                    else
                    {
                        // Without sub-types, the supplier dialog starts on a new ghs_cpxx with
                        // IsHaveSubItem on and IsSubmitSync off, the same settings the trader case
                        // MenuTag8 uses.
                        ModifyOrAddSupplier modifyOrAddSuppliers = new ModifyOrAddSupplier();
                        modifyOrAddSuppliers.SaveButtonVisibility = Visibility.Visible;
                        modifyOrAddSuppliers.Owner = parentWindow as Window;
                        ModifyOrAddSupplierVM modifyOrAddSuppliersVM = (ModifyOrAddSupplierVM)ShowViewTools.GetViewModel(modifyOrAddSuppliers);
                        obj = modifyOrAddSuppliersVM;
                        modifyOrAddSuppliersVM.IsHaveSubItem = true;
                        modifyOrAddSuppliersVM.IsSubmitSync = false;
                        modifyOrAddSuppliersVM.Init();
                        modifyOrAddSuppliersVM.EntityModel = new ghs_cpxx();
                        modifyOrAddSuppliersVM.SetView(modifyOrAddSuppliers);
                        modifyOrAddSuppliersVM.ChangedDatasChanged += OnChangedDatasChanged;
                        modifyOrAddSuppliers.ShowDialog();
                    }
                    break;
                // Reached from tree tag "8". It matches the first branch of MenuTag3 except that
                // IsZR is set to true before Init, and it does not check IsHaveSubType.
                case "MenuTag4":
                    RCAddCompany companyViewer = new RCAddCompany();
                    companyViewer.Owner = parentWindow as Window;
                    RCAddCompanyViewModel companyViewModel = (RCAddCompanyViewModel)ShowViewTools.GetViewModel(companyViewer);
                    obj = companyViewModel;
                    companyViewModel.SetView(companyViewer);
                    companyViewModel.ForwarderTabVisibility = Visibility.Collapsed;
                    companyViewModel.TraderTabVisibility = Visibility.Collapsed;
                    companyViewModel.DBTSTabVisibility = Visibility.Collapsed;
                    companyViewModel.IsSubmitSync = false;
                    companyViewModel.SelectedTabIndex = 0;
                    companyViewModel.SupplierTabVisibility = Visibility.Collapsed;
                    companyViewModel.IsZR = true;
                    companyViewModel.Init();
                    companyViewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    companyViewer.ShowDialog();
                    break;
                // Tree tag "11" lands here. The forwarder dialog gets no EntityModel from this
                // method, so the result carries whatever entity its view model holds.
                case "MenuTag5":
                    ModifyOrAddForwarderCompany modifyOrAddForwarderCompanies = new ModifyOrAddForwarderCompany();
                    modifyOrAddForwarderCompanies.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddForwarderCompanies.Owner = parentWindow as Window;
                    ModifyOrAddForwarderCompanyVM modifyOrAddForwarderCompaniesVM = (ModifyOrAddForwarderCompanyVM)ShowViewTools.GetViewModel(modifyOrAddForwarderCompanies);
                    obj = modifyOrAddForwarderCompaniesVM;
                    modifyOrAddForwarderCompaniesVM.Init();
                    modifyOrAddForwarderCompaniesVM.SetView(modifyOrAddForwarderCompanies);
                    modifyOrAddForwarderCompaniesVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddForwarderCompanies.ShowDialog();
                    break;
                // The blacklist cases MenuTag6, MenuTag7 and MenuTag9 (tree tags "1", "14" and
                // "15") share one short sequence: Init, SetView, subscribe, ShowDialog. None sets
                // EntityModel, IsHaveSubItem or IsSubmitSync here.
                case "MenuTag6":
                    ModifyOrAddSupplierBlacklist modifyOrAddSupplierBlacklistVC = new ModifyOrAddSupplierBlacklist();
                    modifyOrAddSupplierBlacklistVC.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddSupplierBlacklistVC.Owner = parentWindow as Window;
                    ModifyOrAddSupplierBlacklistVM modifyOrAddSupplierBlacklistVMVM = (ModifyOrAddSupplierBlacklistVM)ShowViewTools.GetViewModel(modifyOrAddSupplierBlacklistVC);
                    obj = modifyOrAddSupplierBlacklistVMVM;
                    modifyOrAddSupplierBlacklistVMVM.Init();
                    modifyOrAddSupplierBlacklistVMVM.SetView(modifyOrAddSupplierBlacklistVC);
                    modifyOrAddSupplierBlacklistVMVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddSupplierBlacklistVC.ShowDialog();
                    break;
                case "MenuTag7":
                    ModifyOrAddForwarderCompanyBlacklist modifyOrAddForwarderCompanyBlacklistVC = new ModifyOrAddForwarderCompanyBlacklist();
                    modifyOrAddForwarderCompanyBlacklistVC.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddForwarderCompanyBlacklistVC.Owner = parentWindow as Window;
                    ModifyOrAddForwarderCompanyBlacklistVM modifyOrAddForwarderCompanyBlacklistVMVM = (ModifyOrAddForwarderCompanyBlacklistVM)ShowViewTools.GetViewModel(modifyOrAddForwarderCompanyBlacklistVC);
                    obj = modifyOrAddForwarderCompanyBlacklistVMVM;
                    modifyOrAddForwarderCompanyBlacklistVMVM.Init();
                    modifyOrAddForwarderCompanyBlacklistVMVM.SetView(modifyOrAddForwarderCompanyBlacklistVC);
                    modifyOrAddForwarderCompanyBlacklistVMVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddForwarderCompanyBlacklistVC.ShowDialog();
                    break;
                // Tree tags "10" and "12" land here. The trader dialog starts on a new
                // gou_ghs_cpxx, the same entity type MenuTag2 uses.
                case "MenuTag8":
                    ModifyOrAddTrader modifyOrAddTraderVC = new ModifyOrAddTrader();
                    modifyOrAddTraderVC.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddTraderVC.Owner = parentWindow as Window;
                    ModifyOrAddTraderVM modifyOrAddTraderVMVM = (ModifyOrAddTraderVM)ShowViewTools.GetViewModel(modifyOrAddTraderVC);
                    obj = modifyOrAddTraderVMVM;
                    modifyOrAddTraderVMVM.IsHaveSubItem = true;
                    modifyOrAddTraderVMVM.IsSubmitSync = false;
                    modifyOrAddTraderVMVM.Init();
                    modifyOrAddTraderVMVM.EntityModel = new gou_ghs_cpxx();
                    modifyOrAddTraderVMVM.SetView(modifyOrAddTraderVC);
                    modifyOrAddTraderVMVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddTraderVC.ShowDialog();
                    break;
                case "MenuTag9":
                    ModifyOrAddTraderBlacklist modifyOrAddTraderBlacklistVC = new ModifyOrAddTraderBlacklist();
                    modifyOrAddTraderBlacklistVC.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddTraderBlacklistVC.Owner = parentWindow as Window;
                    ModifyOrAddTraderBlacklistVM modifyOrAddTraderBlacklistVMVM = (ModifyOrAddTraderBlacklistVM)ShowViewTools.GetViewModel(modifyOrAddTraderBlacklistVC);
                    obj = modifyOrAddTraderBlacklistVMVM;
                    modifyOrAddTraderBlacklistVMVM.Init();
                    modifyOrAddTraderBlacklistVMVM.SetView(modifyOrAddTraderBlacklistVC);
                    modifyOrAddTraderBlacklistVMVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddTraderBlacklistVC.ShowDialog();
                    break;
                // Tree tag "3" lands here.
                case "MenuTag10":
                    ModifyOrAddDBTS modifyOrAddDBTSVC = new ModifyOrAddDBTS();
                    modifyOrAddDBTSVC.SaveButtonVisibility = Visibility.Visible;
                    modifyOrAddDBTSVC.Owner = parentWindow as Window;
                    AddUpdDBTSViewModel addUpdDBTSViewModelVC = (AddUpdDBTSViewModel)ShowViewTools.GetViewModel(modifyOrAddDBTSVC);
                    obj = addUpdDBTSViewModelVC;
                    // When a row is selected in the list, its DBTSBH is handed to the dialog as
                    // LastKeyValue before Init; with no selection, LastKeyValue is not set by this
                    // method. The cast assumes the selected row is a wtdb_info and throws
                    // InvalidCastException otherwise.
                    if (SelectItem != null)
                    {
                        addUpdDBTSViewModelVC.LastKeyValue = ((wtdb_info)SelectItem).DBTSBH;
                    }
                    addUpdDBTSViewModelVC.Init();
                    addUpdDBTSViewModelVC.SetView(modifyOrAddDBTSVC);
                    addUpdDBTSViewModelVC.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddDBTSVC.ShowDialog();
                    break;
            }
            // obj is null only when no case matched, which gives EditDataResult.Failed. Otherwise
            // the third argument is true when the entity's ID is nonzero after the dialog has
            // closed; an entity still holding ID 0 yields false. The cast requires EntityModel to
            // be a ParentClass, and a null EntityModel makes the ID read throw.
            return (obj != null) ? new EditDataResult(obj.EntityModel, EditAction.Add, ((Entities.ParentClass)obj.EntityModel).ID != 0) : EditDataResult.Failed;
        }
    }
}
