using EvmeBex;

namespace DradaZo
{
    /// <summary>
    /// The one database access pair the cloud-backup code shares (named by CloudBackupLogic, absent
    /// from the repository): a DataOperate and the DataOperationFunctions over the same settings.
    /// </summary>
    public sealed class SysDBOperate
    {
        private static readonly SysDBOperate instance = new SysDBOperate();

        private SysDBOperate()
        {
            DataOperate = new DataOperate();
            DataOperationFunctions = new DataOperationFunctions();
        }

        public static SysDBOperate Instance
        {
            get { return instance; }
        }

        public DataOperate DataOperate { get; private set; }

        public DataOperationFunctions DataOperationFunctions { get; private set; }
    }
}
