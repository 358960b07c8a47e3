/*
 * Pairs a key name and table name with an alias, kept as public mutable strings.
 */
namespace TalviFen
{
    public class JoinFlag
    {
        public string keyName;
        public string tabName;
        public string alias;

        /// <summary>
        /// Stores arguments unchecked, so null or empty values pass through.
        /// </summary>
        public JoinFlag(string keyName, string tabName, string alias)
        {
            this.keyName = keyName;
            this.tabName = tabName;
            this.alias = alias;
        }
    }
}
