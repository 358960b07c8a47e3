/*
 * Calls the data service's DeleteDirectory directly. A folder named relative to the application
 * directory is removed with its contents, while an absolute path under the temp folder is left in
 * place.
 */
using System;
using System.IO;
using EvmeBex;
using Xunit;

namespace EvmeBex.Tests
{
    /// <summary>
    /// The data server's file operations, called in process (no WCF channel, so no user header).
    /// </summary>
    public class WCFImplementServiceTests
    {
        [Fact]
        public void DeleteDirectoryDeletesOnlyFoldersUnderTheServiceFolder()
        {
            // The Guid suffix keeps each run's folders apart, so leftovers from an earlier run
            // cannot affect the asserts.
            string inside = "DeleteDirectoryTest" + Guid.NewGuid().ToString("N");
            string insideFull = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, inside);
            string outside = Path.Combine(Path.GetTempPath(), "DeleteDirectoryTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(insideFull, "sub"));
            Directory.CreateDirectory(outside);
            try
            {
                WCFImplementService service = new WCFImplementService();
                service.DeleteDirectory(inside);
                // The outside path is passed whole; the call returns without throwing and leaves
                // that folder.
                service.DeleteDirectory(outside);

                Assert.False(Directory.Exists(insideFull));
                Assert.True(Directory.Exists(outside));
            }
            finally
            {
                // Cleanup runs even when an assert fails, so neither folder is left behind.
                if (Directory.Exists(insideFull)) Directory.Delete(insideFull, true);
                if (Directory.Exists(outside)) Directory.Delete(outside, true);
            }
        }
    }
}
