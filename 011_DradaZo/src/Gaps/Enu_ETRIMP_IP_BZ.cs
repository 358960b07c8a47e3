// Tax-kind codes (column sbzl of RT_SB_ONLINESBD_S) that ZeroTaxRateDataCheck names and that stand
// nowhere in the repository. 增值税 is "07", the code the same VAT sub-query of ZeroTaxRateDataCheck
// spells out as a literal; the two income-tax codes are plain values (nothing in the code shows them).
namespace DradaZo
{
    internal static class Enu_ETRIMP_IP_BZ
    {
        public static class 增值性
        {
            public const string 增值税 = "07";
        }

        public const string 企业所得税 = "04";
        public const string 个人所得税 = "05";
    }
}
