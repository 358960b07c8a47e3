using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The commodity-code part of 006's data check (DataCheckVM.CheckCmcodeType / UpdataFlag) on a
    /// temporary encrypted local database: the selected declarations are read from the view by their
    /// ids, the commodity codes from table CommodityCode, and the declarations whose code is not
    /// there are flagged by id, through the CustomerDeclarationQuery calls the view model makes.
    /// The ids are numeric, as the data layer writes the id lists into the SQL unquoted.
    /// </summary>
    public class DataCheckTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public DataCheckTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "bgdcheck-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "bgdcheck-key" };
            db = new DataOperate();
            db.ExecuteSql("create table ckbgd (ckbgd_ID text, bgd_no text, spxh text, cmcode text, cmname text, checkflag text)");
            db.ExecuteSql("create view vw_BgdXBx as select * from ckbgd");
            db.ExecuteSql("create table CommodityCode (cmcode_ID text, cmcode text, cmname text, cmunit text)");
            db.Insert("CommodityCode", new Dictionary<string, object> { { "cmcode_ID", "1" }, { "cmcode", "8471300000" }, { "cmname", "便携式电脑" }, { "cmunit", "台" } });
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private void AddDeclaration(string id, string cmcode)
        {
            db.Insert("ckbgd", new Dictionary<string, object> { { "ckbgd_ID", id }, { "bgd_no", "B" + id }, { "spxh", "1" }, { "cmcode", cmcode }, { "cmname", "便携式电脑" }, { "checkflag", "0" } });
        }

        private static List<string> CheckCommodityCodes(CustomerDeclarationQuery query, List<string> selectedIds)
        {
            IList<CustomsDeclarationForExport> declarations = query.GetTableAsDetails<CustomsDeclarationForExport>(
                "vw_BgdXBx", "", new Dictionary<string, List<string>> { { "ckbgd_ID", selectedIds } });
            IList<CommodityCode> codes = query.GetTableInfo<CommodityCode>("CommodityCode");
            List<string> wrong = declarations.Where(d => !codes.Any(c => c.cmcode == d.cmcode)).Select(d => d.ckbgd_ID).ToList();
            if (wrong.Count > 0)
            {
                query.UpdateTableInfo("ckbgd", new Dictionary<string, object> { { "checkflag", "1" } }, "ckbgd_ID", wrong);
            }
            return wrong;
        }

        [Fact]
        public void AGoodRowPassesTheCommodityCodeCheck()
        {
            AddDeclaration("101", "8471300000");

            List<string> wrong = CheckCommodityCodes(new CustomerDeclarationQuery(), new List<string> { "101" });

            Assert.Empty(wrong);
            Assert.Equal("0", db.GetDataScalar("ckbgd", "checkflag", " where ckbgd_ID = '101'"));
        }

        [Fact]
        public void ARowWithAWrongHsCodeIsFlaggedAndTheOthersAreNot()
        {
            AddDeclaration("101", "8471300000");
            AddDeclaration("102", "1234567890");
            AddDeclaration("103", "0000000000");

            List<string> wrong = CheckCommodityCodes(new CustomerDeclarationQuery(), new List<string> { "101", "102" });

            Assert.Equal(new[] { "102" }, wrong);
            Assert.Equal("1", db.GetDataScalar("ckbgd", "checkflag", " where ckbgd_ID = '102'"));
            Assert.Equal("0", db.GetDataScalar("ckbgd", "checkflag", " where ckbgd_ID = '101'"));
            // 103 was not selected, so it is neither read nor flagged.
            Assert.Equal("0", db.GetDataScalar("ckbgd", "checkflag", " where ckbgd_ID = '103'"));
        }
    }
}
