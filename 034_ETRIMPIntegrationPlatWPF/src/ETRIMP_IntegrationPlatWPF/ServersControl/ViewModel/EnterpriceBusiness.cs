namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// The enterprise logic object the login and registration view models create beside their other
    /// logic objects (UserCtrlNewLoginVM.enterprice, UserCtrlNewRegisterVM._enterpriceBusinessLogic).
    /// The login (UserCtrlNewLoginVM.DatabaseUpgrade) runs a database upgrade script through it.
    /// </summary>
    public class EnterpriceBusiness
    {
        /// <summary>
        /// Whether path holds the declaration system's exchange database (the registration's check of the
        /// chosen folder, UserCtrlNewRegisterVM.StaticHelpers): transferDataModel.xml, updateData.xml and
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

        /// <summary>
        /// After registration (the caller has set CurrentSBVersionType): the local database's tables are created where
        /// missing from the schema files the parts ship beside the program (*.sql, copied into its folder), so the
        /// registered company's programs find the tables they read (006 reads sys_system_info at its start). A statement
        /// the database refuses is logged and the others still run; false when one was refused or no schema file is there.
        /// Then the company kind the registration gives is recorded as the service code the programs' starts read
        /// (SYSTEM_SERVICE: 018 DataBizLogic and 011 IntelligentReportDataCheckLogic IsManufacturingOrForeignTrade): "_WM" for
        /// a foreign-trade company, "_SC" otherwise, one row.
        /// </summary>
        public bool InitEnterpriseSystem(bool isForeignTrade, bool isServer, string step, bool a, bool b, bool c)
        {
            string[] files = System.IO.Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory, "*.sql");
            System.Array.Sort(files, System.StringComparer.OrdinalIgnoreCase);
            bool allRan = files.Length > 0;
            EvmeBex.DataOperate dataOperate = new EvmeBex.DataOperate();
            foreach (string file in files)
            {
                string script = string.Join("\n", System.Linq.Enumerable.Where(System.IO.File.ReadAllLines(file), l => !l.TrimStart().StartsWith("--")));
                foreach (string statement in script.Split(';'))
                {
                    if (statement.Trim().Length == 0)
                    {
                        continue;
                    }
                    try
                    {
                        dataOperate.ExecuteSql(statement);
                    }
                    catch (System.Exception ex)
                    {
                        allRan = false;
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, step + " " + System.IO.Path.GetFileName(file));
                    }
                }
            }
            if (dataOperate.ExcuteSql(new System.Collections.Generic.List<string> { "delete from SYSTEM_SERVICE",
                EvmeBex.DataOperationFunctions.WithValues("insert into SYSTEM_SERVICE (SERVICECODE) values (?)", isForeignTrade ? "_WM" : "_SC") }) == 0)
            {
                allRan = false;
            }
            return allRan;
        }
    }
}
