namespace Entities.YCSBEntities
{
    /// <summary>
    /// Query criteria kept as strings, not numbers, so formats pass through unchanged: SB_YM as
    /// yyyyMM, mailing dates as yyyyMMdd. Paging values are also strings, and nothing here checks
    /// that they parse.
    /// </summary>
    public class YSBQueryExpand : Expand
    {
        /// <summary>
        /// 社保年月格式为yyyyMM
        /// </summary>
        public string SB_YM { get; set; }
        /// <summary>
        /// 业务类型 传"YSZSJ0017TP"
        /// </summary>
        public string YSB_TYPE { get; set; }
        /// <summary>
        /// 每页记录数
        /// </summary>
        public string PAGE_PER_NUM { get; set; }
        /// <summary>
        /// 当前页号
        /// </summary>
        public string PAGE_NEXT_NUM { get; set; }
        /// <summary>
        /// 转出日期 格式为yyyyMMdd
        /// </summary>
        public string START_MAILDATE { get; set; }
        /// <summary>
        /// 转出日期 格式为yyyyMMdd
        /// </summary>
        public string END_MAILDATE { get; set; }

        public YSBQueryExpand()
            : base()
        { }
    }
}
