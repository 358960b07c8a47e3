using System;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The hub's message count (IntegrationPlatViewModel.9: CodeTableLogic.GetNumOfWaitingProcess of the login code):
    /// the messages not yet processed that this login has not handled itself.
    /// </summary>
    [Collection("platform files")]
    public class WaitingMessageTests : IDisposable
    {
        private readonly LocalDatabase local;

        public WaitingMessageTests()
        {
            local = new LocalDatabase("jt034-push-msg");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Only_unprocessed_messages_the_login_has_not_handled_are_waiting()
        {
            local.Db.ExecuteSql("create table push_msg (msg_ID text, push_flag text, UpdateUserID text)");
            local.Db.ExecuteSql("insert into push_msg values ('1', null, null), ('2', '0', 'u''2'), ('3', '1', null), ('4', '', 'u1')");

            Assert.Equal(2, new CodeTableLogic().GetNumOfWaitingProcess("u1"));
            Assert.Equal(3, new CodeTableLogic().GetNumOfWaitingProcess("admin"));
        }
    }
}
