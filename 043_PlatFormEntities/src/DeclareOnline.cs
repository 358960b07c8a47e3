namespace PlatFormEntities
{
    /// <summary>
    /// Online filing connection settings; the user name is write-only while the password is
    /// readable.
    /// </summary>
    public class DeclareOnline
    {
        private string address;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        private string user;

        public string User
        {
            set { user = value; }
        }
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
