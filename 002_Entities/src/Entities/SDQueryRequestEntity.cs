namespace Entities
{
    /// <summary>
    /// 稅盾请求
    /// </summary>
    public  class SDQueryRequestEntity
    {
        /// <summary>
        /// 稅盾授權ID
        /// </summary>
        public string XTTS_SD_ID { get; set; }

        /// <summary>
        /// 用戶ID
        /// </summary>
        public string User_ID { get; set; }


        /// <summary>
        /// 客戶ID
        /// </summary>
        public string khda_ID { get; set; }

        /// <summary>
        /// 查询有效勾选发票开始日期
        /// </summary>
        public string startCount { get; set; }


        /// <summary>
        /// 查询有效勾选发票结束日期
        /// </summary>
        public string endCount { get; set; }
    }
}
