namespace EvmeBex
{
    /// <summary>
    /// DataOperate 拼接查询语句所用的模板
    /// </summary>
    internal static class DataOperateSql
    {
        /// <summary>{0} 表名, 或整条查询语句 (callers pass both, e.g. "t_ckbgd_info", "Select * From TradeMode")</summary>
        internal const string Query = "select * from ({0})";

        /// <summary>{0} 表名 {1} 条件</summary>
        internal const string QueryCondtion = "select * from {0} where {1}";

        /// <summary>{0} 表名或查询语句 {1} 字段</summary>
        internal const string QueryField = "select {1} from ({0})";

        /// <summary>{0} 表名 {1} 字段 {2} 条件</summary>
        internal const string QueryFieldCondtion = "select {1} from {0} where {2}";

        /// <summary>{0} 别名 {1} 条件 {2} 表或视图 (callers pass the view first and its alias second, e.g. ("vw_BgdXBx", ""), ("CbBoInfoHB", "BbNo"))</summary>
        internal const string QueryAsDetails = "select * from {2} {0} where {1}";

        /// <summary>in 列表中的一项, 前导逗号由调用处去掉</summary>
        internal const string OperateOr = ",{0}";

        /// <summary>{0} 字段 {1} 值列表</summary>
        internal const string QueryFieldInCondtion = "{0} in ({1})";
    }

    /// <summary>
    /// 数据库表名
    /// </summary>
    internal static class DataBaseTableName
    {
        internal const string Indicator_Value = "Indicator_Value";
    }

    /// <summary>
    /// 选项配置文件位置
    /// </summary>
    internal static class ProjectData
    {
        /// <summary>相对程序目录的 option.xml</summary>
        internal const string _fileDirectoryProFilePath = "Option.xml";
    }

    /// <summary>
    /// 选项配置文件的节点
    /// </summary>
    internal static class GlobalConfigInfo
    {
        /// <summary>option.xml 的根节点路径, 直接接节点名</summary>
        internal const string _skRoot = "GlobalData/";
    }
}
