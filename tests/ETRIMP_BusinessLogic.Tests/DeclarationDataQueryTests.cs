/*
 * Uses a fresh local database built from the two scripts. It checks DeclarationDataBusinessLogic's
 * batch count SQL as text and, through reflection, BatchModifying's private column lookup against
 * a real table.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using ETRIMP_BusinessLogic;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // The SQL the declaration counts are read with, and the column check of the batch-modify screen
    // on a small local (SQLite) database.
    [Collection("GlobalSystemParam")]
    public class DeclarationDataQueryTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DeclarationDataQueryTests()
        {
            local = new LocalDatabase("declquery");
            local.CreateTables("BusinessLogic.sql", "SystemInfo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void CountBatchHoldsFourWholeQueriesWithTheMonth()
        {
            var logic = new DeclarationDataBusinessLogic();
            // A plain name and one with full-width characters must both give the same four-query
            // shape.
            foreach (string dbfName in new[] { "BASE_", "申报！！函领" })
            {
                string sql = logic.Get_Count_YsbMx("1", dbfName, "CK_", "202401");
                // The queries are separated by newlines; trimming the outer newlines first keeps
                // Split from yielding empty entries.
                string[] queries = sql.Trim('\n').Split('\n');
                Assert.Equal(4, queries.Length);
                foreach (string query in queries)
                {
                    Assert.Contains("202401", query);
                    Assert.Contains("GROUP BY VE.CUST_MNAME", query);
                    Assert.EndsWith("ORDER BY BM_CODE ", query);
                    // Equal counts of opening and closing parentheses show that no query was cut
                    // short or joined badly.
                    Assert.Equal(Regex.Matches(query, @"\(").Count, Regex.Matches(query, @"\)").Count);
                }
            }
        }

        [Fact]
        public void ColumnCheckLooksAtTheColumnsOfTheTable()
        {
            var bm = new BatchModifying();
            // GetMethod returns null if the private method is renamed, and Invoke on it would then
            // throw.
            MethodInfo contains = typeof(BatchModifying).GetMethod("ContainsThisColumnName", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)contains.Invoke(bm, new object[] { "YHSB_HZW_ZL", "sb_ym" }));
            Assert.False((bool)contains.Invoke(bm, new object[] { "YHSB_HZW_ZL", "no_such_column" }));
        }
    }
}
