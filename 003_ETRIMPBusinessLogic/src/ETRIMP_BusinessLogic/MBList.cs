/*
 * Pairs a key name with a table name, and JoinFlag adds an alias to that pair. Both are
 * public-field holders filled only through their constructors, which check nothing, so null or
 * empty values pass straight through.
 */
namespace ETRIMP_BusinessLogic
{
    public class MBList
    {
        public MBList(string keyName, string tabName)
        {
            this.keyName = keyName;
            this.tabName = tabName;
        }
        public string keyName;
        public string tabName;
    }

    public class JoinFlag
    {
        public JoinFlag(string keyName, string tabName,string alias)
        {
            this.keyName = keyName;
            this.tabName = tabName;
            this.alias = alias;
        }
        public string keyName;
        public string tabName;
        public string alias;
    }
}
