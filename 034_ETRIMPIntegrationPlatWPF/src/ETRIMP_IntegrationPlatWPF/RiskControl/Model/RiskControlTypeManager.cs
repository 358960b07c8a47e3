/*
 * Defines the menu tags that select which risk data type the update window queries and writes, and
 * one shared, changeable setting for product-code queries.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风控数据类型的菜单标记（风险信息更新窗口按客户页的菜单标记选择查询与更新的表）。
    /// 标记值无处给出：取各自的名称（菜单不带这些标记时，窗口按“无风险代码”关闭）。
    /// </summary>
    public static class RiskControlTypeManager
    {
        /// <summary>
        /// Each tag's value is its own name, so a menu item must carry exactly this text to be
        /// matched.
        /// </summary>
        public const string qdygDataTypeTag = "qdyg";
        public const string jxysfxyfxdjfwlbDataTypeTag = "jxysfxyfxdjfwlb";
        public const string onlineDeclareDataTypeTag = "onlineDeclare";
        public const string xzfcdcfxDataTypeTag = "xzfcdcfx";
        public const string hgxxDataTypeTag = "hgxx";
        public const string slccDataTypeTag = "slcc";
        public const string qyfzfxyfxDataTypeTag = "qyfzfxyfx";
        public const string yqqdgbfxyfxDataTypeTag = "yqqdgbfxyfx";
        public const string twylfxyfxDataTypeTag = "twylfxyfx";
        public const string sfhyppqyfxyfxDataTypeTag = "sfhyppqyfxyfx";
    }

    /// <summary>
    /// 风控全局量：CurSalePolicyId 为取商品代码语句所取的列（GetCmcodeSqlByGhsId 的 column 参数）
    /// </summary>
    public static class GlobalVariable
    {
        /// <summary>
        /// A static that the whole program shares. It starts as "*", which selects every column,
        /// until some code assigns a specific column.
        /// </summary>
        public static string CurSalePolicyId = "*";
    }
}
