using System;
using System.IO;

namespace EvmeBex
{
    /// <summary>
    /// 公共路径
    /// </summary>
    public static class GeCommonPaths
    {
        /// <summary>
        /// 数据配置文件, 在程序目录下
        /// </summary>
        public static string ConfigPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataConfig.xml"); }
        }
    }
}
