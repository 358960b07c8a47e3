/*
 * Holds the address, user and password text for online filing; each property simply stores and
 * returns its backing field, starting null.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Online filing connection settings: user name and password.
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
            get { return user; }
            set { user = value; }
        }
        /// <summary>
        /// The password is kept as plain text in memory here.
        /// </summary>
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
