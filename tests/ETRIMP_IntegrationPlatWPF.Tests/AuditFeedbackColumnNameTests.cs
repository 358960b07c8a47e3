using System;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The audit-feedback page's column-name escape (AuditingFeedbackViewModel.SysinfAndColumns ChangeText), which
    /// the XML read uses on every receipt element name, marks each capital with one '#', also when a capital repeats.
    /// </summary>
    [Collection("platform files")]
    public class AuditFeedbackColumnNameTests
    {
        [Fact]
        public void A_repeated_capital_is_marked_once_per_occurrence()
        {
            AuditingFeedbackViewModel page = (AuditingFeedbackViewModel)Activator.CreateInstance(typeof(AuditingFeedbackViewModel), true);
            Assert.Equal("dsn#Country#Region#Code", page.ChangeText("dsnCountryRegionCode"));
        }
    }
}
