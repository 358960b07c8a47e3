/*
 * Runs CheckBizLogic's amount checks on a small row type. Its property names match the fields the
 * checks read and write. Check wires the row and a message collection in through SetProperty, and
 * the checks report failures by adding text to that collection rather than throwing. The fv
 * methods take two booleans, which these tests only pass through.
 */
using System.Collections.ObjectModel;
using TalviFen;
using Xunit;

namespace TalviFen.Tests
{
    // Record-filing (录转备案) amount checks: the plan allocation rate is 付汇 / 收汇 * 100.
    public class CheckBizLogicTests
    {
        public class Jlba
        {
            public string jlba_sb_jhjk_amt { get; set; }
            public string jlba_sb_jhck_amt { get; set; }
            /// <summary>
            /// The check writes the computed plan allocation rate here.
            /// </summary>
            public decimal jlba_sb_jhfpl { get; set; }
        }

        private static CheckBizLogic Check(Jlba row, ObservableCollection<string> messages)
        {
            CheckBizLogic check = new CheckBizLogic();
            // The messages collection is the third argument. The second gets a fresh empty
            // collection that the tests never read.
            check.SetProperty(row, new ObservableCollection<string>(), messages, new object(), "jlb_feet_confirm", "id", "1", "jlb_feet_confirm", null);
            return check;
        }

        [Fact]
        public void RateIsComputedAndRounded()
        {
            Jlba row = new Jlba { jlba_sb_jhjk_amt = "1", jlba_sb_jhck_amt = "3" };
            ObservableCollection<string> messages = new ObservableCollection<string>();
            Check(row, messages).scdj_sb_jhck_amt_fv(true, true);
            // 1 / 3 * 100 = 33.333…, which rounds to 33.33333 at five decimals. A valid rate adds
            // no message.
            Assert.Equal(33.33333m, row.jlba_sb_jhfpl);
            Assert.Empty(messages);
        }

        [Fact]
        public void PaymentNotBelowReceiptIsRefused()
        {
            Jlba row = new Jlba { jlba_sb_jhjk_amt = "5", jlba_sb_jhck_amt = "4" };
            ObservableCollection<string> messages = new ObservableCollection<string>();
            Check(row, messages).scdj_sb_jhck_amt_fv(true, true);
            // With payment 5 above receipt 4, one call adds two messages, so a single check can
            // report several problems at once.
            Assert.Contains("【付汇申请折美元金额】不能大于等于9999999.99999", messages);
            Assert.Contains("计划分配率必须大于0", messages);
        }

        [Fact]
        public void ZeroPaymentIsRefused()
        {
            Jlba row = new Jlba { jlba_sb_jhjk_amt = "0", jlba_sb_jhck_amt = "4" };
            ObservableCollection<string> messages = new ObservableCollection<string>();
            Check(row, messages).scdj_sb_jhjk_amt_fv(false, true);
            Assert.Contains("【付汇申请折美元金额】不能小于等于0", messages);
        }
    }
}
