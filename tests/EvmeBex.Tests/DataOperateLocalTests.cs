/*
 * Runs DataOperate against a temporary encrypted SQLite database that LocalDatabase builds from
 * GardeDex.sql. xunit makes a new instance per test, so each test starts from a fresh copy seeded
 * with two user_info rows, IDs "1" and "2", and releases it in Dispose. The tests cover lookups by
 * condition tuple, key list or whole select; counts and single values; updates and deletes;
 * mapping of null cells; statements on a database named by directory and file; and the file's
 * encryption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace EvmeBex.Tests
{
    /// <summary>
    /// DataOperate in local mode on a temporary encrypted SQLite database, reached through the
    /// shipped DataConfig.xml connection string.
    /// </summary>
    public class DataOperateLocalTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperate dataOperate;

        public DataOperateLocalTests()
        {
            // GlobalSystemParam.DBPassword takes EncryptInfo.DBKey only where the installed program
            // has ScriptAssistant.exe beside it (LocalDatabase puts one there).
            local = new LocalDatabase("key-one");
            local.CreateTables("GardeDex.sql");
            dataOperate = local.Db;
            // The apostrophe in "O'Neil" must survive the insert and the reads. Neither seed row
            // sets birthday, which NullDateColumnMapsToTheDefault relies on.
            dataOperate.Insert("user_info", new Dictionary<string, object> { { "User_ID", "1" }, { "User_Code", "A01" }, { "User_Name", "O'Neil" } });
            dataOperate.Insert("user_info", new Dictionary<string, object> { { "User_ID", "2" }, { "User_Code", "A02" }, { "User_Name", "Li" } });
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void InsertedRowsComeBackAsEntitiesByCondition()
        {
            // Each condition is a (column, operator, value) tuple. Equal on "A01" matches only row
            // 1.
            IList<user_info> users = dataOperate.Query<user_info>("user_info",
                new[] { Tuple.Create("User_Code", QueryCondition.Equal, (object)"A01") });

            Assert.Single(users);
            Assert.Equal("O'Neil", users[0].User_Name);
            Assert.Equal(2, dataOperate.Query<user_info>("user_info").Count);
            // The key-list overload matches any listed ID. "9" matches no row, so the count stays
            // 2.
            Assert.Equal(2, dataOperate.Query<user_info>("user_info", "User_ID", new List<string> { "1", "2", "9" }).Count);
        }

        [Fact]
        public void ScalarsCountAndReadSingleValues()
        {
            Assert.Equal(2, dataOperate.GetDataAmount("user_info"));
            // The condition text is appended as given, so the caller supplies the leading " where"
            // itself.
            Assert.Equal(1, dataOperate.GetDataAmount("user_info", " where User_Code = 'A02'"));
            Assert.Equal("Li", dataOperate.ExecuteScalar("select User_Name from user_info where User_ID = '2'"));
        }

        [Fact]
        public void UpdateWithConditionChangesOnlyMatchingRows()
        {
            // The return value is the number of rows changed: 1, because only ID 2 matches.
            int changed = dataOperate.Update("user_info", new Dictionary<string, object> { { "User_Name", "Wang" } },
                new[] { Tuple.Create("User_ID", QueryCondition.等于, (object)"2") });

            Assert.Equal(1, changed);
            Assert.Equal("Wang", dataOperate.GetDataScalar("user_info", "User_Name", " where User_ID = '2'"));
            Assert.Equal("O'Neil", dataOperate.GetDataScalar("user_info", "User_Name", " where User_ID = '1'"));
        }

        [Fact]
        public void DictionaryUpdateByKeyChangesTheRow()
        {
            // This overload finds the row by the value the dictionary holds under the named key
            // column ("2") and returns true on success.
            Assert.True(dataOperate.Update(new Dictionary<string, object> { { "User_ID", "2" }, { "User_Name", "Zhao" } }, "user_info", "User_ID"));

            Assert.Equal("Zhao", dataOperate.GetDataScalar("user_info", "User_Name", " where User_ID = '2'"));
            Assert.Equal("O'Neil", dataOperate.GetDataScalar("user_info", "User_Name", " where User_ID = '1'"));
        }

        [Fact]
        public void DeleteWithoutConditionIsRefused()
        {
            // With no conditions nothing is deleted and 0 comes back. The In value is taken as a
            // ready quoted list, so "'1'" deletes exactly one row.
            Assert.Equal(0, dataOperate.Delete("user_info", new Tuple<string, QueryCondition, object>[0]));
            Assert.Equal(1, dataOperate.Delete("user_info", new[] { Tuple.Create("User_ID", QueryCondition.In, (object)"'1'") }));
            Assert.Equal(1, dataOperate.GetDataAmount("user_info"));
        }

        [Fact]
        public void QueryTakesATableNameOrAWholeSelect()
        {
            // Given a whole select instead of a table name, Query runs it as written.
            IList<user_info> users = dataOperate.Query<user_info>("select * from user_info where User_Code = 'A02'");

            Assert.Single(users);
            Assert.Equal("Li", users[0].User_Name);
            // With a column list, only User_Code is read into each entity. Ordering by User_ID
            // puts "A01" first.
            Assert.Equal("A01", dataOperate.Query<user_info>("select User_Code from user_info order by User_ID", new[] { "User_Code" })[0].User_Code);
        }

        [Fact]
        public void EmptyConditionQueriesTheWholeTable()
        {
            // An empty condition array means no filter: both the entity and DataSet overloads
            // return both rows.
            Assert.Equal(2, dataOperate.Query<user_info>("user_info", new Tuple<string, QueryCondition, object>[0]).Count);
            Assert.Equal(2, dataOperate.Query("user_info", new Tuple<string, QueryCondition, object>[0]).Tables[0].Rows.Count);
        }

        [Fact]
        public void NullDateColumnMapsToTheDefault()
        {
            IList<user_info> users = dataOperate.Query<user_info>("user_info");

            Assert.Equal(2, users.Count);
            // No birthday was stored, and the mapping gives default(DateTime) for it.
            Assert.Equal(default(DateTime), users[0].birthday);
        }

        [Fact]
        public void ReadAmountsAndEmptyCellsFillTheEntities()
        {
            // The union yields two rows: 1.5 maps to the decimal amount, and the null in the
            // second row leaves the nullable qy_jk_num null.
            IList<Entities.SC.PIMVerificationEntities.jlfk_info> rows = dataOperate.DataTableToList<Entities.SC.PIMVerificationEntities.jlfk_info>(
                dataOperate.QueryData("select 1.5 as qy_jk_amt, null as qy_jk_num union all select 2, null").Tables[0]);

            Assert.Equal(2, rows.Count);
            Assert.Equal(1.5m, rows[0].qy_jk_amt);
            Assert.Null(rows[1].qy_jk_num);
        }

        [Fact]
        public void StatementOnANamedDatabaseTakesTheCallersValues()
        {
            // The ? markers are filled in order, "Wang" then "2". A return of 1 means one row
            // changed.
            Assert.Equal(1, dataOperate.ExecuteNonQuery(local.Dir, GlobalSystemParam.LocalBaseName, "update user_info set User_Name = ? where User_ID = ?", "Wang", "2"));

            // "t" names the result table, which is why it is read back through Tables["t"].
            Assert.Equal("Wang", dataOperate.GetDataSet(local.Dir, GlobalSystemParam.LocalBaseName, "select User_Name from user_info where User_ID = ?", "t", "2").Tables["t"].Rows[0][0]);
        }

        [Fact]
        public void DatabaseIsEncryptedAndWrongPasswordIsRefused()
        {
            // A plain SQLite file starts with this 15-byte header text, so a different start shows
            // the file is encrypted.
            byte[] head = File.ReadAllBytes(Path.Combine(local.Dir, GlobalSystemParam.LocalBaseName)).Take(15).ToArray();
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(head));

            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "key-two" };
            // Any exception is accepted, because only the refusal matters, not its type.
            Assert.ThrowsAny<Exception>(() => dataOperate.QueryData("select count(*) from user_info"));
        }
    }
}
