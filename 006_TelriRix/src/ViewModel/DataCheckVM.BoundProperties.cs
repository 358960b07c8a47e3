/*
 * Exposes the state of the data-check screen to WPF bindings: texts, panel visibilities, flyout
 * open flags, selections and lookup lists, each held in a private field of the partial class. Most
 * setters raise PropertyChanged so bound controls refresh, though several collection and status
 * setters only store the value. The commodity-code and trade-mode lists load lazily from
 * declarationQuery the first time they are read. The declaration year-month and batch-code setters
 * validate input and store only values that pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using ElraDor.Model;
using Entities;
using Entities.MatchingDocuments;
using MiroMex;
using WelveLio;
using System.Windows.Controls;
using Newtonsoft.Json;
using HtmlAgilityPack;

using ETRIMP_Common;
using System.Windows;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region 字段

        /// <summary>
        /// 显示数据提醒文本
        /// </summary>
        public string ShowCheckText
        {
            // The value lives in the currentDeclarationNo field. The setter raises PropertyChanged
            // with a literal name, so that string must match the property name exactly or bound
            // controls will not refresh.
            get { return currentDeclarationNo; }
            set { currentDeclarationNo = value; RaisePropertyChanged("ShowCheckText"); }
        }

        /// <summary>
        /// 显示数据确认
        /// </summary>
        public string ShowDataConfirmText
        {
            // The value is stored in currentUserCode and raised under its own literal property
            // name.
            get { return currentUserCode; }
            set { currentUserCode = value; RaisePropertyChanged("ShowDataConfirmText"); }
        }

        /// <summary>
        /// 等待模板
        /// </summary>
        public CheckBgdItem CheckBgdItem
        {
            // The setter only stores selectedCheckItem and raises no PropertyChanged, so a binding
            // to this property is not told when the item is replaced.
            get { return selectedCheckItem; }
            set { selectedCheckItem = value; }
        }

        /// <summary>
        /// 检测BG状态
        /// </summary>
        public CheckBgdStatus CheckBgdStatus
        {
            // Like CheckBgdItem, the setter does not notify bindings.
            get { return checkStatus; }
            set { checkStatus = value; }
        }

        /// <summary>
        /// 等待控件显示
        /// </summary>
        public Visibility ProRingControlVisibility
        {
            // Bound to the loading indicator's Visibility. Each change raises PropertyChanged so
            // the indicator shows or hides.
            get { return loadingVisibility; }
            set { loadingVisibility = value; RaisePropertyChanged("ProRingControlVisibility"); }
        }



        /// <summary>
        /// Cmcode TabControl索引值
        /// </summary>
        public int tabColCmcodeIndex
        {
            // Holds the selected tab index in the pendingCount field. Setting it raises
            // PropertyChanged, which lets a two-way binding switch tabs from code.
            get { return pendingCount; }
            set { pendingCount = value; RaisePropertyChanged("tabColCmcodeIndex"); }
        }

        /// <summary>
        /// 数据确认界面
        /// </summary>
        public Visibility grdDataConfirmVisibility
        {
            get { return emptyVisibility; }
            set { emptyVisibility = value; RaisePropertyChanged("grdDataConfirmVisibility"); }
        }

        /// <summary>
        /// 数据检测界面
        /// </summary>
        public Visibility grdDataCheckVisibility
        {
            get { return progressVisibility; }
            set { progressVisibility = value; RaisePropertyChanged("grdDataCheckVisibility"); }
        }

        /// <summary>
        /// 备案，Dpuid 集合
        /// </summary>
        public ObservableCollection<t_dbfcode_info> ComboBoxCollections_DBF
        {
            get { return dbfCodeInfos; }
            // The notified name comes from Common.GetPropertyName with a lambda instead of a
            // literal string, so it stays correct if the property is renamed.
            set { dbfCodeInfos = value; RaisePropertyChanged(Common.GetPropertyName(() => ComboBoxCollections_DBF)); }
        }

        /// <summary>
        /// 备案数量
        /// </summary>
        public string Count_DBF
        {
            get { return searchText; }
            set { searchText = value; RaisePropertyChanged("Count_DBF"); }
        }

        /// <summary>
        /// 打开页面 备案相关
        /// </summary>
        public bool IsOpen_FlyBusinessRelated
        {
            // Each IsOpen_ flag is stored and raised the same way. Toggling one through the
            // binding opens or closes its flyout.
            get { return isSearching; }
            set { isSearching = value; RaisePropertyChanged("IsOpen_FlyBusinessRelated"); }
        }

        /// <summary>
        /// 备案下拉框文本
        /// </summary>
        public string GlywbComBoxText
        {
            get { return checkCode; }
            set { checkCode = value; RaisePropertyChanged("GlywbComBoxText"); }
        }

        /// <summary>
        ///备案 确定 按钮 是否可用
        /// </summary>
        public bool BtnSaveClickIsEnable
        {
            get { return isAllChecked; }
            set { isAllChecked = value; RaisePropertyChanged("BtnSaveClickIsEnable"); }
        }

        /// <summary>
        /// 打开页面 汇率相关
        /// </summary>
        public bool IsOpen_FlyExchangeRate
        {
            get { return isDirty; }
            set { isDirty = value; RaisePropertyChanged("IsOpen_FlyExchangeRate"); }
        }

        /// <summary>
        /// Combox的HL集合
        /// </summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get
            {
                // Lazily creates an empty collection, so a binding reading the property never gets
                // null. After the setter assigns null, the next read creates a fresh empty
                // collection.
                if (entities == null)
                {
                    entities = new ObservableCollection<HLModelEntity>();
                }
                return entities;
            }
            // Assigning a new collection raises no notification. Bound controls keep the old
            // instance until they read the property again.
            set { entities = value; }
        }

        /// <summary>
        /// HL错误字段集合
        /// </summary>
        public string HlCheckErrowText
        {
            get { return cmcodeFilter; }
            set { cmcodeFilter = value; RaisePropertyChanged("HlCheckErrowText"); }
        }

        /// <summary>
        /// 打开页面 商品编码相关
        /// </summary>
        public bool IsOpen_FlyCommodityCode
        {
            get { return isCmcodeChecked; }
            set { isCmcodeChecked = value; RaisePropertyChanged("IsOpen_FlyCommodityCode"); }
        }

        /// <summary>
        /// 备案 Cmcode 集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode
        {
            // These three Cmcode collection setters also store without notifying, so replacing a
            // collection after binding is not seen by the view.
            get { return cmcodeChecks; }
            set { cmcodeChecks = value; }
        }

        /// <summary>
        /// 备案货物 Cmcode 集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode
        {
            get { return cmcodeWarnings; }
            set { cmcodeWarnings = value; }
        }

        /// <summary>
        /// 备案商品 Cmcode 集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode
        {
            get { return archivedDeclarations; }
            set { archivedDeclarations = value; }
        }


        /// <summary>
        /// Cmcode 集合
        /// </summary>
        public IList<CommodityCode> Collections_Cmcode
        {
            get
            {
                // Queries the CommodityCode table through declarationQuery only on the first read
                // and caches the result in commodityCodes. Later reads reuse that list until the
                // setter replaces it.
                if (commodityCodes == null)
                    commodityCodes = declarationQuery.GetTableInfo<CommodityCode>("CommodityCode");
                return commodityCodes;
            }
            set { commodityCodes = value; }
        }

        /// <summary>
        /// 商品编码 集合
        /// </summary>
        public IList<AdjustmentCommodityCode> Collections_Cmdy
        {
            get
            {
                // Reads the same CommodityCode table as Collections_Cmcode, but maps it to
                // AdjustmentCommodityCode and caches it in a separate field. Each property
                // therefore triggers its own query.
                if (adjustmentCodes == null)
                    adjustmentCodes = declarationQuery.GetTableInfo<AdjustmentCommodityCode>("CommodityCode");
                return adjustmentCodes;
            }
            set { adjustmentCodes = value; }
        }

        /// <summary>
        /// 贸易方式 集合
        /// </summary>
        public IList<TradeMode> Collections_Tdcode
        {
            get {

                // Loads the TradeMode table once, caching it the same way as the commodity-code
                // lists.
                if (tradeModes == null)
                    tradeModes = declarationQuery.GetTableInfo<TradeMode>("TradeMode");
                return tradeModes; 
            }
            set { tradeModes = value; }
        }

        /// <summary>
        /// KZM DataGrid选中的实体
        /// </summary>
        public object SelectItem_Kzm
        {
            get { return selectedItemTag; }
            set { selectedItemTag = value; RaisePropertyChanged("SelectItem_Kzm"); }
        }

        /// <summary>
        /// DataGrid 选中的行
        /// </summary>
        public object DataGridSelectItem
        {
            get { return sourceTag; }
            set { sourceTag = value; RaisePropertyChanged("DataGridSelectItem"); }
        }

        /// <summary>
        /// 打开页面 退税率相关
        /// </summary>
        public bool IsOpen_FlyTaxRebate
        {
            get { return hasMatches; }
            set { hasMatches = value; RaisePropertyChanged("IsOpen_FlyTaxRebate"); }
        }

        /// <summary>
        /// 退税税率集合
        /// </summary>
        public ObservableCollection<DataCheckTdcodeModel> DataCheckTdcodeModels
        {
            // The setter stores without notifying, like the other lookup collections.
            get { return tdcodeModels; }
            set { tdcodeModels = value; }
        }

        /// <summary>
        /// 合同余额不足 弹出显示备案量
        /// </summary>
        public Visibility CheckYfQntVisibility
        {
            get { return errorVisibility; }
            set { errorVisibility = value; RaisePropertyChanged("CheckYfQntVisibility"); }
        }

        /// <summary>
        /// 是否打开确认显示 备案量 按钮 True 打开
        /// </summary>
        public bool IsOpen_FlyYfQnt
        {
            get { return isValidated; }
            set { isValidated = value; RaisePropertyChanged("IsOpen_FlyYfQnt"); }
        }

        /// <summary>
        /// 原价列集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> YfQntShowCollection
        {
            get { return exports; }
            // Uses the unqualified GetPropertyName rather than Common.GetPropertyName for the
            // notified name.
            set { exports = value; RaisePropertyChanged(GetPropertyName(() => YfQntShowCollection)); }
        }

        /// <summary>
        /// 核查比例页面 是否显示
        /// </summary>
        public Visibility DetectionBGVisibility
        {
            get { return warningVisibility; }
            set { warningVisibility = value; RaisePropertyChanged("DetectionBGVisibility"); }
        }

        /// <summary>
        /// 显示结果文本
        /// </summary>
        public string ShowResultText
        {
            get { return exportDateText; }
            set { exportDateText = value; RaisePropertyChanged("ShowResultText"); }
        }

        /// <summary>
        /// 打开页面 达成向导相关
        /// </summary>
        public bool IsOpen_FlyAchieve
        {
            get { return isDataLoaded; }
            set { isDataLoaded = value; RaisePropertyChanged("IsOpen_FlyAchieve"); }
        }

        /// <summary>
        /// 显示数据确认信息
        /// </summary>
        public ObservableCollection<CustomsDeclarationForDataConfirmation> ConfirmationData
        {
            get { return confirmations; }
            set { confirmations = value; RaisePropertyChanged(Common.GetPropertyName(() => ConfirmationData)); }
        }

        /// <summary>
        /// 申报年月
        /// </summary>
        public string DeclarationYearMonth
        {
            get { return yearMonth; }
            set
            {
                // Null or empty input clears the stored value and raises PropertyChanged, which is
                // the only way a clear reaches the view.
                if (value == null || value.Length == 0)
                {
                    yearMonth = "";                    
                    RaisePropertyChanged(Common.GetPropertyName(() => DeclarationYearMonth));
                    
                    return;
                }
                // Any length other than six leaves yearMonth unchanged, resets ShowErrorSb_ymText
                // to "" and returns. The value must be four year digits followed by two month
                // digits.
                if (value.Length != 6)
                {
                    ShowErrorSb_ymText = "";
                    return;
                }
                // Convert.ToDecimal throws FormatException on non-numeric text such as "20a401",
                // so bad characters raise an exception instead of being rejected quietly.
                string Year = value.Substring(0, 4);
                // Years before 2000 are rejected without storing. For example, "199912" fails here
                // because 1999 < 2000.
                if (Convert.ToDecimal(Year) < 2000)
                {
                    ShowErrorSb_ymText = "";
                    return;
                }
                string Month = value.Substring(4, 2);
                // The month must be 1 to 12. For example, "202413" is rejected because 13 > 12,
                // while "202401" passes.
                if (Convert.ToDecimal(Month) > 12 || Convert.ToDecimal(Month) < 1)
                {
                    ShowErrorSb_ymText = "";
                    return;
                }
                // Years more than one past the current year clear the stored value and notify. For
                // example, if the current year is 2024, "202601" is cleared because 2026 > 2025.
                if (Convert.ToInt32(Year) > DateTime.Now.Year + 1)
                {
                    yearMonth = "";
                    RaisePropertyChanged(Common.GetPropertyName(() => DeclarationYearMonth));
                    return;
                }
                // On success the value is stored, but PropertyChanged is not raised for
                // DeclarationYearMonth.
                ShowErrorSb_ymText = "";
                yearMonth = value;
            }
        }

        /// <summary>
        /// 显示错误申报年月
        /// </summary>
        public string ShowErrorSb_ymText
        {
            get { return fromDateText; }
            set { fromDateText = value; RaisePropertyChanged("ShowErrorSb_ymText"); }
        }

        /// <summary>
        /// 申报批次（审核单位只能审核当前批次）
        /// </summary>
        public string DeclarationBatchCode
        {
            get { return toDateText; }
            set
            {
                // Batch codes longer than two characters reset ShowErrorSb_pcText to "" and are
                // not stored. A null value throws NullReferenceException here.
                if (value.Length > 2)
                {
                    ShowErrorSb_pcText = "";
                    return;
                }
                string checkStr = value;

                // Checks each character by code. Any character outside '0'-'9' (48-57) and 'A'-'Z'
                // (65-90) makes the setter return without storing.
                for(int i=0;i<value.Length;i++)
                {
                    char checkchar = Convert.ToChar(checkStr[i]);
                    if(checkchar>= 48 && checkchar<=57)
                    {

                    }
                    else if(checkchar>=65&& checkchar<=90)
                    {
                        // An uppercase letter is accepted only in a two-character code whose first
                        // character is numeric. For example, "1A" passes. "A1" fails at index 0
                        // because value[0] is the letter itself, and "AB" fails the same way.
                        if(value.Length==2 && Char.IsNumber(value[0])) {


                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                // An empty string passes the loop untouched and clears the stored code.
                if(value=="")
                {
                    toDateText = "";
                    return;
                }


                // Accepted codes are digits only or a digit followed by an uppercase letter. They
                // are stored without raising PropertyChanged, and no error text is reset on this
                // path.
                toDateText = value;
            }
        }

        /// <summary>
        /// 显示错误申报批次
        /// </summary>
        public string ShowErrorSb_pcText
        {
            get { return periodText; }
            set { periodText = value; RaisePropertyChanged("ShowErrorSb_pcText"); }
        }

        /// <summary>
        /// 重复数据
        /// </summary>
        public ObservableCollection<CustomsDeclarationForInsertDbfTable> DuplicateData
        {
            get
            {
                return insertRecords;
            }
            // Replacing the duplicate-record collection raises PropertyChanged, so a bound grid
            // switches to the new set.
            set { insertRecords = value; RaisePropertyChanged(Common.GetPropertyName(() => DuplicateData)); }
        }

        /// <summary>
        /// 是否全覆盖（表全部备案）
        /// </summary>
        public bool IsDataCoverage
        {          
           get { return isBusy; }
            set
            {
                // Notifies through GetPropertyName on a lambda, so the name stays in step with the
                // property.
                isBusy = value; RaisePropertyChanged(GetPropertyName(() => IsDataCoverage));
            }
        }

        #endregion



    }
}
