/*
 * Holds small predicate classes for the manual form matching view, whose fields must be set before
 * their methods run. Each field captures a value such as a BGD model, a group entry of key and BGD
 * list, a prefix or a note text. Each method tests one input against those values. Most of the
 * tests first delete every occurrence of resource string 17398 from the invoice note, then run a
 * case-sensitive substring search for a text built from the captured values.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;
using System.Windows;
using WelveLio;
using Entities;
using ETRIMP_BusinessLogic;
using Entities.MatchingDocuments;
using Entities.InvoiceEntities;
using Formatting;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配单视图
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class GroupEntryFilter
        {
            public bool NoteContainsGroupKey(NewMatchingFpModel e)
            {
                // Replace with an empty string removes every occurrence before the search; a null
                // note throws here.
                string note = e.note.Replace(CryptoHelper.DecryptResourceString(17398), "");
                return note.Contains(GroupEntry.Key);
            }
        }

        private sealed class BgdItemState
        {
            public ManuallyConfigureTheFormViewModel.MatchContext Context;
            public NewMatchingBgdModel BgdModel;
            public string BgdNamePrefix;

            public bool MatchesBgdName(NewMatchingFpModel e)
            {
                // True only when the cleaned note holds BgdNamePrefix immediately followed by
                // hgcmname; prefix "A" and name "B" require "AB".
                return e.note.Replace(CryptoHelper.DecryptResourceString(17398), "").Contains(BgdNamePrefix + BgdModel.hgcmname);
            }
        }

        private sealed class GroupKeyMatchClosure
        {
            public ManuallyConfigureTheFormViewModel.MatchContext Context;
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> GroupEntry;

            /// <summary>
            /// Only the group's key is searched for; its list of BGD models plays no part.
            /// </summary>
            public bool MatchesGroupKey(NewMatchingFpModel e)
            {
                string note = e.note.Replace(CryptoHelper.DecryptResourceString(17398), "");
                return note.Contains(GroupEntry.Key);
            }
        }

        private sealed class FirstBgdItemFilter
        {
            public ManuallyConfigureTheFormViewModel.MatchContext Context;
            public NewMatchingBgdModel HtModel;
            public string HtPrefix;

            public bool MatchesHtNoSubstring(NewMatchingFpModel e)
            {
                string note = e.note.Replace(CryptoHelper.DecryptResourceString(17398), "");
                string name = HtModel.hgcmname;
                // Only the part of hgcmname before the first occurrence of resource string 14252
                // is used; when that string is absent, IndexOf gives -1 and Substring throws
                // ArgumentOutOfRangeException.
                return note.Contains(HtPrefix + name.Substring(0, name.IndexOf(CryptoHelper.DecryptResourceString(14252))));
            }

            public bool MatchesHtNoOrSuffix(NewMatchingFpModel e)
            {
                string note = e.note.Replace(CryptoHelper.DecryptResourceString(17398), "");
                string name = HtModel.hgcmname;
                string htNo = HtModel.ht_no;
                // Adds a second condition: the note must also contain the last three characters of
                // ht_no, so "AB12345" requires "345"; an ht_no shorter than three characters makes
                // Substring throw.
                return note.Contains(HtPrefix + name.Substring(0, name.IndexOf(CryptoHelper.DecryptResourceString(14252))))
                    && note.Contains(htNo.Substring(htNo.Length - 3, 3));
            }
        }

        private sealed class BgdGroupMatchClosure
        {
            public ManuallyConfigureTheFormViewModel.MatchContext Context;
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> GroupEntry;

            public bool MatchesBgdGroup(NewMatchingFpModel e)
            {
                string key = GroupEntry.Key;
                // Four variants are tried: four characters from index 14, or six from index 12, of
                // the key, each wrapped in one of two pairs of resource strings; the key needs at
                // least 18 characters.
                bool matched = e.note.Contains(CryptoHelper.DecryptResourceString(17416) + key.Substring(14, 4) + CryptoHelper.DecryptResourceString(17422))
                    || e.note.Contains(CryptoHelper.DecryptResourceString(17416) + key.Substring(12, 6) + CryptoHelper.DecryptResourceString(17422))
                    || e.note.Contains(CryptoHelper.DecryptResourceString(17404) + key.Substring(12, 6) + CryptoHelper.DecryptResourceString(17410))
                    || e.note.Contains(CryptoHelper.DecryptResourceString(17404) + key.Substring(14, 4) + CryptoHelper.DecryptResourceString(17410));
                if (!matched)
                {
                    return false;
                }
                // Reached only after a key fragment matched; First throws when the group's list is
                // empty.
                return e.note.Contains(GroupEntry.Value.First().ht_no);
            }
        }

        private sealed class FpMatchFilter
        {
            public ManuallyConfigureTheFormViewModel.BgdGroupMatchClosure GroupMatch;
            public ManuallyConfigureTheFormViewModel.MatchContext Context;
            public string NoteText;

            public bool MatchesNote(NewMatchingFpModel e)
            {
                // Same cleaning as the other filters, then a search for the captured NoteText.
                return e.note.Replace(CryptoHelper.DecryptResourceString(17398), "").Contains(NoteText);
            }
        }

        private sealed class BgdImportState
        {
            public IEnumerable<NewMatchingBgdModel> BgdModels;
            public ManuallyConfigureTheFormViewModel Owner;

            public bool IsBgdNumberUnique(string e)
            {
                // True only when no BGD model has bgd_no equal to e, so an existing number yields
                // false; BgdModels is enumerated again on each call.
                return !BgdModels.Select(x => x.bgd_no).ToList().Distinct().Contains(e);
            }
        }

        private sealed partial class FpNoteFilter
        {
            public ManuallyConfigureTheFormViewModel.BgdImportState GroupFilter;
            public NewMatchingBgdModel BgdModel;
            public IEnumerable<NewMatchingFpModel> FpModels;

            public bool MatchesFpNote(NewMatchingFpModel e)
            {
                // Compares a note taken from the invoice model with the export contract number
                // taken from BgdModel, both through helpers of this class.
                return ContainsText(GetInvoiceNote(e), GetExportHtNo(BgdModel));
            }

            public bool FpNotesContainNote(InvoiceItem e)
            {
                // True when the invoice number of e, cast to string, equals the key that
                // BuildFpKey yields for one of the captured FP models.
                return FpModels.Select(BuildFpKey).Contains((string)GetInvoiceNo(e));
            }
        }
    }
}
