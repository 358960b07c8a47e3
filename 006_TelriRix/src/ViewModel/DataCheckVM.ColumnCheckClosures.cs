/*
 * Helper objects for DataCheckVM's data checks. Each one carries the values that a LINQ predicate
 * or an action delegate reads when it runs. ColumnCheckContext gathers non-excluded export
 * declarations for one column into a single line and records their ids in RemovedCodes. The
 * remover classes take one item out of ComboBoxCollections_DBF. The currency and HL-code states
 * add HLModelEntity rows built from one pair in a BankCodeTable. The caller must set Pairs, Index
 * and Owner before handing these methods over as delegates.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using ElraDor.Helper;

using Entities;
using Entities.CustomsDeclaration;
using TelriRix.Model;


namespace TelriRix.ViewModel
{

    public partial class DataCheckVM : ObservableObject
    {
        private sealed partial class ColumnCheckContext
        {
            /// <summary>
            /// Builds one line for the given column from every declaration whose tdcode equals
            /// ColumnT. If nothing matches, no line is added.
            /// </summary>
            public void CollectColumnLines(ColumnTemp e)
            {
                ColumnRowState state = new ColumnRowState();
                state.Parent = this;
                state.Column = e;
                state.Builder = new StringBuilder();
                // ToList runs the filter to completion before any line is appended, so each
                // matching declaration adds its id both to this column's text and to the parent's RemovedCodes.
                Owner.declarations.Where(state.MatchesColumn).ToList().ForEach(state.AppendDeclarationLine);
                // Guarding on a non-empty builder keeps Remove from receiving a start index of -1.
                if (state.Builder.Length > 0)
                {
                    // Before formatting, the last character that AppendDeclarationLine wrote is
                    // removed. For example, three matches leave the three ids and their formatting
                    // without the final trailing character.
                    Lines.Add(string.Format(Resources2.CryptoHelper.DecryptPayloadText(63098), e.ColumnDate, state.Builder.Remove(state.Builder.Length - 1, 1).ToString()));
                }
            }

            /// <summary>
            /// State shared by MatchesColumn and AppendDeclarationLine during a single
            /// CollectColumnLines call.
            /// </summary>
            private sealed class ColumnRowState
            {
                public ColumnCheckContext Parent;
                public StringBuilder Builder;
                public ColumnTemp Column;

                public void AppendDeclarationLine(CustomsDeclarationForExport e)
                {
                    Builder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), e.ckbgd_ID));
                    Parent.RemovedCodes.Add(e.ckbgd_ID);
                }

                public bool MatchesColumn(CustomsDeclarationForExport e)
                {
                    // A declaration matches only when tdcode equals the column code and its flag
                    // differs from the decoded excluded value.
                    return e.tdcode == Column.ColumnT && e.flag != Resources2.CryptoHelper.DecryptPayloadText(16252);
                }
            }
        }

        private sealed class DeclarationCodeMatcher
        {
            public string Code;

            public bool MatchesCode(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == Code;
            }
        }

        /// <summary>
        /// RemoveInfo and RemoveItem behave the same; each removes the object assigned to it from
        /// the owner's DBF collection.
        /// </summary>
        private sealed class ComboBoxInfoRemover
        {
            public t_dbfcode_info Info;
            public DataCheckVM Owner;

            public void RemoveInfo()
            {
                Owner.ComboBoxCollections_DBF.Remove(Info);
            }
        }

        private sealed class ComboBoxItemRemover
        {
            public t_dbfcode_info Item;
            public DataCheckVM Owner;

            public void RemoveItem()
            {
                Owner.ComboBoxCollections_DBF.Remove(Item);
            }
        }

        /// <summary>
        /// Five lists of sb_ym/bicode pairs. The states shown here read only PrimaryPairs and
        /// SecondaryPairs.
        /// </summary>
        private sealed class BankCodeTable
        {
            public List<Collections2.CodePair<string, string>> PrimaryPairs;
            public List<Collections2.CodePair<string, string>> SecondaryPairs;
            public List<Collections2.CodePair<string, string>> TertiaryPairs;
            public List<Collections2.CodePair<string, string>> QuaternaryPairs;
            public List<Collections2.CodePair<string, string>> QuinaryPairs;
        }

        /// <summary>
        /// The methods index PrimaryPairs with Index, so Index must be in range for that list or
        /// the lookup throws.
        /// </summary>
        private sealed class CurrencyCheckState
        {
            public BankCodeTable Pairs;
            public int Index;
            public DataCheckVM Owner;

            public bool MatchesEntry(HLModelEntity e)
            {
                return e.SbYmCode == Pairs.PrimaryPairs[Index].sb_ym && e.bicode == Pairs.PrimaryPairs[Index].bicode;
            }

            /// <summary>
            /// Same test as FindCurrency: the currency code equals the bicode of the current
            /// primary pair.
            /// </summary>
            public bool MatchesCurrency(CurrencyType e)
            {
                return e.bicode == Pairs.PrimaryPairs[Index].bicode;
            }

            public void AddEntry()
            {
                ObservableCollection<HLModelEntity> list = Owner.ComboBoxCollections_HL;
                HLModelEntity cs = new HLModelEntity();
                cs.SbYmCode = Pairs.PrimaryPairs[Index].sb_ym;
                cs.bicode = Pairs.PrimaryPairs[Index].bicode;
                // First throws if no entry in currencyTypes has this bicode.
                cs.biname = Owner.currencyTypes.Where(FindCurrency).First().biname;
                list.Add(cs);
            }

            public bool FindCurrency(CurrencyType e)
            {
                return e.bicode == Pairs.PrimaryPairs[Index].bicode;
            }
        }

        /// <summary>
        /// Does the same work as CurrencyCheckState, but uses SecondaryPairs at Index.
        /// </summary>
        private sealed class HlCodeCheckState
        {
            public BankCodeTable Pairs;
            public int Index;
            public DataCheckVM Owner;

            public bool MatchesEntryPair(HLModelEntity e)
            {
                return e.SbYmCode == Pairs.SecondaryPairs[Index].sb_ym && e.bicode == Pairs.SecondaryPairs[Index].bicode;
            }

            public void AddEntryFromPair()
            {
                ObservableCollection<HLModelEntity> list = Owner.ComboBoxCollections_HL;
                HLModelEntity cs = new HLModelEntity();
                cs.SbYmCode = Pairs.SecondaryPairs[Index].sb_ym;
                cs.bicode = Pairs.SecondaryPairs[Index].bicode;
                // Throws here as well when no currency matches the secondary pair's bicode.
                cs.biname = Owner.currencyTypes.Where(FindCurrencyMatch).First().biname;
                list.Add(cs);
            }

            public bool FindCurrencyMatch(CurrencyType e)
            {
                return e.bicode == Pairs.SecondaryPairs[Index].bicode;
            }
        }

        private sealed partial class ExchangeRateCheckState
        {
            /// <summary>
            /// Exchange-rate counterpart to the states above. Here it holds only the table, the
            /// index and the owner.
            /// </summary>
            public BankCodeTable CodeTable;
            public int Index;
            public DataCheckVM Owner;
        }
    }
}
