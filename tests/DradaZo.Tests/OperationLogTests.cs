/*
 * Checks OperationLog against day files named yyyyMMdd.xml in the folder given by the FJ_LOG_PATH
 * app setting. The cases cover reading a day's entries newest first, keeping an afternoon time
 * when writing, and returning an empty list for a day with no file.
 */
using System;
using System.IO;
using DradaZo;
using Xunit;

namespace DradaZo.Tests
{
    public class OperationLogTests
    {
        private static string LogFolder()
        {
            // The folder comes from configuration and is created if missing, because every test
            // reads from it.
            string folder = System.Configuration.ConfigurationManager.AppSettings["FJ_LOG_PATH"];
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void DayLogIsReadNewestFirst()
        {
            File.WriteAllText(Path.Combine(LogFolder(), "20240115.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><FjLog>" +
                "<Item FileName=\"a.pdf\" Status=\"1\" Date=\"2024-01-15 09:00:00\"/>" +
                "<Item FileName=\"b.pdf\" Status=\"0\" Date=\"2024-01-15 10:00:00\"/>" +
                "</FjLog>");

            var logs = OperationLog.GetLogDetail("20240115");

            Assert.Equal(2, logs.Count);
            // The file lists a.pdf first, but the 10:00 entry b.pdf is expected first.
            Assert.Equal("b.pdf", logs[0].filename);
            Assert.Equal("0", logs[0].status);
            Assert.Equal("2024-01-15 10:00:00", logs[0].opDate);
            Assert.Equal("a.pdf", logs[1].filename);
        }

        [Fact]
        public void AfternoonEntryKeepsItsTime()
        {
            // 14:05 must come back in 24-hour form.
            OperationLog.WriteLog("c.pdf", "1", new DateTime(2024, 2, 20, 14, 5, 0));

            Assert.Equal("2024-02-20 14:05:00", OperationLog.GetLogDetail("20240220")[0].opDate);
        }

        [Fact]
        public void MissingDayGivesEmptyList()
        {
            // The folder exists but has no file for 19000101.
            LogFolder();
            Assert.Empty(OperationLog.GetLogDetail("19000101"));
        }
    }
}
