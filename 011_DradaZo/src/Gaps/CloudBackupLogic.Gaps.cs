// CloudBackupLogic members other parts call that stand in none of its pieces (written from the
// callers: 017 DataBackUpViewModel and 034 CloudBackupWindow call it beside UpdateBgdDataCjUnit,
// the forwarder to PlatformProcessing of CloudBackupLogic.20).
namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        /// <summary>Refreshes the invoice purchase dates after restoring the invoice table (003 PlatformProcessing.UpdateWmFpJhrq).</summary>
        public void UpdateFpJhrq()
        {
            platformProcessing.UpdateWmFpJhrq();
        }
    }
}
