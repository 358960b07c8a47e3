using System.Collections.Generic;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        /// <summary>
        /// State the commodity-code check (CheckCmcode) shares with its match contexts: the view
        /// model, the effective codes and the declaration numbers of the row being recorded. Its
        /// fields are the ones the check reads and writes; declared nowhere in the repository.
        /// </summary>
        private sealed class CheckResultState
        {
            public DataCheckVM DataCheckOwner;

            public Dictionary<string, string[]> cmcode;

            public Dictionary<string, string> BgdNoLookup;
        }
    }
}
