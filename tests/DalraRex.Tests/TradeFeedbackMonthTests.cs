/*
 * Checks that the trade feedback view model refuses a declaration month containing letters, using
 * a fresh local database built from Verification.sql.
 */
using System;
using DalraRex.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace DalraRex.Tests
{
    /// <summary>
    /// The trade feedback screen's automatic feedback (自动反馈, ExtractData): the typed declaration month is checked first.
    /// </summary>
    public class TradeFeedbackMonthTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("dalrarex-feedback-month");

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void AMonthWithLettersIsRefused()
        {
            Type application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            // WPF allows one Application per AppDomain, so one is created by reflection only when
            // none exists yet.
            if (application.GetProperty("Current").GetValue(null) == null) Activator.CreateInstance(application);
            local.CreateTables("Verification.sql");
            TradeFeedbackViewModel vm = new TradeFeedbackViewModel();
            vm.FeedBackSb_ym = "2024ab";

            vm.ExtractData.Execute(null);

            Assert.Equal("您输入的申报单位代码错误，请检查！", vm.TextMessage);
        }
    }
}
