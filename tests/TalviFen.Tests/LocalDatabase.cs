using System;
using System.IO;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace TalviFen.Tests
{
    // A temporary local SQLite database that DataOperate (and so BizLogic) opens, as the EvmeBex tests set it up.
    public sealed class LocalDatabase : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public LocalDatabase()
        {
            dir = Path.Combine(Path.GetTempPath(), "talvifen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new Entities.EncryptEntity { DBKey = "talvifen-test" };
            Db = new DataOperate();
        }

        public DataOperate Db { get; private set; }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }
    }

    [CollectionDefinition("LocalDatabase", DisableParallelization = true)]
    public class LocalDatabaseCollection
    {
    }
}
