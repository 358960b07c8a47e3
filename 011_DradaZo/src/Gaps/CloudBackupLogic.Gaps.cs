// CloudBackupLogic members other parts call that stand in none of its pieces, or in another form (written from the
// callers: 017 DataBackUpViewModel and 034 CloudBackupWindow call it beside UpdateBgdDataCjUnit,
// the forwarder to PlatformProcessing of CloudBackupLogic.CloudFiles).
namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        /// <summary>Refreshes the invoice purchase dates after restoring the invoice table (003 PlatformProcessing.UpdateWmFpJhrq).</summary>
        public void UpdateFpJhrq()
        {
            platformProcessing.UpdateWmFpJhrq();
        }

        /// <summary>
        /// The company check of a restore in the form 017 DataBackUpViewModel calls: true when the
        /// backup at path/dbName belongs to this company; msg gets the prompt (CloudBackupLogic.SilentBackup).
        /// </summary>
        public bool IsCheckCpInfo(string path, string dbName, ref string msg)
        {
            object[] result = IsCheckCpInfo(path, dbName, msg);
            msg = (string)result[1];
            return (bool)result[0];
        }
    }
}
