/*
 * Bindable state for the manual form-matching screen. Each setter stores the value in a backing
 * field and then raises PropertyChanged with the property's name, so WPF bindings refresh. Two
 * lookup lists are loaded from the database on their first read. Reading
 * IsMatchingDocumentsNewEdition switches between the old and new layouts as a side effect. Setting
 * DgvSelectedItemBgd first writes the previously selected row's business type and other values
 * back into the matching rows, then stores the new row and recalculates quantities.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ElraDor;
using ElraDor.Model;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using Microsoft.Win32;
#endregion

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 贸易方式/监管方式选中值
        /// </summary>
        public BusinessTypeCode BusinessTypeCodesSelected
        {
            // Many backing fields are named unlike their properties (SumValues uses
            // adjustmentRemark, WaitNewImg uses isModifyEnabled, HIGHLimit uses fpAmountTotal), so
            // when editing keep each property tied to its own field.
            get { return currentBusinessType; }
            set
            {
                currentBusinessType = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // or bound controls will not refresh; the same holds for every setter below.
                RaisePropertyChanged("BusinessTypeCodesSelected");
            }
        }

        /// <summary>
        /// 这里是那些数据被更改过的，准备存入数据库
        /// </summary>
        public ObservableCollection<MatchingModifyModel> MatchingModifyModels
        {
            // Holds the rows queued for saving; replacing the whole collection raises a
            // notification, but adding to or removing from it relies on ObservableCollection's own
            // change events.
            get { return allModifyModels; }
            set
            {
                allModifyModels = value;
                base.RaisePropertyChanged("MatchingModifyModels");
            }
        }

        /// <summary>
        /// 共修改XRower行数据
        /// </summary>
        public string SumValuesMatching
        {
            get { return modifyKeyword; }
            set
            {
                modifyKeyword = value;
                RaisePropertyChanged("SumValuesMatching");
            }
        }

        /// <summary>
        /// 双击DataGrid选中
        /// </summary>
        public MatchingModifyModel MatchingModifyModelSelected
        {
            get { return selectedModifyModel; }
            set
            {
                selectedModifyModel = value;
                RaisePropertyChanged("MatchingModifyModelSelected");
            }
        }

        /// <summary>
        /// 这里是提交成功的时候弹出来的东西，提示你，哪些数据提交成功了，哪些数据没有提交成功
        /// </summary>
        public bool IsOpenFlyoutsSubmit
        {
            get { return isModifyLoading; }
            set
            {
                isModifyLoading = value;
                RaisePropertyChanged("IsOpenFlyoutsSubmit");
            }
        }

        

        /// <summary>
        /// 手工配单中的料件的集合
        /// </summary>
        public ObservableCollection<ImportDetails> ImportDetailss
        {
            get { return importDetails; }
            set
            {
                importDetails = value;
                RaisePropertyChanged("ImportDetailss");
            }
        }

        /// <summary>
        /// 手工配单中的成品的集合
        /// </summary>
        public ObservableCollection<ExportDetails> ExportDetailss
        {
            get { return exportDetails; }
            set
            {
                exportDetails = value;
                RaisePropertyChanged("ExportDetailss");
            }
        }

        /// <summary>
        /// 手工配单中的成品的选中项
        /// </summary>
        public ExportDetails ExportDetailssSelected
        {
            get { return selectedExportDetail; }
            set
            {
                selectedExportDetail = value;
                RaisePropertyChanged("ExportDetailssSelected");
            }
        }

        /// <summary>
        /// 获取手册编号的表
        /// 现在获取的是物料清单的点击号
        /// </summary>
        public ObservableCollection<ExportDetails> Hhcblist
        {
            // The getter and setter use selectedExportDetails, not exportDetails, so this list is
            // kept apart from ExportDetailss.
            get { return selectedExportDetails; }
            set
            {
                selectedExportDetails = value;
                RaisePropertyChanged("Hhcblist");
            }
        }

        /// <summary>
        /// 选中了几项
        /// </summary>
        public string SumValues
        {
            get { return adjustmentRemark; }
            set
            {
                adjustmentRemark = value;
                RaisePropertyChanged("SumValues");
            }
        }

        /// <summary>
        /// 关于HS编码匹配问题
        /// </summary>
        public IList<CommodityCode> CmcodeInfo
        {
            // The setter notifies bindings, but there is no lazy load here, unlike the two lists
            // below; it stays null until something assigns it.
            get { return commodityCodes; }
            set
            {
                commodityCodes = value;
                RaisePropertyChanged("CmcodeInfo");
            }
        }

        /// <summary>
        /// 获取计划代码单
        /// </summary>
        public IList<JbsCmcode> JbsCmcodeInfo
        {
            get
            {
                // Queries only while the field is null, so the table is read once and then served
                // from memory; if the query result is null, every later read queries again.
                if (jbsCmcodes == null)
                {
                    // Only rows with sta='Y' are loaded.
                    jbsCmcodes = matchingDocumentBizLogic.GetTableInfo<JbsCmcode>("select * from jbs_cmcode where sta='Y' ");
                }
                return jbsCmcodes;
            }

            // Assigning null here makes the next read reload the table from the database.
            set
            {
                jbsCmcodes = value;
                RaisePropertyChanged("JbsCmcodeInfo");
            }
        }

        /// <summary>
        /// 用户修改之后的数据，存储之后的
        /// </summary>
        public IList<AdjustmentCommodityCode> CmdyInfo
        {
            get
            {
                // Same lazy pattern as JbsCmcodeInfo, but it loads the whole adjustment table with
                // no filter.
                if (adjustmentCommodityCodes == null)
                {
                    // Like JbsCmcodeInfo, the first read runs the query.
                    adjustmentCommodityCodes = matchingDocumentBizLogic.GetTableInfo<AdjustmentCommodityCode>("select * from i_s_e_license_cmdy_adj");
                }
                return adjustmentCommodityCodes;
            }

            set
            {
                adjustmentCommodityCodes = value;
                RaisePropertyChanged("CmdyInfo");
            }
        }

        /// <summary>
        /// 进度监测
        /// </summary>
        public System.Windows.Visibility ProgressRingVisibility
        {
            get { return modifyVisibility; }
            set
            {
                modifyVisibility = value;
                RaisePropertyChanged("ProgressRingVisibility");
            }
        }

        /// <summary>
        /// 是否等待匹配出数据，这个码值改变时匹配重新进行，数据更新支配
        /// </summary>
        public bool WaitNewImg
        {
            get { return isModifyEnabled; }
            set
            {
                isModifyEnabled = value;
                RaisePropertyChanged("WaitNewImg");
            }
        }

        /// <summary>
        /// 是否等待匹配出数据，这个码值改变时匹配重新进行，数据更新支配
        /// </summary>
        public bool WaitImg
        {
            // Shares its comment text with WaitNewImg but is backed by a separate field,
            // isAdjustmentMode, so the two flags change independently.
            get { return isAdjustmentMode; }
            set
            {
                isAdjustmentMode = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 基于耗材BOM的默认配料
        /// </summary>
        public bool IsAssociationNoByGhs
        {
            get { return isCommodityLoaded; }
            set
            {
                isCommodityLoaded = value;
                RaisePropertyChanged("IsAssociationNoByGhs");
            }
        }

        /// <summary>
        /// 基于唯一料号的默认配料的默认搜索框的显示隐藏
        /// </summary>
        public System.Windows.Visibility LdlpNoOnlyOneVisibility
        {
            get { return commodityVisibility; }
            set
            {
                commodityVisibility = value;
                RaisePropertyChanged("LdlpNoOnlyOneVisibility");
            }
        }

        /// <summary>
        /// 基于唯一料号的默认配料
        /// </summary>
        public bool IsAssociationNoByOnlyOne
        {
            // Backed by isSaveEnabled, so this default-matching choice and that field are the same
            // value.
            get { return isSaveEnabled; }
            set
            {
                isSaveEnabled = value;
                RaisePropertyChanged("IsAssociationNoByOnlyOne");
            }
        }

        /// <summary>
        /// Bindings must use the lowercase name rateCheck, because that is both the property name
        /// and the name raised in the notification.
        /// </summary>
        public string rateCheck
        {
            get { return modifyRemark; }
            set
            {
                modifyRemark = value;
                RaisePropertyChanged("rateCheck");
            }
        }

        /// <summary>
        /// 新增删除弹出的通知是否弹出
        /// </summary>
        public bool IsOpenFlyoutsSubmitNew
        {
            // Backed by isFpLoaded, separate from IsOpenFlyoutsSubmit, so the add/delete flyout
            // and the submit flyout open independently.
            get { return isFpLoaded; }
            set
            {
                isFpLoaded = value;
                RaisePropertyChanged("IsOpenFlyoutsSubmitNew");
            }
        }

        /// <summary>
        /// Read-only, and recomputed on every read: each access re-reads the option and may change
        /// several other properties.
        /// </summary>
        public bool IsMatchingDocumentsNewEdition
        {
            get
            {
                // Stores the option result in HasImportDetails, which is also the value returned,
                // so the return value reflects the option alone.
                HasImportDetails = IsNewEditionEnabled(new ElraDor.Model.OptionXmlCommon());
                // The new layout is shown when the option is on, or when the main
                // MatchingDocumentsViewModel instance exists with entity type 自动配单. In the second
                // case the layouts switch, but the getter still returns false.
                if (HasImportDetails
                    || (MatchingDocumentsViewModel.instance != null
                        && GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单))
                {
                    // The two layout visibilities are always set as an opposite pair, so exactly
                    // one layout is visible after any read.
                    MatchingDocumentsNewEdition = Visibility.Visible;
                    MatchingDocumentsOldEdition = Visibility.Collapsed;
                }
                else
                {
                    // Falling back to the old layout clears both business-type values, so a type
                    // chosen in the new layout is not carried into the old one.
                    BusinessType = "";
                    _businessTypeName = "";
                    MatchingDocumentsOldEdition = Visibility.Visible;
                    MatchingDocumentsNewEdition = Visibility.Collapsed;
                    // Only in batch mode is WzfIsMatchingType also reset; otherwise it keeps its
                    // value.
                    if (isBatchMode)
                    {
                        WzfIsMatchingType = false;
                    }
                }
                return HasImportDetails;
            }
        }

        /// <summary>
        /// 旧版界面
        /// </summary>
        public System.Windows.Visibility MatchingDocumentsOldEdition
        {
            get { return fpVisibility; }
            set
            {
                fpVisibility = value;
                RaisePropertyChanged("MatchingDocumentsOldEdition");
            }
        }

        /// <summary>
        /// 新版界面
        /// </summary>
        public System.Windows.Visibility MatchingDocumentsNewEdition
        {
            get { return bgdVisibility; }
            set
            {
                bgdVisibility = value;
                RaisePropertyChanged("MatchingDocumentsNewEdition");
            }
        }

        /// <summary>
        /// 新版界面
        /// </summary>
        public ObservableCollection<MatchingModifyNewModel> CollectionNew
        {
            get { return matchingModels; }
            set
            {
                matchingModels = value;
                RaisePropertyChanged("CollectionNew");
            }
        }

        /// <summary>
        /// HIGHLimit and LowerLimit are plain decimal bounds with no check that the lower one stays
        /// below the higher one.
        /// </summary>
        public decimal HIGHLimit
        {
            get { return fpAmountTotal; }
            set { 
                fpAmountTotal = value;
                RaisePropertyChanged("HIGHLimit");
            }
        }
        public decimal LowerLimit
        {
            get { return bgdAmountTotal; }
            set { 
                bgdAmountTotal = value;
                RaisePropertyChanged("LowerLimit");
            }
        }

        /// <summary>
        /// 报关单匹配
        /// </summary>
        public ObservableCollection<NewMatchingBgdModel> BgdCollectionNew
        {
            // Together with the left (Zyck) and right (Dbts) collections below, these are three
            // separately settable collections; replacing one does not touch the others.
            get { return newBgdModels; }
            set
            {
                newBgdModels = value;
                RaisePropertyChanged("BgdCollectionNew");
            }
        }

        /// <summary>
        /// 报关单匹配左侧
        /// </summary>
        public ObservableCollection<NewMatchingBgdModel> BgdCollectionNewZyck
        {
            get { return selectedNewBgdModels; }
            set
            {
                selectedNewBgdModels = value;
                RaisePropertyChanged("BgdCollectionNewZyck");
            }
        }


        /// <summary>
        /// 报关单匹配右侧
        /// </summary>
        public ObservableCollection<NewMatchingBgdModel> BgdCollectionNewDbts
        {
            get { return matchedBgdModels; }
            set
            {
                matchedBgdModels = value;
                RaisePropertyChanged("BgdCollectionNewDbts");
            }
        }

        /// <summary>
        /// Backed by bgdSearchText, so the error text and that field are the same value.
        /// </summary>
        public string BgdErrorText
        {
            get { return bgdSearchText; }
            set
            {
                bgdSearchText = value;
                RaisePropertyChanged("BgdErrorText");
            }
        }

        /// <summary>
        /// 新界面选中事件
        /// </summary>
        public MatchingModifyNewModel DgvSelectedItemBgd
        {
            get { return ReferenceModel; }
            set
            {
                // Write-back runs only when a row was already selected and it has a bgd object; on
                // the first selection, only the new row is stored and the quantities recalculated.
                if (ReferenceModel != null && GetBgd(ReferenceModel) != null)
                {
                    object bgd = GetBgd(ReferenceModel);
                    // The direct cast to string throws if GetBgdBusinessType returns a non-string
                    // object; a null result passes through and is caught by the empty check below.
                    string businessType = (string)GetBgdBusinessType(bgd);
                    //上一个选中项的贸易方式写回到匹配的行
                    if (!string.IsNullOrEmpty(businessType) && !IsLdlpNoSingle(bgd))
                    {
                        // The updater carries this view model and two builders into
                        // ApplyBusinessType, so each candidate row sees the same joined codes and
                        // names.
                        BusinessTypeUpdater updater = new BusinessTypeUpdater();
                        updater.ViewModel = this;
                        updater.BusinessTypeBuilder = new StringBuilder();
                        updater.BusinessTypeNameBuilder = new StringBuilder();
                        // The builders are filled only when the type string contains a comma; a
                        // single type with no comma leaves both builders empty when
                        // ApplyBusinessType runs.
                        if (businessType.Contains(","))
                        {
                            // Splitting "0110,,0615" gives "0110", "" and "0615"; the loop appends
                            // each one with a separator, so the joined codes come out as
                            // "0110,,0615", empty entry kept.
                            string[] strT = businessType.Split(',');
                            // The names take the same cast, and here empty entries are skipped, so
                            // "A,,B" rebuilds as "A,B".
                            string[] strF = ((string)GetBgdBusinessTypeName(bgd)).Split(',');
                            foreach (var t in strT)
                            {
                                if (t == ",")
                                {
                                    continue;
                                }
                                if (updater.BusinessTypeBuilder.Length > 0)
                                {
                                    updater.BusinessTypeBuilder.Append(",");
                                }
                                updater.BusinessTypeBuilder.Append(t);
                            }
                            foreach (var f in strF)
                            {
                                if (f == "")
                                {
                                    continue;
                                }
                                if (updater.BusinessTypeNameBuilder.Length > 0)
                                {
                                    updater.BusinessTypeNameBuilder.Append(",");
                                }
                                updater.BusinessTypeNameBuilder.Append(f);
                            }
                        }
                        // ToList takes a snapshot of the rows that pass IsMatchingCandidate2, and
                        // List.ForEach then runs ApplyBusinessType on each of them.
                        matchingModels.Where(IsMatchingCandidate2).ToList().ForEach(updater.ApplyBusinessType);
                    }
                    //上一个选中项的其他值写回到匹配的行
                    if (!string.IsNullOrEmpty((string)GetBgdHwlxCode(bgd)) && !IsLdlpNoSingle(bgd))
                    {
                        // Rows are filtered with IsMatchingCandidateForCheck, not
                        // IsMatchingCandidate2, so this write-back can reach a different set of
                        // rows.
                        matchingModels.Where(IsMatchingCandidateForCheck).ToList().ForEach(ApplySelectedItemValues);
                    }
                }
                // The new row is stored only after both write-backs, because they read from the
                // old ReferenceModel; reversing the order would copy the new row's values instead.
                ReferenceModel = value;
                // Quantities are recalculated for the newly stored row before the change
                // notification, so bound views refresh with the new figures.
                BgdQntDataCalculation();
                RaisePropertyChanged("DgvSelectedItemBgd");
            }
        }
    }
}
