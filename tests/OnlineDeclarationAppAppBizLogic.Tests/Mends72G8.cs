using System;
using System.Collections.Generic;
using DDIT.OnlineDeclare.Entities.ETAX;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// Issue 72, group 8: the declaration the tax office lists and the local list does not hold yet
    /// (GetSQLlist -> GetYcsbZSOnlineSql -> Insert_ycsb_ZSSB_Query) is inserted with one value per
    /// listed column, so the database takes the record.
    /// </summary>
    [Collection("local database")]
    public class Mends72G8 : IDisposable
    {
        private readonly LocalDatabase local;

        public Mends72G8()
        {
            local = new LocalDatabase("mends72g8-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void NewDeclarationIsInsertedWithOneValuePerColumn()
        {
            ETaxZSSBListResultEntity answer = new ETaxZSSBListResultEntity
            {
                CODE = "0",
                ysbList = new List<ETaxZSSBResultEntity> { new ETaxZSSBResultEntity { id = "D1", sbYm = "202611", sbPc = "1", lcId = "LCIDX", lcName = "FormA", shFlag = "P", maildate = "2026-11-05" } }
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
    }
}
