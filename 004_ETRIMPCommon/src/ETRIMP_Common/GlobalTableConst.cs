namespace ETRIMP_Common
{
    /// <summary>
    /// 表名常量
    /// </summary>
    public static class GlobalTableConst
    {
        /// <summary>项目合同延期表（实体 xmht_yqb）</summary>
        public const string XMHT_YQB = "xmht_yqb";
    }
}
