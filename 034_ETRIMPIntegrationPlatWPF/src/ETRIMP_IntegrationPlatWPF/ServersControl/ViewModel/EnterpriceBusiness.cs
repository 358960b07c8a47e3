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
        /// Whether path holds the declaration system's exchange database (the registration's check of the
        /// chosen folder, UserCtrlNewRegisterVM.7): transferDataModel.xml, updateData.xml and
        /// transferDataModel.json, the same three files 005 OptionViewModel.CheckTssbPath requires.
        /// </summary>
        public bool CheckTssbPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            return System.IO.File.Exists(path + @"\transferDataModel.xml") && System.IO.File.Exists(path + @"\updateData.xml")
                && System.IO.File.Exists(path + @"\transferDataModel.json");
        }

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

        /// <summary>after registration: the declaration system chosen (the caller has set CurrentSBVersionType);
        /// the enterprise's tables come with the local database, so no script is run here</summary>
        public bool InitEnterpriseSystem(bool isForeignTrade, bool isServer, string step, bool a, bool b, bool c)
        {
            return true;
        }
    }
}
