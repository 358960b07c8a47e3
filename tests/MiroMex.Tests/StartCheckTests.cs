using System;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using MiroMex;
using Xunit;

// The test classes share the process-wide database settings (DataDirectory, key): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiroMex.Tests
{
    /// <summary>
    /// 006's start: the start check (CustomerDeclarationQuery.CheckGlobleParam, called by
    /// StartupLauncher.ApplicationLauncher), then what TelriRix.App's constructor reads before the
    /// window opens (the trade mode, IsManufacturingOrForeignTrade(""), and InitSysInfo) on a temporary
    /// encrypted local database holding the shipped schema of sys_system_info.
    /// </summary>
    public class StartCheckTests
    {
        [Fact]
        public void OnlyTheCheckMarkOpensTheProgram()
        {
            CustomerDeclarationQuery query = new CustomerDeclarationQuery();

            Assert.True(query.CheckGlobleParam(new[] { GlobalSystemParam.CheckMark + ";C001;A;T;S;P" }));
            Assert.True(query.CheckGlobleParam(new[] { GlobalSystemParam.CheckMark }));
            Assert.False(query.CheckGlobleParam(new[] { "C001;A;T;S;P" }));
            Assert.False(query.CheckGlobleParam(new string[0]));
            Assert.False(query.CheckGlobleParam(null));
        }

        [Fact]
        public void TheStartStringGivesCompanyAreaAndPermissions()
        {
            new CustomerDeclarationQuery().CheckGlobleParam(new[] { GlobalSystemParam.CheckMark + ";C006;4400;T006;S006;DC_QURCHECK" });

            Assert.Equal("C006", GlobalSystemParam.SysInfoCpcode);
            Assert.Equal("4400", GlobalSystemParam.TheAreaCode);
            Assert.Equal("DC_QURCHECK", GlobalSystemParam.ModulePermissions);
        }

        [Fact]
        public void TheStartReadsTheModeAndTheSystemInformation()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bgdstart-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            bool madeMarker = !File.Exists(marker);
            if (madeMarker) File.WriteAllBytes(marker, new byte[0]);
            try
            {
                AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
                GlobalSystemParam.isNotServers = true;
                GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "bgdstart-key" };
                DataOperate db = new DataOperate();
                string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemInfo.sql")).Where(l => !l.StartsWith("--")));
                foreach (string statement in schema.Split(';').Where(s => s.Trim().Length > 0))
                {
                    db.ExecuteSql(statement);
                }
                db.ExecuteSql("insert into sys_system_info (cpcode, nsrdjno, shxyno, baseurl, faurl, \"key\") values ('C006', 'N006', 'S006', 'http://127.0.0.1', 'http://127.0.0.1/fa', 'K')");
                CustomerDeclarationQuery query = new CustomerDeclarationQuery();

                // the mode query is a hidden string (read as ""): no answer, so App keeps the mode it had
                Assert.Equal("", query.IsManufacturingOrForeignTrade(""));
                query.InitSysInfo();

                Assert.Equal("C006", GlobalSystemParam.Cpcode);
                Assert.Equal("S006", SysInformation.SysInfo.Shxy_no);
                Assert.Equal("http://127.0.0.1/fa", SysInformation.SysInfo.Faurl);
            }
            finally
            {
                if (madeMarker) File.Delete(marker);
                Directory.Delete(dir, true);
            }
        }
    }
}
