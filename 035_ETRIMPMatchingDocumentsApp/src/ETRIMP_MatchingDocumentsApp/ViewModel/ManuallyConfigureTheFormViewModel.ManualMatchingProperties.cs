/*
 * Holds the bindable state for manual document matching: text, collection, selection and flag
 * properties that a WPF view binds to, each stored in a backing field and most raising a change
 * notification. Two setters drive wider state. Setting WzfIsMatchingType picks the matching type,
 * rebuilds the business-type list, reapplies it to every matching model and swaps the
 * customs-declaration collection. TheCurrentMatchingType rewrites tab captions and panel
 * visibility. Selecting an export detail starts a background refresh, and assigning a non-empty
 * export list selects its first entry.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.InvoiceEntities;
using Formatting;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Entities;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    // ReSharper disable once CheckNamespace
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        #region 手动配单
        /// <summary>
        /// The notification name here comes from a run-time resource lookup, not nameof, so
        /// renaming the property does not change what bound views are told has changed; the same
        /// holds for every setter below that calls CryptoHelper.DecryptResourceString.
        /// </summary>
        public string BgdChangeToTextNew
        {
            get => bgdInput;
            set
            {
                bgdInput = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10618));
            }
        }

        /// <summary>
        /// 报关单表体数据改变记录
        /// </summary>
        public string BgdChangeToTextSeletedNew
        {
            // Reads and writes go straight through BgdChangeToTextOriginal, so this property and
            // that member always hold the same text.
            get => BgdChangeToTextOriginal;
            set
            {
                BgdChangeToTextOriginal = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10658));
            }
        }

        public string BgdQntCalculation
        {
            get => newBgdRemark;
            set
            {
                newBgdRemark = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10712));
            }
        }

        /// <summary>
        /// 用于绑定发票表体数据
        /// </summary>
        public ObservableCollection<NewMatchingFpModel> FpCollectionNew
        {
            // Replacing the whole collection raises this notification; rows added to or removed
            // from the current collection are reported by the ObservableCollection itself.
            get => newFpModels;
            set
            {
                newFpModels = value;
                RaisePropertyChanged(nameof(FpCollectionNew));
            }
        }

        public NewMatchingFpModel DgvSelectedItemFp
        {
            get => currentFp;
            set
            {
                currentFp = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10750));
            }
        }

        public string FpErrorText
        {
            get => fpSearchText;
            set
            {
                fpSearchText = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10788));
            }
        }

        /// <summary>
        /// 发票表体数据改变记录
        /// </summary>
        public string FpChangeToTextNew
        {
            get => fpInput;
            set
            {
                fpInput = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10814));
            }
        }

        /// <summary>
        /// 发票选中表体数据改变记录
        /// </summary>
        public string FpChangeToTextSeletedNew
        {
            get => FpChangeToTextOriginal;
            set
            {
                FpChangeToTextOriginal = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(10852));
            }
        }

        /// <summary>
        /// No change notification is raised for the type itself; only the dependent caption or
        /// visibility properties notify.
        /// </summary>
        public MatchingType TheCurrentMatchingType
        {
            get => matchingType;
            set
            {
                matchingType = value;

                // Only four values change anything beyond the field: BGD and WZF set the three tab
                // captions, and the two MTS_ZDPD values toggle ZdpdOnlyOneVisibility. Any other
                // value, such as MTS, keeps the captions and visibility an earlier assignment
                // left, so switching from WZF to MTS still shows the WZF captions.
                switch (value)
                {
                    case MatchingType.BGD:
                        CkmxTabShowText = CryptoHelper.DecryptResourceString(7742);
                        JhmxTabShowText = CryptoHelper.DecryptResourceString(7758);
                        JhfpShowText = CryptoHelper.DecryptResourceString(7774);
                        break;
                    case MatchingType.WZF:
                        // The WZF captions for the two detail tabs are literal spaced text, while
                        // its invoice caption still comes from the resource lookup.
                        CkmxTabShowText = "出 库 明 细";
                        JhmxTabShowText = "进 货 明 细";
                        JhfpShowText = CryptoHelper.DecryptResourceString(10938);
                        break;
                    case MatchingType.MTS_ZDPD_SD:
                        ZdpdOnlyOneVisibility = Visibility.Collapsed;
                        break;
                    case MatchingType.MTS_ZDPD_ZD:
                        ZdpdOnlyOneVisibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// 用于绑定发票表体数据
        /// </summary>
        public ObservableCollection<NewMatchingFpModel> FpCollectionNewDbts
        {
            get => filteredNewFpModels;
            set
            {
                filteredNewFpModels = value;
                RaisePropertyChanged(nameof(FpCollectionNewDbts));
            }
        }

        /// <summary>
        /// 用于绑定发票表体数据
        /// </summary>
        public ObservableCollection<NewMatchingFpModel> FpCollectionNewZyck
        {
            get => selectedFpModels;
            set
            {
                selectedFpModels = value;
                RaisePropertyChanged(nameof(FpCollectionNewZyck));
            }
        }

        /// <summary>
        /// 用于绑定发票表体数据
        /// </summary>
        public ObservableCollection<NewMatchingFpModel> FpCollectionNewZdpd
        {
            get => matchedFpModels;
            set
            {
                matchedFpModels = value;
                RaisePropertyChanged(nameof(FpCollectionNewZdpd));
            }
        }

        public ObservableCollection<InvoiceItem> XfsfpCollectionZdpd
        {
            get => fpDetailItems;
            set
            {
                fpDetailItems = value;
                RaisePropertyChanged(nameof(XfsfpCollectionZdpd));
            }
        }

        /// <summary>
        /// 发票号
        /// </summary>
        public string InvNo
        {
            // Stored without a change notification, so bindings do not see values set from code.
            get => dpCodeFilter;
            set => dpCodeFilter = value;
        }

        public IList<dpcode_info> DpcodeCollection
        {
            // Loads the dpcode_info rows once through the business logic and caches them in
            // dpCodeInfos, so later reads return the cached list. If the query returns null, the
            // field stays null and the next read queries again. No notification is raised, so
            // bindings are not told when the list loads.
            get { return dpCodeInfos ?? (dpCodeInfos = matchingDocumentBizLogic.QueryData<dpcode_info>("dpcode_info", "")); }
        }

        /// <summary>
        /// 出库明细 Tab标签文字
        /// </summary>
        public string CkmxTabShowText
        {
            get => dbtsCode;
            set
            {
                dbtsCode = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(11160));
            }
        }

        /// <summary>
        /// 进货明细 Tab标签文字
        /// </summary>
        public string JhmxTabShowText
        {
            get => dbtsName;
            set
            {
                dbtsName = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(11194));
            }
        }

        /// <summary>
        /// 进货发票 Tab标签文字
        /// </summary>
        public string JhfpShowText
        {
            get => dbtsRemark;
            set
            {
                dbtsRemark = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(11228));
            }
        }

        /// <summary>
        /// 是否打开正在提交提示
        /// </summary>
        public bool IsOpenFlyoutsSubmitWzf
        {
            get => isDbtsSelected;
            set
            {
                isDbtsSelected = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(11256));
            }
        }

        public ObservableCollection<dbts_info> ImportDetailssWzf
        {
            get => dbtsInfos;
            set
            {
                dbtsInfos = value;
                RaisePropertyChanged(nameof(ImportDetailssWzf));
            }
        }

        #region 配单数据属性

        public bool WzfIsMatchingType
        {
            get => isBatchMode;
            set
            {
                isBatchMode = value;

                // Batch mode needs all three conditions: the flag on, import details present and
                // the mode selector visible. For example, setting the flag true while
                // HasImportDetails is false takes the else branch and gives MTS or MTS_ZDPD_SD.
                if (isBatchMode && HasImportDetails && WzfMatchingTypeVisibility == Visibility.Visible)
                {
                    VisibilityHwlx = Visibility.Visible;
                    TheCurrentMatchingType = MatchingType.WZF;
                    // A new PlatformProcessing instance runs GetCollectionYwlx just before
                    // GlobalSystemParam.CollectionYwlxWzf is read and filtered through
                    // IsNotNamedRow into the displayed codes.
                    new PlatformProcessing().GetCollectionYwlx();
                    BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(
                        GlobalSystemParam.CollectionYwlxWzf.Where(IsNotNamedRow));
                }
                else
                {
                    // The null check on the shared MatchingDocumentsViewModel.instance comes
                    // first, so GetCurrentEntityType is never called without a main view model;
                    // with none, the type falls back to MTS.
                    if (MatchingDocumentsViewModel.instance != null &&
                        GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
                    {
                        TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                    }
                    else
                    {
                        TheCurrentMatchingType = MatchingType.MTS;
                    }

                    VisibilityHwlx = Visibility.Collapsed;
                    // Outside batch mode, the list is rebuilt from BusinessTypeCodesAll filtered
                    // by IsNotTaggedRow, and the goods-type selector is hidden.
                    BusinessTypeCodes =
                        new ObservableCollection<BusinessTypeCode>(BusinessTypeCodesAll.Where(IsNotTaggedRow));
                }

                // Runs after the business-type list has been replaced, so each matching model gets
                // the new codes. ToList takes a snapshot to enumerate, so ApplyBusinessTypeCodes
                // visits each model present at this moment.
                matchingModels.ToList().ForEach(ApplyBusinessTypeCodes);
                SetFpOnline();

                // This test checks the flag alone, not the three-part batch condition above, so a
                // true flag without import details still loads the Dbts rows.
                if (isBatchMode)
                {
                    // Batch mode gets a new collection filled with the BgdCollectionNewDbts items,
                    // while the other branch hands over the BgdCollectionNewZyck collection object
                    // itself.
                    BgdCollectionNew = new ObservableCollection<NewMatchingBgdModel>(BgdCollectionNewDbts);
                }
                else
                {
                    BgdCollectionNew = BgdCollectionNewZyck;
                }

                // The flag's own notification is raised last, after the type, lists and
                // collections have already changed.
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(11342));
            }
        }

        public Visibility WzfMatchingTypeVisibility
        {
            get => dbtsVisibility;
            set
            {
                dbtsVisibility = value;
                RaisePropertyChanged(CryptoHelper.DecryptResourceString(806));
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string WzfBusinessType
        {
            // Neither business-type property raises a notification; they are plain holders for
            // values the view writes.
            get => importKeyword;
            set => importKeyword = value;
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string WzfBusinessTypeName
        {
            get => matchKeyword;
            set => matchKeyword = value;
        }

        #endregion

        public bool IsCompareHwmc_Zdpd
        {
            get => isDbtsEnabled;
            // Like DzGhsCmnameData below, this value is stored without notifying bindings, so
            // setting it from code does not refresh the view.
            set => isDbtsEnabled = value;
        }

        public Visibility ZdpdOnlyOneVisibility
        {
            get => dbtsExportVisibility;
            set
            {
                dbtsExportVisibility = value;
                RaisePropertyChanged(nameof(ZdpdOnlyOneVisibility));
            }
        }

        public MatchingModifyNewModel MatchingModifyNewModelSelected
        {
            get => currentNewModifyModel;
            set
            {
                currentNewModifyModel = value;
                RaisePropertyChanged(nameof(MatchingModifyNewModelSelected));
            }
        }

        public bool IsAllSelectedZdpd
        {
            get => isNewModifyLoaded;
            set
            {
                isNewModifyLoaded = value;
                RaisePropertyChanged(nameof(IsAllSelectedZdpd));
            }
        }

        public ObservableCollection<Model.MatchingModifyNewModel> ZdpdOneData
        {
            get => filteredNewModifyModels;
            set
            {
                filteredNewModifyModels = value;
                RaisePropertyChanged(nameof(ZdpdOneData));
            }
        }

        public Visibility ZdpdVisibility
        {
            get => newModifyVisibility;
            set
            {
                newModifyVisibility = value;
                RaisePropertyChanged(nameof(ZdpdVisibility));
            }
        }

        public IList<DzGhsCmname> DzGhsCmnameData
        {
            get => dzGhsCmnames;
            set => dzGhsCmnames = value;
        }

        public bool IsOpenFlyoutsSubmitNewZdpdOnlyOne
        {
            get => isExportSelected;
            set
            {
                isExportSelected = value;
                RaisePropertyChanged(nameof(IsOpenFlyoutsSubmitNewZdpdOnlyOne));
            }
        }

        public ExportDetails HhcblistSeleted
        {
            get => currentExportDetail;
            set
            {
                currentExportDetail = value;
                // Only a non-null selection turns the wait indicator on and queues
                // RefreshFilteredDetails on the thread pool. The task is not awaited, so the
                // notification below goes out while the refresh may still be running. Clearing the
                // selection starts nothing and leaves WaitNewImg as it was.
                if (currentExportDetail != null)
                {
                    WaitNewImg = true;
                    Task.Factory.StartNew(RefreshFilteredDetails);
                }

                RaisePropertyChanged(nameof(HhcblistSeleted));
            }
        }

        public ObservableCollection<ImportDetails> ImportDetailssZdpd
        {
            get => selectedImportDetails;
            set
            {
                selectedImportDetails = value;
                RaisePropertyChanged(nameof(ImportDetailssZdpd));
            }
        }

        public ObservableCollection<ExportDetails> ExportDetailssZdpd
        {
            get => matchedExportDetails;
            set
            {
                matchedExportDetails = value;
                // A non-empty list selects its first entry through ExportDetailssSelected before
                // this property notifies, while a null or empty list keeps the previous selection.
                // For example, assigning three rows selects the first row.
                if (matchedExportDetails != null && matchedExportDetails.Count > 0)
                {
                    ExportDetailssSelected = matchedExportDetails.First();
                }

                RaisePropertyChanged(nameof(ExportDetailssZdpd));
            }
        }

        public ObservableCollection<MatchingModifyNewModel> ZdpdErrorData
        {
            get => matchedModifyModels;
            set
            {
                matchedModifyModels = value;
                RaisePropertyChanged(nameof(ZdpdErrorData));
            }
        }


        public bool WaitNewImgZDPD
        {
            get => isMatchedLoaded;
            set
            {
                isMatchedLoaded = value;
                RaisePropertyChanged(nameof(WaitNewImgZDPD));
            }
        }

        public bool IsOpenFlyOutWait
        {
            get => isFpMatched;
            set
            {
                isFpMatched = value;
                RaisePropertyChanged(nameof(IsOpenFlyOutWait));
            }
        }

        public bool IsOpenFlyOutExport
        {
            get => isBgdMatched;
            set
            {
                isBgdMatched = value;
                RaisePropertyChanged(nameof(IsOpenFlyOutExport));
            }
        }


        #endregion
    }
}
