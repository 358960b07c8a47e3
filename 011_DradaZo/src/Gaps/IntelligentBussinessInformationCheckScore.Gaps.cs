using System.Data;
using System.IO;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>the stored system information the next feedback is checked against (.16, after a reload)</summary>
        private void SetSourceDataSet(DataSet ds)
        {
            SourceDataSet = ds;
        }
    }

    /// <summary>File helpers .15 calls (written from the call: remove the temporary folder of one import).</summary>
    internal static class CommonCheck
    {
        /// <summary>deletes a folder (with what it holds when recursive) or a file; nothing when neither exists</summary>
        internal static void DelFileOrFolder(string path, bool recursive)
        {
            if (Directory.Exists(path)) Directory.Delete(path, recursive);
            else if (File.Exists(path)) File.Delete(path);
        }
    }
}
