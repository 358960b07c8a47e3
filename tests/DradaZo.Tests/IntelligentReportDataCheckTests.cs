/*
 * Stores a list of push messages through IntelligentReportDataCheckLogic and reads push_msg back
 * with a new DataOperate. It then checks the SQL text that the declaration update methods return,
 * which the test inspects as strings and never runs.
 */
using System;
using System.Collections.Generic;
using Entities;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// IntelligentReportDataCheckLogic: the push messages the platform hands over after login (034
    /// IntegrationPlatViewModel.CmcodeAndMessages -> InsertNsbInfo(List&lt;push_msg&gt;)) are stored in push_msg,
    /// on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class IntelligentReportDataCheckTests : IDisposable
    {
        /// <summary>
        /// Created in its initializer, before the constructor body runs CreateTables on it.
        /// </summary>
        private readonly LocalDatabase local = new LocalDatabase("dradazo-test");

        public IntelligentReportDataCheckTests()
        {
            local.CreateTables("DradaZo.sql", "IntegrationPlat.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void PushMessagesAreStoredInTheMessageTable()
        {
            // Entity properties land in columns with underscores: msgNo goes to msg_no and
            // areaCode to area_code.
            List<push_msg> messages = new List<push_msg>
            {
                new push_msg { msgNo = "M001", title = "通知", content = "请及时申报", address = "", areaCode = "3100", level = "1", AddTime = "2024-03-01 08:00:00" }
            };

            new IntelligentReportDataCheckLogic().InsertNsbInfo(messages);

            var rows = new DataOperate().QueryTable("select msg_no, title, area_code from push_msg").Tables[0].Rows;
            Assert.Equal(1, rows.Count);
            Assert.Equal("M001", rows[0]["msg_no"]);
            Assert.Equal("3100", rows[0]["area_code"]);
        }

        [Fact]
        public void DeclarationStatementsNameTheNumberAndTheAccount()
        {
            IntelligentReportDataCheckLogic logic = new IntelligentReportDataCheckLogic();

            string accepted = logic.UpdateBgdFlagY("010120240000012345", "U1");

            Assert.Contains("sbr_zh='U1'", accepted);
            Assert.EndsWith("declare_no='010120240000012345'", accepted);
            // The expected endings differ by a space before '=' because each assertion matches its
            // own statement's exact text.
            Assert.EndsWith("declare_no ='010120240000012345'", logic.UpdateBgdnoSbzt("010120240000012345"));
        }
    }
}
