/*
 * Runs CustomsDeclarationDataAccess against a database built for each test. The constructor makes
 * a new temp folder, sets DataDirectory to it, puts the encryption key and isNotServers in
 * GlobalSystemParam before creating DataOperate, and runs CustomsDeclaration.sql one statement at
 * a time. xUnit builds a new instance for each test, so rows never carry over between tests. The
 * tests insert rows through the data access class or through DataOperate directly, and read single
 * values back with GetDataScalar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DataAccess_CustomsDeclaration;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DataAccess_CustomsDeclaration.Tests
{
    /// <summary>
    /// CustomsDeclarationDataAccess on a temporary encrypted local database holding the shipped
    /// schema.
    /// </summary>
    public class CustomsDeclarationDataAccessTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public CustomsDeclarationDataAccessTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "bgd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            // An existing ScriptAssistant.exe is left alone. An empty one is written only when it
            // is missing, and madeMarker makes Dispose delete only a file this instance created.
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "bgd-key" };
            db = new DataOperate();
            // Lines starting with "--" are dropped, and the rest are joined and split at every
            // ';'. Blank pieces, such as the one after the final ';', are skipped.
            string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomsDeclaration.sql")).Where(l => !l.StartsWith("--")));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0) db.ExecuteSql(statement);
            }
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private static Dictionary<string, Dictionary<string, object>> Rows(params Dictionary<string, object>[] rows)
        {
            // Keys each row by its position as a string, so Rows(a, b) gives {"0": a, "1": b}.
            return rows.Select((r, i) => new { r, i }).ToDictionary(x => x.i.ToString(), x => x.r);
        }

        [Fact]
        public void ExportRowIsUpdatedByDeclarationAndItemNumberKeepingItsSequence()
        {
            CustomsDeclarationDataAccess access = new CustomsDeclarationDataAccess();
            access.InsertCKTS(Rows(new Dictionary<string, object> { { "bgd_no", "B1" }, { "spxh", "1" }, { "bgd_xh", "7" }, { "dzjgbm", "B11" }, { "strtype", "old" } }));

            // The update finds the row by bgd_no and spxh. strtype changes to new while bgd_xh
            // stays 7, so the 9 passed here is not written.
            int changed = access.UpdateCKTS(Rows(new Dictionary<string, object> { { "bgd_no", "B1" }, { "spxh", "1" }, { "bgd_xh", "9" }, { "strtype", "new" } }));

            Assert.Equal(1, changed);
            Assert.Equal("new", db.GetDataScalar("t_ckbgd_info", "strtype", " where dzjgbm = 'B11'"));
            Assert.Equal("7", db.GetDataScalar("t_ckbgd_info", "bgd_xh", " where dzjgbm = 'B11'"));
        }

        [Fact]
        public void ImportRowIsUpdatedByDeclarationIdAndState()
        {
            CustomsDeclarationDataAccess access = new CustomsDeclarationDataAccess();
            // Both rows share BGD_ID J1 and differ only in BGD_HBZT, so the update with state 1
            // must change J11 alone.
            access.InsertJKTS(new Dictionary<string, object> { { "DitID", "J10" }, { "BGD_ID", "J1" }, { "BGD_HBZT", "0" }, { "MYZE", "5" } });
            access.InsertJKTS(new Dictionary<string, object> { { "DitID", "J11" }, { "BGD_ID", "J1" }, { "BGD_HBZT", "1" }, { "MYZE", "5" } });

            Assert.Equal(1, access.UpdateJKTS(new Dictionary<string, object> { { "BGD_ID", "J1" }, { "BGD_HBZT", "1" }, { "MYZE", "8" } }));
            Assert.Equal("8", db.GetDataScalar("JKTS", "MYZE", " where DitID = 'J11'"));
            Assert.Equal("5", db.GetDataScalar("JKTS", "MYZE", " where DitID = 'J10'"));
        }

        [Fact]
        public void OnlyUndeclaredGoodsGetTheMonthAndBatch()
        {
            // 申报月份 000000 marks G1 as not yet declared, while G2 already carries month 202312 and
            // batch 01 and must keep them.
            db.Insert("商品自编号", new Dictionary<string, object> { { "商品编号", "G1" }, { "申报月份", "000000" }, { "申报批次", "" } });
            db.Insert("商品自编号", new Dictionary<string, object> { { "商品编号", "G2" }, { "申报月份", "202312" }, { "申报批次", "01" } });

            new CustomsDeclarationDataAccess().UpdSbFlag_WuXXInfo("202401", "02");

            Assert.Equal("202401", db.GetDataScalar("商品自编号", "申报月份", " where 商品编号 = 'G1'"));
            Assert.Equal("02", db.GetDataScalar("商品自编号", "申报批次", " where 商品编号 = 'G1'"));
            Assert.Equal("202312", db.GetDataScalar("商品自编号", "申报月份", " where 商品编号 = 'G2'"));
        }

        [Fact]
        public void UndeclaredAndDeclaredChecklistsAreToldApart()
        {
            db.Insert("T_SBOPT_INVT_H", new Dictionary<string, object> { { "reg_id", "R1" }, { "申报单证编号", "B1" } });
            // Only R2 sets Bgd标记 to 1. R1 leaves it unset and is expected on the undeclared list.
            db.Insert("T_SBOPT_INVT_H", new Dictionary<string, object> { { "reg_id", "R2" }, { "申报单证编号", "B2" }, { "Bgd标记", 1 } });
            CustomsDeclarationDataAccess access = new CustomsDeclarationDataAccess();

            Assert.Equal(new[] { "B1" }, access.GetWsbCkmxBgdId(false).Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
            Assert.Equal(new[] { "B2" }, access.GetYsbCkmxBgdId(false).Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
        }
    }
}
