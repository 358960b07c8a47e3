/*
 * Tests OptionXmlCommon.ReadOptionXml, which fills nine option objects from the children of
 * ETRIMP/Other in the server option file. Each test rewrites that file with one element per name
 * in Names, choosing each element's text through a function. The entries are then cast by
 * position. The tests expect the read to stop at a missing element or at text it converts and
 * cannot. Values read before that point stay, and later ones keep their defaults. Text that is
 * only tried as a boolean reads false without stopping anything.
 */
using System.IO;
using System.Linq;
using ElraDor.Model;
using ElraDor.ViewModel;
using Xunit;

// ReadOptionXml logs what it cannot read, and the export test logs too: both write the same log file, so the
// tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElraDor.Tests
{
    [Collection("option files")]
    public class OptionXmlCommonReadOptionTests
    {
        /// <summary>
        /// Every element the writer emits, in this order. The order matters for the stopping tests:
        /// a name before the failing one is expected filled, and a name after it is expected at its
        /// default.
        /// </summary>
        private static readonly string[] Names = ("IsTransferMark IsTransfer IsSendMessage IsUseExternalMessageCenter AutoDeclareTime RuleNameEntity RuleKeyEntity RuleNameTrade RuleKeyTrade RuleNameSubmission RuleKeySubmission HttpPortCom IsEnableDelegateEntrust IsSendMatchMessage IsUploadFTCS IsWaitForAction IsGuideBillMSFileProcessFlow IsAutoFillMessage IsDelete IsPrintBarcodeForSZ IsPrintWithOutDoublePin IsPrintByDeclDeclNo IsSignForHinaAfterRelease IsPrintWithLandscape IsForwardFTCS AutoCreateDecl IsTransferPriceArgument SystemWay IsPrintHoming IsTransferClearance IsQueryLogisticNoFromSP RecoveryDirEntity IsAutoCreateMatching IsAutoIntegrationOriReport DefaultExpLicenceType HeadLogisticsPlatformTypeFlag NoHeadLogisticsPlatformTypeFlag OperationLogUploadDays IsNotNeedApprovalTime IsNotNeedContractNo ChannelID CountyCode StationCode LogisticsNoTextSubstr DataTransferStatus").Split(' ');

        /// <summary>
        /// Overwrites the server option file with one element per name. leaveOut drops a single
        /// name to model a missing element.
        /// </summary>
        private static string WriteOptionFile(System.Func<string, string> valueOf, string leaveOut = null)
        {
            string path = new OptionXmlCommon().GetServerXmlPath();
            string other = string.Concat(Names.Where(n => n != leaveOut).Select(n => "<" + n + ">" + valueOf(n) + "</" + n + ">"));
            File.WriteAllText(path, "<ETRIMP><Other>" + other + "</Other></ETRIMP>");
            return path;
        }

        [Fact]
        public void ReadOptionXml_FillsTheSettingsFromTheOtherElement()
        {
            // Names starting with Is, and AutoCreateDecl, get "True". Every other name gets
            // "<name>-value", so each string setting shows which element it came from.
            WriteOptionFile(n => n.StartsWith("Is") || n == "AutoCreateDecl" ? "True" : n + "-value");

            object[] options = new OptionXmlCommon().ReadOptionXml();

            // Only positions 0, 2, 3, 4, 5 and 7 are cast in these tests; the types at the other
            // positions are not checked.
            Assert.Equal(9, options.Length);
            var general = (GeneralSettingsOptionModel)options[0];
            var matching = (MatchingDocumentsOptionModel)options[3];
            var detail = (DetailCollectionOptionModel)options[4];
            var risk = (RiskControlSettingsViewModel)options[5];
            var guide = (GuideBillingSettingsViewModel)options[7];
            Assert.Equal("AutoDeclareTime-value", general.AutoDeclareTime);
            Assert.Equal("DataTransferStatus-value", risk.DataTransferStatus);
            Assert.True(risk.IsTransfer);
            Assert.True(matching.IsPrintWithLandscape);
            Assert.Equal("StationCode-value", matching.StationCode);
            // The same element gives the guide-billing settings its text and the detail settings a flag.
            Assert.Equal("True", guide.IsEnableDelegateEntrust);
            Assert.True(detail.IsEnableDelegateEntrust);
        }

        [Fact]
        public void ReadOptionXml_AMissingElementStopsTheRead_EarlierValuesStay()
        {
            // AutoCreateDecl does not start with Is, so it gets "AutoCreateDecl-value" here.
            // SystemWay is left out of the file.
            WriteOptionFile(n => n.StartsWith("Is") ? "True" : n + "-value", leaveOut: "SystemWay");

            object[] options = new OptionXmlCommon().ReadOptionXml();

            var detail = (DetailCollectionOptionModel)options[4];
            var risk = (RiskControlSettingsViewModel)options[5];
            // "AutoCreateDecl-value" is no boolean, so the flag reads false.
            // IsSignForHinaAfterRelease comes before SystemWay in Names and stays true.
            Assert.False(detail.AutoCreateDecl);
            Assert.True(risk.IsSignForHinaAfterRelease);
            // SystemWay is missing, so it stays null. IsTransferClearance and DataTransferStatus
            // come after it in Names and keep their defaults, false and null.
            Assert.Null(detail.SystemWay);
            Assert.False(risk.IsTransferClearance);
            Assert.Null(risk.DataTransferStatus);
        }

        [Fact]
        public void ReadOptionXml_TextThatIsNoBooleanReadsFalseWhereTried_AndStopsWhereConverted()
        {
            // IsDelete gets "yes". It reads false, yet IsAutoFillMessage, which comes after it in
            // Names, is still true, so this failed text does not stop the read.
            WriteOptionFile(n => n == "IsDelete" ? "yes" : n == "IsTransferMark" ? "True" : n.StartsWith("Is") ? "True" : n + "-value");
            var certification = (CertificationOptionXmlModel)new OptionXmlCommon().ReadOptionXml()[2];
            Assert.False(certification.IsDelete);
            Assert.True(certification.IsAutoFillMessage);

            // IsSendMessage gets "1". IsTransfer, before it in Names, is still true, but
            // AutoDeclareTime, after it, is null, so this conversion stops the read.
            WriteOptionFile(n => n == "IsSendMessage" ? "1" : n.StartsWith("Is") ? "True" : n + "-value");
            object[] options = new OptionXmlCommon().ReadOptionXml();
            Assert.True(((RiskControlSettingsViewModel)options[5]).IsTransfer);
            Assert.Null(((GeneralSettingsOptionModel)options[0]).AutoDeclareTime);
        }
    }
}
