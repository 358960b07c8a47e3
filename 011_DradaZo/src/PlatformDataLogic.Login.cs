using System.Data;

namespace DradaZo
{
    /// <summary>
    /// Steps of the platform login (034 UserCtrlNewLoginVM) that the first commit names but declares
    /// nowhere, each done by the member of this class that does that work.
    /// </summary>
    public partial class PlatformDataLogic
    {
        /// <summary>
        /// Main-window titles and icon of the given database: its version table, as SetVersionData reads it.
        /// </summary>
        public DataSet GetMainWindowInfo(string strCon)
        {
            return SetVersionData(strCon);
        }

        /// <summary>
        /// The server port may be used (in range, not taken); otherwise ErrServersMessage says why.
        /// </summary>
        public bool VerifyingLoginInformation(string port)
        {
            return CheckPort(port);
        }

        /// <summary>
        /// The company ids (zl_id + khda_ID) set up for the user.
        /// </summary>
        public string[] GetLoginNsrNOArray(string userName, string type)
        {
            return GetSetUpInfo(userName, type) ?? new string[0];
        }
    }
}
