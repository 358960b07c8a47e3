namespace PlatFormEntities
{
    /// <summary>
    /// Local filing settings; the path and password can be read, the user name only set.
    /// </summary>
    public class DeclareLocal
    {
        private string path;

        public string Path
        {
            get { return path; }
            set { path = value; }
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
