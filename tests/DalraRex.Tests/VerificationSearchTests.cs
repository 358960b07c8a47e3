using System;
using DalraRex.ViewModel;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP.Tests;
using Xunit;

// one program state (the database folder, the application) at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalraRex.Tests
{
    /// <summary>
    /// The verification screen's search (016 PIMVerificationViewModel: the 商品序号 / 核查合同号 choice, the typed value and
    /// 查询): the condition its page read takes holds the chosen month and the first commit's SetHXSBSqlComplate
    /// condition for the typed value, quoted. (The page read itself runs 008's paged query, whose statement is a hidden
    /// string, so its rows cannot be read here.)
    /// </summary>
    public class VerificationSearchTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("dalrarex-search");

        public void Dispose()
        {
            local.Dispose();
        }

        private static object Wpf(string type)
        {
            return Activator.CreateInstance(Type.GetType(type + ", PresentationFramework", true));
        }

        [Fact]
        public void SearchConditionHoldsTheMonthAndTheTypedValue()
        {
            PIMVerificationViewModel vm = new PIMVerificationViewModel();
            // the 出口 table chosen (SetPageControlVisibility sets AsEntity, whose setter reloads through the dispatcher's
            // Invoke(Delegate), which Mono lacks: the record type is set in its field)
            typeof(PIMVerificationViewModel).GetField("bDaO0Y7xJj", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(vm, new jlck_info());
            vm.ColumnsDecalreItem = new ColumnTemp { ColumnCode = "202403" };
            object goodsNo = Wpf("System.Windows.Controls.ComboBoxItem");
            goodsNo.GetType().GetProperty("Name").SetValue(goodsNo, "GoodsNo");   // the XAML's x:Name of 商品序号
            typeof(PIMVerificationViewModel).GetProperty("SearchSelectedItem").SetValue(vm, goodsNo);
            vm.QueryContent = "12'3";

            string condition = vm.InputCollection();

            Assert.StartsWith(" where sb_ym = ", condition);
            Assert.Contains("202403", condition);
            Assert.Contains("AND  ContractRegNo like '%12''3%'", condition);

            // 核查合同号, with no month chosen: the condition still opens its where clause
            object checkContNo = Wpf("System.Windows.Controls.ComboBoxItem");
            checkContNo.GetType().GetProperty("Name").SetValue(checkContNo, "CheckContNo");
            typeof(PIMVerificationViewModel).GetProperty("SearchSelectedItem").SetValue(vm, checkContNo);
            vm.ColumnsDecalreItem = null;

            Assert.Equal(" where 1=1 AND A.CheckContno LIKE '%12''3%'", vm.InputCollection());
        }
    }
}
