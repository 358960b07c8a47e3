namespace SolriRix
{
    /// <summary>
    /// Start of a suite program by name (006's data check opens the declaration program this way),
    /// written from its caller over the class's own process helpers.
    /// </summary>
    public partial class DeclarationSystemHelper
    {
        /// <summary>true when a process of that program is running</summary>
        public bool IsUserDefineAppActived(string appName)
        {
            return IsProcessExist(System.IO.Path.GetFileNameWithoutExtension(appName));
        }

        /// <summary>starts the program at path with the parameters as its command line</summary>
        public bool SendCommandToPipe(string path, object[] param)
        {
            return StartProcess(path, param);
        }
    }
}
