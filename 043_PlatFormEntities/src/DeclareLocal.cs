/*
 * Holds the path, user and password text for local filing, each a plain pass-through property that
 * starts null.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Local filing settings: path, password and user name.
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
            get { return user; }
            set { user = value; }
        }
        /// <summary>
        /// Stored as given, with no encoding or masking in this class.
        /// </summary>
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
