// CaldaNia.InterfaceBusinessLogic.BusinessLogicModuleBase stands nowhere in the repository; 011's
// cloud backup (CloudBackupLogic.SilentBackup) writes its failures through SetSystemLog. Written from that call:
// the text goes to the program's system log.
using ETRIMP_Common;

namespace CaldaNia.InterfaceBusinessLogic
{
    public class BusinessLogicModuleBase
    {
        /// <summary>Writes a line to the system log.</summary>
        public static void SetSystemLog(string text)
        {
            CommonFunctions.WriterLog(text, "SystemLog");
        }
    }
}
