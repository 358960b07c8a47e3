using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The declaration date/batch dialog (DateOfDeclarationViewModel) of the self-run page's rapid declaration, over a
    /// temporary SQLite database; the CA password check the declarations start with (PlatformProcessing.BizCheckCaPwd)
    /// is tested in ETRIMP_BusinessLogic.Tests.
    /// </summary>
    [Collection("platform files")]
    public class DeclarationTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly CommonEnum.EnterpriseExportType exportType = GlobalSystemParam.TheEnterpriseExportType;

        public DeclarationTests()
        {
            local = new LocalDatabase("jt034-test");
            local.CreateTables("IntegrationPlat.sql", "DradaZo.sql");
        }

        public void Dispose()
        {
            GlobalSystemParam.TheEnterpriseExportType = exportType;
            local.Dispose();
        }

        [Fact]
        public void Date_dialog_stays_open_on_a_batch_already_declared_and_names_it_declared_not_reviewed()
        {
            // The self-run page's date/batch dialog (WinDateOfDeclaration): its OK runs CheckSbTssb;
            // a batch entered as "3" is the stored batch "03"; a batch already in the declared
            // print data is marked declared (SbymYsb) and the dialog is not closed.
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.Autotrophy;
            new DataOperate().Insert("ETRIMP_JKD_DYSBYSHDATA", new Dictionary<string, object> { { "YSH_YEAR", "202403" }, { "YSH_PCH", "03" } });
            DateOfDeclarationViewModel vm = new DateOfDeclarationViewModel { NowDateTime = "202403", NowNum = "3" };

            vm.BtnOK.Execute(null);

            Assert.True(vm.SbymYsb);
            Assert.False(vm.SbymYshBool);
        }

        [Fact]
        public void Date_dialog_names_a_reviewed_batch_reviewed_before_looking_for_its_declaration()
        {
            // Reviewed rows of the period and batch (tblCJTSSBSH, 已申核) come first: the dialog marks the
            // batch reviewed (SbymYshBool) and stays open, whatever declared rows the batch also has.
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.Autotrophy;
            new DataOperate().Insert("tblCJTSSBSH", new Dictionary<string, object> { { "jkzt", "1" }, { "djzt", "1" }, { "sb_ym", "202403" }, { "cpgsbpc", "03" } });
            new DataOperate().Insert("tblCJTSSBSJ", new Dictionary<string, object> { { "jkzt", "1" }, { "sb_ym", "202403" }, { "cpgsbpc", "03" } });
            DateOfDeclarationViewModel vm = new DateOfDeclarationViewModel { NowDateTime = "202403", NowNum = "3" };

            vm.BtnOK.Execute(null);

            Assert.True(vm.SbymYshBool);
            Assert.False(vm.SbymYsb);
        }
    }
}
