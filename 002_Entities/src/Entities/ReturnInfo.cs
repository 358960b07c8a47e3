namespace Entities
{
    /// <summary>
    /// 操作结果码
    /// </summary>
    public enum ReturnCode
    {
        /// <summary>
        /// 无数据
        /// </summary>
        NoData = 1
    }

    /// <summary>
    /// 操作结果:结果码(ReturnCode)与提示信息
    /// </summary>
    public class ReturnInfo
    {
        public int RetCode { get; set; }
        public string RetMsg { get; set; }
    }
}
