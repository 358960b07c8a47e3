/*
 * Drives an online-update panel: on construction it reads the current and newest version info,
 * fills the release-notes list and decides whether updating is allowed. Updating is allowed always
 * in the IsYxtsVersion build, otherwise only when the current version is not older than a base
 * version from the update info. When allowed, the update starts at once on a background task;
 * otherwise the user is left with the button, and the confirm command starts the same flow. The
 * flow deletes the local download folder, fetches the zip in 10240-byte ranges while refreshing
 * the size and progress properties, then records the new version. All screen state passes through
 * bound properties that raise change notifications.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;

using System.IO;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using FrameworkInfomation = WelriVel.EnterpriceCheck.FrameworkInfomation;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 在线升级控件的业务处理类
    /// </summary>
    public class UserCtrlOnlineUpdateViewModel : ObservableObject
    {

        #region 构造方法

        /// <summary>
        ///  构造方法（无参）
        /// </summary>
        public UserCtrlOnlineUpdateViewModel()
        {
            dSet = new DataSet();
            this.TotalSize = "0.00";
            this.DownloadedSize = "0.00";
            this.VersionInfo = "";
            // The collection must exist before InitializeInfo, which adds release-note lines to
            // it.
            this.UpdateInfoCollection = new ObservableCollection<string>();
            UpdReminder = "";
            this.DownloadState = Convert.ToString("文件正在下载中，请耐心等待,期间请不要操作任何地方！");
            // Runs last so the defaults above are already in place when it sets properties and
            // possibly starts the download task.
            InitializeInfo();
        }

        #endregion

        #region 页面绑定属性与方法

        /// <summary>
        /// 总大小
        /// </summary>
        public string TotalSize
        {
            // Size of the remote zip in KB with two decimals, e.g. 25000 bytes gives "24.41"; set
            // by GetObjectPartly2 before the first range is fetched.
            get { return cTotalSize; }
            set { cTotalSize = value; RaisePropertyChanged("TotalSize"); }
        }

        /// <summary>
        /// 已下载大小
        /// </summary>
        public string DownloadedSize
        {
            get { return cDownloadedSize; }
            set { cDownloadedSize = value; RaisePropertyChanged("DownloadedSize"); }
        }

        /// <summary>
        /// 进度条的值
        /// </summary>
        public int ProgressValue
        {
            // During a download this moves from at least 1 up to 100, as computed in
            // GetObjectPartly2.
            get { return cProgressValue; }
            set { cProgressValue = value; RaisePropertyChanged("ProgressValue"); }
        }

        /// <summary>
        /// 下载进度提示
        /// </summary>
        public string DownloadState
        {
            get { return cDownloadState; }
            set { cDownloadState = value; RaisePropertyChanged("DownloadState"); }
        }

        /// <summary>
        /// 版本信息
        /// </summary>
        public string VersionInfo
        {
            get { return cVersionInfo; }
            set { cVersionInfo = value; RaisePropertyChanged("VersionInfo"); }
        }

        /// <summary>
        /// 更新版本信息
        /// </summary>
        public string VersionInfoNew
        {
            get { return cVersionInfoNew; }
            set { cVersionInfoNew = value; RaisePropertyChanged("VersionInfoNew"); }
        }

        /// <summary>
        /// 新版本更新提示
        /// </summary>
        public ObservableCollection<string> UpdateInfoCollection
        {
            get { return cUpdateInfoCollection; }
            set
            {
                cUpdateInfoCollection = value;
                this.RaisePropertyChanged("UpdateInfoCollection");
            }
        }

        /// <summary>
        /// 按钮的显示装填
        /// </summary>
        public Visibility BtnVisibility
        {
            get
            {
                // Shown or hidden together with ProgressBarVisibility: Collapsed frees the layout
                // space, while ConfirmCommand uses Hidden, which keeps it.
                return cBtnVisibility;
            }
            set
            {
                cBtnVisibility = value;
                RaisePropertyChanged("BtnVisibility");
            }
        }

        /// <summary>
        /// 进度条的显示状态
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return cProgressBarVisibility;
            }
            set
            {
                cProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 基础版本号
        /// </summary>
        public string BaseVer
        {
            // Version text from the update info, which may carry a "_" suffix; CheckVersion
            // compares only the part before the first underscore.
            get { return cBaseVer; }
            set { cBaseVer = value; RaisePropertyChanged("BaseVer"); }
        }

        /// <summary>
        /// 确认更新按钮是否可用
        /// </summary>
        public bool ConfirmEnable
        {
            // When true, InitializeInfo starts the update automatically; when false, the progress
            // bar is collapsed and nothing is downloaded.
            get { return cConfirmEnable; }
            set { cConfirmEnable = value; RaisePropertyChanged("ConfirmEnable"); }
        }

        /// <summary>
        /// 用户更新提醒信息
        /// </summary>
        public string UpdReminder
        {
            get { return cUpdReminder; }
            set
            {
                cUpdReminder = value;
                RaisePropertyChanged("UpdReminder");
            }
        }
        /// <summary>
        ///显示logo
        /// </summary>
        public ImageSource LogoSource
        {
            get { return logoSource; }
            set
            {
                logoSource = value;
                RaisePropertyChanged("LogoSource");
            }
        }

        #endregion

        #region 界面绑定方法

        /// <summary>
        ///  更新信息
        /// </summary>
        public void UpdateProgram()
        {
            // Called on a background task, both from InitializeInfo and from ConfirmCommand.
            try
            {
                //下载文件到临时文件夹下
                DownloadZip();

                //获取新版本的更新提醒
                string strBase = "";
                // Fills strBase by reference; an empty result leaves the panel as it is.
                EnterpriceCheck.NewUpdate(ref strBase);
                UpdReminder = strBase;
                // A non-empty reminder swaps the progress bar back out for the button.
                if (!UpdReminder.Equals(string.Empty))
                {
                    BtnVisibility = Visibility.Visible;
                    ProgressBarVisibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the visibility and progress properties keep whatever
                // values they had reached.
                CommonFunctions.WriteExceptionLog(ex, "更新程序，整个过程出现的异常。");
            }
        }

        /// <summary>
        /// 下载更新文件
        /// </summary>
        public void DownloadZip()
        {
            // Without an internet connection nothing is touched on disk, and only the state
            // message changes.
            if (!EnterpriceCheck.BusinessDataBiz.IsConnectedInternet())
            {
                DownloadState = Convert.ToString("网络未正常连接，请检查是否联网");
                return;
            }

            try
            {
                //判断文件夹是否已经存在，已存在则删除
                if (Directory.Exists(FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName))
                {
                    // The folder is deleted recursively so that files from an earlier download
                    // cannot remain next to the new zip.
                    Directory.Delete(FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName, true);
                }

                //获取本地文件路径，下载的zip文件将存放到这个路径下。
                string localFilePath = EnterpriceCheck.SysBusinessLogic.GetDir(FrameworkInfomation.LocalFilePathName) + "\\" + FrameworkInfomation.NewSysVerUrl + ".zip";
                //获取对象大小，用于分块下载。
                long fileLength = EnterpriceCheck.SysBusinessLogic.GetObjectSize(
                    FrameworkInfomation.BucketName,
                    FrameworkInfomation.NewSysVerFol + "\\" + FrameworkInfomation.NewSysVerUrl + "\\" + FrameworkInfomation.NewSysVerUrl + ".zip");
                // The remote key has the form NewSysVerFol\NewSysVerUrl\NewSysVerUrl.zip, while
                // the local copy keeps only NewSysVerUrl.zip inside the local folder.
                GetObjectPartly2(FrameworkInfomation.BucketName,
                        FrameworkInfomation.NewSysVerFol + "\\" + FrameworkInfomation.NewSysVerUrl + "\\" + FrameworkInfomation.NewSysVerUrl + ".zip",
                        localFilePath,
                        fileLength);
                //添加系统版本信息插入配置文件中
                if (!EnterpriceCheck.SysBusinessLogic.SaveSysVerInfo(FrameworkInfomation.NewSysVerUrl))
                {
                    // The version is recorded only after every range has been downloaded; if
                    // recording fails, the user is told to check file access rights.
                    DownloadState = Convert.ToString("更新失败，请检查系统文件是否有足够的访问权限");
                    return;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载文件异常");
                // Any failure in deletion, size lookup, download or recording ends here with a
                // generic message.
                DownloadState = Convert.ToString("下载文件异常");
            }
        }

        /// <summary>
        /// 获取对象部分
        /// </summary>
        /// <param name="bucketName"></param>
        /// <param name="key"></param>
        /// <param name="localFilePath"></param>
        /// <param name="fileLength"></param>
        public void GetObjectPartly2(string bucketName, string key, string localFilePath, long fileLength)
        {
            // OpenOrCreate reuses an existing file, but DownloadZip has already deleted the folder
            // that holds it.
            using (FileStream fs = new FileStream(localFilePath, FileMode.OpenOrCreate))  //客户端读写数据的本地路径
            {
                BufferedStream file = new BufferedStream(fs);
                // The part size 10240 must match the constant used for position and endPosition
                // below.
                int partCount = EnterpriceCheck.SysBusinessLogic.CalPartCount(fileLength, 10240);//每次下载10240字节，分块下载
                TotalSize = (fileLength / 1024.0).ToString("#0.00");
                for (int index = 0; index < partCount; ++index)
                {
                    var position = 10240 * (long)index;
                    // endPosition is inclusive. For example, with fileLength 25000 and index 2,
                    // position is 20480, the 4520 remaining bytes are fewer than 10240, so
                    // endPosition is 20480 + 4520 - 1 = 24999.
                    var endPosition = 10240 * (long)index + (10240 < fileLength - position ? 10240 : fileLength - position) - 1;//当前块的结束位置
                    EnterpriceCheck.SysBusinessLogic.Download(file, position, endPosition, localFilePath, bucketName, key);
                    // Integer division: with 3 parts the values are 33, 66, 100; with 200 parts,
                    // index 0 gives 100/200 = 0, which is raised to 1 so the bar shows movement.
                    ProgressValue = Convert.ToInt32((index + 1) * 100 / partCount) < 1 ? 1 : Convert.ToInt32((index + 1) * 100 / partCount);
                    // Reported in KB from the last byte index of the range just fetched.
                    DownloadedSize = (endPosition / 1024.0).ToString("#0.00");
                }
                // Flushes buffered bytes to the file before the using block closes it; progress is
                // set to 100 even when the loop runs no times.
                file.Flush();
                ProgressValue = 100;
            }
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitializeInfo()
        {
            string xmlVersion = "";
            string erResult = "";
            // Only the non-IsYxtsVersion build sets a logo, so LogoSource stays null in the other
            // build.
            if (!GlobalSystemParam.IsYxtsVersion)
            {
                LogoSource = new BitmapImage(new Uri("/images/logo/标准logo.png", UriKind.RelativeOrAbsolute));
            }
            VersionInfo = Convert.ToString(GlobalSystemParam.SysName + "当前版本：" + FrameworkInfomation.CurrSysVersion);
            VersionInfoNew = Convert.ToString("最新测试版本：" + FrameworkInfomation.NewSysVersion + ",正式版请等待！");

            //获取新版本的更新信息
            string verInfo = EnterpriceCheck.SysBusinessLogic.GetSysVerInfo(FrameworkInfomation.NewSysVerFol + "\\" + FrameworkInfomation.NewSysVerUrl, ref xmlVersion).Replace("\r\n", "_").TrimStart();
            // xmlVersion was filled by reference in the GetSysVerInfo call above.
            BaseVer = xmlVersion;
            //确认更新按钮是否可用
            if (GlobalSystemParam.IsYxtsVersion)
            {
                // The IsYxtsVersion build skips the version check and always allows updating.
                ConfirmEnable = true;
            }
            else
            {
                // True when the current version is at least BaseVer, or when BaseVer is empty.
                ConfirmEnable = CheckVersion(BaseVer, FrameworkInfomation.CurrSysVersion, out erResult);
            }
            // Stays empty unless CheckVersion found the current version older than BaseVer.
            UpdReminder = erResult;

            //添加切换版本的加载信息
            string[] strVerArr = verInfo.Split(new string[] { "_" }, StringSplitOptions.None);
            // The CRLFs were turned into "_" above, so every line of the update info becomes one
            // item, and any underscore already in the text splits it further; empty pieces are
            // skipped.
            for (int i = 0; i < strVerArr.Length; i++)
            {
                string s = strVerArr[i];
                if (!string.IsNullOrEmpty(s))
                {
                    UpdateInfoCollection.Add(s);
                }
            }

            if (ConfirmEnable)
            {
                BtnVisibility = Visibility.Collapsed;
                // Runs the update off the UI thread so construction returns straight away; the
                // button is collapsed first so it cannot start a second update.
                Task.Factory.StartNew(() =>
                {
                    UpdateProgram();
                });
            }
            else
            {
                // Updating is blocked, so the progress bar is removed and only the reminder and
                // button area remain.
                ProgressBarVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 判断版本信息
        /// </summary>
        /// <param name="qzDllName">前者</param>
        /// <param name="houDLLName">后者</param>
        /// <param name="erResult">提醒信息</param>
        /// <returns></returns>
        private bool CheckVersion(string qzDllName, string houDLLName, out string erResult)
        {
            // out parameter, so it must be assigned on every path, including the early return.
            erResult = "";
            if (string.IsNullOrEmpty(qzDllName))
            {
                // With no base version there is nothing to compare against, and updating is
                // allowed.
                return true;
            }
            try
            {
                System.Version two;
                // Only the text before the first underscore is parsed, e.g. "1.2.3_beta" becomes
                // Version 1.2.3.
                if (houDLLName.IndexOf('_') > -1)
                {
                    two = new System.Version(houDLLName.Substring(0, houDLLName.IndexOf('_')));
                }
                else
                {
                    two = new System.Version(houDLLName);
                }
                System.Version one;
                if (qzDllName.IndexOf('_') > -1)
                {
                    one = new System.Version(qzDllName.Substring(0, qzDllName.IndexOf('_')));
                }
                else
                {
                    one = new System.Version(qzDllName);
                }
                // two is the current version and one is the base; e.g. current 1.2.0 and base
                // 1.2.3 returns false with the reminder text set.
                if (two < one)
                {
                    erResult = "更新提醒：";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Text that System.Version cannot parse, such as an empty current version or
                // non-numeric parts, is logged and blocks the update.
                CommonFunctions.WriteExceptionLog(ex, "获取版本比较数据出现异常。");
                return false;
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                // A new RelayCommand is created each time the property is read.
                return new RelayCommand(() =>
                {
                    // Visibility is switched before the task starts so the user sees the progress
                    // bar at once and cannot press the button again.
                    BtnVisibility = Visibility.Hidden;
                    ProgressBarVisibility = Visibility.Visible;
                    Task.Factory.StartNew(() =>
                    {
                        UpdateProgram();
                    });
                });
            }
        }

        public ICommand ManualCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (GlobalSystemParam.IsYxtsVersion)
                    {
                        // Opens a manual-update package through the system's default handler; the
                        // host comes from the ServerHost app setting and falls back to the
                        // loopback address, and the build flag picks which package.
                        Process.Start("http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + ":8044/localpack/客户测试/手动更新客户测试.zip");
                    }
                    else
                    {
                        Process.Start("http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + ":8044/localpack/导入表数据工具及系统安装软件/手动更新GovernPlatform.zip");
                    }
                });
            }
        }

        #endregion

        #region 变量

        /// <summary>
        /// Backing fields for the bound properties above; write them only through the properties so
        /// the view gets change notifications.
        /// </summary>
        private string cTotalSize;
        private string cDownloadedSize;
        private int cProgressValue;
        private string cDownloadState;
        private string cVersionInfo;
        private string cVersionInfoNew;
        private ObservableCollection<string> cUpdateInfoCollection;
        private Visibility cBtnVisibility;
        private Visibility cProgressBarVisibility;
        private string cBaseVer;
        private bool cConfirmEnable;
        private string cUpdReminder;
        private DataSet dSet;
        private ImageSource logoSource;
        #endregion
    }
}
