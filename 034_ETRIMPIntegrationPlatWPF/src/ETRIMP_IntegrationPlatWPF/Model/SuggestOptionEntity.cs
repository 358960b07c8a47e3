namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 建议Entity
    /// </summary>
    public class SuggestOptionEntity
    {
        /// <summary>
        /// id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public int Enable { get; set; }
    }
}
