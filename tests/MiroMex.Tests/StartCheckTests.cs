using ETRIMP_Common;
using MiroMex;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The start check 006 runs before opening its window: CustomerDeclarationQuery.CheckGlobleParam.
    /// </summary>
    public class StartCheckTests
    {
        [Fact]
        public void OnlyTheCheckMarkOpensTheProgram()
        {
            CustomerDeclarationQuery query = new CustomerDeclarationQuery();

            Assert.True(query.CheckGlobleParam(new[] { GlobalSystemParam.CheckMark + ";C001;A;T;S;P" }));
            Assert.True(query.CheckGlobleParam(new[] { GlobalSystemParam.CheckMark }));
            Assert.False(query.CheckGlobleParam(new[] { "C001;A;T;S;P" }));
            Assert.False(query.CheckGlobleParam(new string[0]));
            Assert.False(query.CheckGlobleParam(null));
        }
    }
}
