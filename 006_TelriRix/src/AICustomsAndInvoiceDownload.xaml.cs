/*
 * Static helpers that pair record dictionaries with DataRow objects, filter those pairs and unwrap
 * the dictionary again, plus two handlers that cancel or start the download. The creation helpers
 * wrap a dictionary and a row, or an existing pair and a second row, in DictRowPair,
 * DeclarationRowMatch or ChainedRowMatch. The predicates then test a status column, a numeric flag
 * column and whether the dictionary's date lies between two row dates. A second group pairs
 * CustomsDeclarationForExport objects with rows and keeps only pairs whose unit code equals the
 * row's code left-padded to three characters. No column or key name is written out: each comes
 * from CryptoHelper.DecryptPayloadText or GetLocalizedText with a numeric argument.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using ETRIMP_Common;
using Entities;
using Entities.CustomsDeclaration;
using System.Windows.Media.Animation;
using ETRIMP_ControlLibrary;
using MiroMex;
using HlPairJoin;
using Resources2;

namespace TelriRix
{
    using ElraDor.Helper;
    using MessageBox = System.Windows.MessageBox;
    using MahApps.Metro.Controls;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Resources;

    namespace ViewModel
    {
        public partial class AICustomsAndInvoiceDownloadVM : ObservableObject
        {
            #region Methods

            /// <summary>
            /// True only when all four tests pass: the status cell (33808) matches value 4828, the
            /// row's 33824 cell is not blank after trimming, and the dictionary's 11916 date lies
            /// between the row's 33860 and 33840 dates, with both bounds inclusive.
            /// </summary>
            private static bool IsActiveInDateRange(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                // Equals here compares the raw cell object, not its ToString as the other
                // predicates do, so the cell matches only if it holds an equal string.
                return e.GetRow()[CryptoHelper.DecryptPayloadText(33808)].Equals(CryptoHelper.DecryptPayloadText(4828))
                    && e.GetRow()[CryptoHelper.DecryptPayloadText(33824)].ToString().Trim() != ""
                    && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) <= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetRow()[CryptoHelper.DecryptPayloadText(33840)].ToString())
                    && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) >= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetRow()[CryptoHelper.DecryptPayloadText(33860)].ToString());
            }

            /// <summary>
            /// Projection back to the dictionary half, used after a pair has passed a filter.
            /// </summary>
            private static Dictionary<string, object> GetRecordFromPair(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                return e.GetDict();
            }

            /// <summary>
            /// Reading the value throws KeyNotFoundException if key 12042 is absent, and a null
            /// value makes ToString throw; neither case is treated as empty.
            /// </summary>
            private static bool IsFieldEmpty(Dictionary<string, object> e)
            {
                return string.IsNullOrEmpty(e[CryptoHelper.DecryptPayloadText(12042)].ToString());
            }

            /// <summary>
            /// Dictionary-side key selector: it reads entry 11708 and trims it, so " A1 " and "A1"
            /// give the same key.
            /// </summary>
            private static string GetTrimmedCode(Dictionary<string, object> e)
            {
                return e[CryptoHelper.DecryptPayloadText(11708)].ToString().Trim();
            }

            /// <summary>
            /// Object-side counterpart to GetTrimmedCode; it uses the same number 11708 but
            /// resolves the name through GetLocalizedText and trims with TrimString.
            /// </summary>
            private static string ReadStringFromObject(object e)
            {
                return (string)TrimString(GetRowValue(e, GetLocalizedText(11708)).ToString());
            }

            /// <summary>
            /// Casting a non-DataRow throws InvalidCastException; a null passes through as a null
            /// row.
            /// </summary>
            private static DictRowPair<Dictionary<string, object>, DataRow> CreateRowPair(Dictionary<string, object> e, object o)
            {
                return new DictRowPair<Dictionary<string, object>, DataRow>(e, (DataRow)o);
            }

            /// <summary>
            /// Same date-window test as IsActiveInDateRange, but it is gated on a different status
            /// rule and written as nested ifs.
            /// </summary>
            private static bool IsPendingInDateRange(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                // && binds tighter than ||, so the gate reads (flag 33878 is 0 AND status is not
                // 4828) OR status is 2890. For example, flag 1 with status 2890 passes, and flag 0
                // with status 4828 fails.
                if (Convert.ToInt16(e.GetRow()[CryptoHelper.DecryptPayloadText(33878)]) == 0 && e.GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() != CryptoHelper.DecryptPayloadText(4828)
                    || e.GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() == CryptoHelper.DecryptPayloadText(2890))
                {
                    // An empty 33824 cell, or a dictionary date later than the row's 33840 upper
                    // bound, skips straight to the final false.
                    if (!string.IsNullOrEmpty(e.GetRow()[CryptoHelper.DecryptPayloadText(33824)].ToString())
                        && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) <= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetRow()[CryptoHelper.DecryptPayloadText(33840)].ToString()))
                    {
                        // Lower bound check: the dictionary date must not be earlier than the
                        // row's 33860 date.
                        return ETRIMP_Common.CommonFunctions.ToDateTime(e.GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) >= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetRow()[CryptoHelper.DecryptPayloadText(33860)].ToString());
                    }
                }
                // Reached whenever the status gate or either of the first two checks fails.
                return false;
            }

            private static Dictionary<string, object> GetRecordData(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                return e.GetDict();
            }

            /// <summary>
            /// Logical negation of IsFieldEmpty on the same key, with the same throwing cases.
            /// </summary>
            private static bool HasRecordKey(Dictionary<string, object> e)
            {
                return !string.IsNullOrEmpty(e[CryptoHelper.DecryptPayloadText(12042)].ToString());
            }

            private static string GetTrimmedValue(Dictionary<string, object> e)
            {
                return e[CryptoHelper.DecryptPayloadText(11708)].ToString().Trim();
            }

            private static string ReadTrimmedString(object e)
            {
                return (string)TrimString(GetRowValue(e, GetLocalizedText(11708)).ToString());
            }

            private static DictRowPair<Dictionary<string, object>, DataRow> CreateRecordPair(Dictionary<string, object> e, object o)
            {
                return new DictRowPair<Dictionary<string, object>, DataRow>(e, (DataRow)o);
            }

            /// <summary>
            /// Key selector taken from the dictionary half of an existing pair, so a second row can
            /// be joined on key 12042.
            /// </summary>
            private static string GetTrimmedKey(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                return e.GetDict()[CryptoHelper.DecryptPayloadText(12042)].ToString().Trim();
            }

            /// <summary>
            /// Object-side match for GetTrimmedKey, using GetLocalizedText(12042).
            /// </summary>
            private static string ReadKeyFromObject(object e)
            {
                return (string)TrimString(GetRowValue(e, GetLocalizedText(12042)).ToString());
            }

            /// <summary>
            /// Nests an already formed pair with a second row, so later predicates can reach both
            /// rows: GetPair().GetRow() for the inner row and GetRow() for the outer one.
            /// </summary>
            private static DeclarationRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> CreateNestedRowPair(DictRowPair<Dictionary<string, object>, DataRow> e, object o)
            {
                return new DeclarationRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow>(e, (DataRow)o);
            }

            /// <summary>
            /// Precedence groups this as ((status gate) AND (33824 non-empty AND date within
            /// range)) OR (outer row 33892 equals 0), with the same status gate as
            /// IsPendingInDateRange.
            /// </summary>
            private static bool IsEligibleForExport(DeclarationRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> e)
            {
                // Because the final || is evaluated last, an outer row whose 33892 value converts
                // to 0 makes the result true even when every inner-row test fails.
                return (Convert.ToInt16(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33878)]) == 0 && e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() != CryptoHelper.DecryptPayloadText(4828)
                        || e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() == CryptoHelper.DecryptPayloadText(2890))
                    && (!string.IsNullOrEmpty(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33824)].ToString())
                        && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) <= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33840)].ToString())
                        && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) >= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33860)].ToString()))
                    || ETRIMP_Common.CommonFunctions.ToInt(e.GetRow()[CryptoHelper.DecryptPayloadText(33892)].ToString()) == 0;
            }

            /// <summary>
            /// Unwraps two levels to reach the original dictionary.
            /// </summary>
            private static Dictionary<string, object> GetNestedRecord(DeclarationRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> e)
            {
                return e.GetPair().GetDict();
            }

            private static bool HasValue(Dictionary<string, object> e)
            {
                return !string.IsNullOrEmpty(e[CryptoHelper.DecryptPayloadText(12042)].ToString());
            }

            private static string GetTrimmedText(Dictionary<string, object> e)
            {
                return e[CryptoHelper.DecryptPayloadText(11708)].ToString().Trim();
            }

            private static string ReadTextFromObject(object e)
            {
                return (string)TrimString(GetRowValue(e, GetLocalizedText(11708)).ToString());
            }

            private static DictRowPair<Dictionary<string, object>, DataRow> CreateDictPair(Dictionary<string, object> e, object o)
            {
                return new DictRowPair<Dictionary<string, object>, DataRow>(e, (DataRow)o);
            }

            private static string GetTrimmedRecordKey(DictRowPair<Dictionary<string, object>, DataRow> e)
            {
                return e.GetDict()[CryptoHelper.DecryptPayloadText(12042)].ToString().Trim();
            }

            private static string ReadRecordKeyFromObject(object e)
            {
                return (string)TrimString(GetRowValue(e, GetLocalizedText(12042)).ToString());
            }

            /// <summary>
            /// Same nesting as CreateNestedRowPair, but the result is a ChainedRowMatch so the
            /// stricter IsFilteredRecordValid can be applied to it.
            /// </summary>
            private static ChainedRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> CreateFilteredRowPair(DictRowPair<Dictionary<string, object>, DataRow> e, object o)
            {
                return new ChainedRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow>(e, (DataRow)o);
            }

            /// <summary>
            /// Every condition must hold: 33824 is non-empty, the date is within the inclusive
            /// 33860–33840 window, flag 33878 is non-zero, the status is neither 4828 nor 2890, and
            /// the outer row's 33892 value converts to 2.
            /// </summary>
            private static bool IsFilteredRecordValid(ChainedRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> e)
            {
                return !string.IsNullOrEmpty(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33824)].ToString())
                    && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) <= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33840)].ToString())
                    && ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetDict()[CryptoHelper.DecryptPayloadText(11916)].ToString()) >= ETRIMP_Common.CommonFunctions.ToDateTime(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33860)].ToString())
                    && Convert.ToInt16(e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33878)]) != 0
                    && e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() != CryptoHelper.DecryptPayloadText(4828)
                    && e.GetPair().GetRow()[CryptoHelper.DecryptPayloadText(33808)].ToString() != CryptoHelper.DecryptPayloadText(2890)
                    && ETRIMP_Common.CommonFunctions.ToInt(e.GetRow()[CryptoHelper.DecryptPayloadText(33892)].ToString()) == 2;
            }

            private static Dictionary<string, object> GetFilteredRecord(ChainedRowMatch<DictRowPair<Dictionary<string, object>, DataRow>, DataRow> e)
            {
                return e.GetPair().GetDict();
            }

            /// <summary>
            /// Both casts throw InvalidCastException when given the wrong type.
            /// </summary>
            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CreateCustomsRowPair(object e, object o)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>((CustomsDeclarationForExport)e, (DataRow)o);
            }

            /// <summary>
            /// Match rule for fd_unit: the row's 29950 code is left-padded with '0' to three
            /// characters, so "5" becomes "005" and "12" becomes "012", while codes of three or
            /// more characters are unchanged.
            /// </summary>
            private static bool MatchesFdUnit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                // Field<string> returns null for a DBNull cell, and PadLeft then throws, so the
                // column needs a value in every row compared.
                return e.GetKey().fd_unit == e.GetValue().Field<string>(CryptoHelper.DecryptPayloadText(29950)).PadLeft(3, '0');
            }

            /// <summary>
            /// Builds a new tuple from the same key and row, used as the result shape after
            /// MatchesFdUnit has filtered.
            /// </summary>
            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CopyCustomsRowPairForFdUnit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>(e.GetKey(), e.GetValue());
            }

            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CreateCustomsRowPairAlt(object e, object o)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>((CustomsDeclarationForExport)e, (DataRow)o);
            }

            /// <summary>
            /// Same padding rule as MatchesFdUnit, applied to fd2_unit.
            /// </summary>
            private static bool MatchesFd2Unit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                return e.GetKey().fd2_unit == e.GetValue().Field<string>(CryptoHelper.DecryptPayloadText(29950)).PadLeft(3, '0');
            }

            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CopyCustomsRowPairForFd2Unit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>(e.GetKey(), e.GetValue());
            }

            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CreateCustomsRowPairForCjUnit(object e, object o)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>((CustomsDeclarationForExport)e, (DataRow)o);
            }

            /// <summary>
            /// Same padding rule again, this time against cj_unit; the three unit fields are each
            /// matched against the same 29950 column.
            /// </summary>
            private static bool MatchesCjUnit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                return e.GetKey().cj_unit == e.GetValue().Field<string>(CryptoHelper.DecryptPayloadText(29950)).PadLeft(3, '0');
            }

            private static KeyValueTuple<CustomsDeclarationForExport, DataRow> CopyCustomsRowPairForCjUnit(KeyValueTuple<CustomsDeclarationForExport, DataRow> e)
            {
                return new KeyValueTuple<CustomsDeclarationForExport, DataRow>(e.GetKey(), e.GetValue());
            }

            /// <summary>
            /// Records that the user cancelled before closing the window.
            /// </summary>
            private void CancelDownload(Window win)
            {
                // Set first, so the flag is already true by the time CloseWindow runs.
                IsClickCancel = true;
                CloseWindow(win);
            }

            /// <summary>
            /// Starts a download unless one is already running.
            /// </summary>
            private void RunDownloadWorkflow(Window win)
            {
                // A null worker means none has been prepared yet, so control falls through to
                // prepareDownloadWorker.
                if (downloadWorker != null)
                {
                    // A busy worker makes a repeated request return with no effect, which stops a
                    // second download from overlapping the first.
                    if (downloadWorker.IsBusy)
                    {
                        return;
                    }
                }
                // Reached when no worker exists or the existing one has finished.
                prepareDownloadWorker();
            }

            #endregion Methods
        }
    }
}
