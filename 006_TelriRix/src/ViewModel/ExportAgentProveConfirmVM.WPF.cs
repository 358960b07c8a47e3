/*
 * Checks the declaration lines loaded for the current export-agent proof against the commodity and
 * trade-mode reference collections, and collects error messages for each line before the flow may
 * move on. CheckCmcodeType runs four LINQ joins over the kjdl_info rows. The first three fill
 * nameLookup and valueLookup with the first message for each kjdl_ID, and the fourth picks out
 * lines whose trade mode is "0214". Those "0214" lines go through a CodeSelectionContext that
 * holds the shared checkState and this view model as owner. The messages then either open the
 * tax-rebate flyout, when checkItems has entries, or go to UserDefineExecute before the finish
 * step and tab 3 are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.ResourceDic;
using ElraDor.ResourceDic.Helper;
using CommodityCode = Entities.CommodityCode;

namespace TelriRix.ViewModel
{
    #region 出口退税代理证明
    public partial class ExportAgentProveConfirmVM
    {
        #region 检查征退税标志货物税则号
        // Called by .HlEntries CheckCmcodeFirst and .UnpricedJoinAndHandlers once the codes are right. Its entity members were those of
        // another version; they read the built ones: goods code gdsMtno -> cmcode, goods category
        // rulLvgdsCatgCD -> splb, rule version rulVer -> tsflag, declared tariff code txarRefDclrHscd ->
        // hgcode, tax type txarTypcd -> sb_flag, trade mode trmodcd/Tdcode/TdTxt -> tdcode/tdname,
        // currency bizType -> bicode, ID -> kjdl_ID.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckCmcodeType()
        {
            try
            {
                // checkState is handed to the selection context below as its records holder, so
                // the records built for trade mode "0214" reach the context through this object.
                var checkState = new CmcodeCheckState();
                // The status text is loaded from the language resource for the user's template
                // before any query runs.
                ShowCheckText = ReadXmlResource.LoadLanResource(
                                        "CheckingTaxType".ToString(),
                                        UserTemplate.GetUserTemplate().LanguageClassName);
                // The three lookups are instance state shared across runs; clearing them first
                // keeps messages from an earlier check out of this run's alert list.
                nameLookup.Clear();
                valueLookup.Clear();
                parameterLookup.Clear();
                //商品编码错误
                var dicclkjdlID = new Dictionary<string, List<string>>();
                // The filter dictionary maps the column name kjdl_ID to every ID in
                // _customsDeclarationCopy, so one query returns the kjdl_info rows for all copied
                // declarations at once.
                dicclkjdlID.Add("kjdl_ID", _customsDeclarationCopy.Select(f => f.kjdl_ID).ToList());
                customsInfos = customerDeclarationQuery.GetTableAsDetails<kjdl_info>(
                    "kjdl_info",
                    "",
                    dicclkjdlID);
                // The join on cmcode is inner, so lines whose code is missing from
                // Collections_Cmcode are never flagged. The category rule takes splb "10", or an
                // empty splb with tsflag "2012". The hgcode rule flags any code not starting with
                // "11", and flags a "11" code only when its third and fourth characters differ:
                // "1123..." is flagged, "1122..." is not.
                var errorCmcodeJoin =
                customsInfos.Join(Collections_Cmcode,
                               g => g.cmcode ,
                               h => h.cmcode,
                               (g, h) => new { g, h }).Where(
                               r =>
                               (r.h.splb == "10"
                               || (r.h.tsflag == "2012" && string.IsNullOrEmpty(r.h.splb))) &&
                               r.g.hgcode != null &&
                               (!r.g.hgcode.StartsWith("11")
                               || r.g.hgcode[2] != r.g.hgcode[3]));

                // Each hit becomes the line's ycj_no and cmcode formatted through the "Concat"
                // resource, and Distinct removes repeats of the same ID and text pair.
                var joinO =
                   errorCmcodeJoin.Select(d => new
                   {
                       d.g.kjdl_ID,
                       ycj_no = string.Format(
                           ReadXmlResource.LoadLanResource("Concat".ToString(),
                               UserTemplate.GetUserTemplate().LanguageClassName),
                           d.g.ycj_no, d.h.cmcode)
                   }).Distinct().ToList();

                // One line may match several codes; only the first message for each kjdl_ID is
                // kept, and later ones are skipped rather than overwriting it.
                foreach (var item in joinO)
                {
                    if (nameLookup.ContainsKey(item.kjdl_ID))
                    {
                        continue;
                    }
                    nameLookup.Add(item.kjdl_ID, item.ycj_no);
                }

                //加工成品编码错误
                var dayuYeaerErrorCmcodeJoin =
                customsInfos.Where(
                    j => !j.cmcode.StartsWith("9"))
                    .Join(Collections_Cmcode,
                               g => g.cmcode,
                               h => h.cmcode,
                               (g, h) => new { g, h }).Where(
                               r =>
                                r.h.splb == "20"
                               && r.g.hgcode != null &&
                               (!r.g.hgcode.StartsWith("11")
                               || r.g.hgcode[2] != r.g.hgcode[3])
                               && r.g.sb_flag != null && r.g.sb_flag != "2");

                // The second rule flags codes not starting with "9" that have splb "20", fail the
                // same hgcode rule as above, and have a non-null sb_flag other than "2". Its
                // messages use the same "Concat" format as the first rule.
                var dayuYeaerErrorCmcodeJoinO =
                   dayuYeaerErrorCmcodeJoin.Select(d => new
                   {
                       d.g.kjdl_ID,
                       ycj_no = string.Format(
                           ReadXmlResource.LoadLanResource("Concat".ToString(),
                               UserTemplate.GetUserTemplate().LanguageClassName),
                           d.g.ycj_no, d.h.cmcode)
                   }).Distinct().ToList();
                // These messages go into valueLookup before the trade-mode messages, so when a
                // line fails both rules this text wins and the later one is dropped by the
                // ContainsKey check.
                if (dayuYeaerErrorCmcodeJoinO.Count > 0)
                {
                    foreach (var item in dayuYeaerErrorCmcodeJoinO)
                    {
                        if (valueLookup.ContainsKey(item.kjdl_ID))
                        {
                            continue;
                        }
                        valueLookup.Add(item.kjdl_ID, item.ycj_no);
                    }
                }

                //贸易方式错误
                var errorTdcodeJoin =
                customsInfos.Where(
                                 gd => !(gd.cmcode.StartsWith("85")
                                 || gd.cmcode.StartsWith("8544.69.1000")
                                 || gd.cmcode.StartsWith("8544.69.9000")
                                 || gd.cmcode.StartsWith("8473.30.1900")
                                 || gd.cmcode.StartsWith("8473.30.9000")
                                 || gd.cmcode.StartsWith("8443"))
                        ).Join(Collections_Cmcode,
                               g => g.cmcode ,
                               h => h.cmcode,
                               (g, h) => new { g, h }).Join(Collections_Tdcode,
                                                         hy => hy.g.tdcode,
                                                         plc => plc.tdcode,
                                                       (hy, plc) => new { hy, plc }).Where(
                         result =>
                         result.hy.h.splb == "10"
                         || (result.hy.h.tsflag == "2012" && string.IsNullOrEmpty(result.hy.h.splb)));
                // The third rule skips codes starting with "85", "8443" or the two listed
                // "8473.30" codes. Its join on tdcode to Collections_Tdcode keeps only lines whose
                // trade mode is in that collection and whose category is splb "10", or an empty
                // splb with tsflag "2012". Here the message is the bare ycj_no, with no code
                // attached.
                var errorTdcodeJoinO =
                    errorTdcodeJoin.Select(
                            d =>
                            new
                            {
                                d.hy.g.kjdl_ID,
                                d.hy.g.ycj_no
                            }).Distinct().ToList();

                if (errorTdcodeJoinO.Count > 0)
                {
                    foreach (var item in errorTdcodeJoinO)
                    {
                        if (valueLookup.ContainsKey(item.kjdl_ID))
                        {
                            continue;
                        }
                        valueLookup.Add(item.kjdl_ID, item.ycj_no);
                    }
                }

                // ClearPagedRows runs through newDispatcher.Invoke, which blocks until the
                // dispatcher's thread has run it, so the rows are cleared before the selection
                // step below starts.
                this.newDispatcher.Invoke(new Action(() => ClearPagedRows()));

                //分割币制
                var fenGeErrorBizTypeJoin =
                customsInfos.Where(
                    j => !(j.cmcode.StartsWith("85") || j.cmcode.StartsWith("8544.69.1000")
                    || j.cmcode.StartsWith("8544.69.9000") || j.cmcode.StartsWith("8473.30.1900")
                    || j.cmcode.StartsWith("8473.30.9000") || j.cmcode.StartsWith("8443")))
                    .Join(Collections_Cmcode,
                              g => g.cmcode,
                              h => h.cmcode,
                              (g, h) => new { g, h }).Join(Collections_Tdcode,
                                                        hy => hy.g.tdcode,
                                                        plc => plc.tdcode,
                                                      (hy, plc) => new { g = hy, c = plc }).Where(
                        result =>
                            (result.g.h.splb == "10"
                            || (result.g.h.tsflag == "2012" && string.IsNullOrEmpty(result.g.h.splb))) &&
                            result.c.tdcode == "0214");
                // The fourth rule repeats the third rule's exclusions and joins and keeps only
                // trade mode "0214". Each hit becomes an entry of kjdl_ID, a "Confirm2" text built
                // from cmcode, trade-mode name and bicode, then ycj_no and cmcode. Distinct here
                // depends on how CodeEntry defines equality.
                checkState.Records =
                    fenGeErrorBizTypeJoin.Select(
                           d =>
                           new CodeEntries.CodeEntry<string, string, string, string>(d.g.g.kjdl_ID,
                               string.Format(ReadXmlResource.LoadLanResource("Confirm2", UserTemplate.GetUserTemplate().LanguageClassName), d.g.h.cmcode, d.c.tdname, d.g.g.bicode),
                               d.g.g.ycj_no,
                               d.g.h.cmcode)).Distinct().ToList();
                // With no "0214" hits no selection context is created, and checkState.Records
                // stays an empty list.
                if (checkState.Records.Count > 0)
                {
                    var selection = new CodeSelectionContext();
                    selection.RecordsHolder = checkState;
                    selection.Owner = this;
                    selection.TdcodeModels = new List<ElraDor.Model.DataCheckTdcodeModel>();
                    // Every tdcode from GetIsTaxRebateByTdcodes is passed to ParseLine first, and
                    // then each distinct cmcode among the hits goes to ProcessCodeSelection. The
                    // context starts with an empty TdcodeModels list.
                    var taxRebateTdcodes = new ElraDor.Model.OptionXmlCommon().GetIsTaxRebateByTdcodes();
                    taxRebateTdcodes.ForEach(selection.ParseLine);
                    var cmcodes = fenGeErrorBizTypeJoin.Select(d => d.g.h.cmcode).Distinct().ToList();
                    cmcodes.ForEach(selection.ProcessCodeSelection);
                }

                // Alert texts are built in a fixed order: code errors first, then the value
                // errors, then the parameter entries. A null stored value is shown as an empty
                // string.
                var ListAlertP = new List<string>();
                if (nameLookup.Count > 0)
                {
                    foreach (string key in nameLookup.Keys)
                    {
                        ListAlertP.Add(string.Format(ReadXmlResource.LoadLanResource("Confirm0",
                                   UserTemplate.GetUserTemplate().LanguageClassName), key,
                                   (nameLookup[key] == null ? "" : nameLookup[key])));
                    }

                }

                if (valueLookup.Count > 0)
                {
                    foreach (string key in valueLookup.Keys)
                    {
                        ListAlertP.Add(string.Format(ReadXmlResource.LoadLanResource("Confirm3",
                                 UserTemplate.GetUserTemplate().LanguageClassName), key,
                                 (valueLookup[key] == null ? "" : valueLookup[key])));
                    }

                }

                if (parameterLookup.Count > 0)
                {
                    foreach (string key in parameterLookup.Keys)
                    {
                        // Unlike the other two formats, "processtradeParameter" receives only the
                        // stored value and not the key.
                        ListAlertP.Add(string.Format(ReadXmlResource.LoadLanResource("processtradeParameter",
                                   UserTemplate.GetUserTemplate().LanguageClassName),
                                   (parameterLookup[key] == null ? "" : parameterLookup[key])));
                    }

                }

                // A non-empty checkItems takes priority. The tax-rebate flyout opens with the
                // alerts and check items, and the state becomes WritingTaxRebateSucceed without
                // calling UpdataFlag.
                if (checkItems.Count > 0)
                {
                    IsOpen_FlyTaxRebate = true;
                    SqlListSplx = ListAlertP;
                    DataCheckTdcodeModels = checkItems;
                    this.SelectItemState = ItemState.WritingTaxRebateSucceed;
                }
                else if (ListAlertP.Count > 0)
                {
                    // When UserDefineExecute returns false nothing else happens: the lookups keep
                    // their messages, and the state and selected tab stay as they were.
                    if (customerDeclarationQuery.UserDefineExecute(ListAlertP))
                    {
                        this.UpdataFlag();
                        this.SelectItemState = ItemState.DeterminationWarehouse;
                        nameLookup.Clear();
                        valueLookup.Clear();
                        IsCheckFinishFlyoutOpen = true;
                        this.SelectedIndex = 3;
                        this.SelectItemState = ItemState.DeterminationWarehouse;
                    }
                }
                else
                {
                    // With no check items and no alerts, the flag update and the move to tab 3
                    // happen directly, without calling UserDefineExecute.
                    this.UpdataFlag();
                    this.SelectItemState = ItemState.DeterminationWarehouse;
                    IsCheckFinishFlyoutOpen = true;
                    this.SelectedIndex = 3;
                    this.SelectItemState = ItemState.DeterminationWarehouse;
                }

            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is the full text of
                // the original and whose inner exception is the original.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion
    }
    #endregion
}
