namespace JalraVel.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("JalraVel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string SQL_4 { get { return ResourceManager.GetString("SQL_4"); } }
        internal static string SQL_5 { get { return ResourceManager.GetString("SQL_5"); } }
        internal static string SQL_6 { get { return ResourceManager.GetString("SQL_6"); } }
        internal static string SQL_7 { get { return ResourceManager.GetString("SQL_7"); } }
        internal static string SQL_8 { get { return ResourceManager.GetString("SQL_8"); } }
        internal static string SQL_14 { get { return ResourceManager.GetString("SQL_14"); } }
        internal static string SQL_17 { get { return ResourceManager.GetString("SQL_17"); } }
        internal static string TaxRate { get { return ResourceManager.GetString("TaxRate"); } }
        internal static string UpdateException { get { return ResourceManager.GetString("UpdateException"); } }
    }
}
