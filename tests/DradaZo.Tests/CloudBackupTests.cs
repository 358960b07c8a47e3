using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using DradaZo;
using ETRIMP_BusinessLogic;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// Cloud backup (CloudBackupLogic): a backup package uploaded to the storage and downloaded again
    /// in 10 MB parts, as the cloud restore fetches it. The storage is the OSS stand-in's local folder
    /// (OSS_LOCAL_STORE). CloudBackupLogic's constructor reads a non-public property of the default
    /// proxy by a hidden name (empty here, so it throws): the object is made uninitialized with no
    /// proxy, as the constructor leaves it when the system has none.
    /// </summary>
    [Collection("CloudBackup")]
    public class CloudBackupTests : IDisposable
    {
        private readonly string store = Path.Combine(Path.GetTempPath(), "cloud-backup-" + Guid.NewGuid().ToString("N"));
        private readonly string work = Path.Combine(Path.GetTempPath(), "cloud-backup-work-" + Guid.NewGuid().ToString("N"));

        public CloudBackupTests()
        {
            Directory.CreateDirectory(store);
            Directory.CreateDirectory(work);
            Environment.SetEnvironmentVariable("OSS_LOCAL_STORE", store);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("OSS_LOCAL_STORE", null);
            Directory.Delete(store, true);
            Directory.Delete(work, true);
        }

        private static CloudBackupLogic NewLogic()
        {
            var logic = (CloudBackupLogic)FormatterServices.GetUninitializedObject(typeof(CloudBackupLogic));
            typeof(CloudBackupLogic).GetField("webProxy", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(logic, new WebProxy());
            return logic;
        }

        private static OSSAccessDto Account(string bucket)
        {
            return new OSSAccessDto
            {
                credentials = new Credentials { endPoint = "http://127.0.0.1", accessKeyId = "id", accessKeySecret = "secret", securityToken = "token", bucketName = bucket }
            };
        }

        [Fact]
        public void BackupPackageComesBackWholeInParts()
        {
            var content = new byte[10485760 + 5000];
            new Random(7).NextBytes(content);
            string package = Path.Combine(work, "Manual_20240305.zip");
            File.WriteAllBytes(package, content);
            CloudBackupLogic logic = NewLogic();
            OSSAccessDto account = Account("backup");

            Assert.Equal(0, logic.PutObject(account, package, "0001/backup/AllFiles/Manual_20240305.zip"));
            string restored = Path.Combine(work, "restored.zip");
            Assert.Equal(0, logic.GetObjectPartly(account, restored, "0001/backup/AllFiles/Manual_20240305.zip"));

            Assert.Equal(content, File.ReadAllBytes(restored));
        }

        [Fact]
        public void RetriedRestoreDownloadReplacesABrokenOffPackage()
        {
            var content = new byte[5000];
            new Random(7).NextBytes(content);
            string package = Path.Combine(work, "Manual_20240306.zip");
            File.WriteAllBytes(package, content);
            CloudBackupLogic logic = NewLogic();
            OSSAccessDto account = Account("backup");
            account.folder = "0001/backup/AllFiles/";
            Assert.Equal(0, logic.PutObject(account, package, "0001/backup/AllFiles/Manual_20240306.zip"));
            // an earlier download of the same backup broke off after its first bytes
            string local = Path.Combine(logic.GetTempFloderPath(), "Manual_20240306.zip");
            File.WriteAllBytes(local, new byte[100]);
            OSSParam.ossAccessInfo = account;
            try
            {
                Assert.Equal(0, logic.DownLoadBackUpFile("Manual_20240306"));
                Assert.Equal(content, File.ReadAllBytes(local));
            }
            finally
            {
                OSSParam.ossAccessInfo = null;
                File.Delete(local);
            }
        }

        [Fact]
        public void BackupListHoldsTheBackupsPastItsFirstPage()
        {
            string package = Path.Combine(work, "Manual.zip");
            File.WriteAllBytes(package, new byte[10]);
            CloudBackupLogic logic = NewLogic();
            OSSAccessDto account = Account("backup");
            // 101 daily backups, one more than a listing page holds
            for (int day = 0; day < 101; day++)
            {
                Assert.Equal(0, logic.PutObject(account, package, "0001/backup/AllFiles/Manual_" + new DateTime(2024, 1, 1).AddDays(day).ToString("yyyyMMdd") + ".zip"));
            }

            var list = new object[1];
            Assert.Equal(0, logic.GetObjectList(account, "0001/backup/AllFiles/", list));

            Assert.Equal(101, ((List<string>)list[0]).Count);
            Assert.Contains("0001/backup/AllFiles/Manual_20240410.zip", (List<string>)list[0]);
        }

        [Fact]
        public void DownloadFromAStorageTheAccountLacksIsMinus87()
        {
            Assert.Equal(-87, NewLogic().GetObjectPartly(Account("missing"), Path.Combine(work, "x.zip"), "0001/backup/AllFiles/x.zip"));
        }

        [Fact]
        public void NewCloudPasswordMustBeSixToSixteenLettersDigitsOrUnderscores()
        {
            CloudBackupLogic logic = NewLogic();

            Assert.Equal(new object[] { true, "" }, logic.CheckFirstPwd("abc_123", ""));
            Assert.False((bool)logic.CheckFirstPwd("abc12", "")[0]);
            Assert.False((bool)logic.CheckFirstPwd("abc-123", "")[0]);
            Assert.False((bool)logic.CheckFirstPwd("", "")[0]);
        }
    }

    // The restore reads the configuration (OSSParam, the temporary folder), which Mono's ConfigurationManager
    // cannot load on two threads at once: these tests run alone.
    [CollectionDefinition("CloudBackup", DisableParallelization = true)]
    public class CloudBackupCollection
    {
    }
}
