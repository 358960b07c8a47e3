using System;
using System.Collections.Generic;
using System.IO;
using DDIT.OnlineDeclare.Entities.ETAX;
using Entities;
using Entities.YCSBEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The online query of the declaration-progress list (ExemptionTaxViewModel's query command ->
    /// DeclarationProgressBizLogic.GetYcsblshInfoZSOnline, e-tax branch): each declaration of the tax
    /// office's answer becomes one statement for the local list, an update where the local list already
    /// holds that period/batch/form, an insert otherwise. Local SQLite database.
    /// </summary>
    [Collection("local database")]
    public class DeclarationListOnlineTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DeclarationListOnlineTests()
        {
            // the tables of 042's shipped schema (FeedbackReadIn.sql)
            local = new LocalDatabase("declist-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private static ETaxZSSBResultEntity Declaration(string id, string ym, string pc, string lcName)
        {
            return new ETaxZSSBResultEntity { id = id, sbYm = ym, sbPc = pc, lcId = "LCIDX", lcName = lcName, shFlag = "P", maildate = "2026-11-05" };
        }

        [Fact]
        public void TaxOfficeListUpdatesKnownDeclarationsAndInsertsNewOnes()
        {
            new DataOperate().ExecuteSql("insert into Ycsb_ZSSB_Query (ID, sb_ym, sb_pc, tabName) values ('L1', '202611', '1', 'FormA')");
            ETaxZSSBListResultEntity answer = new ETaxZSSBListResultEntity
            {
                CODE = "0",
                ysbList = new List<ETaxZSSBResultEntity> { Declaration("D1", "202611", "1", "FormA"), Declaration("D2", "202611", "2", "FormA") }
            };

            List<string> sql = new DeclarationProgressBizLogic().GetSQLlist(answer, "YcsbOnline", "C001", new Dictionary<string, string>(), null);

            Assert.Equal(2, sql.Count);
            Assert.StartsWith("update ycsblshInfo", sql[0]);
            Assert.Contains("YCSBLSH_ID='L1'", sql[0]);
            Assert.StartsWith("insert into ycsblshInfo", sql[1]);
        }

        [Fact]
        public void RefusedAnswerStopsTheList()
        {
            ETaxZSSBListResultEntity answer = new ETaxZSSBListResultEntity { CODE = "9", MSG = "refused" };

            Exception refusal = Assert.Throws<Exception>(() => new DeclarationProgressBizLogic().GetSQLlist(answer, "YcsbOnline", "C001", new Dictionary<string, string>(), null));
            Assert.Equal(CommonFunctions.GetEtaMsg("9", "refused"), refusal.Message);
        }

        /// <summary>
        /// The declaration the tax office lists and the local list does not hold yet (GetSQLlist -> GetYcsbZSOnlineSql ->
        /// Insert_ycsb_ZSSB_Query) is inserted with one value per listed column, so the database takes the record.
        /// </summary>
        [Fact]
        public void NewDeclarationIsInsertedWithOneValuePerColumn()
        {
            ETaxZSSBListResultEntity answer = new ETaxZSSBListResultEntity
            {
                CODE = "0",
                ysbList = new List<ETaxZSSBResultEntity> { Declaration("D1", "202611", "1", "FormA") }
            };

            List<string> sql = new DeclarationProgressBizLogic().GetSQLlist(answer, "YcsbOnline", "C001", new Dictionary<string, string>(), null);

            string insert = Assert.Single(sql);
            int split = insert.IndexOf(")values(", StringComparison.Ordinal);
            Assert.True(split > 0, insert);
            string columns = insert.Substring(0, split).Substring(insert.IndexOf('(') + 1);
            string values = insert.Substring(split + ")values(".Length);
            Assert.Equal(columns.Split(',').Length, TopLevelItems(values.Substring(0, values.Length - 1)));
        }

        /// <summary>the items of a value list, counting no comma inside quotes or a function's brackets</summary>
        private static int TopLevelItems(string list)
        {
            int items = 1, depth = 0;
            bool quoted = false;
            foreach (char c in list)
            {
                if (c == '\'') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')') depth--;
                else if (!quoted && depth == 0 && c == ',') items++;
            }
            return items;
        }

        /// <summary>
        /// The pre-declaration online query (GetYcsblshInfoYSOnline -> GetYcsbYSOnlineSql): a declaration this
        /// company already holds in the local list, still in progress, is updated; one it does not hold is
        /// inserted. The lookup takes the declaration's values as parameters (a quote in the id included).
        /// </summary>
        [Fact]
        public void OnlineDeclarationHeldByThisCompanyIsUpdated()
        {
            new DataOperate().ExecuteSql("insert into ycsblshInfo (GUID, ywlx, uid, shzt) values ('G''1', 'MDT', 'C001', '正在处理')");
            GlobalSystemParam.Cpcode = "C001";
            DeclarationProgressBizLogic logic = new DeclarationProgressBizLogic();

            string held = logic.GetYcsbYSOnlineSql(new YcsblshInfo { GUID = "G'1", ywlx = "MDT" });
            GlobalSystemParam.Cpcode = "C002";
            string notHeld = logic.GetYcsbYSOnlineSql(new YcsblshInfo { GUID = "G'1", ywlx = "MDT" });

            Assert.StartsWith("update ycsblshInfo", held);
            Assert.Contains("YCSBLSH_ID='G''1'", held);
            Assert.DoesNotContain("update", notHeld);
        }
    }
}
