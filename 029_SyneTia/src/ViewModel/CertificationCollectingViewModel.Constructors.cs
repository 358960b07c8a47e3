/*
 * Builds the view model behind a certificate-collection list screen and chooses which entity type
 * it shows. The parameterless constructor sets starting field values and calls LoadEntityProperty
 * and LoadXMLSetting. It then picks AsEntity through SetAsEntity from the global declare-system
 * type and the configured certification type, wires the filter-scheme item's remove event, sets
 * visibility flags from area code, login status and permissions, and registers for tab-name
 * messages. RefreshButtonVisibility derives button visibility from AsEntity's runtime type name,
 * then reloads columns, rebuilds the grid and queries. QueryTable defers loading to the
 * dispatcher, and RefreshIsAllSelected keeps the select-all flag in step with the shown rows.
 */
namespace SyneTia.ViewModel
{
    using SyneTiaBizLogic;
    using ETRIMP_Common;
    using ElraDor;
    using ElraDor.Helper;
    using ElraDor.Model;
    using ElraDor.WPFControl;
    using EvmeBex;
    using CertificationEntities;
    using WelveLio;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.ObjectModel;
    using CertificationEntities.SC;
    using CertificationEntities.WM;
    using System.Runtime.CompilerServices;

    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Full constructor for a live screen: it stores itself in instance, sets starting field
        /// values, then runs loading, entity selection, event wiring, visibility rules and message
        /// registration in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CertificationCollectingViewModel()
        {
            instance = this;

            CertificationModel = new CertificationOptionXmlModel();
            dataOperation = new DataOperationFunctions();
            RR6GKqdEG8 = "";
            _ShowGridColumn = new ObservableCollection<DataGridColumn>();
            _ShowCollection = new ObservableCollection<IDataInfo>();
            _selectedDC = new Dictionary<string, IDataInfo>();
            csTGdNkHWC = new List<string>();
            _ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            _PageSizeList = new List<int>();
            _copyRight = string.Empty;
            // Paging starts at 200 rows per page, with the current page set to 1 further down.
            _pageSize = 200;
            _fKColumns = new Dictionary<string, string>();
            QwuGpElSDN = "单证汇总表列表";
            _checkBoxs = new List<TextBlock>();
            _dataCollection = new ObservableCollection<IDataInfo>();
            _ListBoxStateItemIndex = -1;
            csQuery = new CertificationCollectingQuery();
            // Four list-box items are created with fixed captions, but only Wi9GXPDL1m is added to
            // ListBoxItems and wired in this constructor.
            Wi9GXPDL1m = new ListBoxItemClickWPF("保存为过滤方案");
            P5MGIScKRV = new ListBoxItemClickWPF("条件过滤");
            H5NGALsufA = new ListBoxItemClickWPF("重新排序字段");
            dgNGfdSx0u = new ListBoxItemClickWPF("导出单证汇总表");
            _pageCurrent = 1;
            S5FGG6E2Cu = Visibility.Collapsed;
            _ReadInVisibily = Visibility.Collapsed;

            // Entity properties and XML settings are loaded before the filter-scheme item and
            // AsEntity are handled, so whatever they populate is in place for the checks below.
            LoadEntityProperty();
            LoadXMLSetting();
            // The Contains check keeps the save-as-filter-scheme item from appearing twice if the
            // list already holds it.
            if (!ListBoxItems.Contains(Wi9GXPDL1m))
            {
                ListBoxItems.Add(Wi9GXPDL1m);
            }
            // Visible when the list has at least one item, Hidden when it is empty.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            // SetAsEntity is consulted only while AsEntity is still null. It can leave it null,
            // for example with an unmatched certification type in the foreign-trade branch or
            // under any other declare-system type, so a fallback follows.
            if (AsEntity == null)
            {
                SetAsEntity();
            }
            if (AsEntity == null)
            {
                // Fallback: foreign-trade systems get DelegateExportCertificateEntity and every
                // other system type gets kjdl_info, so AsEntity is assigned from here on.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                    AsEntity = new DelegateExportCertificateEntity();
                else
                    AsEntity = new kjdl_info();
            }
            // Removing the filter-scheme item from the list is routed to RemoveListBoxItem.
            Wi9GXPDL1m.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(RemoveListBoxItem);

            if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "CGQ")
            {
                LtTextShow = Visibility.Collapsed;
            }
            CopyRight = "版权所有© 示例信息技术有限公司 2016 总机:0000-0000000 传真:0000-0000000 邮箱:info@company.example 拉萨" + DeclClientInfoHelper.GetCurrVersionReleaseDate();
            // KJRKVisibility is collapsed only when all three conditions hold: the login is not
            // temporary, there is no any-company login, and ModulePermissions lacks the
            // DocumentCollectingList module name. If any one fails, the flag keeps its value.
            if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.TempLogin
                && ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin == false
                && !ETRIMP_Common.GlobalSystemParam.ModulePermissions.Contains(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.DocumentCollectingList.ToString()))
            {
                KJRKVisibility = Visibility.Collapsed;
            }
            ((NotifyMessager)(WindowSwitcher)).Register<TabNameAndConditionParameter>(CommonConstString.SetTabNameAndCondition, SetTabNameAndCondition);
        }

        /// <summary>
        /// Recomputes button visibility for the current AsEntity and reloads the grid for it; it
        /// does nothing when AsEntity is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshButtonVisibility()
        {
            // Any exception from the steps below is caught and discarded, so the screen keeps
            // whatever state was reached before it.
            try
            {
                if (this.AsEntity == null)
                    return;
                string typeName = this.AsEntity.GetType().Name;

                // The import button shows only for these four exact entity type names and is
                // collapsed for every other type.
                if (typeName.Equals("kjdl_info") || typeName.Equals("ck_gysxplrb_info")
                    || typeName.Equals("ejdl_dzdkfs_info") || typeName.Equals("sm_dl_info"))
                    this.BgdImportVisbility = Visibility.Visible;
                else
                    this.BgdImportVisbility = Visibility.Collapsed;

                this.BtnAddVisbility = Visibility.Visible;
                this.BtnUpdVisbility = Visibility.Visible;

                // This is a substring test on the comma-joined text, not an exact list match. For
                // example, typeName jyhx_info is found and collapses the button, while kjdl_info
                // is not found and leaves it visible.
                if ("jyhx_info,sm_sbdsh_info".Contains(typeName))
                    this.RearrangementOfItemNoVisbility = Visibility.Collapsed;
                else
                    this.RearrangementOfItemNoVisbility = Visibility.Visible;

                // Selection is cleared before the reload so that rows picked under the previous
                // entity type do not stay in SelectedDC.
                this.IsAllSelected = false;
                this.SelectedDC = new Dictionary<string, IDataInfo>();
                // Order matters here: columns for the entity's type name are loaded first, grid
                // columns are then built from them, and only then is data queried.
                LoadEntityColumns(this.AsEntity.GetType().Name);
                CreateGridColumns();
                Query();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Lighter constructor: it sets the same starting field values as the parameterless one but
        /// does not set instance, load settings, choose AsEntity, wire events or register for
        /// messages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CertificationCollectingViewModel(string certificationType)
        {
            this.CertificationModel = new CertificationOptionXmlModel();
            this.dataOperation = new DataOperationFunctions();
            this.RR6GKqdEG8 = "";
            this._ShowGridColumn = new ObservableCollection<DataGridColumn>();
            this._ShowCollection = new ObservableCollection<IDataInfo>();
            this._selectedDC = new Dictionary<string, IDataInfo>();
            this.csTGdNkHWC = new List<string>();
            this._ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            this._PageSizeList = new List<int>();
            this._copyRight = string.Empty;
            this._pageSize = 200;
            this._fKColumns = new Dictionary<string, string>();
            this.QwuGpElSDN = "单证汇总表列表";
            this._checkBoxs = new List<TextBlock>();
            this._dataCollection = new ObservableCollection<IDataInfo>();
            this._ListBoxStateItemIndex = -1;
            this.csQuery = new CertificationCollectingQuery();
            this.Wi9GXPDL1m = new ListBoxItemClickWPF("保存为过滤方案");
            this.P5MGIScKRV = new ListBoxItemClickWPF("条件过滤");
            this.H5NGALsufA = new ListBoxItemClickWPF("重新排序字段");
            this.dgNGfdSx0u = new ListBoxItemClickWPF("导出单证汇总表");
            this._pageCurrent = 1;
            this.S5FGG6E2Cu = Visibility.Collapsed;
            this._ReadInVisibily = Visibility.Collapsed;
        }

        /// <summary>
        /// Maps CertificationModel.CertificationType to a new entity instance, using a separate
        /// table for each global declare-system type. Other system types leave AsEntity untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAsEntity()
        {
            // In the foreign-trade branch each match assigns and returns; with no match, AsEntity
            // is left as it was.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
            {
                if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.ProcessingOfMaterialsExemptionCertificate)
                {
                    AsEntity = new ProcessingOfMaterialsExemptionCertificateEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.DelegateExportCertificate)
                {
                    AsEntity = new DelegateExportCertificateEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.EntrustExportCertificate)
                {
                    AsEntity = new EntrustExportCertificateEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.ExportGoodsToDomesticSalesCertificate)
                {
                    AsEntity = new ExportGoodsToDomesticSalesCertificateEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.ReturnShipmentBackTaxesCertificate)
                {
                    AsEntity = new ReturnShipmentBackTaxesCertificateEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.ProcessingOfMaterialsExemptionCertificateToWriteOff)
                {
                    AsEntity = new ProcessingOfMaterialsExemptionCertificateToWriteOffEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.DeclarationOfTaxExemptionForExportCigarettes)
                {
                    AsEntity = new DeclarationOfTaxExemptionForExportCigarettesEntity();
                    return;
                }
                else if (this.CertificationModel.CertificationType == CommonEnum.CertificationType.DutyFreePurchaseCigarettes)
                {
                    AsEntity = new DutyFreePurchaseCigarettesEntity();
                    return;
                }
                return;
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
            {
                // In the manufacturing branch, unmatched types leave AsEntity unchanged, but
                // MatchingDocumentVisibily is collapsed in every case.
                if (CertificationModel.CertificationType == CommonEnum.CertificationType.WTCK)
                {
                    AsEntity = new wtck_info();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.JYHX)
                {
                    AsEntity = new jyhx_info();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.ZYJY)
                {
                    AsEntity = new zyjy_info();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.LLLJFWMYMSQ)
                {
                    AsEntity = new ckts_sb_lljgmymshxzmsqb();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.WMQYJL)
                {
                    AsEntity = new ckts_sb_wmqyjljgmymszmsqb();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.KJDL)
                {
                    AsEntity = new kjdl_info();
                }
                else if (CertificationModel.CertificationType == CommonEnum.CertificationType.TGBS)
                {
                    AsEntity = new tgbs_info();
                }
                MatchingDocumentVisibily = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 查询表格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryTable()
        {
            try
            {
                Action reQuery = null;

                if (reQuery == null)
                    reQuery = new Action(StartLoadData);

                // StartLoadData is posted to the shared dispatcher with BeginInvoke, so QueryTable
                // returns before loading runs, and the load happens on that dispatcher's thread.
                ETRIMP_Common.PublicMethod.Dispatcher.BeginInvoke(reQuery);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets IsAllSelected to true when the shown rows are non-empty and none satisfy
        /// WmlMRjE00n, and to false when any row satisfies EabMEGuwDV. Otherwise the flag keeps its
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshIsAllSelected()
        {
            // An empty ShowCollection fails the Count > 0 test and has no EabMEGuwDV matches, so
            // the flag is left untouched.
            if (ShowCollection.Count(WmlMRjE00n) == 0 && ShowCollection.Count > 0)
            {
                IsAllSelected = true;
                return;
            }
            if (ShowCollection.Count(EabMEGuwDV) > 0)
            {
                IsAllSelected = false;
            }
        }


    }
}
