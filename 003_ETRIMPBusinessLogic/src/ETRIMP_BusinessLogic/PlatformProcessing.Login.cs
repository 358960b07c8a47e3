using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Members the platform login (034 UserCtrlNewLoginVM) calls and the first commit declares nowhere:
    /// the software code, the declaration-system version kept in option.xml, and the login log line.
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        /// The software (area) code of the registered company: rdxx.swcode.
        /// </summary>
        public string GetSoftwareCode()
        {
            return GetRdxxSwcode();
        }

        /// <summary>
        /// Version of the declaration system saved under SBVersion+name ("1.0", "2.0"); empty when unset.
        /// </summary>
        public string GetVersion(string name)
        {
            return new OptionXMLManager().GetValue("SBVersion" + name) ?? string.Empty;
        }

        /// <summary>
        /// The declaration-window type chosen last (a DeclareSystemType name, e.g. NewWindow).
        /// </summary>
        public string GetLastVersionType(string name)
        {
            return new OptionXMLManager().GetValue("LastVersionType" + name) ?? string.Empty;
        }

        /// <summary>
        /// Keeps the current declaration-window type for the next start.
        /// </summary>
        public void SetCurrentVersion()
        {
            new OptionXMLManager().SetOptionValue("LastVersionType", GlobalSystemParam.CurrentSBVersionType.ToString());
        }

        /// <summary>
        /// E-tax declaration is on for the value "1" (or "true") of the setting the main window reads.
        /// </summary>
        public void SetIsETaxDeclare(string value)
        {
            GlobalSystemParam.IsETaxDeclare = value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Overdue declarations of the company: rows of the overdue table tb_yqsb.
        /// </summary>
        public int QueryOverdueCount()
        {
            return System.Convert.ToInt32(commonDataOperate.ExecuteScalar("select count(1) from tb_yqsb") ?? 0);
        }

        /// <summary>
        /// Declarations soon overdue: rows of the overdue-warning table tb_yqsb_dz.
        /// </summary>
        public int GetSoonOverdueBgdCount()
        {
            return System.Convert.ToInt32(commonDataOperate.ExecuteScalar("select count(1) from tb_yqsb_dz") ?? 0);
        }

        /// <summary>
        /// A value of the cached code settings by key (e.g. the database's MinimumVersion), as
        /// option.xml holds it; empty when unset.
        /// </summary>
        public static object GetCacheCodeTable(string key)
        {
            return new OptionXMLManager().GetValue(key) ?? string.Empty;
        }

        /// <summary>
        /// One line of the platform's text log: what was done and with which value.
        /// </summary>
        public void WriteLog(string operation, string value)
        {
            CommonFunctions.WriteLog(operation + " " + value);
        }

        /// <summary>
        /// The messages of the message server for a role and area (IntegrationPlatViewModel.CmcodeAndMessages: key "0"
        /// holds the push messages). No message server is configured in this build (stand-in for the
        /// host): it answers no messages.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> GetMsgWithServer(string roleCode, string areaCode, string type)
        {
            return new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
