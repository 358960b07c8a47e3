/*
 * Plain data holders that pair a key name with a tab name, and JoinFlag adds an alias.
 */
namespace ETRIMP_Common
{
    public class MBList
    {
        public string keyName;
        public string tabName;

        public MBList(string keyName, string tabName)
        {
            this.tabName = tabName;
            this.keyName = keyName;
        }
    }

    public class JoinFlag
    {
        public string keyName;
        public string tabName;
        public string alias;

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks.
        /// </summary>
        public JoinFlag(string keyName, string tabName, string alias)
        {
            this.keyName = keyName;
            this.tabName = tabName;
            this.alias = alias;
        }
    }
}
