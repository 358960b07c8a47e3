/*
 * Turns a bill-type number into a fixed SQL select string through a switch over
 * enum_BgdSqlBillType. The one defined type yields a select of every column from t_jkbgd_info.
 */
namespace DataAccess_CustomsDeclaration
{
    /// <summary>
    /// 报关单查询语句
    /// </summary>
    internal static class BgdSqlManager
    {
        internal enum enum_BgdSqlBillType
        {
            /// <summary>
            /// 按条件查询进口报关单
            /// </summary>
            enum_GetImportBgdDataOnCondition
        }

        /// <summary>
        /// 取报关单查询的基础语句，查询条件、分组与排序由调用方加上
        /// </summary>
        internal static string GetSql(int billType)
        {
            switch ((enum_BgdSqlBillType)billType)
            {
                case enum_BgdSqlBillType.enum_GetImportBgdDataOnCondition:
                    return "select * from t_jkbgd_info";
                default:
                    // Any int outside the enum's defined values lands here and yields an empty
                    // string rather than an exception.
                    return string.Empty;
            }
        }
    }
}
