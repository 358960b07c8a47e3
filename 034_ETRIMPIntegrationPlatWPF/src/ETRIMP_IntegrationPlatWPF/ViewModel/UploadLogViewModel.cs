/*
 * Drives a version-log view. On construction it looks for a LocalPay folder under the application
 * base directory and either lists its entries at once or downloads LocalPay.zip from a storage
 * bucket in the background, unpacks it, and then lists them. The shared list field carries the
 * entry names from ETRIMP_CheckNewestVerFiles or ETRIMP_UpdateDataGrid into GetLogs, which fills
 * GdDownloadLogItems and shows the first entry's text. That text is read from an XML file inside
 * each entry's folder, chosen by version type and user rights. Background work touches bound
 * properties only through the WPF dispatcher.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows.Input;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Linq;
using System.Windows;
using EvmeBex;
using DradaZo;
using ETRIMP_Common;
using UserRights = ETRIMP_Common.CommonEnum.UserRights;
using static WelriVel.EnterpriceCheck;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class UploadLogViewModel : ObservableObject
    {
        private bool waitImg;
        /// <summary>
        /// Set true while ExecDownloadFile runs on its background thread, and back to false when it
        /// ends or fails.
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// Used both as the local folder name and as the base name of the zip file and the bucket
        /// object.
        /// </summary>
        public string ProcessName = "LocalPay";
        /// <summary>
        /// Paths are built by plain concatenation, so ProcessName is appended directly to this
        /// prefix.
        /// </summary>
        public string localFilePath = AppDomain.CurrentDomain.BaseDirectory;

        static DataOperationFunctions dataOpers = new DataOperationFunctions();
        /// <summary>
        /// Filled by GetAllFileList and read by GetLogs, so it must be refreshed before each
        /// GetLogs call.
        /// </summary>
        public List<string> list = new List<string>();

        /// <summary>
        /// 版本日志列表
        /// </summary>
        private ObservableCollection<HhcbEntity> gdDownloadLogItems = new ObservableCollection<HhcbEntity>();
        public ObservableCollection<HhcbEntity> GdDownloadLogItems
        {
            get { return gdDownloadLogItems; }
            set
            {
                gdDownloadLogItems = value;
                this.RaisePropertyChanged("GdDownloadLogItems");
            }
        }

        //日志说明（修改内容）
        private HhcbEntity lodItem = new HhcbEntity();
        public HhcbEntity LodItem
        {
            get { return lodItem; }
            set
            {
                lodItem = value;
                this.RaisePropertyChanged("LodItem");
            }
        }

        //日志说明（修改内容）
        private string updateText = string.Empty;
        public string UpdateText
        {
            get { return updateText; }
            set
            {
                updateText = value;
                this.RaisePropertyChanged("UpdateText");
            }
        }

        /// <summary>
        /// 下载进度百分比
        /// </summary>
        int downloadProgress;
        /// <summary>
        /// Written from the download thread without change notification, so bindings see a new
        /// value only when they re-read it.
        /// </summary>
        public int DownloadProgress
        {
            get { return downloadProgress; }
            set { downloadProgress = value; }
        }

        public UploadLogViewModel()
        {
            // In this mode nothing is listed or downloaded, and the collection stays empty.
            if (ETRIMP_Common.GlobalSystemParam.IsYxtsVersion)   //是否运行空间版本
            {
                return;
            }
            // With no local folder there is nothing to list, so a download is started.
            if (!Directory.Exists(localFilePath + ProcessName))
            {
                RefreshDataDisplay();
                return;
            }
            //判断是否获取到更新文件
            if (ETRIMP_CheckNewestVerFiles())
            {
                // The check has just filled list with at least one entry, so GetLogs can use it
                // directly.
                GetLogs();
            }
            else
            {
                // The local versions do not match the current one, so the package is fetched again
                // and the folder is replaced.
                RefreshDataDisplay();
            }
        }

        /// <summary>
        /// 获取首层目录下的版本文件列表,并判断最新版本是否与当前版本一致
        /// </summary>
        private bool ETRIMP_CheckNewestVerFiles()
        {
            bool bo;
            string path = AppDomain.CurrentDomain.BaseDirectory + ProcessName;

            list = dataOpers.GetAllFileList(path);
            if (list != null && list.Count > 0)
            {
                List<double> resut = new List<double>();

                foreach (string item in list)
                {
                    // Dots become zeros so that a version compares as a number; for example,
                    // "2.1.5" becomes "20105", which parses to 20105.
                    string xx = item.Replace('.', '0').ToString();
                    resut.Add(ETRIMP_Common.CommonFunctions.ToDouble(xx));
                }

                // The list is known to be non-empty here, so Max does not throw.
                double max = resut.Max();
                string ss = max.ToString();

                // The highest folder number is compared as text with the current version, encoded
                // the same way; "20105" matches a current version of "2.1.5".
                if (ss == (FrameworkInfomation.CurrSysVersion.Replace('.', '0').ToString()))
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else
            {
                bo = false;
            }

            return bo;
        }

        /// <summary>
        /// 后台执行下载
        /// </summary>
        private void RefreshDataDisplay()
        {
            // Runs on a thread-pool thread, so the constructor returns before the list is filled.
            Task.Factory.StartNew(new Action(ExecDownloadFile));
        }

        /// <summary>
        /// 重新读取版本文件并刷新日志
        /// </summary>
        private void ETRIMP_UpdateDataGrid()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + ProcessName;

            // Re-reads the entries after unpacking; if the list is empty, the collection is left
            // unchanged.
            list = dataOpers.GetAllFileList(path);
            if (list != null && list.Count > 0)
            {
                GetLogs();
            }
        }

        /// <summary>
        /// 下载文件至本地
        /// </summary>
        private void DownloadFile()
        {
            string fileName = ProcessName + ".zip";
            // Resolves to the base directory, a backslash, and LocalPay.zip.
            string localFileNmae = localFilePath + @"\" + fileName;

            #region 文件分块分段下载方式start
            string updateBuckName = FrameworkInfomation.BucketName;    //获取升级文件包名
            string updateFileName = @"LocalPay/" + fileName;//获取升级文件名
            // The object's size drives both the block count and the last block's length.
            long totalDownloadedByte = SysBusinessLogic.GetObjectSize(updateBuckName, updateFileName);       //文件总长度

            FileStream outPutStream = null;
            try
            {
                // Create truncates any existing file, so a leftover zip longer than the new
                // package keeps no old tail after the new data.
                outPutStream = new FileStream(localFileNmae, FileMode.Create);
                BufferedStream bufferedStream = new BufferedStream(outPutStream);
                int totalDownloadPartCount = 0;     //文件总块数
                // Blocks are 10240 bytes, and the same size is used below to compute offsets.
                totalDownloadPartCount = SysBusinessLogic.CalPartCount(totalDownloadedByte, 10240);
                long begin;
                for (int i = 0; i < totalDownloadPartCount; i++)
                {
                    // For a 25000-byte object, block 2 starts at 20480, has length 4520 and
                    // finishes at byte 24999, since finish is inclusive.
                    begin = i * 10240;
                    var length = 10240L < totalDownloadedByte - begin ? 10240L : totalDownloadedByte - begin;
                    var finish = begin + length - 1;
                    SysBusinessLogic.Download(bufferedStream, begin, finish, localFileNmae, updateBuckName, updateFileName);
                    // Integer percent, clamped to at least 1; with 200 blocks, block 0 gives 0 and
                    // becomes 1, and block 199 gives 100.
                    DownloadProgress = Convert.ToInt32((i + 1) * 100 / totalDownloadPartCount) < 1 ? 1 : Convert.ToInt32((i + 1) * 100 / totalDownloadPartCount);
                }

                //文件下载后执行flush命令，先将当前buffer满的部分写入磁盘
                bufferedStream.Flush();

            }
            finally
            {
                // Closes the file even when a block download throws; the exception still reaches
                // ExecDownloadFile.
                if (outPutStream != null)
                    outPutStream.Dispose();
            }
            #endregion 文件分块分段下载方式end

            //解压文件
            if (Directory.Exists(localFilePath + ProcessName))
            {
                // The old folder is removed first so that the unpacked package does not mix with
                // earlier version folders.
                Directory.Delete(localFilePath + ProcessName, true);
            }
            // UnSysZip takes an object array holding the zip path first and the destination
            // directory second.
            object[] oo = new object[2];
            oo[0] = localFileNmae;
            oo[1] = localFilePath;
            BusinessDataBiz.UnSysZip(oo);

            //删除zip格式
            if (File.Exists(localFileNmae))
            {
                // The zip is removed once unpacked, leaving only the folder.
                File.Delete(localFileNmae);
            }

        }

        /// <summary>
        /// 下载日志
        /// </summary>
        private void GetLogs()
        {
            foreach (string item in list)
            {
                // One row per entry name, and ldlp_no later serves as the folder name in
                // LogClickRead.
                HhcbEntity hib = new HhcbEntity();
                hib.ldlp_no = item;
                GdDownloadLogItems.Add(hib);
            }

            // This requires at least one entry. The collection is appended to, not cleared, so
            // index 0 is the oldest row added.
            LodItem = GdDownloadLogItems[0];
            UpdateText = LogClickRead(GdDownloadLogItems[0].ldlp_no);
        }

        /// <summary>
        /// 文件日志类容解析
        /// </summary>
        /// <param name="folder"></param>
        private string LogClickRead(string folder)
        {
            string st = "";
            try
            {
                // Each entry's log sits at LocalPay, then the entry folder, then 版本信息.xml, all
                // under the base directory.
                string filepatn = AppDomain.CurrentDomain.BaseDirectory + ProcessName + @"\" + folder + @"\版本信息.xml";

                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external resources referenced by the XML are not fetched while
                // loading.
                xmldoc.XmlResolver = null;
                xmldoc.Load(filepatn);
                XmlNode roots = xmldoc.DocumentElement;

                // An absolute path, so this matches only when the document element is named Root.
                XmlNodeList nodes = roots.SelectNodes(@"/Root");
                if (nodes != null && nodes.Count > 0)
                {
                    // The section name depends on the version type; if it is missing, xnode is
                    // null and the loop below throws, which the catch turns into "".
                    XmlNode xnode = nodes[0].SelectSingleNode("Info" + WelriVel.EnterpriceCheck.FrameworkInfomation.CurrSysVersionType + "_更新日志");
                    foreach (XmlNode xnod in xnode.ChildNodes)
                    {
                        // Only children that have their own child elements can hold a
                        // rights-specific section.
                        if (!(xnod.HasChildNodes))
                        {
                            continue;
                        }

                        string ll = "系统切换更新内容";
                        int co = 0;
                        UserRights xes = ETRIMP_Common.GlobalSystemParam.UserRight;
                        // The label depends only on the user's rights, and the two branch-level
                        // rights share the labels of their non-branch counterparts; any other
                        // right uses the 系统切换 label.
                        switch (xes)
                        {
                            case UserRights.局级系统: ll = "局级系统更新内容"; break;
                            case UserRights.分局级: ll = "分局级更新内容"; break;
                            case UserRights.业务系统: ll = "业务系统更新内容"; break;
                            case UserRights.科技部系统: ll = "科技部系统更新内容"; break;
                            case UserRights.分局业务系统: ll = "业务系统更新内容"; break;
                            case UserRights.分局科技部系统: ll = "科技部系统更新内容"; break;
                            default: break;
                        }

                        // The first grandchild whose name equals the label ends the whole search;
                        // with no match anywhere, the method returns "".
                        while (co < xnod.ChildNodes.Count)
                        {
                            XmlNode xx = xnod.ChildNodes[co];
                            if (!(xx.Name != ll))
                            {
                                string bf = xx.InnerText;
                                return bf;
                            }

                            co = co + 1;

                        }


                    }
                }
                else
                {
                    st = "";
                }
            }
            catch (Exception w)
            {
                // Load or lookup failures are logged and shown as empty text.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(w, "实现获取日志信息");
                st = "";
            }
            return st;
        }

        public ICommand LogClickCommand
        {
            get
            {
                // A new command is built on every read; it reloads the text for whichever item is
                // currently selected.
                return new RelayCommand(
                        () =>
                        {
                            if (LodItem != null)
                            {
                                UpdateText = LogClickRead(LodItem.ldlp_no);
                            }

                        });
            }
        }

        /// <summary>
        /// 开始下载 执行方法
        /// </summary>
        private void ExecDownloadFile()
        {
            try
            {
                // Invoke blocks this worker until the UI thread has applied the flag.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            WaitImg = true;
                        }));

                // Pauses 80 ms before the download begins.
                Thread.Sleep(80);
                DownloadFile();

                // The grid is refreshed only when unpacking produced the folder.
                if (Directory.Exists(localFilePath + ProcessName))
                {
                    // GetLogs changes the bound ObservableCollection, so it must run on the UI
                    // thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                ETRIMP_UpdateDataGrid();
                            }));
                }

                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            WaitImg = false;
                        }));

            }
            catch (Exception e)
            {
                // A failure anywhere in the download or unpacking clears the wait flag, and the
                // exception is logged instead of rethrown.
                System.Windows.Application.Current.Dispatcher.Invoke(
                     new Action(
                         () =>
                         {
                             WaitImg = false;
                         }));

                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "升级实现");
            }
        }
    }
}
