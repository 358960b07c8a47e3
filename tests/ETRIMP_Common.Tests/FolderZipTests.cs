/*
 * Packs a folder with FolderZip.ZipFileDirectory and unpacks it with FolderZip.unZipFile. It
 * checks that the returned list of entry names and the file contents, including Chinese text,
 * survive the round trip.
 */
using System;
using System.IO;
using ETRIMP_Common;
using Xunit;

namespace ETRIMP_Common.Tests
{
    public class FolderZipTests
    {
        [Fact]
        public void ZipFileDirectory_ThenUnZipFile_RestoresTheTopLevelFiles()
        {
            // A unique GUID folder under the temp path keeps parallel or repeated runs from
            // sharing files.
            string root = Path.Combine(Path.GetTempPath(), "etrimp_zip_" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(root, "src");
            string target = Path.Combine(root, "out");
            Directory.CreateDirectory(source);
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(source, "a.txt"), "报关单 1");
            File.WriteAllText(Path.Combine(source, "b.dat"), "2");
            string zip = Path.Combine(root, "pack.zip");
            try
            {
                new FolderZip().ZipFileDirectory(source, zip);
                // unZipFile is static and returns the names of the entries it wrote.
                var names = FolderZip.unZipFile(zip, target);

                // Sorting removes any dependence on the order in which entries come out of the
                // archive.
                names.Sort();
                Assert.Equal(new[] { "a.txt", "b.dat" }, names);
                // Top-level entries are written to fileDir + "\" + root + "\" + name (Windows paths).
                Assert.Equal("报关单 1", File.ReadAllText(target + "\\\\a.txt"));
            }
            finally
            {
                // Deleting recursively removes the source, the archive and the output, even when
                // an assertion fails.
                Directory.Delete(root, true);
            }
        }
    }
}
