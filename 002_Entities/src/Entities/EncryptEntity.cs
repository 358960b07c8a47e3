namespace Entities
{
    /// <summary>
    /// 加密参数
    /// </summary>
    public class EncryptEntity
    {
        /// <summary>
        /// 数据库KEY
        /// </summary>
        public string DBKey { get; set; }
        /// <summary>
        /// 生成token的URL地址
        /// </summary>
        public string TokenURL { get; set; }
    }
}
