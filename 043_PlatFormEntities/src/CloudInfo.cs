/*
 * Bundles the text settings for one cloud backup target, plus two package file paths; every
 * accessor stores and returns the value unchanged, so nothing is trimmed, parsed or checked here.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Cloud backup settings: user, address, password and backup flag.
    /// </summary>
    public class CloudInfo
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
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        /// <summary>
        /// Kept as text, so any on/off meaning is decided by the code that reads it.
        /// </summary>
        private string autoBackUpFlag;

        public string AutoBackUpFlag
        {
            get { return autoBackUpFlag; }
            set { autoBackUpFlag = value; }
        }
        public string AllowedPackagesFilePath { get; set; }
        public string AllowedPackagesFilePathOwn { get; set; }
    }
}
