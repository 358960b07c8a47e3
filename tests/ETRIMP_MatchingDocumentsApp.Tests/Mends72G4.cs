using System;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_MatchingDocumentsApp.Tests
{
    /// <summary>
    /// Issue 72, group 4: the matching screen's view model on the temporary local database of MatchingScreenTests.
    /// The database's folder and key are process-wide (DataDirectory, GlobalSystemParam), so this runs alone.
    /// </summary>
    [Collection("Mends72G4")]
    public class Mends72G4 : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("matching-key");

        public Mends72G4()
        {
            local.CreateTables("MatchingDocuments.sql", "BusinessLogic.sql");
            new ZalraRel.MatchingDocumentBizLogic().CreateYearTables();
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// The submit numbers each export and import row with the next sb_no (Calculation_sbno, .41): a serial whose
        /// digits are all nines gets a new number, carried into the leading letter, not one already given.
        /// </summary>
        [Fact]
        public void NextSerialAfterAllNinesIsNotAnEarlierOne()
        {
            var screen = new ManuallyConfigureTheFormViewModel();

            Assert.Equal("1000", screen.Calculation_sbno("999"));
            Assert.Equal("B000", screen.Calculation_sbno("A999"));
        }
    }

    [CollectionDefinition("Mends72G4", DisableParallelization = true)]
    public class Mends72G4Collection
    {
    }
}
