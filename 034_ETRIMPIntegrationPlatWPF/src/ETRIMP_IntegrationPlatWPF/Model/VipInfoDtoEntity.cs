namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// VIP信息
    /// </summary>
    public class VipInfoDtoEntity
    {
        /// <summary>
        /// 编码
        /// </summary> 
        public string Code { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 纳税人编码
        /// </summary>
        public string CpCode { get; set; }
        /// <summary>
        /// VIP等级
        /// </summary> 
        public string VipType { get; set; }
        /// <summary>
        /// 有效期开始日期
        /// </summary> 
        public string StartDate { get; set; }
        /// <summary>
        /// 有效期结束日期
        /// </summary>
        public string EndDate { get; set; }
    }
}
