/*
 * Opens the edit or view dialog for the currently selected risk-control record and turns the
 * dialog's outcome into an EditDataResult. ShowUpdateView first picks the record, then turns
 * MenuTag into a case name through UpdateCaseOfTreeTag, falling back to MenuTag itself. Each case
 * builds one dialog, casts the record to the type that dialog edits, hands its view model a clone,
 * runs the view model's loaders, hooks OnChangedDatasChanged and shows the dialog modally. After
 * the dialog closes, the view model's fs, the selected record and the dialog result form the
 * return value. A tag that matches no case gives EditDataResult.Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Data.OleDb;
using System.ServiceModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using Entities;
using ElraDor.Model;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Windows;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Task;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 载入客服服务窗口(显示更改详情的数据)
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// The page's menu tag is the tree node's Tag (MenuLoaded, .MenuLoaded); this file's cases are named MenuTag0..MenuTag15.
        /// A tag is paired with the case whose dialog edits the record kind it sets in .MenuLoaded (ghs_hmd, hdgs, hdgs_hmd,
        /// gou_ghs_hmd, wtdb_info: one dialog each; "8", the 转入 supplier list, the IsZR company dialog as in .AddView). The other ghs
        /// tags (2, 6, 9) and gou_ghs tags (10, 12) take the plain edit cases MenuTag6 and MenuTag12: no tree node is an
        /// audit list, so the audit cases MenuTag8/MenuTag13 are not theirs. wtdb_info's tag "3" takes MenuTag15.
        /// </summary>
        private static readonly Dictionary<string, string> UpdateCaseOfTreeTag = new Dictionary<string, string>
        {
            { "1", "MenuTag10" }, { "2", "MenuTag6" }, { "3", "MenuTag15" }, { "6", "MenuTag6" }, { "8", "MenuTag7" }, { "9", "MenuTag6" }, { "10", "MenuTag12" },
            { "11", "MenuTag9" }, { "12", "MenuTag12" }, { "14", "MenuTag11" }, { "15", "MenuTag14" }
        };

        /// <summary>
        /// 载入客服服务窗口(显示更改详情的数据)
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView"></param>
        protected override EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            // isOpenWindow stays null until a dialog returns. newDataContext is dynamic because
            // each case stores a different view model type. It stays null when no case runs, and
            // that null is the failure signal checked after the switch.
            ParentClass item = null; bool? isOpenWindow = null;
            dynamic newDataContext = null;

            // A multi-selection wins over the single selection: only the Value of the first
            // SelectedDC entry is edited, and SelectItem is used only when SelectedDC is empty.
            if (SelectedDC.Count > 0)
                item = SelectedDC.First().Value;
            else
                item = SelectItem;

            // The case name comes from the map when MenuTag is one of its keys, and is MenuTag
            // itself otherwise. For example, tag "2" becomes "MenuTag6" and "11" becomes
            // "MenuTag9", while "MenuTag3" or "外贸企业资料修改申请", which are not keys, are switched on
            // directly. A null MenuTag skips the lookup and switches on null, and a tag such as
            // "5" that is neither a key nor a case name runs no case; both end in Failed below.
            switch (MenuTag != null && UpdateCaseOfTreeTag.TryGetValue(MenuTag, out string updateCase) ? updateCase : MenuTag)
            {
                // ghs records in the ModifyOrAddForeignMerchantApply dialog. The three tags share
                // one body and differ only in IsAudit, which is set for MenuTag2 alone.
                case "MenuTag0":
                case "MenuTag1":
                case "MenuTag2":
                    {
                        ModifyOrAddForeignMerchantApply view = new ModifyOrAddForeignMerchantApply();
                        // Every case hides the save button, shows the check button and puts the
                        // window into Modify state before the view model is set up.
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        // as yields null when parentWindow is not a Window, and the dialog then
                        // opens without an owner.
                        view.Owner = parentWindow as Window;
                        // Here the view model comes from ShowViewTools.GetViewModel, whereas
                        // several other cases cast view.DataContext directly.
                        ModifyOrAddForeignMerchantVM vModel = (ModifyOrAddForeignMerchantVM)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        // The cast throws if the selected record is not a ghs. The view model
                        // receives the result of Clone, while the return value at the end carries
                        // the original item.
                        vModel.NewItem = ((ghs)item).Clone();
                        // The raw MenuTag is passed on, not the mapped case name.
                        vModel.MenuTag = MenuTag;
                        // NewItem is assigned before LoadData and the other loaders, and gsInfo
                        // gets a fresh object before LoadProductInfo runs; every case that uses
                        // these loaders keeps this order.
                        vModel.LoadData();
                        vModel.gsInfo = new ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadForeignMerchantInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        // The test uses the raw MenuTag. It equals the case name here because no
                        // map value is MenuTag0, MenuTag1 or MenuTag2, so only those raw tags
                        // reach this body.
                        if (MenuTag == "MenuTag2")
                            vModel.IsAudit = true;
                        vModel.CurrentWindow = view;
                        // Each dialog's view model reports changed data through
                        // OnChangedDatasChanged on this view model. The subscription is made
                        // before ShowDialog, so changes raised during the modal session reach the
                        // handler.
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        // ShowDialog blocks until the window closes and returns its nullable
                        // DialogResult, which becomes the third part of the result.
                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // Same dialog as above but for gou_ghs records, with gou_ghs_cpxx as the product
                // info. IsAudit is set only for the Chinese-text tag, not for MenuTag3.
                case "MenuTag3":
                case "外贸企业资料修改申请":
                    {
                        ModifyOrAddForeignMerchantApply view = new ModifyOrAddForeignMerchantApply();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddForeignMerchantVM vModel = (ModifyOrAddForeignMerchantVM)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        // Throws unless the record is a gou_ghs; the dialog again edits a clone.
                        vModel.NewItem = ((gou_ghs)item).Clone();
                        vModel.MenuTag = MenuTag;
                        vModel.LoadData();
                        vModel.gsInfo = new gou_ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadForeignMerchantInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        if (MenuTag == "外贸企业资料修改申请")
                            vModel.IsAudit = true;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // ghs records in the same dialog, always in audit mode: IsAudit is set
                // unconditionally, after CurrentWindow.
                case "MenuTag5":
                    {
                        ModifyOrAddForeignMerchantApply view = new ModifyOrAddForeignMerchantApply();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddForeignMerchantVM vModel = (ModifyOrAddForeignMerchantVM)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        // Throws unless the record is a ghs.
                        vModel.NewItem = ((ghs)item).Clone();
                        vModel.MenuTag = MenuTag;
                        vModel.LoadData();
                        vModel.gsInfo = new ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadForeignMerchantInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.IsAudit = true;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                case "MenuTag6":
                    // The shared singleton RiskControlViewModel.Instence decides which dialog
                    // edits a ghs: RCAddCompany when IsCompanyView is true, ModifyOrAddSupplier
                    // otherwise. Tree tags "2", "6" and "9" land here through the map.
                    if (RiskControlViewModel.Instence.IsCompanyView)
                    {
                        RCAddCompany view = new RCAddCompany();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;

                        // The company dialog gets no gsInfo and calls no product, info or
                        // attachment loaders, only LoadData.
                        RCAddCompanyViewModel vModel = (RCAddCompanyViewModel)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        vModel.CurrentWindow = view;

                        //赋值到前端做处理
                        vModel.NewItem = ((ghs)item).Clone();
                        vModel.LoadData();
                        vModel.IsView = isView;
                        // IsCheckMode is on in both RCAddCompany cases.
                        vModel.IsCheckMode = true;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);
                        // Users whose right is 查询全部 get EditType 0. Any other right instead makes
                        // the save button visible through the view model, although the window's
                        // own SaveBtnVisibility was collapsed above.
                        if (GlobalSystemParam.UserRight == CommonEnum.UserRights.查询全部)
                            vModel.EditType = 0;
                        else
                            vModel.SaveVisibility = System.Windows.Visibility.Visible;

                        isOpenWindow = view.ShowDialog();
                        // The dialog's own result is discarded: this branch always reports false
                        // as the result's third value.
                        isOpenWindow = false;
                    }
                    else
                    {
                        ModifyOrAddSupplier view = new ModifyOrAddSupplier();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        // This view model is taken straight from DataContext, so the cast fails if
                        // the window's DataContext is another type.
                        ModifyOrAddSupplierVM vModel = (ModifyOrAddSupplierVM)view.DataContext;
                        newDataContext = vModel;
                        vModel.NewItem = ((ghs)item).Clone();
                        vModel.LoadData();
                        vModel.gsInfo = new ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadSupplierInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        // IsSubmitSync is turned off after the loaders have run, whereas MenuTag12
                        // turns it off before LoadData.
                        vModel.IsSubmitSync = false;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // The company dialog for tree tag "8". As in the company branch of MenuTag6, the
                // dialog result is replaced by false.
                case "MenuTag7":
                    {
                        RCAddCompany view = new RCAddCompany();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;

                        RCAddCompanyViewModel vModel = (RCAddCompanyViewModel)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        vModel.CurrentWindow = view;

                        //赋值到前端做处理
                        vModel.NewItem = ((ghs)item).Clone();
                        // IsZR is set before LoadData, and no other case sets it.
                        vModel.IsZR = true;
                        vModel.LoadData();
                        vModel.IsView = isView;
                        vModel.IsCheckMode = true;
                        // EditType is 0 here whatever the user's rights, unlike the rights check
                        // in MenuTag6.
                        vModel.EditType = 0;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                        isOpenWindow = false;
                    }
                    break;
                // Same setup as the supplier branch of MenuTag6, but with IsAudit on and
                // IsSubmitSync not set here.
                case "MenuTag8":
                    {
                        ModifyOrAddSupplier view = new ModifyOrAddSupplier();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddSupplierVM vModel = (ModifyOrAddSupplierVM)view.DataContext;
                        newDataContext = vModel;
                        vModel.NewItem = ((ghs)item).Clone();
                        vModel.LoadData();
                        vModel.gsInfo = new ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadSupplierInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.IsAudit = true;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // hdgs records; tree tag "11" maps here. Only LoadData and LoadForwarderInfo run,
                // with no product info and no attachments.
                case "MenuTag9":
                    {
                        ModifyOrAddForwarderCompany view = new ModifyOrAddForwarderCompany();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddForwarderCompanyVM vModel = (ModifyOrAddForwarderCompanyVM)view.DataContext;
                        newDataContext = vModel;
                        // Throws unless the record is an hdgs.
                        vModel.NewItem = ((hdgs)item).Clone();
                        vModel.LoadData();
                        vModel.LoadForwarderInfo();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // ghs_hmd records; tree tag "1" maps here. This case, MenuTag11 and MenuTag14 only
                // call LoadData on their view model.
                case "MenuTag10":
                    {
                        ModifyOrAddSupplierBlacklist view = new ModifyOrAddSupplierBlacklist();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddSupplierBlacklistVM vModel = (ModifyOrAddSupplierBlacklistVM)view.DataContext;
                        newDataContext = vModel;
                        // Throws unless the record is a ghs_hmd.
                        vModel.NewItem = ((ghs_hmd)item).Clone();
                        vModel.LoadData();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // hdgs_hmd records; tree tag "14" maps here.
                case "MenuTag11":
                    {
                        ModifyOrAddForwarderCompanyBlacklist view = new ModifyOrAddForwarderCompanyBlacklist();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddForwarderCompanyBlacklistVM vModel = (ModifyOrAddForwarderCompanyBlacklistVM)view.DataContext;
                        newDataContext = vModel;
                        // Throws unless the record is an hdgs_hmd.
                        vModel.NewItem = ((hdgs_hmd)item).Clone();
                        vModel.LoadData();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // gou_ghs records in ModifyOrAddTrader; tree tags "10" and "12" map here.
                // IsSubmitSync is cleared before LoadData in this case.
                case "MenuTag12":
                    {
                        ModifyOrAddTrader view = new ModifyOrAddTrader();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddTraderVM vModel = (ModifyOrAddTraderVM)view.DataContext;
                        newDataContext = vModel;
                        vModel.NewItem = ((gou_ghs)item).Clone();
                        vModel.IsSubmitSync = false;
                        vModel.LoadData();
                        vModel.gsInfo = new gou_ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadTraderInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // Same trader dialog in audit mode: it sets IsAudit and leaves IsSubmitSync unset.
                case "MenuTag13":
                    {
                        ModifyOrAddTrader view = new ModifyOrAddTrader();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddTraderVM vModel = (ModifyOrAddTraderVM)view.DataContext;
                        newDataContext = vModel;
                        vModel.NewItem = ((gou_ghs)item).Clone();
                        vModel.LoadData();
                        vModel.gsInfo = new gou_ghs_cpxx();
                        vModel.LoadProductInfo();
                        vModel.LoadTraderInfo();
                        vModel.LoadAttachments();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.IsAudit = true;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // gou_ghs_hmd records; tree tag "15" maps here.
                case "MenuTag14":
                    {
                        ModifyOrAddTraderBlacklist view = new ModifyOrAddTraderBlacklist();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        view.Owner = parentWindow as Window;
                        ModifyOrAddTraderBlacklistVM vModel = (ModifyOrAddTraderBlacklistVM)view.DataContext;
                        newDataContext = vModel;
                        // Throws unless the record is a gou_ghs_hmd.
                        vModel.NewItem = ((gou_ghs_hmd)item).Clone();
                        vModel.LoadData();
                        vModel.IsView = isView;
                        vModel.CurrentWindow = view;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
                // wtdb_info records; tree tag "3" maps here. CurrentWindow is set after LoadData
                // here, and Owner is set only just before ShowDialog, which is still before the
                // window is shown.
                case "MenuTag15":
                    {
                        ModifyOrAddDBTS view = new ModifyOrAddDBTS();
                        view.SaveBtnVisibility = System.Windows.Visibility.Collapsed;
                        view.CheckBtnVisibility = System.Windows.Visibility.Visible;
                        view.ModificationState = WinModificationState.Modify;
                        // Like the other RCAddCompany-style cases, the view model comes from
                        // ShowViewTools.GetViewModel rather than DataContext.
                        AddUpdDBTSViewModel vModel = (AddUpdDBTSViewModel)ShowViewTools.GetViewModel(view);
                        newDataContext = vModel;
                        //赋值到前端做处理
                        vModel.NewItem = ((wtdb_info)item).Clone();
                        vModel.LoadData();
                        vModel.CurrentWindow = view;
                        vModel.IsView = isView;
                        vModel.ChangedDatasChanged += new EventHandler<ElraDor.WPFWindow.CollectionChangedEventArgs>(OnChangedDatasChanged);
                        view.Owner = parentWindow as Window;

                        isOpenWindow = view.ShowDialog();
                    }
                    break;
            }


            #region 核对发生更改再操作
            // newDataContext is null only when no case matched, so no dialog was shown.
            if (newDataContext == null)
                return EditDataResult.Failed;

            // fs is read through dynamic binding at run time, so every view model stored by a case
            // must expose it. The selected record itself is returned, not the clone the dialog
            // edited. GetValueOrDefault turns a null dialog result into false, so only an explicit
            // true reads as true.
            return new EditDataResult(newDataContext.fs, item, isOpenWindow.GetValueOrDefault());

            #endregion


        }


    }
}
