/*
 * Builds matching-document data for the models in allModifyModels and hands it to a
 * DetailAccessors instance for display. It first reads the current maximum numbers and a
 * configuration flag. It then copies adjustment codes, commodity names, units and tax rates onto
 * each model, and recalculates the two amounts. Next it assigns document numbers, either one
 * shared number or one number per group. Finally it builds grouped summaries and runs the
 * UI-facing steps through the application dispatcher.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配单处理ViewModel层
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 生成配单数据
        /// </summary>
        private void BuildMatchingDocuments()
        {
            // details collects every value gathered below, and PopulateDocumentDetails consumes
            // them at the end, so each field must be set before that call.
            DetailAccessors details = new DetailAccessors();
            details.Owner = this;
            //字符串转换
            string strWhereSql = string.Empty;
            // The configured serial-number ordering decides the filter for both maximum-number
            // queries: one filter uses only AssociationNumber, the other uses YearOfDeclaration
            // and PcOfDeclaration.
            string type = new OptionXmlCommon().GetSerialNumberOrderByWays();
            if (type == ETRIMP_Common.CommonEnum.SerialTypeEnum.AssociationNumber.ToString())
            {
                strWhereSql = string.Format(GetResourceString(15956), AssociationNumber);
            }
            else
            {
                strWhereSql = string.Format(GetResourceString(15990), YearOfDeclaration, PcOfDeclaration);
            }
            // Results shorter than four characters are left-padded with zeros, so "7" becomes
            // "0007"; longer values are left unchanged.
            details.MaxSbNo = ((string)GetMaxSbNo(matchingDocumentBizLogic, GetResourceString(16052), strWhereSql)).PadLeft(4, '0');
            details.MaxSerialNo = ((string)GetMaxSbNo(matchingDocumentBizLogic, GetResourceString(16078), strWhereSql)).PadLeft(4, '0');
            //获取暂扣货号信息
            var adjustmentCodes = matchingDocumentBizLogic.GetTableInfo<Entities.MatchingDocuments.AdjustmentCommodityCode>(GetResourceString(9874));
            details.DocumentNo = AssociationNumber;
            details.ConfigFlag = false;
            // ConfigFlag stays false unless the first row of the first table exists, and TryParse
            // also writes false when the text is not a boolean.
            using (DataSet configData = (DataSet)QueryMatchingDocumentData(matchingDocumentBizLogic, GetResourceString(16104), ""))
            {
                if (configData != null && configData.Tables.Count > 0 && configData.Tables[0].Rows.Count > 0)
                {
                    bool.TryParse(configData.Tables[0].Rows[0][GetResourceString(16134)].ToString(), out details.ConfigFlag);
                }
            }

            //暂扣货号
            var adjustmentPairs = allModifyModels.AsEnumerable()
                .Join(adjustmentCodes.AsEnumerable(), m => CastToStringPrimary(m), c => CastToStringSecondary(c), (m, c) => CreateAdjustmentCommodityPair(m, c))
                .Where(p => MatchesBgdNo(p))
                .Select(p => CreateTzCmcodePair(p));
            // Only a non-empty adjustment code overwrites the model's value, so an empty match
            // keeps whatever code the model already had.
            foreach (var adjustmentPair in adjustmentPairs)
            {
                if (!string.IsNullOrEmpty(adjustmentPair.TzCmcode))
                {
                    SetTzCmcode(adjustmentPair.Model, adjustmentPair.TzCmcode);
                }
            }

            //商品编码税率
            var commodityPairs = allModifyModels.AsEnumerable()
                .GroupJoin(CmcodeInfo.AsEnumerable(), m => CastToStringTertiary(m), c => CastToStringQuaternary(c), (m, codes) => CreateCommodityListPair(m, codes))
                .SelectMany(g => SelectCommodityItems(g), (g, c) => CreateCommodityItemPair(g, c));
            // ToList runs the query once for the count, and the foreach runs it again. The
            // processing-trade block below also runs only when at least one commodity pair exists.
            if (commodityPairs.ToList().Count > 0)
            {
                foreach (var commodityPair in commodityPairs)
                {
                    var model = commodityPair.Model;
                    if (commodityPair.Commodity == null)
                    {
                        continue;
                    }
                    // A commodity applies only when the model's date falls inside its start and
                    // end dates, both ends inclusive.
                    if (!(GetLjDate(model) >= GetCommodityStartDate(commodityPair.Commodity)) || !(GetLjDate(model) <= GetCommodityEndDate(commodityPair.Commodity)))
                    {
                        continue;
                    }
                    SetCmname(model, GetCommodityName(commodityPair.Commodity));
                    SetCmunit(model, GetCommodityUnit(commodityPair.Commodity));
                    SetTsl(model, GetCommodityTsl(commodityPair.Commodity));
                    SetCmSl(model, ParseToDecimal(GetCommoditySslSet(commodityPair.Commodity)));
                    // A rate of zero on the model is treated as unset and replaced by the
                    // commodity's configured rate.
                    if (GetSl(model) == 0m)
                    {
                        SetSl(model, ParseToDecimal(GetCommoditySslSet(commodityPair.Commodity)));
                    }
                    // The second rate is capped at the first, so the matching amount never exceeds
                    // the tax amount.
                    if (GetSl(model) < GetTsl(model))
                    {
                        SetTsl(model, GetSl(model));
                    }
                    // Amount times percentage rate, rounded to two places with midpoints away from
                    // zero: Je 1234.50 at Sl 13 gives 160.485, which becomes 160.49.
                    SetSe(model, Math.Round(GetJe(model) * GetSl(model) / 100m, 2, MidpointRounding.AwayFromZero));
                    SetMatchingAmount(model, Math.Round(GetJe(model) * GetTsl(model) / 100m, 2, MidpointRounding.AwayFromZero));
                    // A model with zero quantity gets a fixed note instead of being excluded.
                    if (GetJhQnt(model) == 0m)
                    {
                        SetModifyNote(model, GetResourceString(16416));
                    }
                }

                //加工贸易税率
                var jbsPairs = allModifyModels.Join(JbsCmcodeInfo, m => CastToStringSenary(m), j => CastToStringSeptenary(j), (m, j) => CreateTaxSlDictionaryPair(m, j));
                foreach (var jbsPair in jbsPairs)
                {
                    var model = jbsPair.Model;
                    // For these models the processing-trade rates override the commodity rates. Sl
                    // can only go down here, through Math.Min, and Tsl is capped again below.
                    SetTsl(model, ParseToDecimal(jbsPair.Columns[GetResourceString(6986)]));
                    SetSl(model, Math.Min(GetSl(model), ParseToDecimal(jbsPair.Columns[GetResourceString(6970)])));
                    if (GetSl(model) < GetTsl(model))
                    {
                        SetTsl(model, GetSl(model));
                    }
                    SetSe(model, Math.Round(GetJe(model) * GetSl(model) / 100m, 2, MidpointRounding.AwayFromZero));
                    SetMatchingAmount(model, Math.Round(GetJe(model) * GetTsl(model) / 100m, 2, MidpointRounding.AwayFromZero));
                }
            }

            //配单号
            if (!IsAssociationNoByGhs)
            {
                foreach (var model in allModifyModels)
                {
                    SetModifyLdlpNo(model, details.DocumentNo);
                }
                fpRemark = details.DocumentNo;
            }
            else
            {
                // Each group receives the current number, and ResolveYearText derives the next
                // one. fpRemark therefore ends up holding the number after the last one assigned.
                var groups = allModifyModels.GroupBy(m => CastToStringOctonary(m)).Select(g => WrapGroup(g));
                string ldlpNo = details.DocumentNo;
                foreach (var holder in groups)
                {
                    foreach (var model in holder.Group)
                    {
                        SetModifyLdlpNo(model, ldlpNo);
                    }
                    ldlpNo = ResolveYearText(ldlpNo);
                }
                // Where a second grouping key spans several models, all of them are set to the
                // smallest of their numbers by string comparison. This overrides the numbers
                // assigned per group above.
                var duplicateGroups = allModifyModels.GroupBy(m => CastToStringNonary(m)).Where(g => HasDuplicateGroups(g)).Select(g => WrapGroupWithKey(g));
                foreach (var holder in duplicateGroups)
                {
                    string minLdlpNo = holder.Group.Min(m => CastToStringDenary(m));
                    foreach (var model in holder.Group)
                    {
                        SetModifyLdlpNo(model, minLdlpNo);
                    }
                }
                fpRemark = ldlpNo;
            }

            //关联生成配单基础数据
            details.DateGroupSummaries = allModifyModels.AsEnumerable().GroupBy(m => CreateBgdCmcodeKey(m)).Select(g => BuildGroupedColumns(g));
            details.TripleGroupSummaries = allModifyModels.AsEnumerable().GroupBy(m => CreateSzZyspCmcodeKey(m)).Select(g => ProjectGroupColumns(g));
            if (details.DateGroupSummaries.Any(s => IsMarkedRecord(s))
                && businessTypeCodes.Split(',').Length == 3
                && !businessTypeCodes.Contains(GetResourceString(10552)))
            {
                // Dispatcher.Invoke runs the message synchronously on the UI thread before the
                // details are populated.
                Application.Current.Dispatcher.Invoke(new Action(ShowValidationMessage), new object[0]);
            }
            // PopulateDocumentDetails runs on the UI thread last, after every model field and
            // number has been set.
            Application.Current.Dispatcher.Invoke(new Action(details.PopulateDocumentDetails), new object[0]);
        }
    }
}
