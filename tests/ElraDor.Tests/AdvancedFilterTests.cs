using ElraDor.ViewModel;
using Xunit;

namespace ElraDor.Tests
{
    public class AdvancedFilterTests
    {
        // The advanced filter as 006's and 035's WPF_AdvancedFilter windows bind it: 添加条件 (AddFilter) adds a
        // condition row to the grid's FilterItems, a row's 删除 (DeleteFilter) removes that row.
        [Fact]
        public void AddFilter_AddsAConditionRow_DeleteFilterRemovesTheOneGiven()
        {
            var vm = new AdvancedFilterViewModel();

            vm.AddFilter.Execute(null);
            vm.AddFilter.Execute(null);
            Filter first = vm.FilterItems[0];
            first.FConditionStr = "报关单号";
            vm.DeleteFilter.Execute(first);

            Filter left = Assert.Single(vm.FilterItems);
            Assert.NotSame(first, left);
        }
    }
}
