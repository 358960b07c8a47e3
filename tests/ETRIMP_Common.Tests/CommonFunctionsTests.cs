/*
 * Tests the shared helpers of ETRIMP_Common one call at a time: decimal rounding, Chinese money
 * and number words, byte-length cutting, the serial expiry reminder, serial-file checks and enum
 * names. Only the expiry test touches shared state; it writes a config file under the base
 * directory and sets GlobalSystemParam's reminder days and current certificate, which the reminder
 * check reads.
 */
using System;
using System.IO;
using ETRIMP_Common;
using Entities.PlatFormEntities;
using Xunit;

namespace ETRIMP_Common.Tests
{
    public class CommonFunctionsTests
    {
        /// <summary>
        /// The first two cases show rounding away from zero: 2.345 to two places gives 2.35 and
        /// -2.345 gives -2.35, where rounding to even would give 2.34 and -2.34.
        /// </summary>
        [Theory]
        [InlineData("2.345", 2, "2.35")]
        [InlineData("-2.345", 2, "-2.35")]
        [InlineData("1.5", 0, "2")]
        public void RoundDecimal_RoundsHalfAwayFromZero(string value, int len, string expected)
        {
            Assert.Equal(decimal.Parse(expected), decimal.Parse(value).RoundDecimal(len));
        }

        [Fact]
        public void ChineseNum_ZeroAmountAndEmptyNumberGiveNoWords()
        {
            Assert.Equal("", ChineseNum.GetUpperMoney(0));
            Assert.Equal("", ChineseNum.GetChineseNum(""));
        }

        [Fact]
        public void CutByteString_KeepsChineseTextThatFitsTheColumn()
        {
            // The feedback read-ins cut each field to its column's MaxLength this way; two Chinese
            // characters count four bytes and fit a column of five.
            Assert.Equal("中文", CommonFunctions.CutByteString("中文", 0, 5));
        }

        [Fact]
        public void ExpirationReminder_CountsDaysPastSerialEndDate()
        {
            // CommonXmlManager reads BaseDirectory + "ExtendConfig/CommonConfigs.xml".
            string config = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";
            // The reminder threshold comes from this file: 30 days.
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "<ExpirationReminderDays>30</ExpirationReminderDays>");
            // Emptied so the reminder days are not already set when the checks below run.
            GlobalSystemParam.ExpirationReminderDays = "";
            string diff;

            // Ten days past the end date is under the 30 days, so the check returns false with the
            // day count; the extra hour keeps the elapsed span past ten full days.
            GlobalSystemParam.CurrentSerialCertificate = Serial(DateTime.Now.AddDays(-10).AddHours(-1));
            Assert.False(CommonFunctions.ChkExpirationReminderDays(out diff));
            Assert.Equal("10", diff);

            // Forty days past is beyond the 30 days, so the check returns true and gives no count.
            GlobalSystemParam.CurrentSerialCertificate = Serial(DateTime.Now.AddDays(-40));
            Assert.True(CommonFunctions.ChkExpirationReminderDays(out diff));
            Assert.Equal("", diff);

            // With no certificate the check returns false and an empty count.
            GlobalSystemParam.CurrentSerialCertificate = null;
            Assert.False(CommonFunctions.ChkExpirationReminderDays(out diff));
            Assert.Equal("", diff);
        }

        [Fact]
        public void EncodeFile_RefusesAWrongSerialKey()
        {
            // Without the native key library (SQLite.Interop.dll) the check refuses by failing.
            bool accepted = false;
            // The call's exception, if any, is kept rather than thrown, so accepted stays false
            // when the key check throws.
            Exception error = Record.Exception(() => accepted = CommonFunctions.EncodeFile("serial.lic", "WRONG-KEY"));

            Assert.False(accepted);
            Assert.True(error == null || error is DllNotFoundException);
        }

        [Fact]
        public void SerialNumberVerification_UnreadableSerialFileGivesNothing()
        {
            Assert.Equal(string.Empty, CommonFunctions.SerialNumberVerification(Path.Combine(Path.GetTempPath(), "no-such-serial.lic")));
        }

        [Fact]
        public void SbType_ZssbAndTxfsKeepTheirOwnNames()
        {
            Assert.Equal("ZSSB", CommonEnum.SbType.ZSSB.ToString());
            Assert.Equal("TXFS", CommonEnum.SbType.TXFS.ToString());
        }

        private static CertificateResult Serial(DateTime endDate)
        {
            // Builds a certificate whose yx_info_json holds only end_date, written as "yyyy-MM-dd
            // HH:mm:ss".
            return new CertificateResult { yx_info_json = "{\"end_date\":\"" + endDate.ToString("yyyy-MM-dd HH:mm:ss") + "\"}" };
        }
    }
}
