/*
 * Checks that the version check keeps an offered version only when it is newer than the installed
 * one. PublishList uploads a small version-list XML under a key in the test bucket. CheckAgainst
 * points a local store folder at the temp directory, publishes the list, fills the static
 * FrameworkInfomation fields the check reads, and then runs SystemVersionCheck. Each test then
 * reads NewSysVersion. Because every input lives in shared static fields, CheckAgainst sets all
 * four of them on each call.
 */
using System;
using System.IO;
using System.Text;
using Aliyun.OpenServices.OpenStorageService;
using WelriVel;
using Xunit;

namespace EnterpriceCheck.Tests
{
    // The update check reads the version list from object storage (the OSS stand-in keeps it in a
    // local folder) and keeps the offered version only when it is newer than the installed one.
    public class UpdateCheckTests
    {
        private const string Bucket = "etrimp-update";

        /// <summary>
        /// The XML puts the offered version in the root element's version attribute, next to an
        /// update flag and a package name.
        /// </summary>
        private static void PublishList(string key, string offeredVersion)
        {
            string xml = "<CXZpt version=\"" + offeredVersion + "\"><ONLINE_UPDATE>1</ONLINE_UPDATE>"
                + "<ONLINE_UPDATE_INFO><sysDownloadP>pkg.zip</sysDownloadP></ONLINE_UPDATE_INFO></CXZpt>";
            new OssClient("http://127.0.0.1", "id", "secret").ResumablePutObject(Bucket, key,
                new MemoryStream(Encoding.UTF8.GetBytes(xml)), new ObjectMetadata());
        }

        private static void CheckAgainst(string key, string installed, string offered)
        {
            // This is set before PublishList, so the store location is already in place when the
            // list is uploaded and when it is read back.
            Environment.SetEnvironmentVariable("OSS_LOCAL_STORE", Path.Combine(Path.GetTempPath(), "EnterpriceCheckTests"));
            PublishList(key, offered);
            WelriVel.EnterpriceCheck.FrameworkInfomation.BucketName = Bucket;
            WelriVel.EnterpriceCheck.FrameworkInfomation.GetXmlListFileName = key;
            WelriVel.EnterpriceCheck.FrameworkInfomation.CurrSysVersionType = offered;
            WelriVel.EnterpriceCheck.FrameworkInfomation.CurrSysVersion = installed;
            // This runs only after the static fields above are assigned, because it takes the
            // bucket, the key and both versions from them.
            WelriVel.EnterpriceCheck.SysBusinessLogic.SystemVersionCheck();
        }

        [Fact]
        public void NewerOfferedVersionIsTaken()
        {
            // The offered version is newer at its second part (0 < 1), so the offered string
            // becomes NewSysVersion even though the installed version carries an extra suffix.
            CheckAgainst("list-newer.xml", "3.0.9_1", "3.1.0");
            Assert.Equal("3.1.0", WelriVel.EnterpriceCheck.FrameworkInfomation.NewSysVersion);
        }

        [Fact]
        public void OlderOfferedVersionKeepsInstalledOne()
        {
            // The installed version must win here. That holds only if the parts are compared as
            // numbers (10 > 9). Compared character by character, '3.9.9' would rank higher.
            CheckAgainst("list-older.xml", "3.10.0", "3.9.9");
            Assert.Equal("3.10.0", WelriVel.EnterpriceCheck.FrameworkInfomation.NewSysVersion);
        }
    }
}
