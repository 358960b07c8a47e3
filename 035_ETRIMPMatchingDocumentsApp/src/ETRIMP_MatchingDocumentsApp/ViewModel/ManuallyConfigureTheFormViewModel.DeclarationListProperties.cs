/*
 * Builds the starting state of the manual document-matching view model and exposes the customs
 * declaration list, its selection state and its paging values as bindable properties. The
 * constructor gives every backing field a starting value, several of them from numbered resource
 * strings and some collections taken from GlobalSystemParam. It then applies the module permission
 * list, a company switch and the foreign service visibility to decide which panels show. Most
 * setters store into a field and call RaisePropertyChanged for WPF bindings. The select-all flag
 * and the chosen business type also push their value into other objects, and the
 * selected-declarations getter calls SelectedCollectionBgd on every read.
 */
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_MatchingDocumentsApp.Model;
using System.Collections.ObjectModel;
using System.Windows;

using System;
using System.Linq;
using System.Threading;
using ETRIMP_BusinessLogic;
using Entities;
using System.Collections.Generic;
using DetailEntities.WM;
using Entities.InvoiceEntities;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Fields are all set before any permission or visibility logic runs, because the later
        /// steps read or add to them; BottomCollectionHwlxcode, for example, returns
        /// businessTypeCodes2, which must already exist when the two codes are added.
        /// </summary>
        public ManuallyConfigureTheFormViewModel()
        {
            platformProcessing = new PlatformProcessing();
            commonOptions = new OptionXmlCommon();
            // Joins the application base directory and a resource string by plain concatenation,
            // with no separator added, so the resource part is appended directly to that directory
            // path.
            selectedText = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + GetResourceString(7702);
            businessTypeCodes2 = new ObservableCollection<BusinessTypeCode>();
            exportDeclarations = new ObservableCollection<CustomsDeclarationForExport>();
            BgdAllCollection = new ObservableCollection<CustomsDeclarationForExport>();
            allExportSelected = false;
            // bgdCount backs PageCurrentBgd and fpCount backs PageSizeBgd, so paging starts on
            // page 1 with 100 rows per page.
            bgdCount = 1;
            fpCount = 100;
            yearItems = new ObservableCollection<ComboBoxItemSource>();
            bgdFilterItems = new ObservableCollection<string>();
            bgdCurrentText = "";
            invoices = new ObservableCollection<Invoice>();
            invoices2 = new ObservableCollection<Invoice>();
            allInvoicesSelected = false;
            fpTotalCount = 1;
            bgdTotalCount = 100;
            companyItems = new ObservableCollection<ComboBoxItemSource>();
            companyCodes = new ObservableCollection<string>();
            companyCodeFilter = string.Empty;
            businessNoFilter = string.Empty;
            LdlpNoOfYear = "";
            // This starting value is kept only when the foreign service panel turns out visible;
            // otherwise the else branch at the end replaces it with a value read from the XML
            // options.
            IsAssociationNoTdcodeTag = GetResourceString(2942);
            fpRemark = string.Empty;
            CompanyCodeText = "";
            DifferenceThreshold = string.Empty;
            associationNoValue = GetResourceString(7722);
            businessTypeCodes = string.Empty;
            _businessTypeName = "";
            allModifyModels = new ObservableCollection<MatchingModifyModel>();
            importDetails = new ObservableCollection<ImportDetails>();
            exportDetails = new ObservableCollection<ExportDetails>();
            selectedExportDetail = new ExportDetails();
            selectedExportDetails = new ObservableCollection<ExportDetails>();
            modifyVisibility = Visibility.Collapsed;
            commodityVisibility = Visibility.Collapsed;
            modifyRemark = GetResourceString(7730);
            isHaveFpData = true;
            isHaveBgdData = true;
            isHaveDifferenceYearBgd = true;
            isHaveImportBgdData = true;
            HasImportDetails = true;
            fpVisibility = Visibility.Collapsed;
            bgdVisibility = Visibility.Collapsed;
            matchingModels = new ObservableCollection<MatchingModifyNewModel>();
            fpAmountTotal = 0.0m;
            bgdAmountTotal = 0.0m;
            newBgdModels = GlobalSystemParam.BgdCollectionNew;
            selectedNewBgdModels = GlobalSystemParam.BgdCollectionNew;
            matchedBgdModels = GlobalSystemParam.BgdCollectionNewDbts;
            ReferenceModel = new MatchingModifyNewModel();
            bgdInput = "";
            newBgdRemark = GetResourceString(3660);
            newFpModels = GlobalSystemParam.FpCollectionNew;
            currentFp = new NewMatchingFpModel();
            fpInput = "";
            fpMatchList = new List<NewMatchingFpModel>();
            invoiceList = new List<Invoice>();
            bgdMatchList = new List<NewMatchingBgdModel>();
            exportDeclarationList = new List<CustomsDeclarationForExport>();
            filteredNewFpModels = GlobalSystemParam.FpCollectionNewDbts;
            selectedFpModels = GlobalSystemParam.FpCollectionNewZyck;
            matchedFpModels = GlobalSystemParam.FpCollectionNewZdpd;
            fpDetailItems = new ObservableCollection<InvoiceItem>();
            dbtsCode = GetResourceString(7742);
            dbtsName = GetResourceString(7758);
            dbtsRemark = GetResourceString(7774);
            dbtsInfos = new ObservableCollection<dbts_info>();
            dbtsVisibility = Visibility.Collapsed;
            dbtsExportVisibility = Visibility.Collapsed;
            filteredNewModifyModels = new ObservableCollection<MatchingModifyNewModel>();
            newModifyVisibility = Visibility.Collapsed;
            dzGhsCmnames = new ObservableCollection<DzGhsCmname>();
            currentExportDetail = new ExportDetails();
            selectedImportDetails = new ObservableCollection<ImportDetails>();
            matchedExportDetails = new ObservableCollection<ExportDetails>();
            matchedModifyModels = new ObservableCollection<MatchingModifyNewModel>();
            exportStatus = string.Empty;
            exportNote = string.Empty;
            openExcelPath = string.Empty;
            ddpdVisibility = Visibility.Collapsed;
            ddpdRemark = string.Empty;
            importDetails2 = new ObservableCollection<ImportDetails>();
            _gYSCommandVisibility = Visibility.Collapsed;
            declarationPeriod = string.Empty;
            RangeEnd = string.Empty;
            exportSearchText = GetResourceString(7794);
            browseDataImportPathText = string.Empty;
            bgdExportList = new List<string>();
            // Created unsignaled, so a wait on autoEvent blocks until Set is called; each Set
            // releases one waiter and the event then resets itself.
            autoEvent = new AutoResetEvent(false);
            importDetailList = new List<ImportDetails>();
            excelFilePath = string.Empty;

            // Stored before the permission and visibility setup below, so those later steps run on
            // an object already reachable through instance.
            instance = this;

            #region 配置权限控制
            //界面配置权限
            string[] modules = GlobalSystemParam.ModulePermissions.Split(',');
            // Contains compares whole entries exactly and case-sensitively, so a list like "A,
            // UIConfigNoTitle" yields " UIConfigNoTitle" with a leading space and does not match.
            if (modules.Contains("UIConfigNoTitle"))
            {
                ZdpdVisibility = Visibility.Visible;
                // Only in this permission case is the DzGhsCmname data queried; otherwise
                // dzGhsCmnames stays the empty collection created above.
                DzGhsCmnameData = matchingDocumentBizLogic.QueryData<DzGhsCmname>(GetResourceString(7836), "");
            }
            #endregion

            // Reads the property and discards the value, so whatever work its getter does runs
            // during construction.
            _ = IsMatchingDocumentsNewEdition;
            // Runs on a fresh PlatformProcessing instance rather than the platformProcessing field
            // created at the top.
            new PlatformProcessing().SetFlglCodeInfo();
            FpMessage = GetResourceString(7876);

            if (GlobalSystemParam.FENTALIXCompanyUsing)
            {
                GYSCommandVisibility = Visibility.Visible;
            }

            BusinessTypeCode firstCode = new BusinessTypeCode();
            firstCode.ywlxcode = GetResourceString(7912);
            firstCode.ywlxname = GetResourceString(7924);
            // Two fixed business type entries are added in this order, so the first code shown in
            // the list is firstCode.
            BottomCollectionHwlxcode.Add(firstCode);

            BusinessTypeCode secondCode = new BusinessTypeCode();
            secondCode.ywlxcode = GetResourceString(7936);
            secondCode.ywlxname = GetResourceString(7948);
            BottomCollectionHwlxcode.Add(secondCode);

            // WzfIsMatchingType mirrors the visibility: true exactly when the foreign service
            // panel is Visible, false for Collapsed or Hidden.
            WzfMatchingTypeVisibility = GetForeignServiceVisibility();
            if (WzfMatchingTypeVisibility == Visibility.Visible)
            {
                WzfIsMatchingType = true;
            }
            else
            {
                WzfIsMatchingType = false;
                // Overwrites the resource default set earlier with the configured XML node value
                // when the foreign service panel is hidden.
                IsAssociationNoTdcodeTag = commonOptions.GetNodeValue(GetResourceString(7960));
            }
        }

        public BusinessTypeCode BottomCollectionSelectedItemHwlxcode
        {
            get
            {
                return selectedBusinessType;
            }
            set
            {
                selectedBusinessType = value;
                // A null selection only clears the field; a non-null one copies its ywlxcode into
                // the selected declaration row, so DgvSelectedItemBgd and its Bgd must not be null
                // at that point.
                if (selectedBusinessType != null)
                    this.DgvSelectedItemBgd.Bgd.hwlxcode = this.BottomCollectionSelectedItemHwlxcode.ywlxcode;
                RaisePropertyChanged(GetResourceString(8176));
            }
        }
        public ObservableCollection<BusinessTypeCode> BottomCollectionHwlxcode
        {
            get
            {
                return businessTypeCodes2;
            }
            set
            {
                businessTypeCodes2 = value;
                RaisePropertyChanged("BottomCollectionHwlxcode");
            }
        }
        public string BusinessTypeCodeFilter
        {
            get
            {
                return businessCode;
            }
            set
            {
                businessCode = value;
                RaisePropertyChanged("BusinessTypeCodeFilter");
            }
        }
        public Visibility VisibilityHwlx
        {
            get
            {
                return formVisibility;
            }
            set
            {
                formVisibility = value;
                RaisePropertyChanged("VisibilityHwlx");
            }
        }

        #region 报关单据

        #region 报关单据集合【BO主界面导入的报关单的集合】
        public ObservableCollection<CustomsDeclarationForExport> BgdCollection
        {
            get
            {
                return exportDeclarations;
            }
            set
            {
                exportDeclarations = value;
                RaisePropertyChanged("BgdCollection");
            }
        }
        #endregion

        #region 被选中报关单据集合【BO】
        /// <summary>
        /// 勾选选中的单据(报关单)
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> SelectedCollectionsBgd
        {
            // There is no setter; each read first calls SelectedCollectionBgd and then returns
            // BgdAllCollection, so the result is whatever that call leaves in BgdAllCollection.
            get
            {
                SelectedCollectionBgd();
                return BgdAllCollection;
            }

        }
        #endregion

        #region 全部选定(report字段)的关联使用
        public ObservableCollection<CustomsDeclarationForExport> AllSelectedCollectionBgd
        {
            get
            {
                return exportDeclarationItems;
            }
            // Assignment replaces the field without calling RaisePropertyChanged.
            set
            {
                exportDeclarationItems = value;
            }
        }
        #endregion

        #region 全部选定
        public Nullable<bool> IsAllSelectedBgd
        {
            get
            {
                return allExportSelected;
            }
            // bgdInitialized suppresses exactly one propagation: when it is true the new value is
            // stored without calling IfAllSelectMethodBgd, and the flag is then reset so the next
            // assignment propagates again. With the flag false, assigning null throws at .Value,
            // because a Nullable bool without a value has no Value.
            set
            {
                allExportSelected = value;
                if (!bgdInitialized)
                {
                    IfAllSelectMethodBgd(allExportSelected.Value);
                }
                bgdInitialized = false;
                RaisePropertyChanged("IsAllSelectedBgd");
            }
        }
        #endregion

        #region 单据排序【BO】
        /// <summary>
        /// Plain pass-through to exportKeyword with no change notification.
        /// </summary>
        public string DeclarationSortingBgd
        {
            get
            {
                return exportKeyword;
            }
            set
            {
                exportKeyword = value;
            }
        }
        private string LoadSortingLabel() => GetResourceString(8318);
        #endregion

        #region 分页信息【BO主界面】
        public int PageCurrentBgd
        {
            get
            {
                return bgdCount;
            }
            set
            {
                bgdCount = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        public int PageSizeBgd
        {
            get
            {
                return fpCount;
            }
            set
            {
                fpCount = value;
                RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// Delegates to BgdCount rather than to a field, so reads and writes go through whatever
        /// BgdCount does; the notification is raised under the name NMax.
        /// </summary>
        public int MaxBgdCount
        {
            get
            {
                return BgdCount;
            }
            set
            {
                BgdCount = value;
                RaisePropertyChanged("NMax");
            }
        }
        #endregion

        #endregion
    }
}
