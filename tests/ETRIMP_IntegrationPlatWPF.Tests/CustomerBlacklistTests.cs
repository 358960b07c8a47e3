using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's black-list move (CustomerViewModel.QueryAndOpen UserDefineExecuteSQL): each selected customer's
    /// statement from GetValueByCondition, run together through RiskControlBizLogic.UserDefineExecute, copies the
    /// row into ghs_hmd, with the columns the two tables share (ghs_hmd has its entity's columns, not all of ghs's).
    /// </summary>
    [Collection("platform files")]
    public class CustomerBlacklistTests : IDisposable
    {
        private readonly LocalDatabase local;

        public CustomerBlacklistTests()
        {
            local = new LocalDatabase("jt034-hmd");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Selected_customer_is_copied_into_the_black_list_table()
        {
            DataOperate db = new DataOperate();
            local.CreateTables("Invoice.sql", "IntegrationPlat.sql");
            db.ExecuteSql("insert into ghs (ghs_id, nsrdj_no, nsrmc, lxr, acc_no) values ('G1', 'N1', 'O''Brien Co', 'Li', 'A1')");
            db.ExecuteSql("insert into ghs (ghs_id, nsrdj_no, nsrmc, lxr, acc_no) values ('G2', 'N2', 'Other', 'Wu', 'A2')");
            RiskControlBizLogic logic = new RiskControlBizLogic();

            List<string> sqls = new List<string> { (string)logic.GetValueByCondition("ghs", new ghs { ghs_id = "G1" }) };

            Assert.True(logic.UserDefineExecute(sqls));
            DataTable hmd = db.SqlQuery("select ghs_id, nsrmc, acc_no from ghs_hmd", new string[0]).Tables[0];
            Assert.Single(hmd.Rows);
            Assert.Equal("G1", hmd.Rows[0]["ghs_id"]);
            Assert.Equal("O'Brien Co", hmd.Rows[0]["nsrmc"]);
            Assert.Equal("A1", hmd.Rows[0]["acc_no"]);
        }
    }
}
