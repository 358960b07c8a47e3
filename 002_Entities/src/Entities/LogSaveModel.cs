namespace Entities
{
    /// <summary>
    /// 日志保存
    /// </summary>
    public class LogSaveModel
    {
        /// <summary>
        /// 日志消息类别
        /// </summary>
        public enum MessageType
        {
            Log,
            Error
        }
    }
}
