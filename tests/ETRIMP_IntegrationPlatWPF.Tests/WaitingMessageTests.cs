using System;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The hub's message count (IntegrationPlatViewModel.CmcodeAndMessages QueryMessageList: CodeTableLogic.GetNumOfWaitingProcess of the
    /// login code): the messages not yet processed, whoever last changed them. The hub's own path is not taken: it sets
    /// its count only through the dispatcher's Invoke(Action), which Mono's WindowsBase lacks.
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
        public void Only_unprocessed_messages_are_waiting()
        {
            local.CreateTables("IntegrationPlat.sql");
            local.Db.ExecuteSql("insert into push_msg (msg_ID, push_flag, UpdateUserID) values ('1', null, null), ('2', '0', 'u2'), ('3', '1', null), ('4', '', 'u1')");

            Assert.Equal(3, new CodeTableLogic().GetNumOfWaitingProcess("u1"));
        }
    }
}
