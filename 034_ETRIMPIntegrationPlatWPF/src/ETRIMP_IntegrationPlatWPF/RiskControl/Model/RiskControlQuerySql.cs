namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风险管控各表的查询语句（表别名 A，调用方在其后追加 " and A.列 = ..." 条件）
    /// </summary>
    public static class RiskControlQuerySQLCommon
    {
        /// <summary>开票通知单</summary>
        public const string KpTzdQuery = "select A.* from kp_tzd A where 1=1";
        /// <summary>供货商</summary>
        public const string GhsQuery = "select A.* from ghs A where 1=1";
        /// <summary>购销合同</summary>
        public const string GxhtQuery = "select A.* from gxht A where 1=1";
        /// <summary>项目合同</summary>
        public const string XmhtQuery = "select A.* from xmht A where 1=1";
        /// <summary>开票通知单明细（分页查询的表名，别名 A）</summary>
        public const string KpTzdGlxxQuery = "kp_tzd_glxx A";
    }

    /// <summary>
    /// 平台实体的查询语句
    /// </summary>
    public static class PlatFormEntityQueryCommon
    {
        /// <summary>企业认定信息（与增值税发票录入读取本企业信息的表相同）</summary>
        public const string EnterpriceRDXXQuery = "select * from EntbaseInfo";
    }

    /// <summary>
    /// 公共代码的查询语句（调用方在其后追加 " and 列 = ..." 条件）
    /// </summary>
    public static class CommonQueryCommon
    {
        /// <summary>国别</summary>
        public const string CountryQuery = "select * from Countries where 1=1";
    }
}
