// Written from their uses in TradeFeedbackViewModel.AuditingFile (the processing-trade feedback read-in): the
// unpack of the feedback package, the program's file root and the temporary folder.
using System.Collections.Generic;
using System.IO;

namespace DalraRex
{
    /// <summary>The feedback package (.rar) and its decryption.</summary>
    public static class Zip_PublicMth
    {
        /// <summary>Whether the package can be unpacked: it must be there.</summary>
        public static bool Fun_DelFile(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>Decrypts and unpacks the package into tarPath (004's Fk_Decry_zip); result 0 when files came out.</summary>
        public static List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
        {
            List<string> files = ETRIMP_Common.CommonFunctions.Fk_Decry_zip(srcPath, tarPath.TrimEnd('\\', '/'));
            result = files != null && files.Count > 0 ? 0 : -1;
            return files;
        }
    }

    /// <summary>The program's file root.</summary>
    public static class Global
    {
        public static string fileURL = System.AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>Folders under a given path.</summary>
    public static class CreateFolder
    {
        /// <summary>Creates path\name (hidden when asked) and returns it (as TradeFeedbackViewModel.TableControls's Create_folder does).</summary>
        public static string Create_folder(string path, string name, bool hide)
        {
            string folder = Path.Combine(path, name);
            DirectoryInfo info = Directory.CreateDirectory(folder);
            if (hide) info.Attributes |= FileAttributes.Hidden;
            return folder;
        }

        /// <summary>Deletes the folder (with what it holds when recursive).</summary>
        public static void Delete_Folder_Directory(string path, bool recursive)
        {
            if (Directory.Exists(path)) Directory.Delete(path, recursive);
        }
    }
}
