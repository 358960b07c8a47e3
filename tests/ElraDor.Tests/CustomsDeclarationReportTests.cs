using System.Collections.ObjectModel;
using ElraDor.ViewModel;
using Entities.CustomsDeclaration;
using Xunit;

namespace ElraDor.Tests
{
    // The customs-declaration report (ElraDor CustomsDeclarationViewModel, as 006's print and 034's record-document view
    // hand it the declaration lines): each line becomes a report line, and the header is filled from the first.
    public class CustomsDeclarationReportTests
    {
        [Fact]
        public void HandedLinesBecomeReportLinesAndTheHeaderComesFromTheFirst()
        {
            CustomsDeclarationViewModel vm = new CustomsDeclarationViewModel();
            vm.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>
            {
                new CustomsDeclarationForExport { bgd_no = "530120240000000001", spxh = "1", cmcode = "8501", cmname = "电机" },
                new CustomsDeclarationForExport { bgd_no = "530120240000000001", spxh = "2", cmcode = "8502", cmname = "机组" }
            };

            vm.CollectionConvertAndSetDetail();

            Assert.Equal(new[] { "1", "2" }, new[] { vm.GridModels[0].Xh, vm.GridModels[1].Xh });
            Assert.Equal("8502", vm.GridModels[1].Spbh);
            Assert.Equal("530120240000000001", vm.CdModel.Hgbh);
        }

        [Fact]
        public void ALinesAdditionalNumberIsNotAddedToItsGoodsCodeOutsideTheDetailedMode()
        {
            // a line with an additional number (fjbh) and no customs goods code; the option file names no detailed mode
            // (SCGL.CustomsDeclaration.DETAILED_DECLARATION), so the report shows the bare goods code
            CustomsDeclarationViewModel vm = new CustomsDeclarationViewModel();
            vm.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>
            {
                new CustomsDeclarationForExport { bgd_no = "530120240000000001", spxh = "1", cmcode = "8501", fjbh = "2", cmname = "电机" }
            };

            vm.CollectionConvertAndSetDetail();

            Assert.Equal("8501", vm.GridModels[0].Spbh);
        }
    }
}
