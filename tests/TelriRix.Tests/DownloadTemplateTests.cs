using System;
using System.IO;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The template download (模板下载: the opener runs DownloadTemplateVM.ExecuteDownloadTemplateLoaded before the
    /// window shows, its 下载 exports): opening picks the sheet for the opener's tag, the Y-declaration and checklist
    /// openers give none. The template's columns come from the declaration columns of ConfigFile/SbStandard.xml
    /// beside the program, written here with one of them.
    /// </summary>
    public class DownloadTemplateTests
    {
        /// <summary>the declaration columns beside the tests (written once: BatchModifying keeps the file open)</summary>
        internal static void WriteColumnFile()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFile");
            Directory.CreateDirectory(dir);
            if (!File.Exists(Path.Combine(dir, "SbStandard.xml")))
            {
                File.WriteAllText(Path.Combine(dir, "SbStandard.xml"),
                    "<Root><Relative/><Entities><Entity modelKey=\"T_DATA_SJ\" modelValue=\"TRADECODE\"><columnText>成交方式</columnText></Entity></Entities></Root>");
            }
        }

        [Fact]
        public void OpeningPicksTheSheetOfTheTagAndTakesNoTag()
        {
            WriteColumnFile();

            DownloadTemplateVM sap = new DownloadTemplateVM { SelectTag = "下载SAP原始TAX询价表数据" };
            sap.ExecuteDownloadTemplateLoaded();
            Assert.Equal("sheet1", sap.SheetName);

            DownloadTemplateVM untagged = new DownloadTemplateVM { SheetName = "" };
            untagged.ExecuteDownloadTemplateLoaded();
            Assert.Equal("模板", untagged.SheetName);
        }
    }
}
