using System;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP.Tests
{
    /// <summary>
    /// A temporary local SQLite database that DataOperate opens as a program does (008's DataConfig.xml: the file under
    /// |DataDirectory|, encrypted with the key given here; the ScriptAssistant.exe marker beside the test marks a local
    /// install). Linked into the test projects whose tests run the code on the local database.
    /// </summary>
    public sealed class LocalDatabase : IDisposable
    {
        private readonly string marker;
        private readonly bool madeMarker;
        private string placedFile;

        public LocalDatabase(string key)
        {
            Dir = Path.Combine(Path.GetTempPath(), key + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", Dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new Entities.EncryptEntity { DBKey = key };
            Db = new DataOperate();
        }

        /// <summary>the database's folder</summary>
        public string Dir { get; private set; }

        public DataOperate Db { get; private set; }

        /// <summary>
        /// Creates the tables of the parts' shipped schema files (copied beside the tests as beside a program), statement by
        /// statement with comment lines dropped, as the platform's registration (034 InitEnterpriseSystem) runs them.
        /// </summary>
        public void CreateTables(params string[] schemaFiles)
        {
            foreach (string file in schemaFiles)
            {
                string script = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Where(l => !l.TrimStart().StartsWith("--")));
                foreach (string statement in script.Split(';').Where(s => s.Trim().Length > 0))
                {
                    Db.ExecuteSql(statement);
                }
            }
        }

        /// <summary>
        /// Puts the shipped file beside the tests where a reader that builds BaseDirectory + name looks: the test host's
        /// BaseDirectory has no trailing separator (a program's has). Dispose takes it away again.
        /// </summary>
        public void PlaceWhereBaseDirectoryReadersLook(string file)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
                File.Copy(Path.Combine(bin, file), placedFile = bin + file, true);
        }

        public void Dispose()
        {
            if (placedFile != null) File.Delete(placedFile);
            if (madeMarker) File.Delete(marker);
            Directory.Delete(Dir, true);
        }
    }
}
