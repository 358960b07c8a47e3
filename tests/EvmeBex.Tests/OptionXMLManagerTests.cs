/*
 * Checks that OptionXMLManager stores a first-validation flag per key in Option.xml beside the
 * assembly and reads it back. Any Option.xml already there is held in memory and removed so the
 * test starts without one. Dispose deletes the test's file and writes the saved text back.
 */
using System;
using System.IO;
using EvmeBex;
using Xunit;

namespace EvmeBex.Tests
{
    /// <summary>
    /// OptionXMLManager on the program's Option.xml (beside the assembly).
    /// </summary>
    public class OptionXMLManagerTests : IDisposable
    {
        /// <summary>
        /// BaseDirectory already ends with a separator, so the file name is appended directly.
        /// </summary>
        private readonly string path = AppDomain.CurrentDomain.BaseDirectory + "Option.xml";
        private readonly string saved;

        public OptionXMLManagerTests()
        {
            if (File.Exists(path))
            {
                saved = File.ReadAllText(path);
                // The file is removed so the manager starts from nothing. saved stays null when no
                // file existed.
                File.Delete(path);
            }
        }

        public void Dispose()
        {
            File.Delete(path);
            // The file is restored only when there was one before, so a run that started without
            // Option.xml also ends without it.
            if (saved != null) File.WriteAllText(path, saved);
        }

        [Fact]
        public void FirstValidationFlagIsReadBackAsSaved()
        {
            OptionXMLManager manager = new OptionXMLManager();

            Assert.True(manager.TheFirstValidationUpdate("SydjCheck", "true"));
            Assert.True(manager.GetTheFirstValidation("SydjCheck"));
            Assert.True(manager.TheFirstValidationUpdate("SydjCheck", "false"));
            Assert.False(manager.GetTheFirstValidation("SydjCheck"));
            // A key that was never written reads as false.
            Assert.False(manager.GetTheFirstValidation("OtherKey"));
        }
    }
}
