/*
 * Wires this view model's commands, fills unit price and cost for a material row, saves the edited
 * entity and loads the base data. LoadBaseData sets _isDataLoaded only after both of its queries
 * finish, and FillPriceFromRow blocks until that flag is true. FillPriceFromRow looks up goods or
 * declaration data by the row's PCode, depending on DataEntity.BusinessType, then writes
 * UnitPrice, UnitCost and TPPercentage. Submit inserts or updates through caRIAimVeA, depending on
 * CurrentDataMode, and on success passes the entity to DetailCollectingViewModel.instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Linq;
using Entities;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor;
using DetailEntities.WM;
using TorvoNix;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel: AddUpdBaseVM
    {
        /// <summary>
        /// 料件编码焦点离开命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of this property builds a new RelayCommand, so a binding gets a fresh
            // instance each time it reads the property.
            get
            {
                return new RelayCommand<ExCommandParameter>(SelectCommentExecute);
            }
        }
        /// <summary>
        /// 商品编码搜索命令
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(SelectHSCodeCommentExecute);
            }
        }
        /// <summary>
        /// 料件编辑贸易方式切换命令
        /// </summary>
        public ICommand YwlxCheckedClickCommand
        {
            // Passes no parameter, unlike the two ExCommandParameter commands above.
            get
            {
                return new RelayCommand(ChkBoycheckedExecute);
            }
        }

        /// <summary>
        /// 根据料件行数据填充单价和成本
        /// </summary>
        private void FillPriceFromRow(DataRow row, bool checkBusinessType, bool showError)
        {
            bool isSpecialType = false;
            List<BusinessTypeCode> selectedTypes = null;
            bool hasGoodsData = false;
            bool hasDeclareData = false;
            decimal goodsPrice = 0;
            decimal rowPrice = 0;
            decimal goodsCost = 0;
            decimal rowCost = 0;

            // Polls every 500 ms on the calling thread until LoadBaseData has finished, so the
            // lookups below use loaded base data; if LoadBaseData never completes, this loop never
            // exits.
            while (!_isDataLoaded)
            {
                Thread.Sleep(500);
            }

            if (string.IsNullOrEmpty(DataEntity.BusinessType))
            {
                // With no business type, the only work here is a reset when XjjIbOFtjA holds a
                // value: the material code is cleared, the row is reloaded and XjjIbOFtjA is
                // emptied.
                if (DataEntity.CalcType == "CalcTypeFlag" && !string.IsNullOrEmpty(XjjIbOFtjA))
                {
                    DataEntity.MaterialCode = "";
                    ReloadRowData(row, true, false);
                    XjjIbOFtjA = string.Empty;
                }
            }
            else
            {
                selectedTypes = new List<BusinessTypeCode>();
                var merchandiseIds = DataEntity.BusinessType.Split(',');
                // Codes are matched only when the comma list has at most three entries; with four
                // or more, selectedTypes stays empty and the special-category check below cannot
                // fire.
                if (merchandiseIds.Length <= 3)
                {
                    foreach (var merchandiseId in merchandiseIds)
                    {
                        // A code with no match in BusinessTypeCodes is skipped, and with
                        // duplicates only the first match is kept.
                        var types = BusinessTypeCodes.Where(x => x.Code == merchandiseId).ToArray();
                        if (types.Length > 0)
                        {
                            selectedTypes.Add(types[0]);
                        }
                    }
                }

                if (DataEntity.BusinessType == "BusinessTypeA")
                {
                    DataTable allPcodeData = (DataTable)caRIAimVeA.QueryData(ExProcedureName.sp_Get_MaterialCode_Info, ExProcedureName.p_get_MaterialCode_Info,
                                          row["PCode"].ToString(), "");
                    // A missing goods record stops the method before any price or TPPercentage is
                    // written; the error line and flag are added only when showError is true.
                    if (allPcodeData == null || allPcodeData.Rows.Count == 0)
                    {
                        if (showError)
                        {
                            DataGridOneItemsSource.Add("料件数据不存在");
                            ErroEntity.Qty = true;
                        }
                        return;
                    }
                    hasGoodsData = true;
                    goodsPrice = decimal.Parse(allPcodeData.Rows[0]["goodsPrice"].ToString());
                    goodsCost = decimal.Parse(allPcodeData.Rows[0]["costTotal"].ToString().Trim());
                    if (goodsCost.ToString().Length > 2)
                    {
                        goodsCost = decimal.Parse(goodsCost.ToString().Split(',')[0]);
                    }
                }

                if (DataEntity.BusinessType == "BusinessTypeB")
                {
                    DataTable declareData = (DataTable)caRIAimVeA.QueryData("sp_Get_Declare_Info", "p_get_Declare_Info",
                                          row["PCode"].ToString(), "");
                    if (declareData == null || declareData.Rows.Count == 0)
                    {
                        if (showError)
                        {
                            DataGridOneItemsSource.Add("申报数据不存在");
                            ErroEntity.Qty = true;
                        }
                        return;
                    }
                    hasDeclareData = true;
                    if (row != null)
                    {
                        rowPrice = decimal.Parse(row["UnitPrice"].ToString());
                        rowCost = decimal.Parse(row["costTotal"].ToString().Trim());
                    }
                    // A zero unit price on the row falls back to the row's cost total.
                    if (rowPrice == 0)
                    {
                        rowPrice = rowCost;
                    }
                    if (rowCost.ToString().Length > 2)
                    {
                        rowCost = decimal.Parse(rowCost.ToString().Split(',')[0]);
                    }
                }

                // Callers passing false get only the data checks above, with no price, cost or
                // TPPercentage change.
                if (!checkBusinessType)
                {
                    return;
                }

                // If any selected type is in "SpecialCategory", none of the pricing branches below
                // applies, and price and cost stay as they are.
                if (selectedTypes.Count > 0 && selectedTypes.Select(x => x).Count(x => x.Category == "SpecialCategory") > 0)
                {
                    isSpecialType = true;
                }

                if (DataEntity.CalcType == "CalcTypeFlag")
                {
                    // When both sources have data, the higher price wins and the cost comes from
                    // the same source. For example, goodsPrice 5 and rowPrice 3 give UnitPrice 5
                    // with goodsCost; on a tie, rowCost is used.
                    if (hasGoodsData && hasDeclareData && !isSpecialType)
                    {
                        DataEntity.UnitPrice = Math.Max(goodsPrice, rowPrice);
                        DataEntity.UnitCost = goodsPrice > rowPrice ? goodsCost : rowCost;
                    }
                    else if (hasGoodsData && !hasDeclareData && !isSpecialType)
                    {
                        DataEntity.UnitPrice = goodsPrice;
                        DataEntity.UnitCost = goodsCost;
                    }
                    else if (!hasGoodsData && hasDeclareData && !isSpecialType)
                    {
                        DataEntity.UnitPrice = rowPrice;
                        DataEntity.UnitCost = rowCost;
                    }
                    else if (!hasGoodsData && !hasDeclareData && !isSpecialType)
                    {
                        // With neither source present, the row is reloaded instead of setting a
                        // price.
                        ReloadRowData(row, true, false);
                    }
                }
            }

            // Also runs on the empty business type path. Example: UnitCost 2.5 and Qty 1 give 2.5
            // / 100 = 0.025, which rounds away from zero to 0.03.
            if (DataEntity.CalcType == "CalcTypeFlag")
            {
                DataEntity.TPPercentage = decimal.Round(decimal.Divide(decimal.Multiply(DataEntity.UnitCost, DataEntity.Qty), 100), 2, MidpointRounding.AwayFromZero);
            }
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string,object> dicValues = null;
                bool brst = false;
                // Outside declare mode, Editor is blanked before the entity is turned into the
                // value dictionary.
                if (!isDeclare)
                {
                    DataEntity.Editor = "";
                }
                dicValues = GetDataDic(DataEntity,cTiIRnXaY5);
                // An empty CurrentDataMode means a new record keyed by DataEntity.Id, and the
                // insert counts as successful only when its result is above zero. Otherwise
                // CurrentDataMode itself is the key value for the update.
                if (string.IsNullOrEmpty(CurrentDataMode))
                {
                    dicValues[KeyColumnName] = DataEntity.Id;
                    brst = caRIAimVeA.InsertData(dicValues, ProcedureName) > 0;//检索成功且更新数据库成功
                }
                else
                {
                    dicValues[KeyColumnName] = CurrentDataMode;
                    brst = caRIAimVeA.UpdateData(dicValues, ProcedureName, KeyColumnName);//检索成功且更新数据库成功
                }
                // The parent view model is updated only after a successful save, so a failed
                // insert or update leaves its data unchanged.
                if (brst)
                    DetailCollectingViewModel.instance.UpdateSaveDataToBase(DataEntity, CurrentDataMode);
            }
            catch (Exception e1)
            {
                // Any exception from building the dictionary or saving is reported here and not
                // rethrown, so the parent is not updated.
                AddErrorMessage(e1, ExMessage.WMSubmitMessage_256);
            }
        }

        /// <summary>
        /// 加载基础数据
        /// </summary>
        private void LoadBaseData()
        {
            UVHIqwhOqk = (DataTable)caRIAimVeA.QueryData("sp_Get_BaseData_Info", "", "");
            DpcodeTypeCodes = new ObservableCollection<dpcode_info>(caRIAimVeA.QueryData<dpcode_info>("sp_Get_Dpcode_Info", ""));
            // Set last, after both queries, because FillPriceFromRow waits only on this flag; if a
            // query throws, the flag stays false.
            _isDataLoaded = true;
        }
    }
}
