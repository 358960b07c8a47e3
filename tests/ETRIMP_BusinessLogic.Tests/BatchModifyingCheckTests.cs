/*
 * Gives CheckInputData a one-column rule set and checks whether it accepts or refuses the value,
 * along with the message it returns. Column builds each rule set, mapping a column name to its
 * Type, Length and IsEmpty entries. A refusal returns false and explains itself in msg.
 */
using System;
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // Batch-modify input checks (BatchModifying.CheckInputData): length, year-month and number rules.
    public class BatchModifyingCheckTests
    {
        private static BatchModifying NewBatchModifying()
        {
            // The constructor reads the column mapping from ConfigFile/SbStandard.xml beside the program (006's, copied here).
            return new BatchModifying();
        }

        /// <summary>
        /// maxLength is stored under the IsEmpty key and acts here as the upper length bound.
        /// Length holds the lower bound, or NULL for none.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> Column(string name, string type, string length, string maxLength)
        {
            return new Dictionary<string, Dictionary<string, string>>
            {
                { name, new Dictionary<string, string> { { "Type", type }, { "Length", length }, { "IsEmpty", maxLength } } }
            };
        }

        [Fact]
        public void LengthRulesRefuseTooShortAndTooLongValues()
        {
            var bm = NewBatchModifying();
            string msg;
            // 'a' is below the minimum of 2 and the message names 2. 'abcdef' exceeds 5, and an
            // empty value passes when there is no minimum.
            Assert.False(bm.CheckInputData(Column("NAME", "String", "2", "5"), "NAME", "a", out msg));
            Assert.Contains("2", msg);
            Assert.False(bm.CheckInputData(Column("NAME", "String", "NULL", "5"), "NAME", "abcdef", out msg));
            Assert.Contains("5", msg);
            Assert.True(bm.CheckInputData(Column("NAME", "String", "NULL", "5"), "NAME", "", out msg));
            Assert.True(bm.CheckInputData(Column("NAME", "String", "2", "5"), "NAME", "abc", out msg));
        }

        [Fact]
        public void YearMonthColumnMustBeSixDigitsWithValidMonth()
        {
            var bm = NewBatchModifying();
            string msg;
            // For VOU_SYS_DAT the value must be six digits with month 01 to 12. 20241 is too short
            // and 202413 has month 13.
            Assert.False(bm.CheckInputData(Column("VOU_SYS_DAT", "String", "NULL", "6"), "VOU_SYS_DAT", "20241", out msg));
            Assert.False(bm.CheckInputData(Column("VOU_SYS_DAT", "String", "NULL", "6"), "VOU_SYS_DAT", "202413", out msg));
            Assert.True(bm.CheckInputData(Column("VOU_SYS_DAT", "String", "NULL", "6"), "VOU_SYS_DAT", "202403", out msg));
        }

        [Fact]
        public void NumberAndDateTypesRefuseTextThatDoesNotParse()
        {
            var bm = NewBatchModifying();
            string msg;
            // Decimal refuses 12a and accepts 12.5. DateTime refuses 1800-01-01 even though the
            // text is a well-formed date.
            Assert.False(bm.CheckInputData(Column("AMT", "Decimal", "NULL", "18"), "AMT", "12a", out msg));
            Assert.True(bm.CheckInputData(Column("AMT", "Decimal", "NULL", "18"), "AMT", "12.5", out msg));
            Assert.False(bm.CheckInputData(Column("DAT", "DateTime", "NULL", "20"), "DAT", "1800-01-01", out msg));
        }
    }
}
