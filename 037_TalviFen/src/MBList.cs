/*
 * Pairs a key name with a table name; both stay public and writable.
 */
namespace TalviFen
{
    public class MBList
    {
        public string keyName;
        public string tabName;

        /// <summary>
        /// Null arguments are stored as given.
        /// </summary>
        public MBList(string keyName, string tabName)
        {
            this.keyName = keyName;
            this.tabName = tabName;
        }
    }
}
