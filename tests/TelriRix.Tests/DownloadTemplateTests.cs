using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The template download (模板下载: the opener runs DownloadTemplateVM.ExecuteDownloadTemplateLoaded before the
    /// window shows, its 下载 exports): opening picks the sheet for the opener's tag, the Y-declaration and checklist
    /// openers give none. The template's columns come from the declaration columns that ConfigFile/SbStandard.xml,
    /// shipped beside the program, holds (without it the opener throws).
    /// </summary>
    public class DownloadTemplateTests
    {
        [Fact]
        public void OpeningPicksTheSheetOfTheTagAndTakesNoTag()
        {
            DownloadTemplateVM sap = new DownloadTemplateVM { SelectTag = "下载SAP原始TAX询价表数据" };
            sap.ExecuteDownloadTemplateLoaded();
            Assert.Equal("sheet1", sap.SheetName);

            DownloadTemplateVM untagged = new DownloadTemplateVM { SheetName = "" };
            untagged.ExecuteDownloadTemplateLoaded();
            Assert.Equal("模板", untagged.SheetName);
        }
    }
}
