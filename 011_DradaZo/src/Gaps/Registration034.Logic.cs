// Logic members 034's registration view model (UserCtrlNewRegisterVM.Registration/.Buttons) calls and no file declares, written from those calls.
// CheckUserPassword is a sign-in check: plain stand-in that REFUSES (false). LocalServicesGO (restart of the
// local services on a port) has no body anywhere: it answers false, so the caller reports the failure.
using System.Data;
using System.IO;

namespace DradaZo
{
    public partial class PlatformDataLogic
    {
        /// <summary>password check of a platform user: REFUSES</summary>
        public bool CheckUserPassword(string userName, string password) { return false; }

        public DataSet GetDataSetBySQLText(string sql) { return new EvmeBex.DataOperate().GetDataSet(sql); }

        public bool LocalServicesGO(object port) { return false; }
    }

    public partial class RiskControlBizLogic
    {
        /// <summary>the risk check after login (as the hub's RunRiskControl)</summary>
        public void RunRiskControl() { CheckRisk(); }
    }

    public partial class CloudBackupLogic
    {
        /// <summary>the cloud files' list after login: the cloud account's strings are hidden, so nothing is fetched</summary>
        public void GetCloudFileData() { }
    }

    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>the backup library is ready when its folder (path, or the program's Backup folder) exists</summary>
        public bool LibraryBackUpIsReady(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Backup");
            }
            return Directory.Exists(path);
        }
    }
}
