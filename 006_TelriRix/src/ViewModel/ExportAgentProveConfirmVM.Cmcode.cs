using System;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    // Helper types of the agent-proof commodity-code edit (ExportAgentProveConfirmVM.GridEditingAndCmname GetCmname /
    // GetCmnameValue): the code table row in force on the export date gives the name and rebate rate of
    // the code the user chose for a row.
    public partial class ExportAgentProveConfirmVM
    {
        private sealed class CommodityCodeHolder
        {
            public string cmcode;
        }

        private sealed class CommodityCodeFilter
        {
            public CommodityCodeHolder CommodityCode;
            public DateTime ReferenceDate;

            public bool IsCurrentCommodityCode(Entities.CommodityCode e)
            {
                return e.cmcode == CommodityCode.cmcode && e.st_date <= ReferenceDate && ReferenceDate <= e.end_date;
            }
        }

        private sealed class CmcodeUpdater
        {
            public object Declaration;
            public ExportAgentProveConfirmVM ViewModel;

            public void UpdateEffectiveCmcode()
            {
                CustomsDeclarationForCheckCmcode row = Declaration as CustomsDeclarationForCheckCmcode;
                if (row == null)
                    return;
                decimal tsl = 0m;
                row.cmname_EffectiveSelected = ViewModel.GetCmname(row.cmcode_EffectiveSelected, row.lj_date, ref tsl);
                row.tsl_EffectiveSelected = tsl;
            }
        }
    }
}
