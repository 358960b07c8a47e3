namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 报关单申报的时候返回结果实体资料
    /// </summary>
    public class HttpSaveResultEntity
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success;
        /// <summary>
        /// 返回码
        /// </summary>
        public int code;
        /// <summary>
        /// 返回消息
        /// </summary>
        public string message;
    }
}
