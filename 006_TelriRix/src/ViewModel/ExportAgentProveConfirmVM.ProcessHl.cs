using System;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    // Holder types of the agent-proof rate fill (ExportAgentProveConfirmVM.HlEntries ProcessHlEntries): for each
    // listed (month, currency) without a rate, the rate table of its query day is loaded once into
    // declarationTable and the currency's column of its first row becomes the rate.
    public partial class ExportAgentProveConfirmVM
    {
        private sealed class EntityHolder
        {
            public HLModelEntity Model;
        }

        private sealed class BicodeHolder
        {
            // the query day (or address) the rate table is loaded for
            public string Bicode;
        }

        private sealed class BicodeLoadScope
        {
            public BicodeHolder BicodeHolder;
            public EntityHolder ModelHolder;
            public ExportAgentProveConfirmVM ViewModel;
            public ExchangeRateHelperLogic RateHelper;

            public void LoadBicodeTable()
            {
                ViewModel.declarationTable = RateHelper.GetExchangeRate(BicodeHolder.Bicode);
            }
        }

        private sealed class DeclarationLoopState
        {
            public BicodeHolder BicodeHolder;
            public EntityHolder ModelHolder;
            public ExportAgentProveConfirmVM ViewModel;
            public int ColumnIndex;

            public void ApplyRate()
            {
                ModelHolder.Model.FHOBBDBWAVE = Convert.ToDecimal(ViewModel.declarationTable.Rows[0][ColumnIndex].ToString());
            }
        }
    }

    internal static class ExceptionLogExtensions
    {
        // ex.WriteToErrorLog(title) (ExportAgentProveConfirmVM.HlEntries): the exception log the view model's
        // LogException (.UnpricedJoinAndHandlers) writes.
        internal static void WriteToErrorLog(this Exception ex, string title)
        {
            CommonFunctions.WriteExceptionLog(ex, title);
        }
    }
}
