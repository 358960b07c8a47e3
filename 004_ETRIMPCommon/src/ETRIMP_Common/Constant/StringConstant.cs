namespace ETRIMP_Common.Constant
{
    /// <summary>
    /// 字符常量（查询条件中把输入的 * 换成 SQL 的 % 通配符）
    /// </summary>
    public static class StringConstant
    {
        public const string StarSign = "*";
        public const string PercentageSign = "%";
    }
}
