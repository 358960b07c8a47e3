using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The local-mode login (UserCtrlNewLoginVM.2 Login) checks the account against user_info twice:
    /// the name alone ("用户名不存在"), then the name with the MD5 of the typed password ("密码错误").
    /// </summary>
    [Collection("platform files")]
    public class LocalLoginAccountTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public LocalLoginAccountTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034l-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-login" };
            new DataOperate().ExecuteSql("create table user_info (User_ID text, User_LogName text, User_Pwd text, Role_ID text)");
            new DataOperate().Insert("user_info", new Dictionary<string, object>
            {
                { "User_ID", "1" }, { "User_LogName", "admin" },
                { "User_Pwd", CommonAPI.EncryptConfig.Md5EncryptString("123456", 0) }, { "Role_ID", "1" }
            });
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Account_is_found_by_name_and_by_name_with_the_typed_password()
        {
            UserAccountLogic logic = new UserAccountLogic();

            Assert.True(logic.IsExistAccount("admin", ""));
            Assert.False(logic.IsExistAccount("nobody", ""));
            Assert.True(logic.IsExistAccount("admin", CommonAPI.EncryptConfig.Md5EncryptString("123456", 0)));
            Assert.False(logic.IsExistAccount("admin", CommonAPI.EncryptConfig.Md5EncryptString("654321", 0)));
        }
    }
}
