using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using Entities.Server;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace GardeDex.Tests
{
    /// <summary>
    /// The server-management dialogs' saves (017 ModifyOrAddUserViewModel / ModifyOrAddDepartmentViewModel:
    /// CheckAllValue hashes a new user's password with CommonFunctions.StringToMD5Hash, Submit writes through
    /// DataOperationFunctions.InsertData / UpdateData, the duplicate checks count through SelectMax), on a
    /// temporary encrypted local SQLite database reached through 008's DataConfig.xml.
    /// </summary>
    public class UserAndDepartmentTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperationFunctions dataOperationFunctions;

        public UserAndDepartmentTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "gardedex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "gardedex-test" };
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table user_info (User_ID text primary key, User_Code text, User_LogName text, User_Name text, User_Pwd text, Role_ID text, depart_ID text)");
            db.ExecuteSql("create table depart_info (depart_ID text primary key, dp_no text, dpname text, UpdateUserID text, UpdateTime text)");
            dataOperationFunctions = new DataOperationFunctions();
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NewUserIsStoredWithItsPasswordAsUpperCaseMd5()
        {
            // CheckAllValue: a new user's password is replaced by its MD5 before Submit inserts the row.
            string pwd = CommonFunctions.StringToMD5Hash("123456", 0);
            Dictionary<string, object> dataDic = new Dictionary<string, object>
            {
                { "User_Code", "0001" }, { "User_LogName", "zhang" }, { "User_Name", "Zhang" }, { "Role_ID", "3" },
                { "User_ID", "U1" }, { "depart_ID", "D1" }, { "User_Pwd", pwd }
            };

            Assert.True(dataOperationFunctions.InsertData(dataDic, "user_info") > 0);

            user_info stored = dataOperationFunctions.QueryEntityByColum<user_info>("user_info", "User_ID", "U1")[0];
            Assert.Equal("E10ADC3949BA59ABBE56E057F20F883E", stored.User_Pwd);
            Assert.Equal("D1", stored.depart_ID);
            // The dialog's duplicate check: another user with the same code is counted, the user itself is not.
            Assert.Equal("1", dataOperationFunctions.SelectMax("select count(1) from user_info where User_ID <> 'U2' and User_Code = '0001'"));
            Assert.Equal("0", dataOperationFunctions.SelectMax("select count(1) from user_info where User_ID <> 'U1' and User_Code = '0001'"));
        }

        [Fact]
        public void ChangedDepartmentIsSavedByItsKeyOnly()
        {
            dataOperationFunctions.InsertData(new Dictionary<string, object> { { "depart_ID", "D1" }, { "dp_no", "01" }, { "dpname", "Sales" } }, "depart_info");
            dataOperationFunctions.InsertData(new Dictionary<string, object> { { "depart_ID", "D2" }, { "dp_no", "02" }, { "dpname", "Finance" } }, "depart_info");

            // Submit of a modified department: the key column carries KeyValue.
            Dictionary<string, object> dataDic = new Dictionary<string, object> { { "dp_no", "01" }, { "dpname", "Export" }, { "depart_ID", "D1" } };
            Assert.True(dataOperationFunctions.UpdateData(dataDic, "depart_info", "depart_ID"));

            Assert.Equal("Export", dataOperationFunctions.QueryEntityByColum<depart_info>("depart_info", "depart_ID", "D1")[0].dpname);
            Assert.Equal("Finance", dataOperationFunctions.QueryEntityByColum<depart_info>("depart_info", "depart_ID", "D2")[0].dpname);
            // The name check of the department dialog now finds the new name taken.
            Assert.Equal("1", dataOperationFunctions.SelectMax("select count(1) from depart_info where depart_ID <> 'D2' and dpname = 'Export'"));
        }
    }
}
