using System;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace ETRIMP_MatchingDocumentsApp.Tests
{
    /// <summary>
    /// The matching program's start and its manual matching, through the view models App's main view model
    /// (MatchingDocumentsViewModel) creates, on a temporary local SQLite database holding the tables of the shipped
    /// schema files (036 MatchingDocuments.sql, 003 BusinessLogic.sql) and this year's matching tables, which the
    /// program's start creates from them.
    /// </summary>
    public class MatchingScreenTests : IDisposable
    {
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly LocalDatabase local = new LocalDatabase("matching-key");
        private readonly DataOperate db;

        public MatchingScreenTests()
        {
            db = local.Db;
            local.CreateTables("MatchingDocuments.sql", "BusinessLogic.sql");
            new ZalraRel.MatchingDocumentBizLogic().CreateYearTables();
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// MatchingDocumentsViewModel itself cannot be created under Mono: its field initializers also make the detail
        /// search (DetailsSearchViewModel, whose first read is sent through WPF's Dispatcher.Invoke(Action), which Mono's
        /// WindowsBase lacks) and the ledger (MachineAccountViewModel, which makes ElraDor's ListBoxItemClickWPF
        /// controls). So the two view models whose constructors hold the start's reads are created here, in the order
        /// its field initializers create them.
        /// </summary>
        [Fact]
        public void StartReadsTheForeignPaymentBatchesAndTheCustomsOfficeInForceAndGetsPastTheRefusedBusinessTypeQuery()
        {
            db.ExecuteSql("insert into Ledger_Y" + Year + " (ledger_ID, bgd_no, bghzs_no, bghtgs_amt, bghtgs_se, bghtgsl, bgdlx) values ('L1', '530120240001', 'T1', 100, 13, 9, '1'), ('L2', '530120240002', 'T2', 100, 13, 9, '3')");
            db.ExecuteSql("insert into t_bas_fljgqh (flglcode, fuzsj, kssj, jssj) values ('QD01', 'QDHGX', '2000-01-01', '2999-12-31'), ('QD02', 'QDHGX', '2000-01-01', '2001-01-01')");
            GlobalSystemParam.FlglCode = null;

            var foreignPayment = new DetailsSearchWZFViewModel();
            new ManuallyConfigureTheFormViewModel();

            Assert.Equal("530120240001", foreignPayment.DbtsDecalreCollection.Single().bgd_no);
            Assert.Same(foreignPayment.DbtsDecalreCollection[0], foreignPayment.DbtsItem);
            Assert.Equal("QD01", GlobalSystemParam.FlglCode);
        }

        [Fact]
        public void ManualMatchOfATickedDeclarationAndInvoiceOffersTheInvoicesAmountNotYetMatched()
        {
            db.ExecuteSql("insert into Import_info_Y" + Year + " (zyfp_no, amt) values ('33000001', 200), ('33000002', 50)");
            var screen = new ManuallyConfigureTheFormViewModel();
            screen.BgdCollection.Add(new CustomsDeclarationForExport { ckbgd_ID = "C1", bgd_no = "530120240001", spxh = "1", cmcode = "7208", fd_qnt = 10m, Selected = true });
            screen.BgdCollection.Add(new CustomsDeclarationForExport { ckbgd_ID = "C2", bgd_no = "530120240002", spxh = "1", fd_qnt = 4m });
            screen.FpCollection.Add(new Invoice { ID = "F1", InvoiceNumbe = "33000001", fp_dm = "3300", fp_no = "0001", je = 500m, IsSelected = true });

            // the flyout's 配单 button (MatchingCommand, its parameter the window for the message boxes)
            screen.MatchingCommand.Execute(null);

            Assert.True(screen.IsOpenFlyoutsPp);
            MatchingModifyModel match = screen.MatchingModifyModels.Single();
            Assert.Equal("33000001", match.ZyspNoSelected);
            Assert.Equal(300m, match.AllocatedAmount);
            Assert.Equal(10m, match.DeclaredQuantity);
        }

        /// <summary>
        /// The submit numbers each export and import row with the next sb_no (Calculation_sbno, .PopulateDocumentDetails): a serial whose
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
}
