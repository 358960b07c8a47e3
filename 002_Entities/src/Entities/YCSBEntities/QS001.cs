namespace Entities.YCSBEntities
{
    /// <summary>
    /// 采购计划查询(YSCBQS002)报文体:查询人与查询日期
    /// </summary>
    public class QS001
    {
        /// <summary>
        /// 查询日期(yyyyMMdd)
        /// </summary>
        public string CZDATE { get; set; }
        /// <summary>
        /// 查询人
        /// </summary>
        public string QSR { get; set; }
    }

    /// <summary>
    /// 采购计划查询(YSCBQS002)报文体:查询条件与分页
    /// </summary>
    public class QS002
    {
        /// <summary>
        /// 财政代码
        /// </summary>
        public string CPCODE { get; set; }
        /// <summary>
        /// 合同号
        /// </summary>
        public string CONT_NO { get; set; }
        /// <summary>
        /// 第几页
        /// </summary>
        public string PAGE_NUM { get; set; }
        /// <summary>
        /// 每页条数
        /// </summary>
        public string PAGE_SIZE { get; set; }
    }
}
