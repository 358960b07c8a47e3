using System.Text;
using DradaZo;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The row checks the detail-collection import (010 ImportDBTSViewModel) runs on every sheet
    /// row: a row whose declaration month breaks the yyyyMM rule is reported with its sheet line.
    /// </summary>
    public class DetailImportRowTests
    {
        [Fact]
        public void RowWithABadMonthIsReportedByItsLine()
        {
            var logic = new DetailCollectionBizLogic();
            var errors = new StringBuilder();

            logic.CheckSbym(errors, 2, "202403");
            Assert.Equal(string.Empty, errors.ToString());

            logic.CheckSbym(errors, 3, "2024-03");
            logic.CheckSbym(errors, 4, "199912");

            string[] lines = errors.ToString().Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "第3行【所属期】输入的日期格式有误", "第4行【所属期】输入的日期格式有误" }, lines);
        }
    }
}
