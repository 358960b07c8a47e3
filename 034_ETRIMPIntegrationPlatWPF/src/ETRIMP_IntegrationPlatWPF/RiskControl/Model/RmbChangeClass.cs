/*
 * Turns a yuan amount into the uppercase Chinese characters used on invoices. CmycurD rounds to
 * cents and handles the sign and the jiao/fen part itself. It passes the whole-yuan part to
 * IntegerToChinese, which splits it into four-digit groups and has SectionToChinese spell each
 * group with its place units.
 */
using System;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 人民币金额转大写（发票价税合计的大写）
    /// </summary>
    public static class RmbChangeClass
    {
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] Units = { "", "拾", "佰", "仟" };
        private static readonly string[] Sections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// 金额（元，两位小数）转大写，例如 150.5 -> 壹佰伍拾元伍角整，0 -> 零元整；负数前加“负”
        /// </summary>
        public static string CmycurD(double num)
        {
            // Rounds through decimal with AwayFromZero, so 0.125 becomes 0.13. The cast from
            // double throws OverflowException for NaN or for values outside the decimal range.
            decimal amount = Math.Round((decimal)num, 2, MidpointRounding.AwayFromZero);
            string sign = amount < 0 ? "负" : string.Empty;
            amount = Math.Abs(amount);
            long yuan = (long)Math.Floor(amount);
            // After the floor the remainder is below 1, so cents is 0 to 99. For example, 150.5
            // gives yuan 150, cents 50, jiao 5 and fen 0.
            int cents = (int)Math.Round((amount - yuan) * 100);
            int jiao = cents / 10, fen = cents % 10;

            StringBuilder sb = new StringBuilder();
            if (yuan > 0)
            {
                sb.Append(IntegerToChinese(yuan)).Append("元");
            }
            if (jiao == 0 && fen == 0)
            {
                // Reached only when yuan, jiao and fen are all zero, which gives 零元整.
                if (yuan == 0) sb.Append("零元");
                sb.Append("整");
                return sign + sb.ToString();
            }
            if (jiao > 0)
            {
                sb.Append(Digits[jiao]).Append("角");
            }
            else if (yuan > 0)
            {
                // A missing jiao between yuan and a non-zero fen reads as 零, so 12.05 gives
                // 壹拾贰元零伍分; with no yuan, 0.05 gives just 伍分.
                sb.Append("零");
            }
            if (fen > 0)
            {
                sb.Append(Digits[fen]).Append("分");
            }
            else
            {
                // 整 closes an amount that ends in jiao, as in 伍角整.
                sb.Append("整");
            }
            return sign + sb.ToString();
        }

        /// <summary>
        /// Works from the lowest four-digit group upward and prefixes each non-zero group with its
        /// section unit. Sections has four entries, so whole-yuan values of up to 16 digits can be
        /// spelled.
        /// </summary>
        private static string IntegerToChinese(long value)
        {
            string result = string.Empty;
            int section = 0;
            int lowerPart = 0;
            while (value > 0)
            {
                int part = (int)(value % 10000);
                if (part > 0)
                {
                    // a gap (leading zeros of the lower section, or a whole zero section) reads as one 零
                    if (result.Length > 0 && lowerPart < 1000 && !result.StartsWith("零"))
                    {
                        // For 10005, the low group gives 伍 first; the next group 1 sees lowerPart
                        // 5, which is below 1000, and inserts 零, giving 壹万零伍.
                        result = "零" + result;
                    }
                    result = SectionToChinese(part) + Sections[section] + result;
                }
                // lowerPart is recorded even for a zero group, so a whole zero group also triggers
                // the 零 above: 100000005 becomes 壹亿零伍.
                lowerPart = part;
                value /= 10000;
                section++;
            }
            return result;
        }

        /// <summary>
        /// Spells one group of 0 to 9999 from thousands down. Leading zeros are dropped, and a run
        /// of inner zeros becomes one 零 that is written only before the next non-zero digit, so
        /// trailing zeros vanish. For example, 1010 gives 壹仟零壹拾 and 1000 gives 壹仟.
        /// </summary>
        private static string SectionToChinese(int part)
        {
            StringBuilder text = new StringBuilder();
            bool zero = false;
            for (int i = 3; i >= 0; i--)
            {
                int d = (part / (int)Math.Pow(10, i)) % 10;
                if (d == 0)
                {
                    if (text.Length > 0) zero = true;
                    continue;
                }
                if (zero) { text.Append("零"); zero = false; }
                text.Append(Digits[d]).Append(Units[i]);
            }
            return text.ToString();
        }
    }
}
