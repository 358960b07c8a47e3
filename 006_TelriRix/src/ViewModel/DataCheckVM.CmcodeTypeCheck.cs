/*
 * Runs the commodity-type control check for the current declarations. It shows an in-progress
 * status, reloads declaration details from the vw_BgdXBx view, and joins them with the Cmcode and
 * Tdcode collections to collect keys that hit a control. Those keys go into codeDescriptions or
 * unitDescriptions, and trade-code matches also feed a TdcodeCheckContext that works with the
 * tax-rebate trade codes. Each collected key becomes one update statement, all sent in a single
 * batch, and the outcome sets CheckBgdStatus and the item state. Any exception marks the item
 * failed and is rethrown wrapped.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using ElraDor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TelriRix.Model;
using System.Data;
using Entities;
using System.Data.SqlClient;
using Entities.CustomsDeclaration;
using System.Runtime.CompilerServices;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 比对布控ViewModel
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        #region Public Method

        /// <summary>
        /// 比对固定布控
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckCmcodeType()
        {
            try
            {
                Dictionary<string, List<string>> paraMeter;
                CheckResultHolder checkResult = new CheckResultHolder();
                #region 进行中状态
                this.CheckBgdItem = Model.CheckBgdItem.商品类型;
                this.CheckBgdStatus = Model.CheckBgdStatus.Proceed;
                this.ShowCheckText = Info.布控商品比对中;
                // Blocks the calling thread for checkDelay. If GetIsWelviZoSwitch returns true,
                // the method returns here with CheckBgdStatus still at Proceed and no item state
                // set.
                Thread.Sleep(this.checkDelay);
                if (GetIsWelviZoSwitch())
                {
                    return;
                }
                #endregion

                #region 取得参数列表
                // Clearing first keeps keys from a previous run from producing update statements
                // again. Nothing in this method adds to countryDescriptions, so its loop further
                // down runs only if other code fills it.
                this.codeDescriptions.Clear();
                this.unitDescriptions.Clear();
                this.countryDescriptions.Clear();

                #region 获取查询参数
                paraMeter = new Dictionary<string, List<string>>();
                // If _cargoOrProduct is neither Product nor Cargo, no query runs and declarations
                // keeps whatever it held before.
                switch (this._cargoOrProduct)
                {
                    case TelriRix.Model.Inquire.Product:
                        // In Product mode the view is filtered by the customs IDs of the copied
                        // declarations. In Cargo mode it is filtered by their order IDs instead.
                        paraMeter.Add("customs_ID", this._customsDeclarationCopy.Select(x => x.Customs_ID).ToList());
                        this.declarations = this.declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("vw_BgdXBx", "", paraMeter);
                        break;
                    case TelriRix.Model.Inquire.Cargo:
                        paraMeter.Add("order_id", this._customsDeclarationCopy.Select(x => x.Order_id).ToList());
                        this.declarations = this.declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("vw_BgdXBx", "", paraMeter);
                        break;
                }
                #endregion
                #endregion
                #region 聚合比对
                //比对不符合的布控
                var n_Bgd = this.declarations
                    .Join(this.Collections_Cmcode, ReadFieldText, ReadFieldValue, PairWithDeclaration)
                    .Where(IsActiveDeclaration)
                    .Select(CreateBgdKey)
                    .Distinct().ToList();
                if (n_Bgd.Count() > 0)
                {
                    foreach (var g in n_Bgd)
                    {
                        // Distinct removes only identical pairs; if one Identifier comes with two
                        // different Numbers, only the first Number found is kept.
                        if (!this.codeDescriptions.ContainsKey(g.Identifier))
                        {
                            this.codeDescriptions.Add(g.Identifier, g.Number);
                        }
                    }
                }

                //比对商品项不符合的布控
                var g_Bgd = this.declarations.Where(HasNoValue)
                    .Join(this.Collections_Cmcode, ReadString, ReadStringField, CreateDeclarationPair)
                    .Where(IsEligibleForSubmission)
                    .Select(CreateCkbgdKey)
                    .Distinct().ToList();
                // unitDescriptions is shared with the trade-mode results below, and the first
                // writer wins. A key already added here is therefore not overwritten by a later
                // tr_Bgd entry with a different Second.
                if (g_Bgd.Count() > 0)
                {
                    foreach (var g in g_Bgd)
                    {
                        if (!this.unitDescriptions.ContainsKey(g.First))
                        {
                            this.unitDescriptions.Add(g.First, g.Second);
                        }
                    }
                }

                //比对贸易方式不符合的布控
                var tr_Bgd = this.declarations.Where(IsEmptyEntry)
                    .Join(this.Collections_Cmcode, ReadCellText3, ReadCellValue, CreateRowPair)
                    .Join(this.Collections_Tdcode, GetTrimmedTdcode, ReadTdcodeText, CreateTradeSelection)
                    .Where(IsTradeEligible)
                    .Select(CreateTradeKey)
                    .Distinct().ToList();
                if (tr_Bgd.Count() > 0)
                {
                    foreach (var t in tr_Bgd)
                    {
                        if (!this.unitDescriptions.ContainsKey(t.First))
                        {
                            this.unitDescriptions.Add(t.First, t.Second);
                        }
                    }
                }

                // Invoke runs RefreshTdcodeModels on the dispatcher's thread and waits for it
                // before the rebate check continues.
                this.newDispatcher.Invoke(new Action(RefreshTdcodeModels), new object[0]);

                checkResult.Items = this.declarations.Where(IsBlankItem)
                    .Join(this.Collections_Cmcode, ReadItemText, ReadItemValue, CreatePairFromItems)
                    .Join(this.Collections_Tdcode, GetTrimmedCode, ReadTradeText, CreateTradeWrapper)
                    .Where(IsTradeWrapperEligible)
                    .Select(CreateShipmentCodes)
                    .Distinct().ToList();
                if (checkResult.Items.Count() > 0)
                {
                    // The context holds checkResult and this view model. ParseTdcodeLines is
                    // applied to every rebate trade code from the option XML before ApplySelection
                    // runs on each distinct trade code of the matched items, so parsing always
                    // comes before selection.
                    TdcodeCheckContext tdcodeContext = new TdcodeCheckContext();
                    tdcodeContext.Guards = checkResult;
                    tdcodeContext.Owner = this;
                    tdcodeContext.Models = new List<DataCheckTdcodeModel>();
                    List<string> reFundTradeCodes = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
                    reFundTradeCodes.ForEach(tdcodeContext.ParseTdcodeLines);
                    List<string> tdcodes = checkResult.Items.Select(GetShipmentTdcode).Distinct().ToList();
                    tdcodes.ForEach(tdcodeContext.ApplySelection);
                }
                #endregion

                #region 更新不符合布控项目--批量更新
                // Each dictionary key yields one SQL string. An id present in both
                // codeDescriptions and unitDescriptions produces two statements.
                List<string> paraSqls = new List<string>();
                if (this.codeDescriptions.Count() > 0)
                {
                    foreach (var id in this.codeDescriptions.Keys)
                    {
                        // Code matches pass TB_EXG_QBE_BGD as the first argument, while unit and
                        // country matches pass STATE_FLAG. The country matches also pass an empty
                        // second argument.
                        paraSqls.Add(this.declarationQuery.创建布控更新SQL("TB_EXG_QBE_BGD", "CKBGD_ID", "order_id", id).ToString());
                    }
                }
                if (this.unitDescriptions.Count() > 0)
                {
                    foreach (var id in this.unitDescriptions.Keys)
                    {
                        paraSqls.Add(this.declarationQuery.创建布控更新SQL("STATE_FLAG", "CKBGD_ID", "order_id", id).ToString());
                    }
                }
                if (this.countryDescriptions.Count() > 0)
                {
                    foreach (var id in this.countryDescriptions.Keys)
                    {
                        paraSqls.Add(this.declarationQuery.创建布控更新SQL("STATE_FLAG", "", "order_id", id).ToString());
                    }
                }
                #endregion

                if (paraSqls.Count() > 0)
                {
                    // The whole list goes to UserDefineExecute in one call. On true, only the code
                    // and unit dictionaries are cleared, and countryDescriptions keeps its keys.
                    if (this.declarationQuery.UserDefineExecute(paraSqls))
                    {
                        this.CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                        SetItemState(ItemState.成功);
                        this.codeDescriptions.Clear();
                        this.unitDescriptions.Clear();
                    }
                    else
                    {
                        SetItemState(ItemState.失败);
                        this.CheckBgdStatus = Model.CheckBgdStatus.Error;
                    }
                }
                else
                {
                    // With no statements to run, nothing matched any control, and the check counts
                    // as a success.
                    this.CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                    SetItemState(ItemState.成功);
                }
                // A non-empty tdcodeModels overrides any earlier success, even after a successful
                // update. It opens the rebate popup, exposes the models, and sets Error, so
                // SetItemState is called twice in that case.
                if (this.tdcodeModels.Count > 0)
                {
                    IsOpen_FlyTaxRebate = true;
                    this.DataCheckTdcodeModels = this.tdcodeModels;
                    SetItemState(ItemState.失败);
                    this.CheckBgdStatus = Model.CheckBgdStatus.Error;
                }
            }
            catch (Exception ex)
            {
                SetItemState(ItemState.失败);
                this.CheckBgdStatus = Model.CheckBgdStatus.Error;
                // The new exception uses ex.ToString() as its message, so it carries the original
                // type, message and stack text, and keeps ex as its inner exception.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion


    }
}
