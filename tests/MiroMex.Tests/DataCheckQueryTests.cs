using System;
using System.Collections.Generic;
using System.Data;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The data check's queries of 006's data confirmation (CustomerDeclarationQuery.DataCheck) on a temporary
    /// encrypted local database: their values go as parameters, so a value holding a quote finds its rows.
    /// </summary>
    public class DataCheckQueryTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperate db;

        public DataCheckQueryTests()
        {
            local = new LocalDatabase("bgdsjjc-key");
            db = local.Db;
            db.ExecuteSql("create table t_ckbgd_info (ckbgd_ID text, bgd_no text, cus_no text, kacode text, sb_ym text, sb_no text, sb_date text)");
            Add("1", "O'Neil", "5301", "202401", "7");
            Add("2", "O'Neil", "5301", "202401", "8");
            Add("3", "O'Neil", "5301", "202401", "");
            Add("4", "other", "5301", "202401", "9");
        }

        private void Add(string id, string cusNo, string kacode, string sbYm, string sbNo)
        {
            db.Insert("t_ckbgd_info", new Dictionary<string, object>
            {
                { "ckbgd_ID", id }, { "bgd_no", "53012024000000000" + id }, { "cus_no", cusNo }, { "kacode", kacode },
                { "sb_ym", sbYm }, { "sb_no", sbNo }
            });
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheDuplicateQueryFindsTheOperatorsOtherFiledLinesAndTheMonthsHighestNumber()
        {
            CustomerDeclarationQuery query = new CustomerDeclarationQuery();

            DataSet duplicates = query.QueryDuplicateDeclarations("O'Neil", "5301", "202401", "1");
            Assert.Equal(new[] { "2" }, Ids(duplicates));

            DataSet max = query.GetMaxSbNoFromExData("sb_ym", "202401", "t_ckbgd_info");
            Assert.Equal("9", Convert.ToString(max.Tables[0].Rows[0]["SB_NO"]));
        }

        [Fact]
        public void TheDetailListHoldsTheLinesOfTheGivenNumbersOnly()
        {
            CustomerDeclarationQuery query = new CustomerDeclarationQuery();

            IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> lines =
                query.SelectCkbgdListAll<Entities.CustomsDeclaration.CustomsDeclarationForExport>(new[] { "530120240000000001", "530120240000000003", "x' or '1'='1" });

            Assert.Equal(new[] { "1", "3" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(lines, l => l.ckbgd_ID)));
            Assert.Empty(query.SelectCkbgdListAll<Entities.CustomsDeclaration.CustomsDeclarationForExport>(new string[0]));
        }

        [Fact]
        public void TheDeclarationDateStampWritesTheGivenLinesOnly()
        {
            new CustomerDeclarationQuery().UpdateSbDate(new[] { "1", "3" }, "2024-01-31");

            Assert.Equal("2024-01-31", db.GetDataScalar("t_ckbgd_info", "sb_date", " where ckbgd_ID = '1'"));
            Assert.Equal("", Convert.ToString(db.GetDataScalar("t_ckbgd_info", "sb_date", " where ckbgd_ID = '2'")));
            Assert.Equal("2024-01-31", db.GetDataScalar("t_ckbgd_info", "sb_date", " where ckbgd_ID = '3'"));
        }

        private static string[] Ids(DataSet ds)
        {
            List<string> ids = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
                ids.Add(Convert.ToString(row["ckbgd_ID"]));
            return ids.ToArray();
        }
    }
}
