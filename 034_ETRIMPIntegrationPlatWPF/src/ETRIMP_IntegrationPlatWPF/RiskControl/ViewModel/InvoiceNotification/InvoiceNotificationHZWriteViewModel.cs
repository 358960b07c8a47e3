/*
 * Part of a partial view model that validates a red-letter invoice entry and manages its detail
 * rows. The invoice code must be 10 characters and the number 8 after trimming; otherwise
 * ErrorEntity flags are set. getZsxmDm checks both fields, each notice row, and duplicates in
 * stored notices and this session's detail rows. AddFpDetail calls it, then adds a row when
 * _isAddMode is true, and starts the total calculation in the background. OnDetailTextChanged
 * re-checks the header fields on each edit, and for grid cells it sets tip messages, adjusts
 * amounts and recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using Entities.WM.RiskControlEntities;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 明细红字确认单
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ElraDor.ViewModel.ViewModelBase
    {
        /// <summary>
        /// 校验发票代码、发票号码及红字通知单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool getZsxmDm(out Object callBack)
        {
            // flag only ever goes from false to true here, so the method returns true if any
            // check, including those in CheckHzdItem, failed.
            bool flag = false;
            // Only CheckHzdItem can set this, through ref, so it stays null when there are no
            // notice rows.
            object callBackValue = null;
            //发票代码
            if (string.IsNullOrEmpty(DataEntity.fpdm) || DataEntity.fpdm.Trim().Length != 10)
            {
                ErrorEntity.FpdmError = true;
                flag = true;
            }
            else
            {
                ErrorEntity.FpdmError = false;
            }
            //发票号码
            if (string.IsNullOrEmpty(DataEntity.fphm) || DataEntity.fphm.Trim().Length != 8)
            {
                ErrorEntity.FphmError = true;
                flag = true;
            }
            else
            {
                ErrorEntity.FphmError = false;
            }
            // Each notice row is checked through CheckHzdItem, which shares flag and callBackValue
            // by ref and can set them.
            DeclarationsHzdCollection.ToList().ForEach(pp => CheckHzdItem(pp, ref flag, ref callBackValue));
            // The duplicate lookup runs only when both fields passed their length checks, so a
            // malformed code or number never hits the database.
            if (!ErrorEntity.FpdmError && !ErrorEntity.FphmError
                && !string.IsNullOrEmpty(DataEntity.fpdm) && !string.IsNullOrEmpty(DataEntity.fphm))
            {
                // The key is the plain concatenation, untrimmed: fpdm "1234567890" and fphm
                // "00001234" give "123456789000001234".
                string hzxxbbh = DataEntity.fpdm + DataEntity.fphm;
                // Only results[0] is compared below, so with several matches the other rows are
                // ignored.
                IList<kp_hzd> results = _bizLogic.QueryEntityByColum<kp_hzd>("wm_kp_hzd", "kp_hzd_bh", hzxxbbh);
                if (results.Count > 0)
                {
                    // An existing notice is accepted only when it is the one currently selected
                    // and _isAddMode is false; otherwise both fields are marked as errors.
                    if (SelectFpDetailItem != null && results[0].kp_hzd_bh.Equals(SelectFpDetailItem.kp_hzd_bh) && !_isAddMode)
                    {
                        ErrorEntity.FpdmError = false;
                        ErrorEntity.FphmError = false;
                    }
                    else
                    {
                        ErrorEntity.FpdmError = true;
                        ErrorEntity.FphmError = true;
                        flag = true;
                    }
                }
                else
                {
                    // With no stored notice, a duplicate is still possible among detail rows added
                    // in this session, but that is only checked when _isAddMode is true.
                    IEnumerable<FpDetailInfo> sameList = _isAddMode ? DeclarationsFpDetailCollection.ToList().Where(pp => IsSameInvoice(pp, hzxxbbh)) : null;
                    // sameList is null outside add mode, which makes this branch clear both
                    // errors.
                    if (sameList != null && sameList.ToList().Count > 0)
                    {
                        ErrorEntity.FpdmError = true;
                        ErrorEntity.FphmError = true;
                        flag = true;
                    }
                    else
                    {
                        ErrorEntity.FpdmError = false;
                        ErrorEntity.FphmError = false;
                    }
                }
            }
            // The out value is assigned only here, after all checks have run.
            callBack = callBackValue;
            return flag;
        }

        /// <summary>
        /// 异步计算金额合计
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcTotalAsync()
        {
            // CalcTotal runs on a thread-pool task that is not awaited, so callers return before
            // totals change and its exceptions do not reach their catch blocks.
            Action proc2 = ()=>CalcTotal();
            Task.Factory.StartNew(proc2);
        }

        /// <summary>
        /// 校验单元格内容并计算合计
        /// </summary>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDetailTextChanged(ElraDor.Interactivity.ExCommandParameter b)
        {
            // Any failure, such as Convert.ToDecimal on empty or non-numeric text like "abc", ends
            // in a warning box instead of propagating.
            try
            {
                // A sender that is not a TextBox throws on this cast, so the null check only
                // covers a null sender.
                TextBox param = (TextBox)b.Sender;
                if (param != null)
                {
                    // The cell's Tag names its column; a null Tag throws here and is caught below.
                    if ("fpdm".Equals(param.Tag.ToString()))
                    {//发票代码
                        if (string.IsNullOrEmpty(DataEntity.fpdm) || DataEntity.fpdm.Trim().Length != 10)
                        {
                            ErrorEntity.FpdmError = true;
                        }
                        else
                        {
                            ErrorEntity.FpdmError = false;
                        }
                        // Header fields return early and never reach SetDetailValue or CalcAmt.
                        return;
                    }
                    if ("fphm".Equals(param.Tag.ToString()))
                    {//发票号码
                        if (string.IsNullOrEmpty(DataEntity.fphm) || DataEntity.fphm.Trim().Length != 8)
                        {
                            ErrorEntity.FphmError = true;
                        }
                        else
                        {
                            ErrorEntity.FphmError = false;
                        }
                        return;
                    }
                    // Cell edits are handled only when a row is already selected; the selection is
                    // then replaced by the edited row.
                    if (SelectItemKp_tzd == null)
                    {
                        return;
                    }
                    // If DataContext is not a kp_tzd_glxx, the selection becomes null and the next
                    // property access throws into the catch.
                    SelectItemKp_tzd = param.DataContext as kp_tzd_glxx;
                    string cellName = param.Tag.ToString();
                    if (cellName == "spmc")
                    {//商品名称
                        if (!string.IsNullOrEmpty(param.Text))
                        {
                            SelectItemKp_tzd.spmc_tip = "";
                        }
                        else
                        {
                            SelectItemKp_tzd.spmc_tip = "商品名称不能为空";
                        }
                    }
                    else if (cellName == "je")
                    {//不含税金额
                        // The tip is set for a positive value and cleared for zero or less: "100"
                        // sets it, "-100" clears it.
                        if (Convert.ToDecimal(param.Text) > new decimal(0))
                        {
                            SelectItemKp_tzd.je_tip = "金额输入有误";
                        }
                        else
                        {
                            SelectItemKp_tzd.je_tip = "";
                        }
                        // Remaining amounts are recalculated only for rows not yet tied to a
                        // notice number.
                        if (string.IsNullOrEmpty(SelectItemKp_tzd.hzxxbbh))
                        {
                            decimal usedAmount = new decimal(0);
                            // usedAmount is the sum of GetUsedAmount over every detail row in the
                            // collection.
                            DeclarationsFpDetailCollection.ToList().ForEach(pp => usedAmount += GetUsedAmount(pp));
                            // E.g. kp_je 1000 and usedAmount 300 give bhsje 700; entering 500,
                            // which is below 700, sets kp_hcje to 700.
                            decimal bhsje = SelectItemKp_tzd.kp_je - usedAmount;
                            if (Convert.ToDecimal(param.Text) < bhsje)
                            {
                                SelectItemKp_tzd.kp_hcje = bhsje;
                            }
                        }
                    }
                    else if (cellName == "flv")
                    {//税率
                        if (Convert.ToDecimal(param.Text) > new decimal(0))
                        {
                            SelectItemKp_tzd.flv_tip = "税率输入有误";
                        }
                        else
                        {
                            SelectItemKp_tzd.flv_tip = "";
                        }
                    }
                    else if (cellName == "hsje")
                    {//含税金额
                        if (Convert.ToDecimal(param.Text) > new decimal(0))
                        {
                            SelectItemKp_tzd.hsje_tip = "含税金额输入有误";
                        }
                        else
                        {
                            SelectItemKp_tzd.hsje_tip = "";
                        }
                    }
                    else if (cellName == "se")
                    {//税额
                        // An entry below kp_se copies the full kp_se into kp_hcse.
                        if (Convert.ToDecimal(param.Text) < SelectItemKp_tzd.kp_se)
                        {
                            SelectItemKp_tzd.kp_hcse = SelectItemKp_tzd.kp_se;
                        }
                        else
                        {
                            SelectItemKp_tzd.hsje_tip = "";
                        }
                    }
                    // Every grid cell reaches this, including tags not handled above, so the value
                    // is stored and totals recalculated.
                    SetDetailValue(param.Tag.ToString(), param.Text);
                    CalcAmt();
                }
            }
            catch (Exception err)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, err.Message, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 添加发票明细数据
        /// </summary>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFpDetail(object b)
        {
            Object callBack;
            try
            {
                bool hasHzd = false;
                // When _isAddMode is true, at least one notice row is required before a detail
                // row can be added.
                if (_isAddMode && DeclarationsHzdCollection.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请先添加红字通知单明细", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                callBack = null;
                // Validation runs only when notice rows exist; in edit mode with none, the method
                // goes straight to the totals.
                if (DeclarationsHzdCollection.Count > 0)
                {
                    hasHzd = getZsxmDm(out callBack);
                    b.Equals(callBack);
                }
                // The ErrorEntity flags are already set for the UI, so nothing more is done on
                // failure.
                if (hasHzd)
                {
                    return;
                }
                // Outside add mode no row is added and only the totals are recalculated.
                if (_isAddMode)
                {
                    FpDetailInfo fpInfo = new FpDetailInfo();
                    //根据主表数据生成明细
                    fpInfo.fpdm = DataEntity.fpdm;
                    fpInfo.fphm = DataEntity.fphm;
                    fpInfo.kp_date = DataEntity.kp_date;
                    // ToList gives the new row its own list, so later additions to or removals
                    // from the notice collection do not change the rows it holds.
                    fpInfo.glxxList = DeclarationsHzdCollection.ToList();
                    DeclarationsFpDetailCollection.Add(fpInfo);
                }
                // Totals are recalculated in the background, so they can appear after this method
                // returns.
                CalcTotalAsync();//计算一次合计
            }
            catch (Exception err)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, err.Message, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }
      
        /// <summary>
        /// 刷新发票明细数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshFpDetail()
        {
            // Reloading the detail rows is left entirely to GetFpDetailData.
            GetFpDetailData();
        }
    }
}
