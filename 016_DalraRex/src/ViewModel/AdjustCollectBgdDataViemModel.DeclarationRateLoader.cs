/*
 * Fills the HL combo-box collection with currencies taken from customs-declaration rows.
 * LoadBgdHLdata loads export and import rows, filtered by part number, into dt_BgdExport and
 * dt_BgdImport. It keeps the trimmed currencies that also appear as a trimmed HLName in
 * allInternalExchangeRateCollections_HL. For each such currency not yet in ComboBoxCollections_HL,
 * it adds an HLModelEntity with one fixed HLID, and every add runs inside newDispatcher.Invoke.
 * allInternalExchangeRateCollections_HL must be non-null before the call, because LINQ throws on a
 * null source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ElraDor.Helper.ObservableObject
    {
        private void LoadBgdHLdata()
        {
            // Each table gets its own filter dictionary with a single "PartNumber" key, so the
            // export and import loads can carry different part-number lists.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> toWhere = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            toWhere.Add("PartNumber", exportPartNumbers);
            // The result goes into the dt_BgdExport field, which is the only input of the export
            // query below; the import blocks read dt_BgdImport instead.
            dt_BgdExport = EntityFrameworkHelper.GetTable<CustomsDeclaration.CustomsDeclarationForExport>("ExportSource", toWhere);
            Dictionary<string, List<string>> toWhere2 = new Dictionary<string, List<string>>();
            toWhere2.Add("PartNumber", importPartNumbers);
            // Both tables must be loaded before any query runs, since every query below reads
            // these fields directly.
            dt_BgdImport = EntityFrameworkHelper.GetTable<CustomsDeclaration.CustomsDeclarationForImport>("ImportSource", toWhere2);

            // Keeps export rows whose trimmed Currency matches the trimmed HLName of an internal
            // exchange-rate entry with a non-null HLName. HL and UsdHL both end up as that trimmed
            // currency, and Distinct compares the anonymous pairs by value, so each currency
            // appears once. A null Currency on any row makes Trim throw; rate entries with a null
            // HLName are skipped.
            var usdHl = dt_BgdExport.GroupJoin(
                dt_BgdExport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { HL = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.HL, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().HL }).Distinct().ToList();
            // With an empty result the block does nothing, and ComboBoxCollections_HL is not read
            // at all.
            if (usdHl.Count() > 0)
            {
                for (int i = 0; i < usdHl.Count(); i++)
                {
                    // The presence test trims both sides, so an existing "USD " blocks adding
                    // "USD". An existing entry with a null HLName would make Trim throw here.
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == usdHl[i].HL.Trim()).Count() <= 0)
                    {
                        // The collection is changed only inside the delegate handed to
                        // newDispatcher.Invoke, with an empty argument array, and never directly
                        // on the calling thread.
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            // Every entity added by this method gets this same HLID; only HLName
                            // differs between them.
                            entityHL.HLID = "023001001";
                            // HL is already trimmed by the query, so the stored name has no
                            // surrounding spaces. Example: export rows " USD" and "USD " with a
                            // rate entry "USD" yield one item, and the entity stored is "USD".
                            entityHL.HLName = usdHl[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }

            // Same shape as the export query but over dt_BgdImport, with the intermediate property
            // named Currency instead of HL. HL and UsdHL again both hold the row's trimmed
            // currency, and a null Currency on any import row throws.
            var usdHl_import = dt_BgdImport.GroupJoin(
                dt_BgdImport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { Currency = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.Currency, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().Currency }).Distinct().ToList();
            // Import currencies that the export block already added are skipped by the trimmed
            // name check below.
            if (usdHl_import.Count() > 0)
            {
                for (int i = 0; i < usdHl_import.Count(); i++)
                {
                    // This is the same trimmed, case-sensitive comparison as in the export block,
                    // so "usd" and "USD" count as different entries.
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == usdHl_import[i].HL.Trim()).Count() <= 0)
                    {
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            entityHL.HLID = "023001001";
                            entityHL.HLName = usdHl_import[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }

            // Evaluates the same expression as usdHl_import over dt_BgdImport and the same
            // Currency column. Its list therefore matches that one, and names already in
            // ComboBoxCollections_HL are skipped by the check below.
            var yb_bzHl = dt_BgdImport.GroupJoin(
                dt_BgdImport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { Currency = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.Currency, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().Currency }).Distinct().ToList();
            if (yb_bzHl.Count() > 0)
            {
                for (int i = 0; i < yb_bzHl.Count(); i++)
                {
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == yb_bzHl[i].HL.Trim()).Count() <= 0)
                    {
                        // Adds go through newDispatcher.Invoke just as in the blocks above, with
                        // the same fixed HLID.
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            entityHL.HLID = "023001001";
                            entityHL.HLName = yb_bzHl[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }

            // Same expression and input as usdHl_import; each resulting currency is added only if
            // no trimmed HLName in the collection equals it.
            var yf_bzHl = dt_BgdImport.GroupJoin(
                dt_BgdImport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { Currency = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.Currency, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().Currency }).Distinct().ToList();
            if (yf_bzHl.Count() > 0)
            {
                for (int i = 0; i < yf_bzHl.Count(); i++)
                {
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == yf_bzHl[i].HL.Trim()).Count() <= 0)
                    {
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            entityHL.HLID = "023001001";
                            entityHL.HLName = yf_bzHl[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }

            // Same query over dt_BgdImport as the blocks above, keyed on the trimmed Currency and
            // filtered to rate entries with a non-null HLName.
            var bf_bzHl = dt_BgdImport.GroupJoin(
                dt_BgdImport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { Currency = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.Currency, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().Currency }).Distinct().ToList();
            if (bf_bzHl.Count() > 0)
            {
                for (int i = 0; i < bf_bzHl.Count(); i++)
                {
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == bf_bzHl[i].HL.Trim()).Count() <= 0)
                    {
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            entityHL.HLID = "023001001";
                            entityHL.HLName = bf_bzHl[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }

            // The last of the identical import queries. An import row whose currency has no
            // matching rate entry drops out at the inner Join and never reaches the collection.
            var zf_bzHl = dt_BgdImport.GroupJoin(
                dt_BgdImport.Join(allInternalExchangeRateCollections_HL.Where(rate => rate.HLName != null), ro => ro.Currency.Trim(),
                    roin => roin.HLName.Trim(), (r, rin) => new { r, rin }).Where(rw => rw.rin.HLName != null).
                    Select(rs => new { Currency = rs.r.Currency.Trim() }),
                ro => ro.Currency.Trim(), roin => roin.Currency, (r, rins) => new { r, rins }).Where(rw => rw.rins.Count() > 0).
                Select(rs => new { HL = rs.r.Currency.Trim(), UsdHL = rs.rins.First().Currency }).Distinct().ToList();
            if (zf_bzHl.Count() > 0)
            {
                for (int i = 0; i < zf_bzHl.Count(); i++)
                {
                    // When this block ends, ComboBoxCollections_HL has one entry per distinct
                    // trimmed currency found in either table, apart from names that were already
                    // present before the call.
                    if (ComboBoxCollections_HL.Where(r => r.HLName.Trim() == zf_bzHl[i].HL.Trim()).Count() <= 0)
                    {
                        newDispatcher.Invoke(new Action(() =>
                        {
                            DalraRex.Model.HLModelEntity entityHL = new DalraRex.Model.HLModelEntity();
                            entityHL.HLID = "023001001";
                            entityHL.HLName = zf_bzHl[i].HL;
                            ComboBoxCollections_HL.Add(entityHL);
                        }), new object[0]);
                    }
                }
            }
        }
    }
}
