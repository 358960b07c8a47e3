namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// SQL of the purchase-contract dialog (ModifyOrAddContractInfoVM): the plainest queries its
    /// uses imply, on the tables the other risk-control screens name. The dialog appends its own
    /// "where ..." after GetGhsSql, GetSclareSql and GetGxhtNoErrSql. The Where* / JJFwCondition
    /// fragments add no further condition: what they filtered is shown nowhere.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>项目合同（产品类别下拉）</summary>
        public const string GetProductInfoSql = "select * from xmht ";
        /// <summary>供货商</summary>
        public const string GetGhsSql = "select * from ghs ";
        /// <summary>运输方式</summary>
        public const string GetYsfsSql = "select * from zq_ysfs";
        /// <summary>付款方式</summary>
        public const string GetZffsSql = "select * from dm_fkfs";
        /// <summary>开户行（申报系统）</summary>
        public const string GetSclareSql = "select * from khh ";
        /// <summary>同一单位的购销合同数</summary>
        public const string GetGxhtNoErrSql = "select count(*) from gxht ";
        /// <summary>合同产品清单表与其排序列</summary>
        public const string CpqdTableName = "gxht_cpqd";
        public const string Cpqd_CPMC = "cmname";
        public const string WhereTime = "";
        public const string WhereGhs = "";
        public const string JJFwCondition = "";
        public const string WhereRK = "";
    }
}
