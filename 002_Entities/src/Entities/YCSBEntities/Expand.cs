namespace Entities.YCSBEntities
{
    /// <summary>
    /// Base for the query and upload parameter classes in this file, so each of them carries CPCODE
    /// alongside its own fields.
    /// </summary>
    public class Expand
    {
        /// <summary>
        /// 回访传付款人统一社会信用代码
        /// </summary>
        public string CPCODE { get; set; }
    }

    /// <summary>
    /// 专票信息查询接口(扩展类)
    /// </summary>
    public class ZYSPQueryExpand : Expand
    {
        ///<summary>
        /// 标签 UUID
        /// </summary>
        public string UUID { get; set; }
    }

    /// <summary>
    /// Upload parameters for special invoices; the date range is held as two strings, with no
    /// format or ordering enforced here.
    /// </summary>
    public class ZYSPUploadExpand : Expand
    {
        /// <summary>
        /// 开始识别方票开票日期
        /// </summary>
        public string START_TFRQ { get; set; }
        /// <summary>
        /// 结束识别方票开票日期
        /// </summary>
        public string END_TFRQ { get; set; }


    }

    ///<summary>
    /// 完税待办清册查询接口(扩展类)
    /// </summary>
    public class WtdbBAQueryExpand : Expand
    {
        /// <summary>
        /// 买方信用代码
        /// </summary>
        public string SC_CPCODE { get; set; }
        /// <summary>
        /// 代理记账协议编号
        /// </summary>
        public string WM_DLCKXY_NO { get; set; }
        /// <summary>
        /// 委托监管协议编号
        /// </summary>
        public string DBTSXY_NO { get; set; }
        /// <summary>
        /// 每页条数
        /// </summary>
        public string PAGE_PER_NUM { get; set; }
        /// <summary>
        /// 第几页(-1表示最后一页)
        /// </summary>
        public string PAGE_NEXT_NUM { get; set; }
        /// <summary>
        /// 操作时间（开始）
        /// </summary>
        public string START_OP_DATE { get; set; }
        /// <summary>
        /// 操作时间（结束）
        /// </summary>
        public string END_OP_DATE { get; set; }
    }

    /// <summary>
    /// 对外查询发票信息导出接口(扩展类)
    /// </summary>
    public class BgdQueryExpand : Expand
    {
        ///<summary>
        /// 标签 UUID
        /// </summary>
        public string UUID { get; set; }

    }
}
