using System.Collections.Generic;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// The program's switch table of function modules (module -> available), written for the build from its
    /// callers: 034 IntegrationPlatViewModel.CommonInfo fills it from the licensed modules, PlatformProcessing.UserAndEntities
    /// (SetRoleFunction) switches off the modules the user's role lacks. It stands nowhere else (015's
    /// EnterpriceCheck.FrameworkInfomation is another class: update paths and names).
    /// </summary>
    public static class FrameworkInfomation
    {
        public static Dictionary<FunctionModule, bool> FunctionModuleSettings = new Dictionary<FunctionModule, bool>();

        /// <summary>3DES keys the programs copy into GlobalSystemParam at start (014, 029 App); no value stands in the code.</summary>
        public static string Three_DES_Crypt_Key;
        public static string[] Three_DES_Crypt_Keys;
    }
}
