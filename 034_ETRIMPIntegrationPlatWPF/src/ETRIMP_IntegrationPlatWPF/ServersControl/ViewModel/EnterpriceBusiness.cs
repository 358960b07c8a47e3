namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// The enterprise logic object the login and registration view models create beside their other
    /// logic objects (UserCtrlNewLoginVM.enterprice, UserCtrlNewRegisterVM._enterpriceBusinessLogic).
    /// The login (UserCtrlNewLoginVM.6) runs a database upgrade script through it.
    /// </summary>
    public class EnterpriceBusiness
    {
        /// <summary>
        /// Runs the upgrade script at scriptPath (relative to the program folder) on the local
        /// database; false when the script file is not there.
        /// </summary>
        public bool XtExecuteScript(bool isForeignTrade, bool isServer, string scriptPath, bool a, bool b, bool c)
        {
            string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,
                scriptPath.TrimStart('\\', '/').Replace('\\', System.IO.Path.DirectorySeparatorChar));
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            new EvmeBex.DataOperate().ExecuteSql(System.IO.File.ReadAllText(path));
            return true;
        }
    }
}
