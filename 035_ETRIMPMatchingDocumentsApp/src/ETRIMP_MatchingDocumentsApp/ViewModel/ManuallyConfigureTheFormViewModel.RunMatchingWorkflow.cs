/*
 * Finishes a manual matching run and copies field values between customs declaration records,
 * matching models and export detail rows. RunMatchingWorkflow reads Owner's export and import
 * detail collections and writes a summary of four totals. When weight numbering is selected, it
 * passes sorted copies of both collections to Owner.AssignSbNumbers. It then opens one of two
 * submit flyouts and, for one matching type with leftover import rows, shows a modal window of
 * unmatched details. The other members are one-step casts, getters and setters on object
 * arguments, so an argument of the wrong runtime type makes the cast throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_MatchingDocumentsApp.Views;


using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class BindingHelpers
        {
            /// <summary>
            /// True only when both tests pass: the import's zyfp number is in SelectedIds, and its
            /// sz value equals resource text 3666 as returned by GetLocalizedText. AreStringsEqual
            /// compares with string ==, so the test is ordinal and two nulls count as equal.
            /// </summary>
            public bool MatchesSelectedImport(ImportDetails e)
            {
                return SelectedIds.Contains((string)GetImportZyfpNo(e)) && AreStringsEqual(GetImportSz(e), GetLocalizedText(3666));
            }

            public void RunMatchingWorkflow()
            {
                // The four totals are export quantity, import quantity, import amt and import ts
                // amt, in that order. Sum over an empty collection gives 0, so an empty run still
                // produces a summary with zeros.
                Owner.SumValues = string.Format("已匹配数量：{0}件，报关数量：{1}件，报关单证明重量：{2} KG，清单单证明重量：{3} KG",
                    Owner.ExportDetailss.Sum(e => GetExportAmount(e)), Owner.ImportDetailss.Sum(e => GetImportAmount(e)), Owner.ImportDetailss.Sum(e => GetImportSecondAmount(e)), Owner.ImportDetailss.Sum(e => GetImportThirdAmount(e)));
                // Enum ToString yields the member name, so renumbering runs only when ExportNumber
                // holds exactly "UseWeight". Both sides are sorted by ldlp number, then zyfp
                // number, using the default string comparer. ToList takes a snapshot first, so
                // AssignSbNumbers receives sorted copies rather than the bound collections.
                if (ExportNumber == SerialTypeEnum.UseWeight.ToString())
                {
                    Owner.AssignSbNumbers(Owner.ExportDetailss.ToList().OrderBy(t => GetExportSortKeyValue(t)).ThenBy(t => GetExportSecondarySortKeyValue(t)).ToList(), Owner.ImportDetailss.ToList().OrderBy(t => GetImportSortKeyValue(t)).ThenBy(t => GetImportSecondarySortKeyValue(t)).ToList());
                }
                // Cleared after the totals and any renumbering are done, just before a flyout
                // opens.
                Owner.WaitNewImg = false;
                // Exactly one flyout flag is set per run: MTS_ZDPD_ZD gets its own flyout and
                // every other matching type gets the general one.
                if (Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                {
                    Owner.IsOpenFlyoutsSubmitNewZdpdOnlyOne = true;
                }
                else
                {
                    Owner.IsOpenFlyoutsSubmitNew = true;
                }
                // Only MTS_ZDPD_SD runs with a non-empty importDetailList show the unmatched
                // window. The dialog's owner is the first open window that IsWindowActive accepts,
                // or null if none does. The DataContext cast throws unless the window's view model
                // is a NotMatchDetailViewModel. ShowDialog blocks, so this method returns only
                // after the user closes the window.
                if (Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD && Owner.importDetailList.Count() > 0)
                {
                    WPF_NotMatchDetail win = new WPF_NotMatchDetail();
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => IsTargetWindow(w));
                    LoadNotMatchDetails((NotMatchDetailViewModel)win.DataContext, ResultTable);
                    win.ShowDialog();
                }
            }

            /// <summary>
            /// Key selector that groups fp models by invoice number, read through GetInvoiceNumber
            /// and cast to string.
            /// </summary>
            private static string GetInvoiceKey(NewMatchingFpModel e)
            {
                return (string)GetInvoiceNumber(e);
            }

            /// <summary>
            /// Keeps only groups whose invoice number is shared by two or more models; a group of
            /// one is not a duplicate.
            /// </summary>
            private static bool HasDuplicates(IGrouping<string, NewMatchingFpModel> e)
            {
                return e.Count() > 1;
            }

            /// <summary>
            /// Wraps a group in a GroupHolder so it can be stored and passed on as a single object.
            /// </summary>
            private static MatchingHelpers.GroupHolder<IGrouping<string, NewMatchingFpModel>> WrapGroup(IGrouping<string, NewMatchingFpModel> e)
            {
                return new MatchingHelpers.GroupHolder<IGrouping<string, NewMatchingFpModel>>(e);
            }

            /// <summary>
            /// Projects a pair to its value and ignores the key.
            /// </summary>
            private static string GetPairValue(KeyValuePair<string, string> e)
            {
                return e.Value;
            }

            /// <summary>
            /// Selectors for the summary sums; each one simply forwards to the matching quantity or
            /// amount accessor.
            /// </summary>
            private static decimal GetExportAmount(ExportDetails e)
            {
                return GetExportQnt(e);
            }

            private static decimal GetImportAmount(ImportDetails e)
            {
                return GetImportQnt(e);
            }

            private static decimal GetImportSecondAmount(ImportDetails e)
            {
                return GetImportAmt(e);
            }

            private static decimal GetImportThirdAmount(ImportDetails e)
            {
                return GetImportTsAmt(e);
            }

            /// <summary>
            /// The primary sort key is the ldlp number and the secondary key is the zyfp number.
            /// For example, rows ("A","2") and ("A","1") end up ordered ("A","1") then ("A","2").
            /// </summary>
            private static string GetExportSortKeyValue(ExportDetails e)
            {
                return (string)GetExportLdlpNo(e);
            }

            private static string GetExportSecondarySortKeyValue(ExportDetails e)
            {
                return (string)GetExportZyfpNo(e);
            }

            private static string GetImportSortKeyValue(ImportDetails e)
            {
                return (string)GetImportLdlpNo(e);
            }

            private static string GetImportSecondarySortKeyValue(ImportDetails e)
            {
                return (string)GetImportZyfpNo(e);
            }

            /// <summary>
            /// Window filter used to choose the owner of the unmatched-details dialog.
            /// </summary>
            private static bool IsTargetWindow(Window e)
            {
                return IsWindowActive(e);
            }

            internal static object GetModifyBgd(object e)
            {
                return ((MatchingModifyNewModel)e).Bgd;
            }

            internal static bool GetIsldlpNoOnlyOne(object e)
            {
                return ((NewMatchingBgdModel)e).IsldlpNoOnlyOne;
            }

            internal static object GetBgdNo(object e)
            {
                return ((CustomsDeclarationForExport)e).bgd_no;
            }

            /// <summary>
            /// True for both null and "".
            /// </summary>
            internal static bool IsEmptyString(object e)
            {
                return string.IsNullOrEmpty((string)e);
            }

            /// <summary>
            /// Both values are cast to string before ==, so the strings are compared by value, not
            /// by reference.
            /// </summary>
            internal static bool AreStringsEqual(object e, object o)
            {
                return (string)e == (string)o;
            }

            /// <summary>
            /// Converts text to int through CommonFunctions.ToInt; how that helper treats null or
            /// non-numeric text is decided there.
            /// </summary>
            internal static int ParseInt(object e)
            {
                return CommonFunctions.ToInt((string)e);
            }

            internal static int GetFpModelCount(object e)
            {
                return ((Collection<NewMatchingFpModel>)e).Count;
            }

            internal static object GetInvoiceNumber(object e)
            {
                return ((Invoice)e).xfswsbh;
            }

            /// <summary>
            /// Returns a new random Guid on each call.
            /// </summary>
            internal static Guid CreateGuid()
            {
                return Guid.NewGuid();
            }

            /// <summary>
            /// Fetches resource text by its number through CryptoHelper.DecryptResourceString.
            /// </summary>
            internal static object GetLocalizedText(int e)
            {
                return Formatting.CryptoHelper.DecryptResourceString(e);
            }

            /// <summary>
            /// The setters from here on each write one ExportDetails field, casting the value to
            /// string (a null value stays null).
            /// </summary>
            internal static void SetTssbId(object e, object o)
            {
                ((ExportDetails)e).tssb_ID = (string)o;
            }

            internal static void SetLdlpNo(object e, object o)
            {
                ((ExportDetails)e).ldlp_no = (string)o;
            }

            internal static void SetSbYm(object e, object o)
            {
                ((ExportDetails)e).sb_ym = (string)o;
            }

            internal static void SetSbNo(object e, object o)
            {
                ((ExportDetails)e).sb_no = (string)o;
            }

            internal static void SetSbPc(object e, object o)
            {
                ((ExportDetails)e).sb_pc = (string)o;
            }

            internal static object GetInvNo(object e)
            {
                return ((CustomsDeclarationForExport)e).inv_no;
            }

            internal static void SetInvNo(object e, object o)
            {
                ((ExportDetails)e).inv_no = (string)o;
            }

            internal static DateTime GetLjDate(object e)
            {
                return ((CustomsDeclarationForExport)e).lj_date;
            }

            /// <summary>
            /// Convert.ToDateTime returns DateTime.MinValue for null, throws FormatException for
            /// unparsable text, and uses the current culture.
            /// </summary>
            internal static DateTime ParseDate(object e)
            {
                return Convert.ToDateTime((string)e);
            }

            /// <summary>
            /// Strictly earlier: equal dates give false.
            /// </summary>
            internal static bool IsDateBefore(DateTime e, DateTime o)
            {
                return e < o;
            }

            internal static void SetLjDate(object e, DateTime o)
            {
                ((ExportDetails)e).lj_date = o;
            }

            internal static object GetSpxh(object e)
            {
                return ((CustomsDeclarationForExport)e).spxh;
            }

            /// <summary>
            /// A string already at or beyond the width comes back unchanged. For example, "7"
            /// padded to 3 with '0' gives "007".
            /// </summary>
            internal static object PadLeftString(object e, int o, char u)
            {
                return ((string)e).PadLeft(o, u);
            }

            /// <summary>
            /// string.Concat treats a null part as empty, so ("A", null, "B") gives "AB".
            /// </summary>
            internal static object ConcatThreeStrings(object e, object o, object u)
            {
                return string.Concat((string)e, (string)o, (string)u);
            }

            internal static void SetBgdNo(object e, object o)
            {
                ((ExportDetails)e).bgd_no = (string)o;
            }

            internal static decimal GetUsdAmount(object e)
            {
                return ((CustomsDeclarationForExport)e).usd_amt;
            }

            internal static void SetUsdAmount(object e, decimal o)
            {
                ((ExportDetails)e).usd_amt = o;
            }

            internal static decimal GetUsdHl(object e)
            {
                return ((CustomsDeclarationForExport)e).usd_hl;
            }

            internal static void SetUsdHl(object e, decimal o)
            {
                ((ExportDetails)e).usd_hl = o;
            }

            internal static object GetCmCode(object e)
            {
                return ((CustomsDeclarationForExport)e).cmcode;
            }

            internal static void SetCmCode(object e, object o)
            {
                ((ExportDetails)e).cmcode = (string)o;
            }

            internal static object GetTzCmName(object e)
            {
                return ((NewMatchingBgdModel)e).TzCmname;
            }

            internal static void SetCmName(object e, object o)
            {
                ((ExportDetails)e).cmname = (string)o;
            }

            internal static object GetHgCmName(object e)
            {
                return ((CustomsDeclarationForExport)e).hgcmname;
            }

            internal static void SetHgCmName(object e, object o)
            {
                ((ExportDetails)e).hgcmname = (string)o;
            }

            internal static object GetTzCmCode(object e)
            {
                return ((NewMatchingBgdModel)e).TzCmcode;
            }

            internal static void SetSbCmCode(object e, object o)
            {
                ((ExportDetails)e).sbcmcode = (string)o;
            }

            internal static void SetSbCmName(object e, object o)
            {
                ((ExportDetails)e).sbcmname = (string)o;
            }

            internal static object GetTzCmUnit(object e)
            {
                return ((NewMatchingBgdModel)e).TzCmunit;
            }

            internal static void SetCmUnit(object e, object o)
            {
                ((ExportDetails)e).cmunit = (string)o;
            }

            internal static decimal GetFdQnt(object e)
            {
                return ((CustomsDeclarationForExport)e).fd_qnt;
            }

            internal static void SetQnt(object e, decimal o)
            {
                ((ExportDetails)e).qnt = o;
            }

            internal static object GetHtNo(object e)
            {
                return ((CustomsDeclarationForExport)e).ht_no;
            }

            /// <summary>
            /// Throws NullReferenceException when the value is null.
            /// </summary>
            internal static int GetStringLength(object e)
            {
                return ((string)e).Length;
            }

            /// <summary>
            /// Start and length must fit inside the string, or ArgumentOutOfRangeException is
            /// thrown. For example, ("ABCDEF", 2, 3) gives "CDE".
            /// </summary>
            internal static object SubstringOf(object e, int o, int u)
            {
                return ((string)e).Substring(o, u);
            }

            internal static void SetNote(object e, object o)
            {
                ((ExportDetails)e).note = (string)o;
            }

            internal static object GetMxNote(object e)
            {
                return ((NewMatchingBgdModel)e).MxNote;
            }

            internal static object GetYbBz(object e)
            {
                return ((CustomsDeclarationForExport)e).yb_bz;
            }

            internal static object GetBusinessType(object e)
            {
                return ((NewMatchingBgdModel)e).BusinessType;
            }

            /// <summary>
            /// The separator must be a char[]. A null or empty array splits on whitespace.
            /// </summary>
            internal static object SplitString(object e, object o)
            {
                return ((string)e).Split((char[])o);
            }

            /// <summary>
            /// Ordinal, case-sensitive search. A null haystack throws NullReferenceException and a
            /// null needle throws ArgumentNullException.
            /// </summary>
            internal static bool StringContains(object e, object o)
            {
                return ((string)e).Contains((string)o);
            }

            /// <summary>
            /// A null part is treated as empty, the same as in ConcatThreeStrings.
            /// </summary>
            internal static object ConcatStrings(object e, object o)
            {
                return string.Concat((string)e, (string)o);
            }

            internal static void SetYwlxCode(object e, object o)
            {
                ((ExportDetails)e).ywlxcode = (string)o;
            }

            internal static object GetBusinessTypeName(object e)
            {
                return ((NewMatchingBgdModel)e).BusinessTypeName;
            }

            internal static void SetYwlx(object e, object o)
            {
                ((ExportDetails)e).ywlx = (string)o;
            }

            internal static object GetNote(object e)
            {
                return ((ExportDetails)e).note;
            }

            /// <summary>
            /// Uses the current culture's casing rules, so the result can differ between machine
            /// locales.
            /// </summary>
            internal static object ToUpperString(object e)
            {
                return ((string)e).ToUpper();
            }
        }
    }
}
