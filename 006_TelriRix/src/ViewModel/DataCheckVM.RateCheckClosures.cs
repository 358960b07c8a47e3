/*
 * Builds exchange-rate dropdown entries from bank code pairs using small state objects, each
 * holding a pair list (directly or through a table), a row index and the owning DataCheckVM. Each
 * state reads the code pair at its index and exposes predicates that match HLModelEntity rows by
 * both sb_ym and bicode, and CurrencyType entries by bicode alone. AddMatchingEntity appends a new
 * HLModelEntity to Owner.ComboBoxCollections_HL, taking the currency name from
 * Owner.currencyTypes. The predicates re-read the pair on every call, so the fields must be set
 * before use. HlEntryCheckState also fills HlValue from Owner.hlCodes.
 */
using Entities;
using Entities.ExchangeRateEntities;
using ElraDor.Helper;
using TelriRix.Model;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 数据查验VM
/// </summary>
namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 根据第三组代码对生成汇率下拉项
        /// </summary>
        private sealed partial class ExchangeRateCheckState
        {
            /// <summary>
            /// A row matches only when both its period code and currency code equal the selected
            /// pair; a row with the same currency but a different sb_ym is rejected.
            /// </summary>
            public bool MatchesSelectedRow(HLModelEntity e)
            {
                return e.SbYmCode == CodeTable.TertiaryPairs[Index].sb_ym && e.bicode == CodeTable.TertiaryPairs[Index].bicode;
            }

            /// <summary>
            /// Compares only the currency code, so every period of that currency matches.
            /// </summary>
            public bool MatchesSelectedCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.TertiaryPairs[Index].bicode;
            }

            /// <summary>
            /// 添加汇率下拉项
            /// </summary>
            public void AddMatchingEntity()
            {
                // If Owner.currencyTypes has no entry with the pair's bicode, First throws
                // InvalidOperationException while the initializer is evaluated, before Add runs,
                // so the collection is left unchanged.
                var collection = Owner.ComboBoxCollections_HL;
                collection.Add(new HLModelEntity()
                {
                    SbYmCode = CodeTable.TertiaryPairs[Index].sb_ym,
                    bicode = CodeTable.TertiaryPairs[Index].bicode,
                    biname = Owner.currencyTypes.Where(IsMatchingCurrency).First().biname
                });
            }

            public bool IsMatchingCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.TertiaryPairs[Index].bicode;
            }
        }

        /// <summary>
        /// 根据第四组代码对生成汇率下拉项
        /// </summary>
        private sealed class DeclarationCheckState
        {
            /// <summary>
            /// The QuaternaryPairs list of this table is indexed by RowIndex in every member below.
            /// </summary>
            public BankCodeTable CodeTable;

            /// <summary>
            /// Must be a valid position in CodeTable.QuaternaryPairs at each predicate or add call,
            /// otherwise the indexer throws.
            /// </summary>
            public int RowIndex;

            public DataCheckVM Owner;

            public bool MatchesSelectedRow(HLModelEntity e)
            {
                return e.SbYmCode == CodeTable.QuaternaryPairs[RowIndex].sb_ym && e.bicode == CodeTable.QuaternaryPairs[RowIndex].bicode;
            }

            public bool MatchesSelectedCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.QuaternaryPairs[RowIndex].bicode;
            }

            /// <summary>
            /// 添加汇率下拉项
            /// </summary>
            public void AddMatchingEntity()
            {
                var collection = Owner.ComboBoxCollections_HL;
                collection.Add(new HLModelEntity()
                {
                    SbYmCode = CodeTable.QuaternaryPairs[RowIndex].sb_ym,
                    bicode = CodeTable.QuaternaryPairs[RowIndex].bicode,
                    biname = Owner.currencyTypes.Where(IsMatchingCurrency).First().biname
                });
            }

            public bool IsMatchingCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.QuaternaryPairs[RowIndex].bicode;
            }
        }

        /// <summary>
        /// 根据第五组代码对生成汇率下拉项
        /// </summary>
        private sealed class ItemCheckState
        {
            /// <summary>
            /// The QuinaryPairs list of this table is indexed by RowIndex in every member below.
            /// </summary>
            public BankCodeTable CodeTable;

            public int RowIndex;

            public DataCheckVM Owner;

            public bool MatchesSelectedRow(HLModelEntity e)
            {
                return e.SbYmCode == CodeTable.QuinaryPairs[RowIndex].sb_ym && e.bicode == CodeTable.QuinaryPairs[RowIndex].bicode;
            }

            public bool MatchesSelectedCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.QuinaryPairs[RowIndex].bicode;
            }

            /// <summary>
            /// 添加汇率下拉项
            /// </summary>
            public void AddMatchingEntity()
            {
                var collection = Owner.ComboBoxCollections_HL;
                collection.Add(new HLModelEntity()
                {
                    SbYmCode = CodeTable.QuinaryPairs[RowIndex].sb_ym,
                    bicode = CodeTable.QuinaryPairs[RowIndex].bicode,
                    biname = Owner.currencyTypes.Where(IsMatchingCurrency).First().biname
                });
            }

            public bool IsMatchingCurrency(CurrencyType e)
            {
                return e.bicode == CodeTable.QuinaryPairs[RowIndex].bicode;
            }
        }

        /// <summary>
        /// 汇率代码对集合
        /// </summary>
        private sealed class HlResultHolder
        {
            /// <summary>
            /// Read by HlEntryCheckState through its PairSource reference at each call, so
            /// assigning a new list here changes what that state matches without touching the state
            /// itself.
            /// </summary>
            public List<Collections2.CodePair<string, string>> Pairs;
        }

        /// <summary>
        /// 根据代码对生成带汇率的下拉项
        /// </summary>
        private sealed class HlEntryCheckState
        {
            public HlResultHolder PairSource;

            public BankCodeTable CodeTable;

            public int RowIndex;

            public DataCheckVM Owner;

            public bool MatchesSelectedRow(HLModelEntity e)
            {
                // Uses PairSource.Pairs rather than a list on CodeTable, so RowIndex must be valid
                // for that list.
                return e.SbYmCode == PairSource.Pairs[RowIndex].sb_ym && e.bicode == PairSource.Pairs[RowIndex].bicode;
            }

            public bool MatchesSelectedCurrency(CurrencyType e)
            {
                return e.bicode == PairSource.Pairs[RowIndex].bicode;
            }

            /// <summary>
            /// 添加带汇率的下拉项
            /// </summary>
            public void AddMatchingEntity()
            {
                var collection = Owner.ComboBoxCollections_HL;
                collection.Add(new HLModelEntity()
                {
                    SbYmCode = PairSource.Pairs[RowIndex].sb_ym,
                    bicode = PairSource.Pairs[RowIndex].bicode,
                    biname = Owner.currencyTypes.Where(IsMatchingCurrency).ToList()[0].biname,
                    HlValue = Owner.hlCodes.Where(IsMatchingExchangeRate).First().hl
                });
            }

            public bool IsMatchingCurrency(CurrencyType e)
            {
                return e.bicode == PairSource.Pairs[RowIndex].bicode;
            }

            /// <summary>
            /// Unlike IsMatchingCurrency, this requires both period and currency to match, because
            /// a rate belongs to one currency in one period.
            /// </summary>
            public bool IsMatchingExchangeRate(HlCodeEntity e)
            {
                return e.bicode == PairSource.Pairs[RowIndex].bicode && e.sb_ym == PairSource.Pairs[RowIndex].sb_ym;
            }
        }

        /// <summary>
        /// 查验结果代码对集合
        /// </summary>
        private sealed class CheckResultLists
        {
            /// <summary>
            /// Each of the five fields is a separate list that stays null until it is assigned.
            /// </summary>
            public List<Collections2.CodePair<string, string>> PairListFirst;

            public List<Collections2.CodePair<string, string>> PairListSecond;

            public List<Collections2.CodePair<string, string>> PairListThird;

            public List<Collections2.CodePair<string, string>> PairListFourth;

            public List<Collections2.CodePair<string, string>> PairListFifth;
        }
    }
}
