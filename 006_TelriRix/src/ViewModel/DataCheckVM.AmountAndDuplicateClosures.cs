/*
 * Nested helper objects for DataCheckVM that carry state and predicates for checking export
 * customs declarations. They match records by bgd_no or by a zero-padded dbfcode and copy a FOB
 * amount onto a record. They also append formatted messages, filter commodity joins against an
 * exclusion list, and stamp count text on Owner.ConfirmationData before pruning it. Each instance
 * method reads fields the caller must assign first, such as Target, Source, Holder, Buffer,
 * ExcludedCodes or Owner. Fixed text comes from Resources2.CryptoHelper.DecryptPayloadText, looked
 * up by number.
 */
using ElraDor.Helper;
using System.Collections.Generic;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM:ObservableObject
    {
        private sealed partial class AmountSetter
        {
            /// <summary>
            /// Overwrites sum_fob_yb_amt with o rather than adding to it. e must be a
            /// CustomsDeclarationForExport, or the cast throws InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFobAmount(object e, decimal o)
            {
                ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).sum_fob_yb_amt = o;
            }
        }

        /// <summary>
        /// Predicate that matches records whose bgd_no equals Target's bgd_no. Target must be set
        /// before Matches runs, or reading its bgd_no throws NullReferenceException.
        /// </summary>
        private sealed class BgdNoMatcher
        {
            public TelriRix.Model.CustomsDeclarationForExportDataConfirm Target;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool Matches(TelriRix.Model.CustomsDeclarationForExportDataConfirm e)
            {
                // The string == comparison is ordinal and case-sensitive, and two nulls count as
                // equal. So a Target with no bgd_no matches every record that also has none.
                return StringsEqual(GetBgdNo(e), GetBgdNo(Target));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBgdNo(object e)
            {
                return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).bgd_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringsEqual(object e, object o)
            {
                // Both values are cast to string first, which throws if either is a non-string.
                // The == operator then compares values, not references.
                return (string)e == (string)o;
            }
        }

        /// <summary>
        /// Holds an amount to stamp onto records. Apply assigns FobAmount onto each record it is
        /// given.
        /// </summary>
        private sealed class AmountAccumulator
        {
            public BgdNoMatcher Matcher;
            /// <summary>
            /// Defaults to 0 when never assigned, so Apply would then write 0 into sum_fob_yb_amt.
            /// </summary>
            public decimal FobAmount;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Apply(TelriRix.Model.CustomsDeclarationForExportDataConfirm e)
            {
                // This is a plain assignment, so any earlier sum_fob_yb_amt on the record is lost.
                SetFobAmount(e, FobAmount);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFobAmount(object e, decimal o)
            {
                ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).sum_fob_yb_amt = o;
            }
        }

        /// <summary>
        /// Collects messages into a caller-supplied StringBuilder. Buffer must be set before
        /// AppendMessage is called.
        /// </summary>
        private sealed class MessageBuilder
        {
            public System.Text.StringBuilder Buffer;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AppendMessage(string e)
            {
                // Text number 2794 is used as the format string, and e fills its {0} placeholder.
                // If that text has an index above {0}, string.Format throws FormatException. If it
                // has no placeholder, e is dropped.
                AppendText(Buffer, FormatText(BoxInt(2794), e));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object BoxInt(int e)
            {
                // Returns whatever DecryptPayloadText yields for the number. Callers cast the
                // result to string.
                return Resources2.CryptoHelper.DecryptPayloadText(e);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FormatText(object e, object o)
            {
                // Formats with exactly one argument; a null o is rendered as an empty string.
                return string.Format((string)e, o);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendText(object e, object o)
            {
                // Append returns the same builder; AppendMessage discards the return value.
                return ((System.Text.StringBuilder)e).Append((string)o);
            }
        }

        /// <summary>
        /// Matches other records against Source.dbfcode after left-padding it with '0' to two
        /// characters. Source must be set, and its dbfcode must not be null, or PadLeft throws.
        /// </summary>
        private sealed class DbfcodeMatcher
        {
            public TelriRix.Model.CustomsDeclarationForExportDataConfirm Source;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool MatchesDbfCodeAndBgd(TelriRix.Model.CustomsDeclarationForDataConfirmation e)
            {
                // Example: a Source dbfcode of "5" becomes "05" and so matches Dbfcode "05" but
                // not "5". A code of "12" or "123" is left unchanged, since PadLeft never
                // truncates. The Bgd_no null check runs only after the codes match.
                return StringsEqual(GetDbfcodeRecord(e), PadLeftChar(GetDbfcode(Source), 2, '0')) && e.Bgd_no != null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool MatchesDbfCodeAndBgdChecked(TelriRix.Model.CustomsDeclarationForDataConfirmation e)
            {
                // Evaluates the same padded-code and non-null Bgd_no test as MatchesDbfCodeAndBgd.
                return StringsEqual(GetDbfcodeRecord(e), PadLeftChar(GetDbfcode(Source), 2, '0')) && e.Bgd_no != null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool MatchesDbfCode(Entities.CustomsDeclaration.t_dbfcode_info e)
            {
                // Same padded-code comparison as above, against a t_dbfcode_info entry, with no
                // Bgd_no requirement.
                return StringsEqual(GetInfoDbfcode(e), PadLeftChar(GetDbfcode(Source), 2, '0'));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDbfcodeRecord(object e)
            {
                return ((TelriRix.Model.CustomsDeclarationForDataConfirmation)e).Dbfcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDbfcode(object e)
            {
                return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).dbfcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object PadLeftChar(object e, int o, char s)
            {
                // The width o is the total length after padding, not the number of characters
                // added.
                return ((string)e).PadLeft(o, s);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringsEqual(object e, object o)
            {
                return (string)e == (string)o;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetInfoDbfcode(object e)
            {
                return ((Entities.CustomsDeclaration.t_dbfcode_info)e).dbfcode;
            }
        }

        /// <summary>
        /// Shared reference cell: DuplicateMatchContext reads Holder.Record each time it runs.
        /// Replacing Record between calls changes what later calls compare against.
        /// </summary>
        private sealed class ExportItemHolder
        {
            public TelriRix.Model.CustomsDeclarationForExportDataConfirm Record;
        }

        /// <summary>
        /// Finds insert-table rows that carry both BgdNo and the same dbfcode as Holder.Record.
        /// </summary>
        private sealed class DuplicateMatchContext
        {
            public ExportItemHolder Holder;
            public string BgdNo;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool MatchesExport(TelriRix.Model.CustomsDeclarationForInsertDbfTable e)
            {
                // Both parts must match, and && skips the dbfcode check when bgd_no differs.
                // Unlike DbfcodeMatcher, no padding is applied, so "5" and "05" are treated as
                // different.
                return StringsEqual(GetBgdNoInsert(e), BgdNo) && StringsEqual(GetDbfcodeInsert(e), GetExportDbfcode(Holder.Record));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool MatchesExportChecked(TelriRix.Model.CustomsDeclarationForInsertDbfTable e)
            {
                // Same bgd_no and dbfcode test as MatchesExport.
                return StringsEqual(GetBgdNoInsert(e), BgdNo) && StringsEqual(GetDbfcodeInsert(e), GetExportDbfcode(Holder.Record));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBgdNoInsert(object e)
            {
                return ((TelriRix.Model.CustomsDeclarationForInsertDbfTable)e).Bgd_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringsEqual(object e, object o)
            {
                return (string)e == (string)o;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDbfcodeInsert(object e)
            {
                return ((TelriRix.Model.CustomsDeclarationForInsertDbfTable)e).Dbfcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetExportDbfcode(object e)
            {
                return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).dbfcode;
            }
        }

        /// <summary>
        /// Keeps a commodity join only when its export record's ckbgd_ID is absent from
        /// ExcludedCodes.
        /// </summary>
        private sealed class CheckState
        {
            public List<string> ExcludedCodes;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsNotExcluded(DeclarationPairs.DeclarationCommodityJoin<TelriRix.Model.CustomsDeclarationForExportDataConfirm, Entities.CommodityCode> e)
            {
                // Only ckbgd_ID is trimmed; list entries are compared as stored. Example: ID " A1
                // " trims to "A1", which matches a list entry "A1" but not " A1". A null ckbgd_ID
                // throws on Trim.
                return !ExcludedCodes.Contains(e.GetFirst().ckbgd_ID.Trim());
            }
        }

        /// <summary>
        /// Applies the same exclusion test as CheckState, over its own ExcludedCodes list.
        /// </summary>
        private sealed class CommodityExclusionFilter
        {
            public List<string> ExcludedCodes;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsNotExcluded(DeclarationPairs.DeclarationCommodityJoin<TelriRix.Model.CustomsDeclarationForExportDataConfirm, Entities.CommodityCode> e)
            {
                return !ExcludedCodes.Contains(e.GetFirst().ckbgd_ID.Trim());
            }
        }

        /// <summary>
        /// The three sequence numbers are turned into count text for the different code groups.
        /// Owner supplies the ConfirmationData collection that is updated and pruned in place.
        /// </summary>
        private sealed class BgdCountUpdater
        {
            public int SequenceA;
            public int SequenceB;
            public int SequenceC;
            public DataCheckVM Owner;

            /// <summary>
            /// 按单证类型写入报关单序号，并移除无报关单号的记录
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ApplyBgdCounts()
            {
                // For each record, only the first matching branch runs. A record whose Dbfcode
                // matches none of the texts keeps its previous BgdCount.
                foreach (TelriRix.Model.CustomsDeclarationForDataConfirmation e in Owner.ConfirmationData)
                {
                    if (StringsEqual(GetDbfcodeOfRecord(e), BoxInt(15910)))
                    {
                        // string.Concat turns SequenceA into text and appends text number 49192.
                        // Example: SequenceA = 3 gives "3" followed by that text.
                        SetBgdCount(e, ConcatValues(SequenceA, BoxInt(49192)));
                    }
                    else if (StringsEqual(GetDbfcodeOfRecord(e), BoxInt(46194)) || StringsEqual(GetDbfcodeOfRecord(e), BoxInt(5250)))
                    {
                        // Two different codes share SequenceB, so their records receive identical
                        // count text.
                        SetBgdCount(e, ConcatValues(SequenceB, BoxInt(49192)));
                    }
                    else if (StringsEqual(GetDbfcodeOfRecord(e), BoxInt(46202)) || StringsEqual(GetDbfcodeOfRecord(e), BoxInt(46210)))
                    {
                        SetBgdCount(e, ConcatValues(SequenceC, BoxInt(49192)));
                    }
                }

                // Iterates backwards so each RemoveAt only shifts items already visited. Going
                // forward would skip the item after each removal. For example, with two adjacent
                // null-Bgd_no records at 0 and 1, removing index 0 moves the second to 0 while i
                // advances to 1.
                for (int i = GetConfirmationCount(Owner.ConfirmationData) - 1; i >= 0; i--)
                {
                    // Pruning runs after stamping, in a separate pass from the foreach, so records
                    // without a Bgd_no are stamped and then dropped.
                    if (Owner.ConfirmationData[i].Bgd_no == null)
                    {
                        RemoveConfirmationAt(Owner.ConfirmationData, i);
                    }
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDbfcodeOfRecord(object e)
            {
                return ((TelriRix.Model.CustomsDeclarationForDataConfirmation)e).Dbfcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object BoxInt(int e)
            {
                return Resources2.CryptoHelper.DecryptPayloadText(e);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringsEqual(object e, object o)
            {
                return (string)e == (string)o;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatValues(object e, object o)
            {
                return string.Concat(e, o);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetBgdCount(object e, object o)
            {
                ((TelriRix.Model.CustomsDeclarationForDataConfirmation)e).BgdCount = (string)o;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetConfirmationCount(object e)
            {
                // ConfirmationData must be a Collection of CustomsDeclarationForDataConfirmation
                // or a subclass of it, or the cast throws.
                return ((System.Collections.ObjectModel.Collection<TelriRix.Model.CustomsDeclarationForDataConfirmation>)e).Count;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveConfirmationAt(object e, int o)
            {
                ((System.Collections.ObjectModel.Collection<TelriRix.Model.CustomsDeclarationForDataConfirmation>)e).RemoveAt(o);
            }
        }

        private sealed partial class ConfirmationLoopContext
        {
            /// <summary>
            /// Gives access to the shared updater, with its sequence fields and Owner, alongside
            /// the current Record.
            /// </summary>
            public BgdCountUpdater Updater;
            public TelriRix.Model.CustomsDeclarationForExportDataConfirm Record;
        }
    }
}
