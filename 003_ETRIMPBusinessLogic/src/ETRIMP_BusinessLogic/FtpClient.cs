/*
 * Downloads one upgrade file from an Aliyun OSS bucket through OssHelper on background threads,
 * and uploads local files to an FTP server, reporting size and progress to the caller through the
 * SetFileSize and UpdateUI delegates. GetFileSize starts a thread that stores the object's size in
 * fileSize. BeingDownload's thread splits that value into ranged parts, so the size thread has to
 * finish before a download is started. DownLoadPause, DownLoadResume and DownLoadStop set the
 * pause and stop flags from the caller's thread, and the download loops poll those flags between
 * parts or buffers. FTP size lookup and resumable FTP download methods work from the fields set by
 * the five-argument constructor.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using ETRIMP_Common;
using System.Threading;
using System.Web;

namespace ETRIMP_BusinessLogic
{
    public class FtpClient
    {
        private string ftpServerIP;
        private string ftpUserID;
        private string ftpPassword;
        private string ftpFileName;
        private string localPath;

        /// <summary>
        /// Holds whichever thread was started last, the size lookup or the download; the pause,
        /// resume and stop methods look only at this thread's state.
        /// </summary>
        private Thread thread;//断点续传时的线程

        /// <summary>
        /// Read by the worker thread on each loop pass. While true, the loop sleeps in two-second
        /// steps before it writes or fetches more data.
        /// </summary>
        private bool pause;
        /// <summary>
        /// When true, the loop ends after the current part or buffer, and the final completion
        /// callback is not made.
        /// </summary>
        private bool stop;

        private UpdateUI Update_delegate;
        private SetFileSize fileSize_delegate;
        /// <summary>
        /// Written by the size thread and read by the download thread to compute part boundaries;
        /// there is no locking between the two.
        /// </summary>
        public long fileSize;

        private OssHelper ossHelper;

        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUserID"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpFileName"></param>
        /// <param name="localPath"></param>
        public FtpClient(string ftpServer, string ftpUserID, string ftpPassword, string ftpFileName, string localPath)
        {
            ossHelper = new OssHelper();

            this.ftpServerIP = ftpServer;
            this.ftpUserID = ftpUserID;
            this.ftpPassword = ftpPassword;
            this.ftpFileName = ftpFileName;
            this.localPath = localPath;
        }

        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <param name="delupui"></param>
        public FtpClient(UpdateUI delupui)
        {
            ossHelper = new OssHelper();
            // Wraps the caller's delegate in a new UpdateUI that calls the same target. The
            // progress callbacks then run on the worker thread.
            Update_delegate = new UpdateUI(delupui.Invoke);
        }

        /// <summary>
        /// 文件开始下载时调用
        /// </summary>
        /// <param name="delsize"></param>
        public void GetFileSize(SetFileSize delsize)
        {
            fileSize_delegate = new SetFileSize(delsize.Invoke);
            // The background flag lets the process exit while the size lookup is still running.
            thread = new Thread(new ThreadStart(FileDownFileSizeSelectCloudStorage));//初始化线程
            thread.IsBackground = true;
            thread.Start();
        }
        
        /// <summary>
        /// 文件开始下载时获取连接并获取文件大小
        /// </summary>
        private void FileDownFileSize()
        {
            try
            {
                // The URI is the server address and file name joined with "/", so ftpServerIP is
                // expected to carry its scheme and to have no trailing slash.
                FtpWebRequest tmpFtpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(this.ftpServerIP + "/" + this.ftpFileName));
                tmpFtpWebRequest.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                tmpFtpWebRequest.Method = "download";
                tmpFtpWebRequest.UseBinary = true;
                FtpWebResponse tmpFtpWebResponse = (FtpWebResponse)tmpFtpWebRequest.GetResponse();
                // The response's ContentLength is taken as the file size, and the data stream is
                // closed without being read.
                long tmpFileSize = tmpFtpWebResponse.ContentLength;
                Stream ftpStream = tmpFtpWebResponse.GetResponseStream();
                ftpStream.Close();
                tmpFtpWebResponse.Close();
                //调用UI中的委托显示进度条
                fileSize_delegate((int)tmpFileSize);
            }
            catch (Exception)
            {
                //调用UI中的委托显示进度条
                fileSize_delegate(0);
            }
        }

        /// <summary>
        /// 文件开始下载时获取连接并获取文件大小 选择阿里云存储
        /// </summary>
        private void FileDownFileSizeSelectCloudStorage()
        {
            try
            {
                // The object key is the upgrade folder, the download path and the file name joined
                // with "/". The same key is rebuilt in SelectCloudStorageDownLoad.
                fileSize = ossHelper.GetObjectSize(
                    GlobalSystemParam.BucketName,
                    GlobalSystemParam.UpgradeCmcodeFolder + "/" +
                    GlobalSystemParam.cmcodeDownloadPath + "/" +
                    GlobalSystemParam.cmcodeDownLoadFileName
                );
                
                //调用UI中的委托显示进度条
                fileSize_delegate((int)fileSize);
            }
            catch (Exception)
            {
                //调用UI中的委托显示进度条
                fileSize_delegate(0);
            }
        }


        /// <summary>
        /// 文件开始下载时启动新线程下载
        /// </summary>
        public void BeingDownload(UpdateUI delupui)
        {
            this.Update_delegate = new UpdateUI(delupui.Invoke);//初始化委托
            // Replaces the thread reference, so the pause, resume and stop methods now act on the
            // download thread.
            thread = new Thread(new ThreadStart(SelectCloudStorageDownLoad));//初始化线程
            thread.IsBackground = true;
            thread.Start();
        }
       
        /// <summary>
        /// 开始下载
        /// </summary>
        private void FileDown()
        {
            FileStream outputStream = null;
            Stream ftpStream = null;
            FtpWebResponse tmpFtpWebResponse = null;
            try
            {
                //打开FTP上的文件
                Uri uri = new Uri(this.ftpServerIP + "/" + this.ftpFileName);
                string saveFile = this.localPath + "/" + this.ftpFileName;
                FtpWebRequest tmpFtpWebRequest = (FtpWebRequest)WebRequest.Create(uri);
                tmpFtpWebRequest.Credentials = new NetworkCredential("", "");
                tmpFtpWebRequest.Method = "DownLoad";
                tmpFtpWebRequest.KeepAlive = false;
                tmpFtpWebRequest.UseBinary = false;
                tmpFtpWebRequest.UsePassive = false;
                //实现续传
                int FileSize = 0;
                // If the file already exists locally, its length becomes ContentOffset so the
                // transfer resumes from that byte. The file is opened in append mode, and FileSize
                // starts from that length so progress counts the whole file.
                if (File.Exists(saveFile))
                {
                    FileInfo fileInfo = new FileInfo(saveFile);
                    FileSize = (int)fileInfo.Length;
                    tmpFtpWebRequest.ContentOffset = new FileInfo(saveFile).Length;
                    outputStream = new FileStream(saveFile, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    outputStream = new FileStream(saveFile, FileMode.Create, FileAccess.Write);
                }
                tmpFtpWebResponse = (FtpWebResponse)tmpFtpWebRequest.GetResponse();
                ftpStream = tmpFtpWebResponse.GetResponseStream();
                byte[] buffer = new byte[1024];
                // One buffer is read before the loop. Each pass writes the buffer it holds, then
                // reads the next one.
                int readCount = ftpStream.Read(buffer, 0, buffer.Length);
                while (readCount > 0)
                {
                    // The pause wait comes before the write, so a paused download holds one
                    // unwritten buffer.
                    while (pause == true)
                        Thread.Sleep(2000);
                    outputStream.Write(buffer, 0, readCount);                    
                    readCount = ftpStream.Read(buffer, 0, buffer.Length);
                    if (readCount == 0)
                        break;
                    FileSize = FileSize + readCount;
                    // Stop is checked only after the next buffer has been read, and that buffer is
                    // not written.
                    if (stop == true)
                        break;
                    //调用UI中的委托显示进度条
                    this.Update_delegate(FileSize, false);
                    Thread.Sleep(5);
                }
                if (!stop)
                {
                    //调用UI中的委托显示进度条
                    this.Update_delegate(FileSize, true);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown. No completion callback is made, so the
                // caller is left without a final progress report.
                CommonFunctions.WriteExceptionLog(ex, "文件下载失败！");
            }
            finally
            {
                // Each stream is closed only if it was opened before the failure point.
                if (outputStream != null)
                    outputStream.Close();
                if (ftpStream != null)
                    ftpStream.Close();
                if (tmpFtpWebResponse != null)
                    tmpFtpWebResponse.Close();
            }
        }


        /// <summary>
        /// 下载方法 阿里云专用
        /// </summary>
        private void SelectCloudStorageDownLoad()
        {
            try
            {
                string objectKey = GlobalSystemParam.UpgradeCmcodeFolder + "/"
                                    + GlobalSystemParam.cmcodeDownloadPath + "/"
                                    + GlobalSystemParam.cmcodeDownLoadFileName;

                // The local file goes into the directory of LocalCmcodeFilePathName and takes the
                // object's file name.
                string downloadFilePath = CommonFunctions.GetDir(GlobalSystemParam.LocalCmcodeFilePathName) + "\\" +
                                            GlobalSystemParam.cmcodeDownLoadFileName;
                int readCount = 0;

                // Create empties any existing file, so no bytes from an older, longer file remain
                // beyond what this download writes.
                using (FileStream outputStream = new FileStream(downloadFilePath, FileMode.Create)) {
                    // The BufferedStream is flushed but never disposed, so the Flush call below is
                    // what pushes its remaining bytes into the file before the using block closes
                    // outputStream.
                    BufferedStream bufferedStream = new BufferedStream(outputStream);
                    int partSize = 1024 * 10;

                    int count = ossHelper.CalPartCount(fileSize, partSize);
                    for (int i = 0; i < count; i++) {
                        long startPos = partSize * i;
                        // The end position is inclusive. With fileSize 25000 and a part size of
                        // 10240, the part at index 2 starts at 20480, and its length is capped at
                        // the 4520 bytes left, giving endPos 24999.
                        long endPos = startPos + (partSize < fileSize - startPos ? partSize : (fileSize - startPos)) - 1;

                        while (pause == true)
                            Thread.Sleep(2000);

                        // OssHelper receives the inclusive byte range and the target stream, so
                        // the parts are appended in order.
                        ossHelper.Download(bufferedStream, startPos, endPos, downloadFilePath, GlobalSystemParam.BucketName, objectKey);

                        readCount += int.Parse((endPos - startPos).ToString());

                        // The part is already written when stop is seen, so a stopped download
                        // leaves a partial file in place.
                        if (stop == true)
                            break;

                        //调用UI中的委托显示进度条
                        Update_delegate(readCount, false);

                        Thread.Sleep(5);

                    }

                    // Flushing before the completion callback means the file holds every fetched
                    // byte by the time the caller is told the download is complete.
                    bufferedStream.Flush();

                    if (!stop) {
                        //调用UI中的委托显示进度条
                        Update_delegate(readCount, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from OssHelper or from file creation are logged and not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "文件下载失败（阿里云）！");
            }

        }



        /// <summary>
        /// 暂停下载
        /// </summary>
        public void DownLoadPause()
        {
            // Does nothing when no thread has been started or the last one has finished.
            if (this.thread == null || this.thread.ThreadState == ThreadState.Stopped)
                return;
            this.pause = true;
        }

        /// <summary>
        /// 继续下载
        /// </summary>
        public void DownLoadResume()
        {
            if (this.thread == null || this.thread.ThreadState == ThreadState.Stopped)
                return;
            this.pause = false;
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        public void DownLoadStop()
        {
            if (this.thread == null || this.thread.ThreadState == ThreadState.Stopped)
                return;
            // Clearing pause wakes a paused loop so it can reach its stop check. That loop still
            // handles one more buffer or part before it exits.
            this.pause = false;
            this.stop = true;
        }

        /// <summary>
        /// 将本地文件上传到服务器上的指定路径
        /// </summary>
        /// <param name="fileName">本地文件路径(包括文件名)</param>
        /// <param name="uploadUrl">服务器上传文件路径</param>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="totalByte">文件总长度</param>
        public void FileUpLoad(string fileName, string uploadUrl, string UserName, string Password, ref long totalByte)
        {
            Stream sr = null;
            FileStream fileR = null;
            FtpWebResponse response = null;
            try
            {
                FtpWebRequest req = (FtpWebRequest)WebRequest.Create(uploadUrl); //创建一个URI对象
                req.Method = WebRequestMethods.Ftp.UploadFile;//设置请求的方式
                req.Proxy = null;
                req.UseBinary = true;
                req.UsePassive = false;
                // Credentials are set only when a user name is given; otherwise the request keeps
                // its default credentials.
                if (UserName.Length > 0)
                {
                    NetworkCredential netc = new NetworkCredential(UserName, Password);
                    req.Credentials = netc;
                }
                sr = req.GetRequestStream();
                fileR = System.IO.File.Open(fileName, FileMode.Open);//将需要上传的文件打开
                // The total length goes back to the caller through the ref argument before any
                // bytes are sent.
                totalByte = fileR.Length;
                byte[] bufferRead = new byte[1024];
                int totalReadByte = 0;
                while (true)
                {
                    int readByte = fileR.Read(bufferRead, 0, bufferRead.Length);
                    // The byte count is added before the end-of-file check, which is harmless
                    // because the last read returns 0.
                    totalReadByte = totalReadByte + readByte;
                    if (readByte == 0)
                        break;
                    sr.Write(bufferRead, 0, readByte);
                    // Progress is reported after every 1024-byte write and counts only bytes read
                    // from the local file.
                    this.Update_delegate(totalReadByte, false);
                }


                // The request stream has to be closed before GetResponse, because closing it ends
                // the upload data and GetResponse then waits for the server's reply to the
                // transfer.
                sr.Close();//释放流资源
                response = (FtpWebResponse)req.GetResponse();
                this.Update_delegate(totalReadByte, true);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "文件上传失败！");
                // Unlike the download methods, upload failures are logged and then rethrown to the
                // caller.
                throw;
            }
            finally
            {
                if (response != null)
                    response.Close();
                if (fileR != null)
                    fileR.Close();
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Receives the total size in bytes once, or 0 when the lookup fails.
        /// </summary>
        public delegate void SetFileSize(int iSize);

        /// <summary>
        /// Receives the running byte count; complete is true only on the final call after a
        /// finished transfer.
        /// </summary>
        public delegate void UpdateUI(int iComplete, bool complete);
    }
}
