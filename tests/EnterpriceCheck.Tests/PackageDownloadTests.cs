/*
 * Tests GetObjectPartly2. Each test sets OSS_LOCAL_STORE to a temp folder, stores a package of
 * random bytes with OssClient.ResumablePutObject, and downloads it into a local file by passing
 * the package length. The whole file must then equal the package byte for byte.
 */
using System;
using System.IO;
using Aliyun.OpenServices.OpenStorageService;
using Xunit;

namespace EnterpriceCheck.Tests
{
    // The update package is fetched from object storage in 10 KB ranges and written at each
    // range's offset into one local file.
    public class PackageDownloadTests
    {
        [Fact]
        public void PackageDownloadedInPartsMatchesStoredObject()
        {
            string store = Path.Combine(Path.GetTempPath(), "EnterpriceCheckTests");
            Environment.SetEnvironmentVariable("OSS_LOCAL_STORE", store);
            // 25000 bytes is not a multiple of 10 KB, so the last range is shorter than the others
            // and must still land at the right offset.
            byte[] package = new byte[25000];
            // A fixed seed gives the same bytes on every run.
            new Random(7).NextBytes(package);
            new OssClient("http://127.0.0.1", "id", "secret").ResumablePutObject("etrimp-update", "pkg/update.zip",
                new MemoryStream(package), new ObjectMetadata());
            string local = Path.Combine(store, "download.zip");
            // Deleting the target makes the download create the file itself.
            File.Delete(local);

            WelriVel.EnterpriceCheck.GetObjectPartly2("etrimp-update", "pkg/update.zip", local, package.Length);

            Assert.Equal(package, File.ReadAllBytes(local));
        }

        [Fact]
        public void PackageDownloadedOverLongerEarlierPackageKeepsNoOldTail()
        {
            string store = Path.Combine(Path.GetTempPath(), "EnterpriceCheckTests");
            Environment.SetEnvironmentVariable("OSS_LOCAL_STORE", store);
            byte[] package = new byte[15000];
            new Random(11).NextBytes(package);
            new OssClient("http://127.0.0.1", "id", "secret").ResumablePutObject("etrimp-update", "pkg/update-small.zip",
                new MemoryStream(package), new ObjectMetadata());
            string local = Path.Combine(store, "download-earlier.zip");
            // The target already holds 25000 zero bytes, longer than the 15000-byte package. The
            // file equals the package only if those 10000 trailing bytes are gone.
            File.WriteAllBytes(local, new byte[25000]);

            WelriVel.EnterpriceCheck.GetObjectPartly2("etrimp-update", "pkg/update-small.zip", local, package.Length);

            Assert.Equal(package, File.ReadAllBytes(local));
        }
    }
}
