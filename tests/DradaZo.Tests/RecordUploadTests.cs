/*
 * Inserts one wmrdxxb row into a temporary local database and checks that GetInterfaceRdxxList
 * maps its columns onto a single InterfaceRdxxInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.WM.WZFEntities.InterfaceEntities;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The foreign-trade service's create-record upload (034 CreateRecordViewModel.UploadInterfaceInfo): the filed
    /// customers' registration rows it hands to the platform, read by WZFBizLogic.GetInterfaceRdxxList from wmrdxxb
    /// on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class RecordUploadTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RecordUploadTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void RegistrationListCarriesTheRowsIdsCodesAndAccount()
        {
            new DataOperate().Insert("wmrdxxb", new Dictionary<string, object>
            {
                { "view_ID", "v1" }, { "khxx_ID", "k1" }, { "nsrdj_no", "91310000123456789X" }, { "code", "C001" },
                { "name", "某公司" }, { "zf_bank_account", "6222000011112222333" }, { "bkname", "某银行" }, { "acc_no", "0123456789" }
            });

            // The customer id is passed already wrapped in single quotes, and Single fails if more
            // than one item comes back.
            InterfaceRdxxInfo info = new WZFBizLogic().GetInterfaceRdxxList("'k1'", false).Single();

            Assert.Equal("k1", info.khxxID);
            Assert.Equal("91310000123456789X", info.nsrdjNo);
            Assert.Equal("C001", info.cpcode);
            // shxyNo is filled from zf_bank_account. The name and bkname values are not checked.
            Assert.Equal("6222000011112222333", info.shxyNo);
            Assert.Equal("0123456789", info.accNo);
            Assert.Equal("v1", info.viewID);
        }
    }
}
