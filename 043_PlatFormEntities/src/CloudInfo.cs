namespace PlatFormEntities
{
    /// <summary>
    /// Cloud backup settings; only the user can be read back, while address, password and backup
    /// flag are write-only.
    /// </summary>
    public class CloudInfo
    {
        private string address;

        public string Address
        {
            set { address = value; }
        }
        private string user;

        public string User
        {
            get { return user; }
            set { user = value; }
        }
        private string password;

        public string Password
        {
            set { password = value; }
        }
        /// <summary>
        /// Stored as a string, not a bool, so callers must agree on its text values.
        /// </summary>
        private string autoBackUpFlag;

        public string AutoBackUpFlag
        {
            set { autoBackUpFlag = value; }
        }
    }
}
