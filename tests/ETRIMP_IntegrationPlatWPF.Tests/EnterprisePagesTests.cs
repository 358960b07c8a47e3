/*
 * Checks that the enterprise-information view models load their records when constructed, each
 * from tables created in a throwaway local SQLite database. xUnit builds a new instance for each
 * test, so each test gets fresh tables through the constructor and drops them in Dispose. Rows are
 * seeded with DataOperate.Insert before the view model is created. The "platform files" collection
 * keeps these tests from running alongside other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The enterprise information pages (basic information, identification, filing changes): each
    /// view model reads its records from the local tables (temporary SQLite database) when created.
    /// </summary>
    [Collection("platform files")]
    public class EnterprisePagesTests : IDisposable
    {
        /// <summary>
        /// Owns the temporary database for one test, from the constructor until Dispose.
        /// </summary>
        private readonly LocalDatabase local;

        public EnterprisePagesTests()
        {
            local = new LocalDatabase("jt034-test");
            // Both scripts are needed: IntegrationPlat.sql for the filing tables and
            // SystemInfo.sql for systeminfo.
            local.CreateTables("IntegrationPlat.sql", "SystemInfo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Filing_record_is_read_with_its_codes_and_dates()
        {
            // The row is stored as raw text, with a time on the date and Chinese words in the flag
            // fields.
            new DataOperate().Insert("EnterpriceRDXX", new Dictionary<string, object>
            {
                { "nsrdj_no", "310000000000000" }, { "sq_date", "2024-03-05 10:20:30" },
                { "ysmj", "是" }, { "ysfw", "部分封闭现场" }, { "wzfqy", "否" }
            });

            EIIdentifyInfoViewModel vm = new EIIdentifyInfoViewModel();

            Assert.Equal("310000000000000", vm.EnterpriseRDXXInfo.nsrdj_no);
            // The time of day is dropped, so only the date part is shown.
            Assert.Equal("2024-03-05", vm.EnterpriseRDXXInfo.sq_date);
            // The stored words are turned into codes: 是 becomes Y and 部分封闭现场 becomes P.
            Assert.Equal("Y", vm.EnterpriseRDXXInfo.ysmj);
            Assert.Equal("P", vm.EnterpriseRDXXInfo.ysfw);
        }
    
        /// <summary>
        /// Every change row gets the same old and new values; only the key, date, field, fszl and
        /// flag vary.
        /// </summary>
        private static void AddChange(string id, string date, string field, string fszl, string shFlag)
        {
            new DataOperate().Insert("EnterpriceRDBG", new Dictionary<string, object>
            {
                { "rdbg_ID", id }, { "sq_date", date }, { "field_mean", field }, { "field_old", "old" },
                { "field_new", "new" }, { "fszl", fszl }, { "note", "n" + id }, { "sh_flag", shFlag }
            });
        }

        [Fact]
        public void Filing_changes_are_grouped_by_month()
        {
            // Two March changes and one April change should give two month groups.
            AddChange("1", "2024-03-05 00:00:00", "nsrmc", "A", "0");
            AddChange("2", "2024-03-20 00:00:00", "dz", "B", "1");
            AddChange("3", "2024-04-02 00:00:00", "fr", "C", "0");

            EIFilingChangeViewModel vm = new EIFilingChangeViewModel();

            Assert.Equal(2, vm.EIFilingChangeCollection.Count);
            // The March group lists its fszl values in order, joined with a comma: "A,B".
            Assert.Equal("A,B", vm.EIFilingChangeCollection[0].Fsj);
            // The group shows "1", taking change 2's flag over the "0" of change 1.
            Assert.Equal("1", vm.EIFilingChangeCollection[0].ShFlag);
            Assert.Equal(2, vm.EIFilingChangeCollection[0].ContentOfChangeCollection.Count);
            // After loading, the first group is also the selected one, as the same object.
            Assert.Same(vm.EIFilingChangeCollection[0], vm.CurrentEIFilingChange);
        }
    
        [Fact]
        public void Basic_information_comes_from_the_newest_system_record()
        {
            // The older record, from 2023, must lose to the newer one below.
            new DataOperate().Insert("systeminfo", new Dictionary<string, object>
            {
                { "cpcode", "3100000001" }, { "cpname", "Old Name" }, { "nsrdj_no", "N1" }, { "shxy_no", "S1" }, { "row_Create_Time", "2023-01-01 00:00:00" }
            });
            new DataOperate().Insert("systeminfo", new Dictionary<string, object>
            {
                { "cpcode", "3100000002" }, { "cpname", "Test Trading Co" }, { "nsrdj_no", "N2" }, { "shxy_no", "S2" }, { "row_Create_Time", "2024-01-01 00:00:00" }
            });

            EIBasicInfoViewModel vm = new EIBasicInfoViewModel();

            // The columns map onto the page's fields: cpcode to CustomsCode, nsrdj_no to
            // DutyParagraph and shxy_no to SocialCreditCode.
            Assert.Equal("3100000002", vm.EnterpriseInfo.CustomsCode);
            Assert.Equal("Test Trading Co", vm.EnterpriseInfo.EnterpriseName);
            Assert.Equal("N2", vm.EnterpriseInfo.DutyParagraph);
            Assert.Equal("S2", vm.EnterpriseInfo.SocialCreditCode);
        }

        [Fact]
        public void Basic_information_without_customs_code_still_shows_the_name()
        {
            // The record has no cpcode column value, leaving it null in the table.
            new DataOperate().Insert("systeminfo", new Dictionary<string, object>
            {
                { "cpname", "No Code Trading Co" }, { "nsrdj_no", "N3" }, { "shxy_no", "S3" }, { "row_Create_Time", "2024-01-01 00:00:00" }
            });

            EIBasicInfoViewModel vm = new EIBasicInfoViewModel();

            // The missing code stays null instead of failing the load, and the name is still
            // shown.
            Assert.Null(vm.EnterpriseInfo.CustomsCode);
            Assert.Equal("No Code Trading Co", vm.EnterpriseInfo.EnterpriseName);
        }
    }
}
