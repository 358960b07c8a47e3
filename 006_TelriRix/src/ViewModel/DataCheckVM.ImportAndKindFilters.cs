/*
 * Runs the import check for the data-check view and rebuilds the confirmation and duplicate lists
 * behind it. CheckAndImport blocks the import while any export still has a positive amount or the
 * quantity insert fails, and otherwise starts the background worker. RebuildConfirmations groups
 * confirmExports into ConfirmationData entries, one per match of DbfcodeMatcher, and
 * RebuildDuplicates queries each entry's declaration ids and fills DuplicateData with numbered
 * rows. The many small static predicates compare kind, type or area codes with resource strings
 * and are meant as filter callbacks. The join helpers pair exports with exchange-rate entries and
 * test whether a pair's month and currency fields agree.
 */
using ElraDor.Helper;
using MiroMex;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using ETRIMP_Common;
using TelriRix.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Data;
using System.Runtime.CompilerServices;
using ElraDor.WPFWindow;
using HlPairJoin;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// The checks run in order: positive export amounts first, then InsertYfQntData, and the
        /// worker starts only if both pass. Each failure shows its own message and returns early.
        /// Any exception, including one from RunWorkerAsync, is logged with a resource message and
        /// is not rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAndImport()
        {
            try
            {
                if (exports.Count(e => HasPositiveCount(e)) > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, (string)GetResourceString(49124), default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                    return;
                }
                else
                {
                    if (!InsertYfQntData())
                    {
                        ETRIMP_MessageBoxWPF.Show(null, (string)GetResourceString(16922), default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                        return;
                    }
                }
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                LogException(e, GetResourceString(49170));
            }
        }

        /// <summary>
        /// True when the export amount from GetExportAmount is greater than zero, so an export with
        /// an amount of 0 does not block CheckAndImport.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasPositiveCount(object e)
        {
            return IsGreater(GetExportAmount(e), 0m);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetText(object e)
        {
            return (string)GetBgdNo(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetStringValue(object e)
        {
            return (string)GetDeclarationId(e);
        }

        /// <summary>
        /// True only when the declaration type differs from both resource strings, so a row
        /// matching either one is excluded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsTypeAOrB(object e)
        {
            return StringsDiffer(GetDeclarationType(e), GetResourceString(16232)) && StringsDiffer(GetDeclarationType(e), GetResourceString(16252));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasNonEmptyValue(object e)
        {
            return TextEquals(GetAreaCode(e), "");
        }

        /// <summary>
        /// Each source item either starts a new confirmation or is appended to an existing one. The
        /// shared matcher has its Source reset on every pass, so its predicates always test against
        /// the current item. tabTime is filled by GetTabName through ref and then reused as the
        /// modified time of the same confirmation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildConfirmations()
        {
            string tabTime = string.Empty;
            DbfcodeMatcher matcher = new DbfcodeMatcher();

            foreach (var item in confirmExports)
            {
                matcher.Source = item;
                CustomsDeclarationForDataConfirmation confirmation;

                // No existing entry matches this item's dbf code and bgd, so a new confirmation
                // with one-element lists is created.
                if (ConfirmationData.Where(matcher.MatchesDbfCodeAndBgd).Count() <= 0)
                {
                    List<string> s = new List<string>();
                    List<string> z = new List<string>();
                    // The bgd key is the bgd number followed by the spxh padded to three digits,
                    // e.g. spxh "7" gives suffix "007".
                    s.Add((string)ConcatStrings(GetBgdNo(item), PadLeftText(GetSpxh(item), 3, '0')));
                    z.Add((string)GetDeclarationId(item));

                    confirmation = new CustomsDeclarationForDataConfirmation();
                    confirmation.Bgd_no = s;
                    confirmation.Ckbgd_ID = z;
                    SetBgdCountText(confirmation, GetResourceString(49202));
                    // The area code is padded to two digits, e.g. "5" becomes "05". The same
                    // padded code also selects the table name.
                    SetBicode(confirmation, PadLeftText(GetAreaCode(item), 2, '0'));
                    // Takes the first DBF combo entry matching the item's dbf code. ToList()[0]
                    // throws if there is none.
                    SetDbfFileName(confirmation, GetDbfFileName(ComboBoxCollections_DBF.Where(matcher.MatchesDbfCode).ToList()[0]));
                    SetTabName(confirmation, GetTabName((string)PadLeftText(GetAreaCode(item), 2, '0'), ref tabTime));
                    SetModifiedTime(confirmation, tabTime);
                    ConfirmationData.Add(confirmation);
                }
                else
                {
                    // Appends to the first entry matched by the checked variant of the predicate.
                    // The count text is then rebuilt from the new list length, e.g. a second item
                    // gives "2" followed by the resource suffix.
                    confirmation = ConfirmationData.Where(matcher.MatchesDbfCodeAndBgdChecked).ToList()[0];
                    confirmation.Bgd_no.Add((string)ConcatStrings(GetBgdNo(item), PadLeftText(GetSpxh(item), 3, '0')));
                    confirmation.Ckbgd_ID.Add((string)GetDeclarationId(item));
                    SetBgdCountText(confirmation, ConcatObjects(GetListCount(confirmation.Bgd_no), GetResourceString(49192)));
                }
            }
            // AddConfirmationData runs once, after every source item has been merged.
            AddConfirmationData();
        }

        /// <summary>
        /// Each kind predicate below comes in a pair. One reads GetKindCode and the "OfExport" one
        /// reads GetExportKindCode, and both compare against the same resource string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOne(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(15910));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneOfExport(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(15910));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindTwo(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(46194));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindTwoOfExport(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(46194));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindThree(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(46202));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindThreeOfExport(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(46202));
        }

        /// <summary>
        /// Same test as IsKindOne. It is kept as a separate callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneRow(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(15910));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneOfExportRow(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(15910));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindFour(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(46210));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindFourOfExport(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(46210));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindFive(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(5250));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindFiveOfExport(object e)
        {
            return TextEquals(GetExportKindCode(e), GetResourceString(5250));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTextValue(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// The cast runs only after the kind code matches, because &amp;&amp; short-circuits. An
        /// object of another type that passes the kind test throws InvalidCastException. This
        /// predicate and the next two have identical bodies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneWithBgdNo(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(15910)) && ((CustomsDeclarationForDataConfirmation)e).Bgd_no != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneWithBgdNoCopy(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(15910)) && ((CustomsDeclarationForDataConfirmation)e).Bgd_no != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKindOneWithBgdNoAlt(object e)
        {
            return TextEquals(GetKindCode(e), GetResourceString(15910)) && ((CustomsDeclarationForDataConfirmation)e).Bgd_no != null;
        }

        /// <summary>
        /// DuplicateData is cleared first, so the result reflects only the current
        /// ConfirmationData. Confirmations with a null id list are skipped entirely.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildDuplicates()
        {
            ClearItems(DuplicateData);

            foreach (var e in ConfirmationData)
            {
                if (e.Ckbgd_ID != null)
                {
                    string id = Get_ID(e.Ckbgd_ID);
                    // The query is keyed by the confirmation's operator code, port bicode, the
                    // shared yearMonth and the joined id. The DataSet is disposed when the block
                    // ends.
                    using (DataSet s = (DataSet)QueryDuplicateDeclarations(declarationQuery, GetOperatorCode(e), GetPortBicode(e), yearMonth, id))
                    {
                        if (s != null && GetTableCount(GetDataSetTables(s)) > 0)
                        {
                            // Only the first table is read. Each row becomes one duplicate whose
                            // bgd key is built like the confirmation keys, with the second field
                            // padded to three digits.
                            foreach (DataRow row in (DataRowCollection)GetTableRows(GetTableAt(GetDataSetTables(s), 0)))
                            {
                                CustomsDeclarationForInsertDbfTable duplicate = new CustomsDeclarationForInsertDbfTable();
                                SetDuplicateBgdNo(duplicate, ConcatStrings(GetRowField(row, GetResourceString(2542)).ToString(), PadLeftText(GetRowField(row, GetResourceString(2916)).ToString(), 3, '0')));
                                SetDuplicateKind(duplicate, GetKindCode(e));
                                SetDuplicateBarcode(duplicate, GetBarcode(e));
                                SetDuplicateYearMonth(duplicate, yearMonth);
                                SetDuplicateOperatorCode(duplicate, GetOperatorCode(e));
                                SetDuplicatePortBicode(duplicate, GetPortBicode(e));
                                DuplicateData.Add(duplicate);
                            }
                        }
                    }

                    // The collection is replaced with a copy sorted by the sort key and then
                    // renumbered from 1. This happens after every confirmation, so indexes always
                    // cover the whole list so far, e.g. three rows get 1, 2 and 3.
                    DuplicateData = new ObservableCollection<CustomsDeclarationForInsertDbfTable>(DuplicateData.OrderBy(d => GetDbfKey(d)));
                    int index = 0;
                    foreach (var d in DuplicateData)
                    {
                        index++;
                        SetRowIndex(d, index);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDbfKey(object e)
        {
            return (string)GetSortKey(e);
        }

        /// <summary>
        /// Ignores its argument and returns the whole hlCodes sequence, so every export is offered
        /// the same set of rate entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<HlCodeEntity> GetExchangeRates(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreateJoinPair(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// A pair matches when the export's lj_date, formatted with the decrypted format string,
        /// equals the entry's sb_ym and the export's yb_bz equals the entry's bicode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool MatchesRateKey(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().yb_bz == e.GetValue().bicode;
        }

        /// <summary>
        /// Builds a new tuple holding the same key and value references.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CopyJoinPair(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Same behavior as GetExchangeRates: the argument is ignored and hlCodes is returned
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<HlCodeEntity> GetExchangeRatesForExport(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }
    }
}
