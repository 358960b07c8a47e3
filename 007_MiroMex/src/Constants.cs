using ETRIMP_Common;

namespace MiroMex
{
    /// <summary>
    /// 数据库名
    /// </summary>
    internal static class DataConfig
    {
        /// <summary>
        /// 本地数据库名
        /// </summary>
        internal static readonly string DATABASE_NAME = GlobalSystemParam.LocalBaseName;

        /// <summary>
        /// 系统信息(sysinfo)所在的数据库名
        /// </summary>
        internal static readonly string CUSTOM_CODE_NAME = GlobalSystemParam.LocalBaseName;
    }

    /// <summary>
    /// 公共变量
    /// </summary>
    internal static class PubVar
    {
        /// <summary>
        /// 企业所用的申报版本
        /// </summary>
        internal static string ETPS_USEG_VERSION
        {
            get { return GlobalSystemParam.CurrentSBVersionType.ToString(); }
        }
    }

    /// <summary>
    /// 表名
    /// </summary>
    internal static class ConstHelper
    {
        /// <summary>
        /// 报关单查询结果表
        /// </summary>
        internal const string T_QUERY_BGD_INFO = "T_QUERY_BGD_INFO";
    }

    /// <summary>
    /// 业务常量
    /// </summary>
    internal static class CommonConstBizLogic
    {
        /// <summary>
        /// 本地库(或 Oracle 库)对象名前缀；本地库不加前缀
        /// </summary>
        internal const string LocalOrOracle = "";
    }
}
