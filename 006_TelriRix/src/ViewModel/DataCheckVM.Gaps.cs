using System;
using System.Collections.Generic;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // Small helpers the check calls and that stand nowhere, written from their uses beside the
        // class's own (StringsDiffer, GetYbRate2, GetBfRate, ...).

        /// <summary>A join key as text, trimmed (the other side of the joins trims its ckbgd_ID).</summary>
        internal static object NormalizeValue(object value)
        {
            return value == null ? null : value.ToString().Trim();
        }

        internal static bool StringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        internal static bool ValueEquals(decimal left, decimal right)
        {
            return left == right;
        }

        internal static bool IsGreater(decimal left, decimal right)
        {
            return left > right;
        }

        internal static decimal SubtractDecimal(decimal left, decimal right)
        {
            return left - right;
        }

        internal static decimal CombineDecimal(decimal left, decimal right)
        {
            return left + right;
        }

        internal static decimal AbsDecimal(decimal value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// The FOB spread test: the relative difference lies within 1 - rate (the same test, with
        /// "&lt;=", stands in ETRIMP_BusinessLogic PlatformProcessing's FOB calculation).
        /// </summary>
        internal static bool ExceedsDecimal(decimal difference, decimal limit)
        {
            return difference <= limit;
        }

        internal static decimal GetZfRate(object e)
        {
            return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).zf_hl;
        }

        /// <summary>
        /// State the commodity-code check (CheckCmcode) shares with its match contexts: the view
        /// model, the effective codes and the declaration numbers of the row being recorded. Its
        /// fields are the ones the check reads and writes; declared nowhere in the repository.
        /// </summary>
        private sealed partial class CheckResultState
        {
            public DataCheckVM DataCheckOwner;

            public Dictionary<string, string[]> cmcode;

            public Dictionary<string, string> BgdNoLookup;
        }
    }
}
