/*
 * Downloads one file over HTTP on a background thread and reports results through caller-supplied
 * delegates. GetFileSize starts a thread that sends a request only to read the response length and
 * pass it to the size callback. BeingDownload starts a thread that streams the response into a
 * local file and calls the update callback once at the end. Pause, resume and stop set flags that
 * the download loop checks between reads; they act on whichever thread was started last.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Http客户端，下载文件
    /// </summary>
    public class HttpClient
    {
        #region fields
        /// <summary>
        /// Full URL requested by both worker threads; httpFileName is used only to name the local
        /// file.
        /// </summary>
        string httpServer;                      //http服务器地址
        string httpFileName;                    //要下载的http文件名
        string localPath;                       //本地存放路径
        /// <summary>
        /// Replaced by each GetFileSize or BeingDownload call; the pause, resume and stop methods
        /// check the state of this thread.
        /// </summary>
        Thread thread;                          //异步线程
        /// <summary>
        /// Set on the caller's thread by the control methods and read by the download loop on the
        /// worker thread.
        /// </summary>
        bool bPause = false;                    //是否暂停
        bool bStop = false;                     //是否停止

        public delegate void UpdateUI(int iComplete, bool complete);
        UpdateUI mUpdateUI = null;
        public delegate void SetFileSize(int iSize);
        SetFileSize mSetFileSize = null;
        /// <summary>
        /// Set only after a successful size request; it stays at zero if that request fails.
        /// </summary>
        long fileSize = 0;                      //文件总大小
        #endregion

        #region Public Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="httpServer">http服务器地址</param>
        /// <param name="httpFileName">要下载的http文件名</param>
        /// <param name="localPath">本地存放路径</param>
        public HttpClient(string httpServer, string httpFileName, string localPath)
        {
            this.httpServer = httpServer;
            this.httpFileName = httpFileName;
            this.localPath = localPath;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 获得目标文件大小
        /// </summary>
        /// <param name="delsize"></param>
        public void GetFileSize(SetFileSize delsize)
        {
            mSetFileSize = new SetFileSize(delsize);
            thread = new Thread(new ThreadStart(Download));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 获得大小线程 获得大小后马上释放
        /// </summary>
        private void Download()
        {
            try
            {
                //打开网络连接 
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(httpServer));
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                //使用网络文件的输出流
                Stream netStream = response.GetResponseStream();
                // ContentLength is -1 when the server sends no length; the value is cast to int
                // before it is passed to the callback.
                long FileSize = response.ContentLength;
                netStream.Close();
                response.Close();
                // The callback runs on the worker thread, not on the thread that called
                // GetFileSize.
                mSetFileSize((int)FileSize);
                fileSize = FileSize;
            }
            catch (Exception)
            {
                // Any failure is reported as size 0 and is not logged.
                mSetFileSize(0);
            }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="delupui"></param>
        public void BeingDownload(UpdateUI delupui)
        {
            mUpdateUI = new UpdateUI(delupui);
            //异步执行下载
            thread = new Thread(new ThreadStart(BeignDownloadThread));
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// 开始下载线程
        /// </summary>
        private void BeignDownloadThread()
        {
            FileStream fs = null;
            Stream netStream = null;
            HttpWebResponse response = null;
            try
            {
                //打开网络连接 
                Uri url = new Uri(httpServer);
                // For example, "C:\dl" and "a.zip" give "C:\dl\a.zip".
                string savefilepath = localPath + @"\" + httpFileName;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.KeepAlive = false;
                int iComplete = 0;
                //创建文件流，准备本地文件的写操作
                fs = new FileStream(savefilepath, FileMode.Create, FileAccess.Write);

                response = (HttpWebResponse)request.GetResponse();
                //使用网络文件的输出流
                netStream = response.GetResponseStream();
                // Each read returns at most 10 bytes, so a 25-byte body arrives as reads of 10,
                // 10, 5 and then 0.
                byte[] b = new byte[10];
                int iCurrentBegin = netStream.Read(b, 0, b.Length);
                //只要没有下载完成则继续下载
                while (iCurrentBegin > 0)
                {
                    // While paused, the chunk already read stays in b and is written after
                    // resuming; the stop flag is not checked on this path.
                    if (bPause)
                    {
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                    //写到本地的文件
                    fs.Write(b, 0, iCurrentBegin);
                    iCurrentBegin = netStream.Read(b, 0, b.Length);
                    if (iCurrentBegin == 0)
                    {
                        break;
                    }
                    // Only reads after the first are added, so for the 25-byte example iComplete
                    // ends at 10 + 5 = 15.
                    iComplete += iCurrentBegin;
                    if (bStop)
                    {
                        break;
                    }
                }
                // When stopped, the update callback is not called and the partial file remains on
                // disk.
                if (!bStop)
                {
                    mUpdateUI(iComplete, true);
                }
            }
            catch (System.Exception ex)
            {
                // On an error the update callback is not called.
                CommonFunctions.WriteExceptionLog(ex, "HttpClient");
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                if (netStream != null)
                {
                    netStream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void DownLoadPause()
        {
            if (thread == null)
            {
                return;
            }
            // All three control methods do nothing before any thread has started or after the
            // latest thread has ended.
            if (thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                return;
            }
            bPause = true;
        }

        /// <summary>
        /// 开始
        /// </summary>
        public void DownLoadResume()
        {
            if (thread == null)
            {
                return;
            }
            if (thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                return;
            }
            bPause = false;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void DownLoadStop()
        {
            if (thread == null)
            {
                return;
            }
            if (thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                return;
            }
            // Clearing the pause lets a paused loop leave its sleep cycle and reach the stop check
            // after one more write and read.
            bPause = false;
            bStop = true;
        }
        #endregion
    }
}
