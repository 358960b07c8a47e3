namespace DataAccess_CustomsDeclaration
{
    /// <summary>
    /// 数据库连接名
    /// </summary>
    internal static class Constant
    {
        /// <summary>
        /// 报关审核数据库连接名(与进口报关单打印所用的连接名相同)
        /// </summary>
        internal const string CustomsAuditDataBaseConnName = "mybillConnectionString";
    }

    /// <summary>
    /// 报关单表名、设置表名与字段名
    /// </summary>
    internal static class CommonConstants
    {
        /// <summary>
        /// 出口报关单表(GetBgdData/UpdateCKTS 所用的表)
        /// </summary>
        internal const string sCkbgdSxCKBGD = "t_ckbgd_info";

        /// <summary>
        /// 出口报关单插入表(与 UpdateCKTS 更新的表相同)
        /// </summary>
        internal const string sCkbgdSxCKTS = "t_ckbgd_info";

        /// <summary>
        /// 进口报关单插入表(与 UpdateJKTS 更新的表相同)
        /// </summary>
        internal const string sCkbgdSxJKTS = "JKTS";

        /// <summary>
        /// 设置表
        /// </summary>
        internal const string sQuartzSettings = "QuartzSettings";

        /// <summary>
        /// 设置表中的证书密码列
        /// </summary>
        internal const string sKjPaxPassword_QuartzSettings = "KjPaxPassword";
        internal const string sFgLawPassword_QuartzSettings = "FgLawPassword";

        /// <summary>
        /// 设置表中证书密码所在的记录(DataOperate.GetDataScalar 把条件直接接在表名之后, 故条件带 where)
        /// </summary>
        internal const string sSettingID_168 = " where SettingID = 168";
    }

    /// <summary>
    /// Holders whose member names GetName(() => X.Member) turns into table and column names.
    /// </summary>
    internal static class CustomsDeclaration
    {
        /// <summary>
        /// 进口报关单表
        /// </summary>
        internal static string JKTS;
    }

    internal static class DataTableEditInfo
    {
        /// <summary>
        /// 报关单号+核销状态组成的记录键列
        /// </summary>
        internal static string DitID;
    }
}
