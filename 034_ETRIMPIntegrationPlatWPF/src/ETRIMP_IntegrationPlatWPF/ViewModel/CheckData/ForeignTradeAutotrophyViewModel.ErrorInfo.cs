/*
 * Provides small helpers for checking foreign-trade declaration data, shaped as predicates,
 * selectors and recorders. Most predicates take an object and compare the value from an accessor
 * such as GetCategory, GetState or GetErrorStatus with a numbered resource string or an enum
 * member's name. The Add helpers turn a declaration row into a SerialNumberToRepeatEntity tagged
 * with a table name and append it to the view model's infoCollections, so the checks share state
 * through that collection. ShowErrorInfoDialog presents SharedCollections.ErrorInfoCollections in
 * a modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using EvmeBex;
using WelveLio;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// True only when both the issue date and the batch equal the view model's current
        /// DateOfIssue and Batch; a match on just one of them returns false.
        /// </summary>
        private bool IsSameDateAndBatch(DetailEntities.WM.PurchaseDetailDeclarationEntity item)
        {
            return item.DateOfIssue == DateOfIssue && item.Batch == Batch;
        }
        /// <summary>
        /// Compares with the enum member's name text, so it matches only when GetControlType
        /// returns exactly that name.
        /// </summary>
        private static bool IsDefaultControlType(object item)
        {
            return item.GetControlType() == CommonEnum.SysinfoKzlx.不控制.ToString();
        }
        private static bool IsFirstCategory(object item)
        {
            return item.GetCategory() == 252626.ToResourceString();
        }
        /// <summary>
        /// True for any category matching neither resource string, so it rejects everything
        /// IsFirstCategory or IsSecondCategory accepts.
        /// </summary>
        private static bool IsOtherCategory(object item)
        {
            return item.GetCategory() != 252626.ToResourceString() && item.GetCategory() != 76838.ToResourceString();
        }
        private static bool IsSecondCategory(object item)
        {
            return item.GetCategory() == 76838.ToResourceString();
        }
        /// <summary>
        /// True for any state matching neither resource string; IsSecondState accepts one of the
        /// two values this excludes.
        /// </summary>
        private static bool IsOtherState(object item)
        {
            return item.GetState() != 222828.ToResourceString() && item.GetState() != 251454.ToResourceString();
        }
        private static bool IsSecondState(object item)
        {
            return item.GetState() == 251454.ToResourceString();
        }
        /// <summary>
        /// Appends one missing-data record per call, so repeated calls for the same item add
        /// duplicate records. The error text joins the resource string and the enum name with no
        /// separator.
        /// </summary>
        private void AddCannotCollectExchangeError(DetailEntities.WM.ExportDetailDeclarationEntity item)
        {
            var isExist = infoCollections;
            SerialNumberToRepeatEntity serialNumberToRepeatEntity = new SerialNumberToRepeatEntity();
            serialNumberToRepeatEntity.TableName = InfoTableNames.出口不能收汇;
            serialNumberToRepeatEntity.SerialNumber = item.SerialNumber;
            serialNumberToRepeatEntity.ContractNo = item.ContractNo;
            serialNumberToRepeatEntity.ErrorInfo = string.Format("{0}{1}", 164918.ToResourceString(), ((object)InfoErrorStatus.缺少数据).ToString());
            isExist.Add(serialNumberToRepeatEntity);
        }
        private static bool IsCannotCollectExchange(SerialNumberToRepeatEntity item)
        {
            return item.TableName == InfoTableNames.出口不能收汇;
        }
        /// <summary>
        /// Unlike the other Add helpers, sets ContractNo to an empty string, so these records carry
        /// only the serial number.
        /// </summary>
        private void AddFilingDocumentError(DetailEntities.WM.ExportDetailDeclarationEntity item)
        {
            var isExist = infoCollections;
            SerialNumberToRepeatEntity serialNumberToRepeatEntity = new SerialNumberToRepeatEntity();
            serialNumberToRepeatEntity.TableName = InfoTableNames.备案单证;
            serialNumberToRepeatEntity.SerialNumber = item.SerialNumber;
            serialNumberToRepeatEntity.ContractNo = "";
            serialNumberToRepeatEntity.ErrorInfo = string.Format("{0}{1}", 164940.ToResourceString(), ((object)InfoErrorStatus.缺少数据).ToString());
            isExist.Add(serialNumberToRepeatEntity);
        }
        private void AddCommodityCodeError(DetailEntities.WM.ExportDetailDeclarationEntity item)
        {
            var isExist = infoCollections;
            SerialNumberToRepeatEntity serialNumberToRepeatEntity = new SerialNumberToRepeatEntity();
            serialNumberToRepeatEntity.TableName = InfoTableNames.商品码调整;
            // Falls back to SerialNumber when ProductItem is blank after trimming: "  " trims to
            // length 0, so SerialNumber is used. Otherwise ProductItem is stored untrimmed.
            serialNumberToRepeatEntity.SerialNumber = item.ProductItem.Trim().Length < 1 ? item.SerialNumber : item.ProductItem;
            serialNumberToRepeatEntity.ContractNo = item.ContractNo;
            serialNumberToRepeatEntity.Remark = item.Remark;
            serialNumberToRepeatEntity.ErrorInfo = string.Format("{0}{1}", 164902.ToResourceString(), ((object)InfoErrorStatus.缺少数据).ToString());
            isExist.Add(serialNumberToRepeatEntity);
        }
        private static bool IsCommodityCodeAdjustment(SerialNumberToRepeatEntity item)
        {
            return item.TableName == InfoTableNames.商品码调整;
        }
        private static bool IsSerialNumberRepeated(object item)
        {
            return item.GetErrorStatus() == InfoErrorStatus.序号重复.ToString();
        }
        /// <summary>
        /// Exact negation of IsSerialNumberRepeated.
        /// </summary>
        private static bool IsNotSerialNumberRepeated(object item)
        {
            return item.GetErrorStatus() != InfoErrorStatus.序号重复.ToString();
        }
        private static bool IsSerialNumberEmpty(object item)
        {
            return item.GetErrorStatus() == InfoErrorStatus.序号为空.ToString();
        }
        /// <summary>
        /// Reads SharedCollections.ErrorInfoCollections rather than infoCollections. ShowDialog
        /// blocks until the window is closed.
        /// </summary>
        private static void ShowErrorInfoDialog()
        {
            WinOtherTableErrorInfo winOtherTableError = new WinOtherTableErrorInfo();
            winOtherTableError.FlushData(RepeatTableViewModel.GetErrorInfoViewModel(SharedCollections.ErrorInfoCollections));
            winOtherTableError.ShowDialog();
        }
        private static bool IsDomesticCountry(object item)
        {
            return item.GetCountry() == 5310.ToResourceString();
        }
        private static bool IsLevelAtLeastThree(object item)
        {
            // Convert.ToInt32 gives 0 for null, so a missing level counts as below three. "3"
            // returns true and "2" returns false.
            return Convert.ToInt32(item.GetLevel()) >= 3;
        }
        private static decimal GetAmount(DetailEntities.WM.PurchaseDetailDeclarationEntity item)
        {
            return item.Amount;
        }
        /// <summary>
        /// Turns one group into its key and its total Amount: key "A" with amounts 10.5 and 4.5
        /// gives ("A", 15.0). If the decimal sum overflows, it throws.
        /// </summary>
        private static KeyValuePair<string, decimal> SumAmountByKey(IGrouping<string, DetailEntities.WM.PurchaseDetailDeclarationEntity> group)
        {
            return new KeyValuePair<string, decimal>(group.Key, group.Sum(itemp => itemp.Amount));
        }
    }
}
