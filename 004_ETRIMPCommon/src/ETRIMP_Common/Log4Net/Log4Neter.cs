using log4net;

namespace ETRIMP_Common.Log4Net
{
    /// <summary>
    /// log4net日志（配置由宿主程序加载，未配置时不输出）
    /// </summary>
    public static class Log4Neter
    {
        /// <summary>
        /// A single logger named after Log4Neter, created once, which Info and Error both write
        /// through.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Log4Neter));

        /// <summary>
        /// 记录信息
        /// </summary>
        public static void Info(string message)
        {
            log.Info(message);
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(string message)
        {
            log.Error(message);
        }
    }
}
