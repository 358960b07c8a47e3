namespace DataAccess_ExchangeRate
{
    /// <summary>
    /// 汇率代码表(HlCode)的表名、字段名、查询条件与提示信息。
    /// Only the slots ExchangeRateDataAccess reads are named; the column names are those of
    /// ExchangeRateEntities.HlCodeEntity, the row the same table is read into.
    /// </summary>
    internal static class MbsGlobalClass
    {
        /// <summary>
        /// 表名: [0] 汇率代码表
        /// </summary>
        internal static readonly string[] TableNameList = { "HlCode" };

        /// <summary>
        /// 字段名: [3] 币种代码, [8] 申报年月, [12] 汇率标志, [22] 修改人, [23] 添加人, [25] 修改时间
        /// </summary>
        internal static readonly string[] FieldName_R = new string[26];

        /// <summary>
        /// 查询条件: [0] 币种代码、申报年月、汇率标志相同的记录
        /// </summary>
        internal static readonly string[] SqlSelectTable_R = { "bicode = '{0}' and sb_ym = '{1}' and hl_flag = '{2}'" };

        /// <summary>
        /// 提示信息: [2] 修改时记录已存在
        /// </summary>
        internal static readonly string[] ModMsg_new = new string[3];

        /// <summary>
        /// 写入数据库的时间格式
        /// </summary>
        internal const string TimeFormatSql = "yyyy-MM-dd HH:mm:ss";

        static MbsGlobalClass()
        {
            FieldName_R[3] = "bicode";
            FieldName_R[8] = "sb_ym";
            FieldName_R[12] = "hl_flag";
            FieldName_R[22] = "UpdateUserID";
            FieldName_R[23] = "AddUserID";
            FieldName_R[25] = "UpdateTime";
            ModMsg_new[2] = "外币种类:{0}、申报月度:{1}的汇率信息已存在,更新失败！";
        }
    }
}
