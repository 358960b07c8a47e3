/*
 * Small holder classes each carry captured state (a MatchContext over bgd items, a text value or a
 * group entry) and expose one predicate or action for the view model. Most filters first strip one
 * resource string from an NewMatchingFpModel's note, then test whether the result contains a slice
 * of their own text field. GroupFilter instead looks in the raw note for a four- or six-character
 * slice of the group key, wrapped in either of two resource-string pairs. FpGroupScope2 adds one
 * new match to the owner view model's CollectionNew, moves one count from ddpdCount to ypdCount,
 * and then refreshes LoadText.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using Entities;
using System.Collections;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using System.Windows.Controls.Primitives;
using System.Data.SqlClient;

using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using DetailEntities;
using System.ComponentModel.Design;
using System.Dynamic;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class FpRowScope
        {
            internal static bool StringEquals(object e, object o)
            {
                // Both arguments are cast to string, so any non-string argument throws
                // InvalidCastException. The == that follows is ordinal string equality, and two
                // nulls compare equal.
                return (string)e == (string)o;
            }
        }

        private sealed class FpGroupScope2
        {
            public FpRowScope EqualityHelper;
            public BgdNoFilter PagerState;
            public MatchingModifyNewModel NewMatch;

            /// <summary>
            /// PagerState, PagerState.ViewModel and NewMatch must all be set before this call.
            /// </summary>
            public void BuildMatches()
            {
                PagerState.ViewModel.CollectionNew.Add(NewMatch);
                // Each call moves one count across. For example, ddpdCount 5 and ypdCount 0 become
                // 4 and 1, and LoadText is then formatted with ypdCount first and ddpdCount
                // second.
                PagerState.ViewModel.ddpdCount = PagerState.ViewModel.ddpdCount - 1;
                PagerState.ViewModel.ypdCount++;
                PagerState.ViewModel.LoadText = string.Format(Formatting.CryptoHelper.DecryptResourceString(16362), PagerState.ViewModel.ypdCount, PagerState.ViewModel.ddpdCount);
            }
        }

        private sealed class MatchContext
        {
            public IEnumerable<NewMatchingBgdModel> BgdItems;
            public ManuallyConfigureTheFormViewModel Owner;

            public bool IsNewBgdNo(string bgdNo)
            {
                // Returns true when no item in BgdItems has this bgd_no. The distinct list is
                // rebuilt on every call, so each check costs a full pass over BgdItems.
                return !BgdItems.Select(item => item.bgd_no).Distinct().ToList().Contains(bgdNo);
            }
        }

        private sealed class ExportKeyFilter
        {
            public MatchContext BgdFilter;
            public string SearchText;

            public bool MatchesNoteFilter(NewMatchingFpModel e)
            {
                // A null note throws NullReferenceException. An empty SearchText matches every
                // non-null note, because Contains("") is true.
                return e.note.Replace(Formatting.CryptoHelper.DecryptResourceString(17398), "").Contains(SearchText);
            }
        }

        private sealed class FpKeyFilter
        {
            public MatchContext BgdContext;
            public string SuffixText;

            public bool MatchesKeySuffix(NewMatchingFpModel e)
            {
                // The first two characters of SuffixText are dropped, so "ABxyz" is searched as
                // "xyz". A SuffixText shorter than two characters throws
                // ArgumentOutOfRangeException.
                return e.note.Replace(Formatting.CryptoHelper.DecryptResourceString(17398), "").Contains(SuffixText.Substring(2, SuffixText.Length - 2));
            }
        }

        private sealed class GroupFilter
        {
            public MatchContext GroupBgdFilter;
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> GroupEntry;

            public bool MatchesGroupKey(NewMatchingFpModel e)
            {
                // Substring(14, 4) and Substring(12, 6) both end at index 18, so the key needs at
                // least 18 characters. If characters 12 to 17 of the key are "123456", the note is
                // searched for "3456" and for "123456", each inside both wrapper pairs.
                return e.note.Contains(Formatting.CryptoHelper.DecryptResourceString(17416) + GroupEntry.Key.Substring(14, 4) + Formatting.CryptoHelper.DecryptResourceString(17422))
                    || e.note.Contains(Formatting.CryptoHelper.DecryptResourceString(17416) + GroupEntry.Key.Substring(12, 6) + Formatting.CryptoHelper.DecryptResourceString(17422))
                    || e.note.Contains(Formatting.CryptoHelper.DecryptResourceString(17404) + GroupEntry.Key.Substring(14, 4) + Formatting.CryptoHelper.DecryptResourceString(17410))
                    || e.note.Contains(Formatting.CryptoHelper.DecryptResourceString(17404) + GroupEntry.Key.Substring(12, 6) + Formatting.CryptoHelper.DecryptResourceString(17410));
            }
        }

        private sealed class BgdKeyFilter
        {
            public GroupFilter GroupMatcher;
            public MatchContext BgdSource;
            public string SubstringText;

            public bool MatchesSubstringFilter(NewMatchingFpModel e)
            {
                // The first 18 characters are skipped, the same span GroupFilter slices from the
                // key. A text of exactly 18 characters leaves an empty string, which matches any
                // non-null note.
                return e.note.Replace(Formatting.CryptoHelper.DecryptResourceString(17398), "").Contains(SubstringText.Substring(18, SubstringText.Length - 18));
            }
        }

        private sealed class ImportKeyFilter
        {
            public GroupFilter GroupKeyMatch;
            public MatchContext BgdSourceRef;
            public string TrailingText;

            public bool MatchesTrailingFilter(NewMatchingFpModel e)
            {
                // This uses the same 18-character rule as MatchesSubstringFilter, applied to
                // TrailingText.
                return e.note.Replace(Formatting.CryptoHelper.DecryptResourceString(17398), "").Contains(TrailingText.Substring(18, TrailingText.Length - 18));
            }
        }

        private sealed class CombinedNoteFilter
        {
            public MatchContext BgdSourceItem;
            public string TrailingText;

            public bool MatchesCombinedFilter(NewMatchingFpModel e)
            {
                // hwmc, qnt and dw are joined with no separator, so a match can span field
                // boundaries, and null fields become empty. The first two characters of
                // TrailingText are dropped before the search.
                return string.Concat(e.hwmc, e.qnt, e.dw).Contains(TrailingText.Substring(2, TrailingText.Length - 2));
            }
        }

        private sealed partial class GroupEntryFilter
        {
            public MatchContext BgdSourceHolder;
            /// <summary>
            /// GroupEntry is a KeyValuePair struct holding a group key and that group's bgd
            /// collection.
            /// </summary>
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> GroupEntry;
        }
    }
}
