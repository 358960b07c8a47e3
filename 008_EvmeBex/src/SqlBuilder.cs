namespace EvmeBex.SqlBuilder
{
    /// <summary>
    /// 拼接业务查询语句
    /// </summary>
    public static class SqlBuilder
    {
        /// <summary>
        /// 征税方式信息(NBZHM, YJSBDM, DZXXBY1, DZXXBY2, QYBM)
        /// </summary>
        public static string BuilderZSFSInfo()
        {
            return "select * from ZSFSInfo";
        }
    }
}
