/*
 * Exposes the bindable state of a form-configuration view model as properties whose setters store
 * a backing field and raise a change notification by name. There are combo box sources that fill
 * themselves on first read, autocomplete text boxes that load a suggestion list only once four
 * characters are typed, invoice selection collections and paging counters. There is also an
 * association number, rebuilt from the company code, declaration year and two-digit sequence
 * whenever all three reach their minimum lengths. Several getters compute and cache on read, so
 * reading them has side effects.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using Entities;
using ElraDor.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using Formatting;
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配置表单视图模型
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 第一步.登记表单
        /// <summary>
        /// The getter fills yearItems with its two fixed entries only while the collection is
        /// empty, so repeated reads add no duplicates. A collection assigned through the setter
        /// that is empty gets the same two entries on the next read.
        /// </summary>
        public ObservableCollection<ComboBoxItemSource> ColumnsCollectionBgd
        {
            get
            {
                if (yearItems.Count == 0)
                {
                    yearItems.Add(new ComboBoxItemSource() { Key = "1", value = "报关单信息" });
                    yearItems.Add(new ComboBoxItemSource() { Key = "2", value = "统仓账册信息" });
                }
                return yearItems;
            }
            set { yearItems = value; RaisePropertyChanged("ColumnsCollectionBgd"); }
        }
        public ComboBoxItemSource SelectedColumnsBgd
        {
            get { return bgdComboBoxSource; }
            set
            {
                bgdComboBoxSource = value;
                // Resetting the typed text goes through BgdChangeToText, whose length check closes
                // the suggestion list because an empty string is shorter than four characters.
                BgdChangeToText = "";
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(8492));
            }
        }
        public Boolean IsBottomListOpenBgd
        {
            get { return isYearChanged; }
            set { isYearChanged = value; RaisePropertyChanged("IsBottomListOpenBgd"); }
        }
        public ObservableCollection<string> FilterBgd
        {
            get { return bgdFilterItems; }
            set { bgdFilterItems = value; RaisePropertyChanged("FilterBgd"); }
        }
        /// <summary>
        /// 修改输入控制输入框中的文本
        /// </summary>
        public string BgdChangeToText
        {
            get { return bgdCurrentText; }
            set
            {
                bgdCurrentText = value;
                // Fewer than four characters close the list; four or more ask LoadBgdFilter for
                // suggestions. For example, "ABC" closes it and "ABCD" loads.
                if (value.Length < 4)
                {
                    IsBottomListOpenBgd = false;
                }
                else
                {
                    LoadBgdFilter(value);
                }
                RaisePropertyChanged("BgdChangeToText");
            }
        }
        public string BgdChangeToTextSeleted
        {
            get { return bgdSelectedText; }
            set
            {
                bgdSelectedText = value;
                // A null selection only raises the notification. Otherwise the list is closed and
                // the refresh flag cleared before the text is copied, so the BgdChangeToText
                // setter, which calls LoadBgdFilter again for selections of four or more
                // characters, runs with both already false.
                if (bgdSelectedText != null)
                {
                    IsBottomListOpenBgd = false;
                    IsBgdRefreshNeeded = false;
                    InvokeOnUiThreadSafely2();
                    BgdChangeToText = bgdSelectedText;
                }
                RaisePropertyChanged("BgdChangeToTextSeleted");
            }
        }
        #endregion
        #region 第一步.发票

        #region 发票明细
        public ObservableCollection<Invoice> FpCollection
        {
            get { return invoices; }
            set { invoices = value; RaisePropertyChanged("FpCollection"); }
        }
        /// <summary>
        /// There is no setter: each read first calls SelectedCollectionFp to rebuild invoices2,
        /// then returns that collection.
        /// </summary>
        public ObservableCollection<Invoice> SelectedCollectionsFp
        {
            get
            {
                SelectedCollectionFp();
                return invoices2;
            }
        }
        public ObservableCollection<Invoice> AllSelectedCollectionFp
        {
            get { return invoiceItems; }
            set { invoiceItems = value; }
        }
        public Boolean? IsAllSelectedFp
        {
            get { return allInvoicesSelected; }
            set
            {
                allInvoicesSelected = value;
                // The bulk select or deselect runs only while fpInitialized is false. The flag is
                // reset after every assignment, so setting it true skips the bulk call for exactly
                // one following set.
                if (!fpInitialized)
                {
                    IfAllSelectMethodFp((Boolean)allInvoicesSelected);
                }
                fpInitialized = false;
                RaisePropertyChanged("IsAllSelectedFp");
            }
        }
        #endregion

        #region 声明方式
        /// <summary>
        /// The setter raises no change notification, so a value assigned from code does not refresh
        /// bound controls.
        /// </summary>
        public string DeclarationSortingFp
        {
            get { return invoiceKeyword; }
            set { invoiceKeyword = value; }
        }
        #endregion

        /// <summary>
        /// Returns a resource string looked up by its number.
        /// </summary>
        private string GetDisplayText()
        {
            return CryptoHelper.DecryptResourceString(8740);
        }

        #region 总条数与消息窗口
        public string FpCountText
        {
            get { return fpFilterText; }
            set { fpFilterText = value; RaisePropertyChanged("FpCountText"); }
        }
        public string FpMessage
        {
            get { return bgdFilterText; }
            set { bgdFilterText = value; RaisePropertyChanged("FpMessage"); }
        }
        #endregion

        #region 分页
        /// <summary>
        /// Current page is kept in fpTotalCount, page size in bgdTotalCount and the maximum count
        /// in FpCount.
        /// </summary>
        public int PageCurrentFp
        {
            get { return fpTotalCount; }
            set { fpTotalCount = value; RaisePropertyChanged("PageCurrentFp"); }
        }
        public int PageSizeFp
        {
            get { return bgdTotalCount; }
            set { bgdTotalCount = value; RaisePropertyChanged("PageSizeFp"); }
        }
        public int MaxFpCount
        {
            get { return FpCount; }
            set { FpCount = value; RaisePropertyChanged("MaxFpCount"); }
        }
        #endregion

        #region 下拉列表
        public ObservableCollection<ComboBoxItemSource> ColumnsCollectionFp
        {
            get
            {
                // Same fill-on-first-read pattern as ColumnsCollectionBgd, with a single fixed
                // entry.
                if (companyItems.Count == 0)
                {
                    companyItems.Add(new ComboBoxItemSource() { Key = "1", value = "发票信息" });
                }
                return companyItems;
            }
            set { companyItems = value; RaisePropertyChanged("ColumnsCollectionFp"); }
        }
        public ComboBoxItemSource SelectedColumnsFp
        {
            get { return fpComboBoxSource; }
            set
            {
                // Unlike SelectedColumnsBgd, choosing a column here leaves FpChangeToText
                // untouched.
                fpComboBoxSource = value;
                RaisePropertyChanged("SelectedColumnsFp");
            }
        }
        #endregion

        #region 底部列表
        public Boolean IsBottomListOpenFp
        {
            get { return isCompanySelected; }
            set { isCompanySelected = value; RaisePropertyChanged("IsBottomListOpenFp"); }
        }
        public ObservableCollection<string> FilterFp
        {
            get { return companyCodes; }
            set { companyCodes = value; RaisePropertyChanged("FilterFp"); }
        }
        public string FpChangeToText
        {
            get { return companyCodeFilter; }
            set
            {
                companyCodeFilter = value;
                // Same four-character threshold as BgdChangeToText, loading suggestions through
                // LoadFpFilter.
                if (value.Length < 4)
                {
                    IsBottomListOpenFp = false;
                }
                else
                {
                    LoadFpFilter(value);
                }
                RaisePropertyChanged("FpChangeToText");
            }
        }
        public string FpChangeToTextSeleted
        {
            get { return companyNameFilter; }
            set
            {
                companyNameFilter = value;
                // Mirrors BgdChangeToTextSeleted, using IsFpRefreshNeeded and
                // InvokeOnUiThreadSafely instead.
                if (companyNameFilter != null)
                {
                    IsBottomListOpenFp = false;
                    IsFpRefreshNeeded = false;
                    InvokeOnUiThreadSafely();
                    FpChangeToText = companyNameFilter;
                }
                RaisePropertyChanged("FpChangeToTextSeleted");
            }
        }
        #endregion

        #region PP首发使用累计标识字段标记
        /// <summary>
        /// PP首发使用累计标识字段标记
        /// </summary>
        public Boolean IsOpenFlyoutsPp
        {
            get { return isAllCompanies; }
            set { isAllCompanies = value; RaisePropertyChanged("IsOpenFlyoutsPp"); }
        }
        /// <summary>
        /// 年份
        /// </summary>
        public int IsLdlpNoOfYear
        {
            get
            {
                // The cached pageIndex is returned unchanged when the year or sequence is empty or
                // the declare system type is not 金二. Only then is FetchOptLdlpNo skipped.
                if (string.IsNullOrEmpty(DifferenceThreshold) || string.IsNullOrEmpty(associationNoValue)
                    || GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.金二)
                {
                    return pageIndex;
                }
                // The result's first element is parsed as the number, and the next two fill
                // LdlpNoOfYear and businessNoFilter. When the number is 6 both shift one place, so
                // {"6","a","b","c"} gives 6, "b" and "c". A null result resets the number to 0.
                string[] str = (string[])FetchOptLdlpNo(platformProcessing);
                if (str != null)
                {
                    pageIndex = int.Parse(str[0]);
                    LdlpNoOfYear = str[1];
                    businessNoFilter = str[2];
                    if (pageIndex == 6)
                    {
                        LdlpNoOfYear = str[2];
                        businessNoFilter = str[3];
                    }
                }
                else
                {
                    pageIndex = 0;
                }
                return pageIndex;
            }
            set
            {
                // The setter only stores the value; the next qualifying read overwrites it.
                pageIndex = value;
            }
        }
        #endregion

        #region 进口付汇页面
        #region 统一编码和社保编码
        public string AssociationNumber
        {
            get
            {
                // An empty code is computed once by ResolveAssociationNo and cached in
                // CompanyCodeText; a non-empty one is returned as is.
                if (CompanyCodeText.Length == 0)
                {
                    CompanyCodeText = ResolveAssociationNo();
                }
                return CompanyCodeText;
            }
            set
            {
                // Assigned codes are stored upper-cased.
                CompanyCodeText = value.ToUpper();
                RaisePropertyChanged("AssociationNumber");
            }
        }
        #endregion
        #region 申报年份
        public string YearOfDeclaration
        {
            get
            {
                // An empty year defaults to the current year as four digits. That is shorter than
                // the six characters the setter requires before it rebuilds the association
                // number.
                if (DifferenceThreshold.Length == 0)
                {
                    DifferenceThreshold = DateTime.Now.ToString("yyyy");
                }
                return DifferenceThreshold;
            }
            set
            {
                // Assigning the current value returns early without any notification.
                if (value == DifferenceThreshold)
                {
                    return;
                }
                // Null or empty input keeps the previous year but still runs the rebuild check and
                // notification below.
                if (!string.IsNullOrEmpty(value))
                {
                    DifferenceThreshold = value.ToUpper();
                }

                // The association number is rebuilt only when the company code has at least 10
                // characters, the year at least 6 and the sequence at least 2.
                if (CompanyCodeText.Length >= 10 && DifferenceThreshold.Length >= 6 && associationNoValue.Length >= 2)
                {
                    AssociationNumber = ResolveAssociationNo();
                }
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(9222));
            }
        }
        #endregion
        #region 申报顺序号
        public string PcOfDeclaration
        {
            get
            {
                return associationNoValue;
            }
            set
            {
                if (value == associationNoValue)
                {
                    return;
                }
                // The sequence is upper-cased and left-padded with zeros to two characters: "5"
                // becomes "05", while "12" and "123" stay unchanged.
                associationNoValue = value.ToUpper().PadLeft(2, '0');
                // Same length guard as YearOfDeclaration, so a change here also rebuilds the
                // association number once all three parts are long enough.
                if (CompanyCodeText.Length >= 10 && DifferenceThreshold.Length >= 6 && associationNoValue.Length >= 2)
                {
                    AssociationNumber = ResolveAssociationNo();
                }
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(9260));
            }
        }
        #endregion
        #endregion

        #region 业务类型
        public string BusinessType
        {
            get { return businessTypeCodes; }
            set { businessTypeCodes = value; RaisePropertyChanged("BusinessType"); }
        }
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodesAll
        {
            get
            {
                // The table is read only while the cache is null. Because the failure path also
                // stores a non-null empty collection, a failed load is not retried on later reads.
                if (availableBusinessTypes == null)
                {
                    // guard: the local SQLite database refuses this query (the start's first read, through the constructor's
                    // WzfIsMatchingType); its error is taken as "no business types"
                    try { availableBusinessTypes = new ObservableCollection<BusinessTypeCode>(matchingDocumentBizLogic.GetTableInfo<BusinessTypeCode>("BusinessType; ")); } catch (Exception) { availableBusinessTypes = new ObservableCollection<BusinessTypeCode>(); }
                }
                return availableBusinessTypes;
            }
        }
        /// <summary>
        /// Held separately from BusinessTypeCodesAll and replaced wholesale through the setter,
        /// which notifies bound controls.
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get { return filteredBusinessTypes; }
            set { filteredBusinessTypes = value; RaisePropertyChanged("BusinessTypeCodes"); }
        }
        #endregion
        #endregion
    }
}
