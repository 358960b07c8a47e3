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
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's black-list move (CustomerViewModel.3 UserDefineExecuteSQL): each selected customer's
    /// statement from GetValueByCondition, run together through RiskControlBizLogic.UserDefineExecute, copies the
    /// row into ghs_hmd, whose columns (entity ghs_hmd) are fewer than those of ghs.
    /// </summary>
    [Collection("platform files")]
    public class CustomerBlacklistTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public CustomerBlacklistTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034b-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-hmd" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Selected_customer_is_copied_into_the_black_list_table()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table ghs (ghs_id text, nsrdj_no text, nsrmc text, sp_flag text, acc_no text)");
            db.ExecuteSql("create table ghs_hmd (ghs_id text, nsrdj_no text, nsrmc text, acc_no text, note text)");
            db.ExecuteSql("insert into ghs values ('G1', 'N1', 'O''Brien Co', '1', 'A1')");
            db.ExecuteSql("insert into ghs values ('G2', 'N2', 'Other', '0', 'A2')");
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
