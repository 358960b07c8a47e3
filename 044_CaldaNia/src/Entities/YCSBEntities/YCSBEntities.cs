namespace Entities.YCSBEntities
{
    /// <summary>
    /// 请求服务实体
    /// </summary>
    public class ServiceEntity
    {
        /// <summary>
        /// 服务消息体
        /// </summary>
        public ServiceBody SERVICE { get; set; }
    }
    /// <summary>
    /// 服务消息体
    /// </summary>
    public class ServiceBody
    {
        /// <summary>
        /// 消息头
        /// </summary>
        public Head HEAD { get; set; }
        /// <summary>
        /// 消息体
        /// </summary>
        public Body BODY { get; set; }
    }

    /// <summary>
    /// 消息头
    /// </summary>
    public class Head
    {
        /// <summary>
        /// 渠道标识
        /// </summary>
        public string CHANNEL_ID { get; set; }

        /// <summary>
        /// 交易代码
        /// </summary>
        public string TRAN_ID { get; set; }

        /// <summary>
        /// 交易机构代码
        /// </summary>
        public string TRAN_SWCODE { get; set; }

        /// <summary>
        /// 用户登录凭证信息
        /// </summary>
        public string TRAN_TOKEN { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TRAN_SEQ { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string TRAN_DATE { get; set; }

        /// <summary>
        /// 返回信息体
        /// </summary>
        public RtnStatusInfo RTN_STATUS_INFO { get; set; }

        /// <summary>
        /// 交易数据
        /// </summary>
        public RtnDataInfo RTN_DATA_INFO { get; set; }

        /// <summary>
        /// 扩展域
        /// </summary>
        public Expand EXPAND { get; set; }
    }
    public class RtnStatusInfo
    {
        /// <summary>
        /// Backing fields for the RTN_CODE and RTN_MSG properties; the JSON serializer reads the
        /// public properties, so these field names never reach the wire.
        /// </summary>
        private string RTN_CODE1;
        private string RTN_MSG1;

        /// <summary>
        /// 返回代码
        /// </summary>
        public string RTN_CODE
        {
            // Plain pass-through with no check, so a reply that omits the code leaves this null.
            get { return this.RTN_CODE1; }
            set { this.RTN_CODE1 = value; }
        }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string RTN_MSG
        {
            get { return this.RTN_MSG1; }
            set { this.RTN_MSG1 = value; }
        }

    }
    /// <summary>
    /// Paging data is held as strings, not numbers, so a caller must parse it before doing
    /// arithmetic.
    /// </summary>
    public class RtnDataInfo
    {
        /// <summary>
        /// Only the properties are serialized, so renaming these fields leaves the message layout
        /// unchanged.
        /// </summary>
        private string pAGE_NUM;
        private string pAGE_TOTAL_NUM;

        /// <summary>
        /// 当前页号
        /// </summary>
        public string PAGE_NUM
        {
            // Holds the page number exactly as the service sends it; nothing here converts or
            // checks its range.
            get { return this.pAGE_NUM; }
            set { this.pAGE_NUM = value; }
        }
        /// <summary>
        /// 总页数
        /// </summary>
        public string PAGE_TOTAL_NUM
        {
            // A null or empty total page count passes through unchanged.
            get { return this.pAGE_TOTAL_NUM; }
            set { this.pAGE_TOTAL_NUM = value; }
        }

    }
    /// <summary>
    /// 消息头的扩展域
    /// </summary>
    public class Expand
    {
        /// <summary>
        /// 财政代码
        /// </summary>
        public string CPCODE { get; set; }

    }
}
