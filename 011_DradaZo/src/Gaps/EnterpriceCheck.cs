// DradaZo.EnterpriceCheck.UIBackStatus stands nowhere (015's WelriVel.EnterpriceCheck.UIBackStatus
// holds only its IRefreshConnection): the feedback readers of IntelligentBussinessInformationCheckScore
// (.DzFkdit/.TabFkdit/.DzfkDataSet) collect their statements and indicator columns in it, and 034's
// CertificationFeedbackViewModel.ScWmFeedback runs and clears DradaZo.EnterpriceCheck.UIBackStatus.listSql_Fk.
// Written from those callers, with only the members they use (and GetServiceVersion for 034's version check).
using System.Collections.Generic;

namespace DradaZo
{
    public class EnterpriceCheck
    {
        /// <summary>the version the registration hands the hub (034 UserCtrlNewRegisterVM.Registration): the program's current version</summary>
        public static class FrameworkInfomation
        {
            public static string CurrSysVersion { get { return ETRIMP_Common.GlobalSystemParam.CurrSysVersion; } }
        }

        /// <summary>
        /// the service side's version information (034 IntegrationPlatViewModel.VersionAndMessages CheckNewVersion / MarkingBehaviorJudge):
        /// the platform's area-declaration information for the registered software code; null when the platform does not answer
        /// </summary>
        public static Entities.YCSBEntities.YcsbYZInfo GetServiceVersion()
        {
            return new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().GetYcsbYZInfo(new ETRIMP_BusinessLogic.PlatformProcessing().GetRdxxSwcode());
        }

        public static class UIBackStatus
        {
            /// <summary>The delete/insert/update statements of the feedback being read in, run together by the caller.</summary>
            public static List<string> listSql_Fk = new List<string>();

            /// <summary>The indicator columns (zb) of the last table whose controls were read (Get_Control_By_Name).</summary>
            public static List<string> listCol = new List<string>();
        }
    }
}
