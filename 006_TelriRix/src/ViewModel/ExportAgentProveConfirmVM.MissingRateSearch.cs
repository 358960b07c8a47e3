/*
 * Loads HlCode rows, currency types and the kjdl_info detail rows for the copied declarations,
 * then runs four similar passes over them. Each pass joins the details to the HlCode rows,
 * group-joins the details against the resulting keys, and stores the distinct pairs its filter
 * keeps in one list of a shared holder. A cursor object carrying the holder and a running index
 * then lets delegate methods test each pair against ComboBoxCollections_HL and currencyTypes, and
 * add new entries through newDispatcher. A last pass repeats this against the combo-box collection
 * itself, but only when every detail row passes the date check.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using Entities;
using DetailEntities;
using System.Windows.Controls;
using System.Data;
using MiroMex;
using Entities.ExchangeRateEntities;
using MahApps.Metro.Controls.Dialogs;
using ElraDor.Model;
using TelriRix.Helper;
using ElraDor.Helper;
using DDIT.OnlineDeclare;
using System.Windows.Ink;
using System.Xml.Serialization;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        public void CheckRatesing()
        {
            // The holder is shared by every cursor below. Each cursor is given it through Lists
            // before its loop starts, so it can read the list filled by its own pass.
            var holder = new ExportViewModelHolder();
            holder.Owner = this;
            exchangeRates = customerDeclarationQuery.GetTableInfo<HlCodeEntity>("HlCode");
            currencyTypes = customerDeclarationQuery.GetTableInfo<CurrencyType>((string)GetResourceString(15964));
            // The combo-box refresh runs through newDispatcher before any check below reads
            // ComboBoxCollections_HL.
            newDispatcher.Invoke(new Action(RefreshHlComboBox), new object[0]);

            // The detail query is filtered by the ITEM_NO column. Its values are each entry of
            // _customsDeclarationCopy converted to a string, so an empty copy gives an empty value
            // list.
            var pidic = new Dictionary<string, List<string>>();
            var kjdls = _customsDeclarationCopy.Select(ConvertToStringValue).ToList();
            pidic.Add("ITEM_NO", kjdls);
            customsInfos = customerDeclarationQuery.GetTableAsDetails<kjdl_info>("kjdl_info", "kjdl_info_create_by", pidic);

            // This query is deferred, so it is not enumerated until the ToList at the end of the
            // following statement.
            var primaryKeys = customsInfos
                .Join(exchangeRates, ReadTextFromInfo, ReadTextCell, CreateDeclarationHlPair)
                .Where(IsHlMatchingMonth)
                .Select(ToDeclarationKey);
            // GroupJoin gives every detail row a group of matching keys, including an empty group,
            // and the Where keeps the rows its filter accepts. Distinct removes repeated pairs
            // using the equality of the type that ToBicodeMonthPair returns.
            holder.PrimaryCodeList = customsInfos
                .GroupJoin(primaryKeys, UnwrapKeyText, GetKeyId, CreateDeclarationKeyGroup)
                .Where(IsBicodeUnmatched)
                .Select(ToBicodeMonthPair)
                .Distinct()
                .ToList();
            if (holder.PrimaryCodeList.Count > 0)
            {
                var hlEntityCursor = new HlEntityCursor();
                hlEntityCursor.Lists = holder;
                // The loop advances the cursor's own Index rather than a local variable, because
                // the delegate methods read the current list entry through that Index.
                for (hlEntityCursor.Index = 0; hlEntityCursor.Index < holder.PrimaryCodeList.Count; hlEntityCursor.Index++)
                {
                    // A pair is skipped when ComboBoxCollections_HL already has a matching
                    // element, or when no currency type matches it. It is added only when both
                    // checks let it through.
                    if (ComboBoxCollections_HL.Where(hlEntityCursor.MatchesCodeEntity).Count() > 0)
                        continue;
                    if (currencyTypes.Count(hlEntityCursor.MatchesCurrencyCode) < 1)
                        continue;
                    newDispatcher.Invoke(new Action(hlEntityCursor.AddMatchingEntity), new object[0]);
                }
            }

            // The second pass has the same shape as the first, but it uses its own key selectors,
            // filter and list.
            var secondaryKeys = customsInfos
                .Join(exchangeRates, ReadTextLabel, ReadTextField, BuildDeclarationHlPair)
                .Where(IsHlMatchingDeclMonth)
                .Select(ToDeclarationKeyById);
            holder.SecondaryCodeList = customsInfos
                .GroupJoin(secondaryKeys, ReadKeyText, GetDeclarationId, BuildKeyGroup)
                .Where(IsYfBzUnmatched)
                .Select(ToYfBzMonthPair)
                .Distinct()
                .ToList();
            if (holder.SecondaryCodeList.Count > 0)
            {
                var hlModelCursor = new HlModelCursor();
                hlModelCursor.Lists = holder;
                for (hlModelCursor.Index = 0; hlModelCursor.Index < holder.SecondaryCodeList.Count; hlModelCursor.Index++)
                {
                    if (ComboBoxCollections_HL.Where(hlModelCursor.MatchesCodeEntity).Count() > 0)
                        continue;
                    if (currencyTypes.Count(hlModelCursor.MatchesCurrencyCode) < 1)
                        continue;
                    newDispatcher.Invoke(new Action(hlModelCursor.AddMatchingEntity), new object[0]);
                }
            }

            // The third pass has the same join, group-join, filter and add steps, and it fills
            // TertiaryCodeList.
            var tertiaryKeys = customsInfos
                .Join(exchangeRates, ReadTextFromDb, ReadTextFromCell, NewDeclarationHlPair)
                .Where(IsHlMatchingPeriod)
                .Select(ToDeclarationKeyTrim);
            holder.TertiaryCodeList = customsInfos
                .GroupJoin(tertiaryKeys, ReadKeyValue, GetKeyIdValue, MakeKeyGroup)
                .Where(IsBfBzUnmatched)
                .Select(ToBfBzMonthPair)
                .Distinct()
                .ToList();
            if (holder.TertiaryCodeList.Count > 0)
            {
                var exportRateCursor = new ExportRateCursor();
                exportRateCursor.Lists = holder;
                for (exportRateCursor.Index = 0; exportRateCursor.Index < holder.TertiaryCodeList.Count; exportRateCursor.Index++)
                {
                    if (ComboBoxCollections_HL.Where(exportRateCursor.MatchesCodeEntity).Count() > 0)
                        continue;
                    if (currencyTypes.Count(exportRateCursor.MatchesCurrencyCode) < 1)
                        continue;
                    newDispatcher.Invoke(new Action(exportRateCursor.AddMatchingEntity), new object[0]);
                }
            }

            // The fourth pass fills QuaternaryCodeList in the same way.
            var quaternaryKeys = customsInfos
                .Join(exchangeRates, ReadTextFromRow, ReadTextFromBox, MakeDeclarationHlPair)
                .Where(IsHlMatchingYearMonth)
                .Select(ToKeyOfDeclaration);
            holder.QuaternaryCodeList = customsInfos
                .GroupJoin(quaternaryKeys, ReadKeyString, ReadKeyIdField, NewKeyGroupOfDeclaration)
                .Where(IsZfBzUnmatched)
                .Select(ToZfBzMonthPair)
                .Distinct()
                .ToList();
            if (holder.QuaternaryCodeList.Count > 0)
            {
                var currencyCursor = new CurrencyCursor();
                currencyCursor.Lists = holder;
                for (currencyCursor.Index = 0; currencyCursor.Index < holder.QuaternaryCodeList.Count; currencyCursor.Index++)
                {
                    if (ComboBoxCollections_HL.Where(currencyCursor.MatchesCodeEntity).Count() > 0)
                        continue;
                    if (currencyTypes.Count(currencyCursor.MatchesCurrencyCode) < 1)
                        continue;
                    newDispatcher.Invoke(new Action(currencyCursor.AddMatchingEntity), new object[0]);
                }
            }

            // All returns true for an empty sequence, so with no detail rows the method goes on to
            // the final pass. A single row that fails ValidateDateValue ends the method here.
            if (!customsInfos.All(ValidateDateValue))
                return;

            var rateContext = new HlCodeRateContext();
            // ToList takes a copy of the combo-box collection at this point, so the join does not
            // enumerate the live collection that the loop below adds to.
            rateContext.Codes = customsInfos
                .Join(ComboBoxCollections_HL.ToList(), ReadHlKey, ReadTextFromBox2, CreateHlModelPair)
                .Where(IsHlBzNonEmpty)
                .Select(ToHlBzMonthPair)
                .Distinct()
                .ToList();
            // With no pairs left there is nothing to check, so the method returns.
            if (rateContext.Codes.Count <= 0)
                return;

            // This filter reads pairs from rateContext through Entries and also receives the
            // holder. Both are set before the loop reads them by Index.
            var itemFilter = new CombinedItemFilter();
            itemFilter.Entries = rateContext;
            itemFilter.Lists = holder;
            for (itemFilter.Index = 0; itemFilter.Index < rateContext.Codes.Count; itemFilter.Index++)
            {
                if (ComboBoxCollections_HL.Where(itemFilter.MatchesCodeEntity).Count() > 0)
                    continue;
                if (currencyTypes.Count(itemFilter.MatchesCurrencyCode) < 1)
                    continue;
                // Each pair that passes both checks is added by AddHlModel, which runs through
                // newDispatcher like the earlier additions.
                newDispatcher.Invoke(new Action(itemFilter.AddHlModel), new object[0]);
            }
        }
    }
}
