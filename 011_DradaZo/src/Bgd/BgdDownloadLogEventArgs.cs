/*
 * Wraps one GdDownloadInfo as event data; it is set at construction and can still be replaced
 * through the public setter.
 */
using System;

namespace DradaZo.Bgd
{
    /// <summary>
    /// 功能：供电营业厅挂功时日志输出事件
    /// </summary>
    public class BgdDownloadLogEventArgs : EventArgs
    {
        /// <summary>
        /// This is null until the constructor runs, and it stays null if null is passed in.
        /// </summary>
        private GdDownloadInfo info=null;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        public BgdDownloadLogEventArgs(GdDownloadInfo info) 
        {
            this.Info = info;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 挂功相关信息
        /// </summary>
        public GdDownloadInfo Info
        {
            get
            {
                return info;
            }
            set
            {
                // There is no null check here, so any value is stored as given.
                info = value;
            }
        }
        #endregion



    }
}
