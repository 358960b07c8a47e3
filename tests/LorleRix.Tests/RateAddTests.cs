using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities;
using Entities.ExchangeRateEntities;
using ETRIMP_Common;
using EvmeBex;
using LorleRix.Model;
using LorleRix.ViewModel;
using PrisaTia;
using ETRIMP.Tests;
using Xunit;

namespace LorleRix.Tests
{
    // The add-rate dialog's save (CompileViewModel.CompileSave -> 033 ExchangeRateDataLogic.SelectionActions) on a
    // temporary local SQLite database with the tables of 033's ExchangeRateMaintain.sql and 032's LorleRix.sql; the maintenance list reads
    // the saved rate back. (The list's delete asks first through a WPF message box, which Mono cannot show.) The rate
    // screen's day-rate import (RateViewModel.ImportRateDay) takes its rate's currency from the bicode table.
    public class RateAddTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RateAddTests()
        {
            local = new LocalDatabase("lorlerix-test");
            local.CreateTables("ExchangeRateMaintain.sql", "LorleRix.sql");
            DataOperate db = local.Db;
            db.ExecuteSql("insert into v_acmcode values ('USD', '美元')");
            // the login code the dialog saves under, and its supervision centre
            db.ExecuteSql("insert into REXR_VIEW_HLCENTERID values ('C01', '1', 'A1_01_A_0028')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void AddedRateIsStoredAndListed()
        {
            CompileViewModel vm = new CompileViewModel();
            vm.Compile = new CompileEntity { BiCode = "USD", Sbym = "202405", Rate = 7.1m };

            vm.CompileSave.Execute(null);

            Assert.Equal("", vm.ErrText);
            List<HlCodeEntity> rows = new ExchangeRateDataLogic().QueryHlCodeInfo<HlCodeEntity>("hlcode", "1=1");
            HlCodeEntity usd = Assert.Single(rows);
            Assert.Equal("美元", usd.biname);
            Assert.Equal("202405", usd.sb_ym);
            Assert.Equal(7.1m, usd.hl);
        }

        [Fact]
        public void EditedRateWithTheSameCurrencyAndMonthIsStored()
        {
            CompileViewModel add = new CompileViewModel();
            add.Compile = new CompileEntity { BiCode = "USD", Sbym = "202405", Rate = 7.1m };
            add.CompileSave.Execute(null);
            HlCodeEntity saved = Assert.Single(new ExchangeRateDataLogic().QueryHlCodeInfo<HlCodeEntity>("hlcode", "1=1"));

            // the list's 编辑 fills the dialog as RateViewModel.EditRateMaintainFuntion does; only the rate changes
            CompileViewModel edit = new CompileViewModel { IsUpd = true, Sb_Ym_Old = saved.sb_ym, Bicode_Old = saved.bicode };
            edit.Compile = new CompileEntity { BiCode = saved.bicode, Sbym = saved.sb_ym, Rate = 7.2m, Hlcode_ID = saved.hlcode_ID };
            edit.CompileSave.Execute(null);

            Assert.Equal("", edit.ErrText);
            Assert.Equal(7.2m, Assert.Single(new ExchangeRateDataLogic().QueryHlCodeInfo<HlCodeEntity>("hlcode", "1=1")).hl);
        }

        [Fact]
        public void ImportedDayRateIsStoredUnderTheCurrencysCode()
        {
            local.Db.ExecuteSql("insert into bicode (bicode, biname) values ('USD', '美元')");
            RateViewModel vm = new RateViewModel();

            // a row of the day-rate list (filled from the rate service) and its 导入 button
            vm.ImportRateDay.Execute(new RateDayEntity { RateTime = "2024-05-06", BiCode = "USD", BiName = "美元", Rate = 7.1m });

            // the import stores the rate after its progress bar has run
            DataTable rows = null;
            for (int i = 0; i < 100 && (rows == null || rows.Rows.Count == 0); i++)
            {
                System.Threading.Thread.Sleep(100);
                rows = local.Db.SqlQuery("select bicode, HLBZ, sb_ym, hl from REXRMO_TR_HL_CODE", new string[0]).Tables[0];
            }
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("USD", rows.Rows[0]["HLBZ"]);
            Assert.Equal("202405", rows.Rows[0]["sb_ym"]);
            Assert.Equal(7.1m, Convert.ToDecimal(rows.Rows[0]["hl"]));
        }
    }
}
