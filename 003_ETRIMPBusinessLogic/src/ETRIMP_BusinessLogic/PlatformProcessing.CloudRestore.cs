// PlatformProcessing members the cloud backup/restore of 011 (CloudBackupLogic.DownloadBackup/.SilentBackup) calls and
// that stand nowhere; written from those callers over the existing updates of this class.
using System.IO;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// After the base data (enterprises) came back in a restore: the declarations' states are
        /// worked out again by business unit (the same two updates the information check runs).
        /// </summary>
        public int UpdateBgd()
        {
            return UpdateBgdSbztByXxjc(false) + UpdateBgdSbztByXxjcAgain();
        }

        /// <summary>After a restore in the test environment: the declaration states of the WM declarations.</summary>
        public int UpdateDeclareData()
        {
            return UpdateWmBgdDataSbztUntionYTS();
        }

        /// <summary>
        /// Whether the backup database path/dbName is there to restore from (the system database
        /// backup the cloud restore replays).
        /// </summary>
        public bool YunXTSqlBackup(bool isSales, string path, string dbName)
        {
            return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(dbName) && File.Exists(Path.Combine(path, dbName));
        }
    }
}
