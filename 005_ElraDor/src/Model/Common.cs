namespace ElraDor.Model
{
    /// <summary>
    /// 公共数据：选项配置文件路径与提示信息
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 选项配置文件（Option.xml）
        /// </summary>
        public static string OptionConfigPath
        {
            get { return Helper.PathHelper.OptionXmlPath; }
        }

        /// <summary>
        /// 风控附件在云盘上的默认目录
        /// </summary>
        public const string Defaultfolder = "RiskControl";

        /// <summary>
        /// 属性名：the member name of a property expression (() => Property), for RaisePropertyChanged
        /// </summary>
        public static string GetPropertyName<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            return ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name;
        }

        /// <summary>
        /// 保存日志：writes the exception with its message to the program's exception log
        /// </summary>
        public static void SaveLog(System.Exception ex, string message)
        {
            LogTools.LogHelper.WriteExceptionLog(ex, message);
        }

        /// <summary>
        /// Stand-in for the message table looked up by key (the keys come from the hidden
        /// OperationControler constants). It holds no texts: every lookup returns string.Empty.
        /// </summary>
        public static class StaticDataHelper
        {
            public static string GetMessage(string key)
            {
                return string.Empty;
            }
        }
    }
}
