using LorleRix.Model;
using LorleRix.ViewModel;
using Xunit;

namespace LorleRix.Tests
{
    // The add/edit rate dialog checks the declaration month (yyyyMM) as it is typed; a message
    // left there blocks the save.
    public class CompileInputCheckTests
    {
        private static string CheckMonth(string sbym)
        {
            CompileViewModel vm = new CompileViewModel();
            vm.Compile = new CompileEntity() { Sbym = sbym };
            vm.SbymChangedCommand.Execute(null);
            return vm.SbymMessage;
        }

        [Fact]
        public void ValidMonthLeavesNoMessage()
        {
            Assert.Equal("", CheckMonth("202405"));
        }

        [Fact]
        public void MonthOutOfRangeIsRejected()
        {
            Assert.Equal(Message.ERROR_MSG_2024, CheckMonth("202413"));
        }

        [Fact]
        public void NonNumericMonthIsRejected()
        {
            Assert.Equal(Message.ERROR_MSG_2023, CheckMonth("2024-5"));
        }
    }
}
