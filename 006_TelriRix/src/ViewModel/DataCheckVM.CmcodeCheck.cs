/*
 * Runs the commodity-code step of the data check. It loads the declarations to check by mode and
 * declare system, plus the adjustment codes and the commodity codes that fall in their date range.
 * It then runs two passes over declarations whose code has no active commodity pair, queuing
 * result records to the UI dispatcher and removing resolved declarations from exportList and
 * filteredExports. Declarations left in filteredExports either get their commodity names written
 * back to the database in batched SQL or are queued for display. A CheckResultState is shared with
 * the queued actions and replaced whenever a new record starts. Empty dispatcher Invokes wait for
 * queued work before the UI collections are read, and the final counts decide Succeed or Error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using MiroMex;
using Entities;
using ETRIMP_Common;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using TelriRix.Model;
using System.Windows.Threading;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    #region 类DataCheckVM
    /// <summary>
    /// 类DataCheckVM
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        #region 方法CheckCmcode()
        /// <summary>
        /// 检查商品代码,并完善填充数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CheckCmcode()
        {
            try
            {
                // state is handed to every context and queued action. It is replaced, not changed
                // in place, whenever a new record begins, so earlier queued actions keep their own
                // dictionaries.
                CheckResultState state = new CheckResultState();
                state.DataCheckOwner = this;

                // The UI is reset to "in progress" before any query runs.
                this.IsOpen_FlyCommodityCode = false;
                this.CheckBgdItem = CheckBgdItem.商品代码;
                this.CheckBgdStatus = CheckBgdStatus.Proceed;
                this.ShowCheckText = "开始进行商品代码检查...";

                List<CustomsDeclarationForCheckCmcode> list_customsDeclaration = new List<CustomsDeclarationForCheckCmcode>();

                Dictionary<string, List<string>> dic_condition = new Dictionary<string, List<string>>();
                List<string> whereCode = null;
                // The declare system type decides which SBVersionType values are accepted.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.电子口岸)
                {
                    whereCode = new List<string>() { "EEB", "EEBPENDING", "HandBook" };
                }
                else
                {
                    whereCode = new List<string>() { "EEB", "EEB_202" };
                }

                // Both modes query the same table and column. They differ only in which content
                // field of the copied declarations forms the condition, and any other mode leaves
                // declarations as it was.
                switch (this._cargoOrProduct)
                {
                    case Inquire.Product:
                        dic_condition.Add("T_E_CmplxCntntType", this._customsDeclarationCopy.Select(mod => mod.CmplxCntntType).ToList());
                        dic_condition.Add("SBVersionType", whereCode);
                        // The EntrustType condition is added only when the switch is on.
                        if (GetIsWelviZoSwitch())
                        {
                            dic_condition.Add("EntrustType", this.checkMessages);
                        }
                        this.declarations = this.declarationQuery.GetTableAsDetails<Entities.CustomsDeclaration.CustomsDeclarationForExport>("CustomerDeclareJBXX", "Cmplx_Content", dic_condition);

                        break;
                    case Inquire.Cargo:
                        dic_condition.Add("T_E_CmplxCntntCargo", this._customsDeclarationCopy.Select(mod => mod.CargoCmplxCntnt).ToList());
                        dic_condition.Add("SBVersionType", whereCode);
                        if (GetIsWelviZoSwitch())
                        {
                            dic_condition.Add("EntrustType", this.checkMessages);
                        }
                        this.declarations = this.declarationQuery.GetTableAsDetails<Entities.CustomsDeclaration.CustomsDeclarationForExport>("CustomerDeclareJBXX", "Cmplx_Content", dic_condition);

                        break;
                    default:
                        break;
                }

                // With nothing to check, the step succeeds before the commodity tables are even
                // loaded.
                if (this.declarations.Count() == 0)
                {
                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                    this.SetItemState(ItemState.Success);
                    return;
                }

                //查询待补现商归类
                this.adjustmentCodes = this.declarationQuery.GetTableInfo<AdjustmentCommodityCode>("AdjustmentCommodityCode");

                // 查询商品代码信息
                this.commodityCodes = this.declarationQuery.GetTableCmdyInfo<CommodityCode>(
                    "CommodityInfo"
                    , this.declarations.Max(model => model.DeclEdate).ToString("yyyyMMdd")
                    , this.declarations.Min(model => model.DeclEdate).ToString("yyyyMMdd"));

                // 复制经营企业清单
                this.exportList = this.declarations.ToList();

                // 复制待查清单（剔除已进行归类的数据）
                this.filteredExports = this.declarations.ToList();

                // A GroupJoin against the active declaration–commodity pairs, keeping only empty
                // groups, keeps the declarations that have no active pair, which is a left
                // anti-join.
                var unmatchedDeclarations = this.declarations
                    .GroupJoin(
                        this.declarations
                            .Join(this.commodityCodes, ConvertOuterText, ConvertFjText, CreateCommodityPair)
                            .Where(IsActiveCommodityPair)
                            .Select(MakeCommodityIdItem),
                        ConvertCommodityText, GetCommodityItemId, CreateDeclarationIdItems)
                    .Where(HasNoItems)
                    .Select(GetDeclaration);

                // GroupJoin followed by SelectMany with a default element is a left outer join
                // against the commodity codes. The rows are then filtered, grouped per
                // declaration, and only groups passing HasMultipleRows are kept.
                var duplicatedRows = unmatchedDeclarations
                    .GroupJoin(this.commodityCodes, GetUnitCount, GetUnitWeight, CreateDeclarationCommodities)
                    .SelectMany(GetCommoditiesOrDefault, CreateGroupedCommodity)
                    .Where(MatchesCommodityInPeriod)
                    .Select(ToDeclarationCommodityRow)
                    .GroupBy(GetRowDeclaration)
                    .SelectMany(GroupRowsOrEmpty, CreateGroupRowPair)
                    .Where(HasMultipleRows)
                    .Select(GetGroupRow)
                    .ToList();

                // Both dictionaries start as null, so a record appended to an existing entry never
                // creates them.
                state.cmcode = null;
                state.BgdNoLookup = null;

                if (duplicatedRows.Count > 0)
                {
                    foreach (var row in duplicatedRows)
                    {
                        ExportCheckContext exportContext = new ExportCheckContext();
                        exportContext.parent = state;
                        exportContext.recordSource = row;
                        // Where is deferred, so each Any or First call enumerates cmcodeChecks
                        // again.
                        var modelCmcode = this.cmcodeChecks.Where(exportContext.IsInvalidCodeMatch);

                        // The key joins the declaration id and the bgd number with a separator.
                        // The final SQL loop splits keys on commas and keeps the first part.
                        string bgdKey = string.Concat(GetDeclarationId(exportContext.recordSource.GetKey()), GetResourceString(1048), GetBgdNo(exportContext.recordSource.GetKey()));
                        string bgdValue = (string)GetSpxh(exportContext.recordSource.GetKey());

                        if (modelCmcode.Any())
                        {
                            // An existing record gains this key and region only when they are
                            // missing, so repeated rows add nothing twice.
                            if (modelCmcode.First().bgd_no != null && !modelCmcode.First().bgd_no.ContainsKey(bgdKey))
                            {
                                modelCmcode.First().bgd_no.Add(bgdKey, bgdValue);
                            }

                            if (modelCmcode.First().cmcode_Effective != null && !modelCmcode.First().cmcode_Effective.ContainsKey(exportContext.recordSource.GetRegion()))
                            {
                                string[] str = { exportContext.recordSource.GetCategory(), exportContext.recordSource.GetStatus().ToString(CultureInfo.InvariantCulture), exportContext.recordSource.GetTag() };
                                modelCmcode.First().cmcode_Effective.Add(exportContext.recordSource.GetRegion(), str);
                            }
                        }
                        else
                        {
                            // A fresh state with new dictionaries is made before queuing. The
                            // queued AddCmcodeRecord runs later and must see this row's data, not
                            // that of rows handled after it.
                            state = new CheckResultState();
                            state.DataCheckOwner = this;
                            exportContext.parent = state;
                            state.cmcode = new Dictionary<string, string[]>();
                            state.BgdNoLookup = new Dictionary<string, string>();

                            string[] str = { exportContext.recordSource.GetCategory(), exportContext.recordSource.GetStatus().ToString(CultureInfo.InvariantCulture), exportContext.recordSource.GetTag() };

                            state.cmcode.Add(exportContext.recordSource.GetRegion(), str);
                            state.BgdNoLookup.Add(bgdKey, bgdValue);

                            // BeginInvoke only queues the addition. The collections are read only
                            // after the empty Invoke further down.
                            this.newDispatcher.BeginInvoke(new Action(exportContext.AddCmcodeRecord));
                        }

                        // Declarations matching this row are dropped from both lists, so the
                        // second pass and the final filter skip them.
                        foreach (CustomsDeclarationForExport modelJy in this.declarations.Where(exportContext.MatchesExportRecord))
                        {
                            this.exportList.Remove(modelJy);
                            this.filteredExports.Remove(modelJy);
                        }
                    }

                    // An empty Invoke at Normal priority waits until the additions queued earlier
                    // at the same priority have run. That makes CollectionsKzm_Cmcode complete
                    // before the loop below reads it.
                    this.newDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { }));

                    foreach (var item in this.CollectionsKzm_Cmcode)
                    {
                        // Only a record with exactly one effective code gets that code
                        // preselected. Otherwise the index is -1 and nothing is selected.
                        if (item.cmcode_Effective.Count != 1)
                        {
                            SetSelectedIndex(item, -1);
                            continue;
                        }
                        SetSelectedIndex(item, 0);
                    }
                }

                // This is the same anti-join and outer-join shape, run on exportList, which no
                // longer holds the declarations the first pass resolved.
                var remainingRows = this.exportList
                    .GroupJoin(
                        this.exportList
                            .Join(this.commodityCodes, ReadCellText2, ReadCellValue2, PairDeclarationWithCommodity)
                            .Where(IsActiveCommodityPair)
                            .Select(WrapCustomsId),
                        CastToText2, GetCustomsId, PairDeclarationWithIds)
                    .Where(HasNoIds)
                    .Select(GetDeclarationFromIdGroup)
                    .GroupJoin(this.commodityCodes, OneForCount, OneForSum, PairDeclarationWithCommodities)
                    .SelectMany(CommoditiesOrEmpty, PairWithCommodity)
                    .Where(MatchesCommodityPrefix)
                    .Select(ToCommodityReportRow)
                    .GroupBy(GetReportDeclaration)
                    .SelectMany(ReportRowsOrEmpty, CreateReportRowGroup)
                    .Where(HasReportRows)
                    .Select(GetGroupHead)
                    .ToList();

                if (remainingRows.Count > 0)
                {
                    foreach (var row in remainingRows)
                    {
                        CollectionCheckContext collectionContext = new CollectionCheckContext();
                        collectionContext.parent = state;
                        collectionContext.recordSupplier = row;
                        // A match is looked for first among the shown sub-records, then in the
                        // local list that will be written straight to the database.
                        var modelCmcode_Sub = this.CollectionsSub_Cmcode.Where(collectionContext.MatchesInvalidCodeRecord);
                        var modelCmcode_List = list_customsDeclaration.Where(collectionContext.MatchesInvalidCodeEntry);

                        string bgdKey = string.Concat(GetDeclarationId(collectionContext.recordSupplier.GetKey()), GetResourceString(1048), GetBgdNo(collectionContext.recordSupplier.GetKey()));
                        string bgdValue = (string)GetSpxh(collectionContext.recordSupplier.GetKey());

                        if (modelCmcode_Sub.Any())
                        {
                            if (modelCmcode_Sub.First().bgd_no != null && !modelCmcode_Sub.First().bgd_no.ContainsKey(bgdKey))
                            {
                                modelCmcode_Sub.First().bgd_no.Add(bgdKey, bgdValue);
                            }
                        }
                        else if (modelCmcode_List.Any())
                        {
                            if (modelCmcode_List.First().bgd_no != null && !modelCmcode_List.First().bgd_no.ContainsKey(bgdKey))
                            {
                                modelCmcode_List.First().bgd_no.Add(bgdKey, bgdValue);
                            }
                        }
                        else
                        {
                            // The new state keeps the previous cmcode dictionary, which may be
                            // null, but gets its own BgdNoLookup.
                            CheckResultState rowState = new CheckResultState();
                            rowState.DataCheckOwner = this;
                            rowState.cmcode = state.cmcode;
                            state = rowState;
                            collectionContext.parent = state;
                            state.BgdNoLookup = new Dictionary<string, string>();
                            state.BgdNoLookup.Add(bgdKey, bgdValue);

                            // Rows passing the tsflag or CompareAmount test are collected for the
                            // direct database update at the end instead of being shown for review.
                            if (collectionContext.recordSupplier.tsflag == (string)GetResourceString(2890) || CompareAmount(collectionContext.recordSupplier.GetAmount(), 0.00m))
                            {
                                CustomsDeclarationForCheckCmcode modelCmcodeTemp = new CustomsDeclarationForCheckCmcode();
                                modelCmcodeTemp.bgd_no = state.BgdNoLookup;
                                SetCmcodeInvalid(modelCmcodeTemp, GetCmcode(collectionContext.recordSupplier.GetKey()));
                                SetCmnameInvalid(modelCmcodeTemp, GetCmname2(collectionContext.recordSupplier.GetKey()));
                                SetLjDateText(modelCmcodeTemp, GetLjDate(collectionContext.recordSupplier.GetKey()).ToString("yyyyMMdd"));
                                SetSbDateText(modelCmcodeTemp, GetSbDate(collectionContext.recordSupplier.GetKey()).ToString("yyyyMMdd"));
                                SetCmcodeEffective(modelCmcodeTemp, collectionContext.recordSupplier.GetEffectiveCode());
                                SetCmnameEffective(modelCmcodeTemp, collectionContext.recordSupplier.GetEffectiveName());
                                SetTslEffective(modelCmcodeTemp, collectionContext.recordSupplier.GetAmount());
                                list_customsDeclaration.Add(modelCmcodeTemp);
                            }
                            else
                            {
                                // All other rows are queued for display as sub-records.
                                this.newDispatcher.BeginInvoke(new Action(collectionContext.AddCmcodeSubRecord));
                            }
                        }

                        // The second pass removes only from filteredExports, and exportList is not
                        // used again.
                        foreach (CustomsDeclarationForExport modelJy in this.declarations.Where(collectionContext.MatchesExportSubRecord))
                        {
                            this.filteredExports.Remove(modelJy);
                        }
                    }
                }

                // codeNames is keyed by declaration id. A second export with the same id makes Add
                // throw, and the outer catch rethrows that.
                Dictionary<string, string> codeNames = new Dictionary<string, string>();
                // state.ExportDeclarations is the same collection object as declarations, so
                // whatever ClearExportList does to it is seen through both.
                state.ExportDeclarations = this.declarations;
                ClearExportList(state.ExportDeclarations);

                CommodityFilter filter = new CommodityFilter();
                filter.parent = state;
                // An export whose code matches a commodity has its name recorded for update. An
                // export with neither a commodity nor an adjustment match is kept for display.
                foreach (CustomsDeclarationForExport export in this.filteredExports)
                {
                    filter.export = export;
                    var matchedCodes = this.commodityCodes.Where(filter.MatchesCommodityExport);
                    if (matchedCodes.Count() != 0)
                    {
                        codeNames.Add((string)GetDeclarationId(filter.export), (string)GetCommodityName(matchedCodes.First()));
                        continue;
                    }

                    var adjustments = this.adjustmentCodes.Where(filter.MatchesAdjustmentCode);
                    if (adjustments.Count() == 0)
                    {
                        state.ExportDeclarations.Add(filter.export);
                    }
                }

                #region 经营企业的归类链接更新到数据库
                if (codeNames.Count() > 0)
                {
                    try
                    {
                        // One SQL statement is built per group, covering all declaration ids that
                        // share that group's value.
                        var codeGroups = codeNames.GroupBy(GetPairValue);
                        List<string> sqlList = new List<string>();
                        string sqlFormat = (string)GetResourceString(43240);
                        foreach (var codeGroup in codeGroups)
                        {
                            BgdTextBuilder textBuilder = new BgdTextBuilder();
                            textBuilder.State = state;
                            textBuilder.Builder = new StringBuilder();
                            codeGroup.ToList().ForEach(textBuilder.AppendPair);
                            // A group whose builder stayed empty produces no statement.
                            if (textBuilder.Builder.Length <= 0)
                            {
                                continue;
                            }

                            KeyValuePair<string, string> firstPair = codeGroup.First();
                            string codeValue = firstPair.Value;
                            // When the value lacks one resource text, another resource text inside
                            // it is replaced with that one before formatting.
                            if (!codeValue.Contains((string)GetResourceString(19210)))
                            {
                                codeValue = firstPair.Value.Replace((string)GetResourceString(19204), (string)GetResourceString(19210));
                            }
                            // Remove(0, 1) drops the leading character that AppendPair left in
                            // front of the first entry.
                            sqlList.Add(string.Format(sqlFormat, codeValue, textBuilder.Builder.Remove(0, 1).ToString()));
                        }

                        if (sqlList.Count() > 0)
                        {
                            this.declarationQuery.UserDefineExecute(sqlList);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed update is only logged. The check continues and still reports
                        // its results.
                        LogException(ex, "经营企业的归类链接更新到数据库时有错误!");
                    }
                }
                #endregion

                if (state.ExportDeclarations != null && state.ExportDeclarations.Count() > 0)
                {
                    // The rows to display are built on the UI thread through the queued
                    // BuildCmcodeRows.
                    this.newDispatcher.BeginInvoke(new Action(state.BuildCmcodeRows));
                }

                // Every collected record writes its effective code and name to the cargo content
                // table, once per bgd key, with the key cut at its first comma.
                if (list_customsDeclaration.Count() > 0)
                {
                    List<string> sqlList = new List<string>();
                    foreach (CustomsDeclarationForCheckCmcode modelCheck in list_customsDeclaration)
                    {
                        foreach (string bgdNo in modelCheck.bgd_no.Keys)
                        {
                            sqlList.Add(BuildSqlList(this.declarationQuery, GetCmcodeEffective(modelCheck), GetCmnameEffective(modelCheck), "T_E_CmplxCntntCargo", bgdNo.Split(new char[] { ',' })[0]).ToString());
                        }
                    }

                    if (sqlList.Count() > 0)
                    {
                        this.declarationQuery.UserDefineExecute(sqlList);
                    }
                }

                // Waits again so the sub-records and rows queued above are in place before the
                // counts are read.
                this.newDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { }));

                // The step succeeds only when all three result collections are empty. Otherwise
                // the commodity panel opens and the step is marked Error.
                if (this.CollectionsKzm_Cmcode.Count() + this.cmcodeWarnings.Count() + this.archivedDeclarations.Count() == 0)
                {
                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                    this.SetItemState(ItemState.Success);
                }
                else
                {
                    this.IsOpen_FlyCommodityCode = true;
                    this.SetItemState(ItemState.Error);
                    this.CheckBgdStatus = CheckBgdStatus.Error;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the full exception text as its message and the
                // original as its inner exception.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion
    }
    #endregion
}
