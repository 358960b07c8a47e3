/*
 * Builds the customs declaration list, the selection summary and two status lookup tables for
 * CustomsDeclarationVM. QueryCustomsDeclarationExecute fetches one page through
 * CustomerDeclarationQuery.GetBgdDataOnCondition, replaces sb_date values before 1900, assigns the
 * page on the UI dispatcher, then marks rows whose key is in SelectedDC. RefreshSummary turns
 * SelectedDC into a summary text, querying sums and row counts in Product mode and summing jz in
 * memory in Cargo mode. QueryAll runs the same page query without touching view state.
 * LoadAllStatus rebuilds cargoLookup and CargoColumnMap from two dictionaries loaded by
 * BatchModifying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using ETRIMP_BusinessLogic;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.ViewModel;
using Resources2;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 查询报关单ViewModel
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        #region 函数
        /// <summary>
        /// 勾选状态改变
        /// </summary>
        private void RefreshSummary(string condition)
        {
            // Any failure is shown through ShowSaveMessage, and ShowDataCurrentNum falls back to a
            // resource text chosen by inquireMode, so the error does not reach the caller.
            try
            {
                string sCondition = string.Empty;
                decimal decNumberSum = 0;
                // rowsSum is reset first, so it stays 0 in the Product message when nothing is
                // selected.
                rowsSum = 0;
                // An empty condition gives the grand total, which both modes show next to the
                // selection figures.
                totalAmount = customerDeclarationQuery.SelectSumUsdAmt(string.Empty, "");
                switch (inquireMode)
                {
                    case Inquire.Product:
                        StringBuilder sbEnterPriseCode = new StringBuilder();
                        if (SelectedDC.Count > 0)
                        {
                            SelectedDC.Values.ToList().ForEach(e =>
                            {
                                // Each bgd_no is quoted, with inner quotes doubled and null taken
                                // as empty, so selections A1 and B'2 give 'A1','B''2', once the
                                // trailing comma is removed.
                                sbEnterPriseCode.Append("'").Append((e.bgd_no ?? string.Empty).Replace("'", "''")).Append("',");
                            });
                        }
                        // The builder is empty only when nothing is selected; then no query runs
                        // and decNumberSum and rowsSum stay 0.
                        if (sbEnterPriseCode.Length > 0)
                        {
                            sbEnterPriseCode.Remove(sbEnterPriseCode.Length - 1, 1);
                            sCondition = string.Format(CryptoHelper.DecryptPayloadText(2440), sbEnterPriseCode);
                            if (!string.IsNullOrEmpty(condition))
                            {
                                // The caller's condition is appended after a joining text, so the
                                // selection filter and the caller's filter are both in sCondition.
                                sCondition = sCondition + CryptoHelper.DecryptPayloadText(2352) + condition;
                            }
                            decNumberSum = customerDeclarationQuery.SelectSumUsdAmt(sCondition, "");
                            rowsSum = CountQueryRows(customerDeclarationQuery, sCondition);
                        }
                        // The format arguments are, in order: selected count, matching rows,
                        // selected sum and grand total.
                        ShowDataCurrentNum = string.Format(Properties.Resources.VM_CY_Y_TIGONG_TXT1, SelectedDC.Values.Count(), rowsSum, decNumberSum, totalAmount);
                        break;
                    case Inquire.Cargo:
                        // Cargo mode needs no query, because jz is summed from the selected
                        // entries already held in SelectedDC.
                        decNumberSum = SelectedDC.Values.Sum(e => e.jz);
                        ShowDataCurrentNum = string.Format(CryptoHelper.DecryptPayloadText(25026), SelectedDC.Values.Count(), decNumberSum, totalAmount);
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtil.ShowSaveMessage(ex, Properties.Resources.VM_CY_Z_S_SHIBAI_TXT);
                if (inquireMode == Inquire.Product)
                    ShowDataCurrentNum = Properties.Resources.VM_CY_W_ZW_SHUJU_TXT;
                else
                    ShowDataCurrentNum = Properties.Resources.VM_CY_W_HGSHU_CY_TXT;
            }
        }

        /// <summary>
        /// 查询事件[需配合其他排序,直接绑进模型]
        /// </summary>
        /// <param name="condition">查询条件(统一传过去(region内))</param>
        /// <param name="pageSize">页面容量</param>
        /// <param name="currentPage">当前页面</param>
        /// <param name="displayCount">数据总量</param>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // displayCount receives the count of all matching rows, while result holds at most
            // pageSize rows of page currentPage; Product mode passes "APP" and Cargo mode passes
            // null.
            ObservableCollection<CustomsDeclarationForExport> result = new ObservableCollection<CustomsDeclarationForExport>(
                new CustomerDeclarationQuery().GetBgdDataOnCondition(
                    condition, //查询条件
                    CargoOrProduct == Inquire.Product ? "APP" : null,//是否从进出表查询海关状态
                    pageSize, //每次查询的条目数
                    currentPage, //当前查询页
                    out displayCount, //符合条件的总条目数
                    new string[] { this.DeclarationSorting },
                    Properties.Resources.Customs_Declaration_CustomsDeclarationVM_Sort)
                );
            foreach (CustomsDeclarationForExport cdfe in result)
            {
                // Dates before 1900 are replaced with a fixed date parsed from a stored text.
                if (cdfe.sb_date.Year < 1900)
                {
                    cdfe.sb_date = Convert.ToDateTime(CryptoHelper.DecryptPayloadText(2558));
                }
            }

            // Dispatcher.Invoke blocks until the assignment has run on the UI thread, so the
            // ToList below reads the new page.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.CustomsDeclarationsCollection = result;
            }));

            List<CustomsDeclarationForExport> list = CustomsDeclarationsCollection.ToList();
            if (SelectedDC.Count > 0)
            {
                foreach (CustomsDeclarationForExport cdfe in list)
                {
                    // The key must match how SelectedDC was filled: bgd_no in Product mode and
                    // ckbgd_ID in Cargo mode, so selections made on other pages are marked again
                    // here.
                    string key = CargoOrProduct == Inquire.Product ? cdfe.bgd_no : cdfe.ckbgd_ID;
                    if (SelectedDC.ContainsKey(key))
                    {
                        cdfe.Selected = true;
                    }
                }
            }
            // This runs even with no selection, so the select-all state follows each new page.
            UpdateSelectAllState();
        }

        /// <summary>
        /// 统计全量
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>报关单集合</returns>
        public ObservableCollection<CustomsDeclarationForExport> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // This is the same call as QueryCustomsDeclarationExecute, but the dates are left
            // unchanged, no collection is assigned and no row is marked.
            return new ObservableCollection<CustomsDeclarationForExport>(
                new CustomerDeclarationQuery().GetBgdDataOnCondition(
                        condition, //查询条件
                        CargoOrProduct == Inquire.Product ? "APP" : null,//是否从进出表查询海关状态
                        pageSize, //每次查询的条目数
                        currentPage, //当前查询页
                        out displayCount, //符合条件的总条目数
                        new string[] { DeclarationSorting },
                    Properties.Resources.Customs_Declaration_CustomsDeclarationVM_Sort)
                    );
        }

        /// <summary>
        /// 载入所有状态
        /// </summary>
        private void LoadAllStatus()
        {
            // Both dictionaries are loaded with the same second argument, which is also the value
            // key read in each entry below.
            var emo = new BatchModifying(); //改状态逻辑类
            var dtMapPlatform = emo.LoadEntitiesDictionary("IEMap", CryptoHelper.DecryptPayloadText(2640));
            var dtMapEntEmp = emo.LoadEntitiesDictionary("UnitMap", CryptoHelper.DecryptPayloadText(2640));

            // The existing dictionary is cleared rather than replaced, so each call rebuilds it
            // instead of merging.
            if (cargoLookup != null)
                cargoLookup.Clear();
            else
                cargoLookup = new Dictionary<string, string>();

            if (dtMapPlatform != null)
            {
                // An entry must pass ContainsOptionKey and then OptionKeyEquals, and it must hold
                // "DicCode" and the value key.
                foreach (Dictionary<string, string> d in dtMapPlatform.Values.Where(ContainsOptionKey).Where(OptionKeyEquals))
                {
                    //1.1.1.0不接收卡口的状态
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.EntOrSingle
                        && d["DicCode"] == CryptoHelper.DecryptPayloadText(24136))
                        continue;
                    // One code is skipped while IsInvoiceDateSyncEnabled returns false; Add throws
                    // on a duplicate DicCode.
                    if (!IsInvoiceDateSyncEnabled() && d["DicCode"] == CryptoHelper.DecryptPayloadText(21324))
                        continue;
                    cargoLookup.Add(d["DicCode"], d[CryptoHelper.DecryptPayloadText(2640)]);
                }
            }

            // CargoColumnMap is rebuilt the same way, from the second dictionary.
            if (CargoColumnMap != null)
                CargoColumnMap.Clear();
            else
                CargoColumnMap = new Dictionary<string, string>();

            if (dtMapEntEmp != null)
            {
                // This uses the Alt filters but the same skip rules as the loop above.
                foreach (Dictionary<string, string> d in dtMapEntEmp.Values.Where(ContainsOptionKeyAlt).Where(OptionKeyEqualsAlt))
                {
                    //1.1.1.0不接收卡口的状态
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.EntOrSingle
                        && d["DicCode"] == CryptoHelper.DecryptPayloadText(24136))
                        continue;
                    if (!IsInvoiceDateSyncEnabled() && d["DicCode"] == CryptoHelper.DecryptPayloadText(21324))
                        continue;
                    CargoColumnMap.Add(d["DicCode"], d[CryptoHelper.DecryptPayloadText(2640)]);
                }
            }
        }
        #endregion
    }
}
