using Entities.CustomsDeclaration;
using Duplicates;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // Keys, predicates and copies of the query steps (declared nowhere); the keys are the
        // declaration id, as every twin selector of these queries (AsCaption, ToText, ResolveStringValue).
        private static string AsProductKey(object item) { return (string)GetDeclarationId(item); }
        private static string SelectCargoKey(object item) { return (string)GetDeclarationId(item); }
        private static string SelectConfirmKey(object item) { return (string)GetDeclarationId(item); }

        /// <summary>declarations whose hidden-named column holds a value (name hidden: stays string.Empty)</summary>
        private static bool HasExpectedName(object e) { return StringsDiffer(ReadMember(e, HiddenColumn), string.Empty); }

        private static bool IsExportToUpdate(object e) { return StringsDiffer(ReadMember(e, HiddenColumn), string.Empty); }

        private static DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> CloneDuplicatePair(DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> e)
        {
            return new DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport>(e.GetFirst(), e.GetSecond());
        }

        /// <summary>the formula amount with the computed one (twin of CombineDecimal in GetUsdAmt's same step)</summary>
        private static decimal LimitAmount(decimal formulaAmount, decimal amount) { return CombineDecimal(formulaAmount, amount); }
    }
}
