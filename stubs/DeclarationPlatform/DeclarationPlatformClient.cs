// Stand-in for the online declaration platform's client: the submit (初审打回) and cancel (注销暂存) requests of the
// exemption list (014 ExemptionTaxViewModel.Tasks). The platform is an outside service that is not here and whose
// protocol no file reveals, so every request is refused: the answer's "msg" is "0" (the callers take only "1" as
// success) and "message" says why.
using System.Collections.Generic;

namespace DeclarationPlatform
{
    public class DeclarationPlatformClient
    {
        /// <summary>初审打回: asks the platform to send the declaration back for the first review. Refused.</summary>
        public Dictionary<string, string> Submit(string declarationNo)
        {
            return Refusal();
        }

        /// <summary>注销暂存: asks the platform to cancel the staged declaration. Refused.</summary>
        public Dictionary<string, string> CancelStaging(string declarationNo)
        {
            return Refusal();
        }

        private static Dictionary<string, string> Refusal()
        {
            return new Dictionary<string, string>
            {
                { "msg", "0" },
                { "message", "no online declaration platform is available here (stand-in)" }
            };
        }
    }
}
