// Obfuscated fields of the registration view model that its MilaVik half's constructor
// (UserCtrlNewRegisterVM.BindableProperties.cs, lines 337-385) and the pieces .InitAndCountdown/.Registration/.Buttons/.FilingActions/.Obpwf
// assign and use but that no piece declares. Declared here beside the others, typed as the constructor
// assigns them: the business-logic helpers, the page flags and texts, the history folder and the failure count.
using System.Windows;
using System.Windows.Media;
using DradaZo;
using EvmeBex;
using ETRIMP_BusinessLogic;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        // business-logic helpers, created once by the constructor
        private PlatformProcessing xnO6nDUGUps;
        private IntelligentReportDataCheckLogic G4J6nETq7Jx;
        private PlatformDataLogic A2J6nkQW100;
        private EnterpriceBusiness bCS6nvnLcCJ;
        private DataOperationFunctions fTg6ngDtbmj;
        // the registration record of the server (DL) login and the enterprise records of the two pages
        private DLSeverRegistInfo lgA6netcXiL;
        // the enterprise record of the page (授权人): the same value as EnterpriseInfo, which InitUI fills at the end of the constructor
        private EnterpriseInfoEntity e5t6njJ20OL { get { return _enterpriseInfo; } set { _enterpriseInfo = value; } }
        private EnterpriseInfoEntity SYC6Wi8Y5e2;
        // the user-list view model: the same value as UserManageVm
        private UserManageVM COv6nhAns3l { get { return _userManageVm; } set { _userManageVm = value; } }
        // the customer-file view model: the same value as KhdaManageVm
        private KhdaManageVM hyy6nVlPVWR { get { return _khdaManageVm; } set { _khdaManageVm = value; } }
        // texts
        private string Mmu6nRkbvWN, QNg6ntVrX9N, EAt6n3muyoB, KFo6nfKEm97, v7c6nbsDqGR, XFb6nlWwjrt, XS56nrEECt5, gxi6nuJdgx1, Jhv6nnuAdWk;
        // panel visibilities
        private Visibility pEt6ndO4sTJ, b1t6nOiE3E4, rAw6noLiOyk, y9a6nK0FZTL, raX6nsl1Rt4, que6nmnGcZx, HaL6n4JYQbn, YTr6nJewWDc, WfS6W9nQqJL, ffh6WqHQskd;
        // switches
        private bool cYo6nGt41dy, mqr6n7ud4ve, PZm6nIbxCuf, e936nCSqcK8;
        /// <summary>the default (black) brush of the step dots</summary>
        private SolidColorBrush f1s6WaePGDQ;
        /// <summary>failures allowed (3) and failures counted by the connection check</summary>
        private int IyK6WkcC1cw, wXv6WEtV6QO;
        /// <summary>the history folder the registration imports from (its database replaces the local one): the folder the
        /// page shows, HistoricalDataImportPath (.FilingActions OpenFloder sets it)</summary>
        private string OcV6nWj6Jto { get { return HistoricalDataImportPath; } }
    }
}
