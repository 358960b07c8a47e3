/*
 * Turns the filter conditions a user sees, written with column captions, into SQL text, and merges
 * a condition into an existing query. AdvancedFilter maps each caption back to its column through
 * a column-to-caption dictionary, quotes each value, and joins the shown items with "or".
 * PageQuery.GetSqlWhereWM places a condition relative to an existing WHERE, ORDER BY or GROUP BY
 * clause. The expected strings pin the exact spacing both methods produce.
 */
using System.Collections.Generic;
using ETRIMP_Common;
using Xunit;

namespace ETRIMP_Common.Tests
{
    public class SqlTextTests
    {
        /// <summary>
        /// Maps each column name to the caption the user sees; the filter looks up captions here to
        /// recover the column.
        /// </summary>
        private static readonly Dictionary<string, string> Columns = new Dictionary<string, string>
        {
            { "cpcode", "企业代码" },
            { "je", "金额" }
        };

        [Fact]
        public void AdvancedFilter_JoinsShownConditionsWithOr()
        {
            var shown = new List<string> { "企业代码 = A'1", "金额 > 100" };

            string where = AdvancedFilter.GetStrWhereByShowTextAndCols(shown, Columns);

            // The value A'1 becomes 'A''1', with its quote doubled, and the number 100 is quoted
            // too. " or" is followed directly by the next column, with no space.
            Assert.Equal("cpcode  =  'A''1'  orje > '100'", where);
        }

        [Fact]
        public void AdvancedFilter_QualifiesColumnWithItsTableAndSkipsPrivateItems()
        {
            var shown = new List<string> { "金额 <= 5", "企业代码 like x" };
            var tables = new Dictionary<string, string> { { "je", "t" } };

            // The third argument lists captions to skip, so the 企业代码 item is dropped. The table
            // map prefixes je with "t.", giving t.je.
            string where = AdvancedFilter.GetStrWhereByShowTextAndCols(shown, Columns, new[] { "企业代码" }, tables);

            Assert.Equal("t.je <= '5'", where);
        }

        [Fact]
        public void AdvancedFilter_GroupsAndConditionsInBrackets()
        {
            var shown = new List<string> { "企业代码 = A and 金额 > 1", "金额 < 5" };

            string where = AdvancedFilter.GetStrWhereByShowTextAndCols(shown, Columns);

            // An item with "and" inside it is wrapped in brackets before being joined with "or" to
            // the next item.
            Assert.Equal("(cpcode  =  'A' and je > '1')  orje < '5'", where);
        }

        [Fact]
        public void PageQuery_PutsConditionBeforePlainOrderClause()
        {
            // With no WHERE in the query, " where a=1" goes in just before the Order by clause.
            string sql = new PageQuery().GetSqlWhereWM("a=1", "select * from t Order by x");

            Assert.Equal("select * from t  where a=1 Order by x", sql);
        }

        [Fact]
        public void PageQuery_AppendsWithAndWhenWhereExistsAndOrderHasGroup()
        {
            // When the query already has WHERE and its tail holds Group by, the condition is
            // appended at the very end after " and ".
            string sql = new PageQuery().GetSqlWhereWM("a=1", "select * from t WHERE b=2 Order by x Group by y");

            Assert.Equal("select * from t WHERE b=2 Order by x Group by y and a=1", sql);
        }

        [Fact]
        public void PageQuery_EmptyConditionLeavesSqlUnchanged()
        {
            // An empty condition returns the query as it was.
            Assert.Equal("select 1", new PageQuery().GetSqlWhereWM("", "select 1"));
        }
    }
}
