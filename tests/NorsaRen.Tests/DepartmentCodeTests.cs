using System;
using System.Data;
using System.Linq;
using ETRIMP.Tests;
using EvmeBex;
using NorsaRen.ViewModel;
using Xunit;

namespace NorsaRen.Tests
{
    /// <summary>
    /// 部门代码, the data dictionary's department dialog, through its view model (no WPF type touched) on a temporary local
    /// SQLite database whose tables come from the shipped schema (NorsaRen.sql).
    /// </summary>
    public class DepartmentCodeTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("key-one");

        /// <summary>the dialog with its submit in reach (AddUpdBaseVM's 确定 runs it; its 保存 runs the field checks first, whose
        /// repeat lookup, 011 RiskControlBizLogic.QueryEntityByColum, builds its SQL from hidden strings, so it fails here)</summary>
        private class DepartmentDialog : AddOrModityDepartCodeViewModel
        {
            public void Ok() { Submit(); }
        }

        public DepartmentCodeTests()
        {
            // the dialog reads BaseDirectory + "Entities.Column.xml"
            local.PlaceWhereBaseDirectoryReadersLook("Entities.Column.xml");
            local.CreateTables("NorsaRen.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void DepartmentDialogSavesTheDepartmentInItsTable()
        {
            // as the start window's 部门代码 opens it: the view model, then Initial; the two boxes typed, then submitted
            var add = new DepartmentDialog();
            add.Initial();
            add.DataEntity.dpcode = "01";
            add.DataEntity.dpname = "sales";
            add.Ok();

            DataRow row = new DataOperate().Query("select * from dpcode_info").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("01", row["dpcode"]);
            Assert.Equal("sales", row["dpname"]);
            Assert.Equal(add.KeyValue, row["dpcode_ID"]);
        }
    }
}
