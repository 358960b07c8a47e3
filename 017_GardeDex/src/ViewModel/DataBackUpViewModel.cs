/*
 * Drives the local backup and restore screens. Its commands open flyouts and pick folders or
 * archive files into FilePath, then start work on background tasks that report progress and
 * outcome through bound properties such as IsBackupShow, IsRecoveryShow, ResultText and
 * IsFinalShow. GlobalSystemParam.IsAnyCompanyLogin chooses between two modes. In one, whole
 * folders are copied out and restored per khda database. In the other, one local database file is
 * copied out, and a chosen archive is merged or restored table by table through generated SQL. The
 * isWorking field is shared by backup and restore, so only one of them starts at a time.
 */
using EvmeBex;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using DradaZo;
using System.Data;
using System.Collections.Generic;
using Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using GardeDex.Control;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ElraDor;
using ElraDor.Model;
using GardeDex.Model;
using ETRIMP_BusinessLogic;
using System.Windows.Forms;
using ElraDor.Helper;
using Application = System.Windows.Application;
using RadioButton = System.Windows.Controls.RadioButton;

namespace GardeDex.ViewModel
{
    public class DataBackUpViewModel : ObservableObject
    {
        #region===  初始化界面设置  ===
        /// <summary>
        /// Used by both restore modes for counts, table structures, SQL building and execution; the
        /// backup path never calls it.
        /// </summary>
        private readonly CloudBackupLogic cloudBackupLogic;
        /// <summary>
        /// Only GetReductionTable() uses it, to fetch the khda list for the folder copy and the
        /// list of khda databases to check afterwards.
        /// </summary>
        private readonly PlatformDataLogic platformDataLogic;
        /// <summary>
        /// Schema checker applied to each khda database after a folder restore; the file-mode
        /// pre-check in LocalReduction2 creates its own instance instead.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic localCheckLogic;

        List<string> khdalist=new List<string>() ;
        bool isInitList = true;

        /// <summary>
        /// 用户选择的路径
        /// </summary>
        public string UserSelectPath = string.Empty;

        /// <summary>
        /// 是否正在执行备份或还原
        /// </summary>
        private bool isWorking;
        /// <summary>
        /// 还原文件所在目录
        /// </summary>
        private string reductionDbPath = string.Empty;
        /// <summary>
        /// 还原文件名称
        /// </summary>
        private string reductionDbName = string.Empty;

        /// <summary>
        /// Creates the three logic objects once and every command reuses them; path, mode and
        /// progress state start empty and are filled by the show and browse commands.
        /// </summary>
        public DataBackUpViewModel()
        {
            cloudBackupLogic = new CloudBackupLogic();
            platformDataLogic = new PlatformDataLogic();
            localCheckLogic = new IntelligentReportDataCheckLogic();
        }

        /// <summary>
        /// 旧密码
        /// </summary>
        public String PasswordOldPop
        {
            get { return passwordOldPop; }
            set
            {
                passwordOldPop = value;
                RaisePropertyChanged("PasswordOldPop");
            }
        }
        private String passwordOldPop;

        /// <summary>
        /// 新密码
        /// </summary>
        public String PasswordNewPop
        {
            get { return passwordNewPop; }
            set
            {
                passwordNewPop = value;
                RaisePropertyChanged("PasswordNewPop");
            }
        }
        private String passwordNewPop;
        /// <summary>
        /// 新密码确认
        /// </summary>
        public String PasswordNewConfirmPop
        {
            get { return passwordNewConfirmPop; }
            set
            {
                passwordNewConfirmPop = value;
                RaisePropertyChanged("PasswordNewConfirmPop");
            }
        }
        private String passwordNewConfirmPop;
        /// <summary>
        /// 选择状态
        /// </summary>
        public String SelectState
        {
            get { return selectState; }
            set
            {
                selectState = value;
                RaisePropertyChanged("SelectState");
            }
        }
        private String selectState;
        /// <summary>
        /// 是否是备份
        /// </summary>
        public bool IsBackupShow
        {
            get { return isBackupShow; }
            set
            {
                isBackupShow = value;
                RaisePropertyChanged("IsBackupShow");
            }
        }
        private bool isBackupShow;
        /// <summary>
        /// 是否是恢复布局
        /// </summary>
        public bool IsRecoveryShow
        {
            get { return isRecoveryShow; }
            set
            {
                isRecoveryShow = value;
                RaisePropertyChanged("IsRecoveryShow");
            }
        }
        private bool isRecoveryShow;
        /// <summary>
        /// 是否是备份选择布局
        /// </summary>
        public bool IsSelectBackupShow
        {
            get { return isSelectBackupShow; }
            set
            {
                isSelectBackupShow = value;
                RaisePropertyChanged("IsSelectBackupShow");
            }
        }
        private bool isSelectBackupShow;
        /// <summary>
        /// 备份结果图片
        /// </summary>
        public Visibility ResultPic
        {
            get { return resultPic; }
            set
            {
                resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }
        private Visibility resultPic;
        /// <summary>
        /// 备份结果文本
        /// </summary>
        public string ResultText
        {
            get { return resultText; }
            set
            {
                resultText = value;
                RaisePropertyChanged("ResultText");
            }
        }
        /// <summary>
        /// Starts as the restore success text; every backup or restore outcome overwrites it before
        /// IsFinalShow is raised.
        /// </summary>
        private string resultText = "还原成功";
        /// <summary>
        /// 是否显示最终结果
        /// </summary>
        public bool IsFinalShow
        {
            get { return isFinalShow; }
            set
            {
                isFinalShow = value;
                RaisePropertyChanged("IsFinalShow");
            }
        }
        private bool isFinalShow;
        /// <summary>
        /// 是否打开密码说明
        /// </summary>
        public bool PasswordFlyout
        {
            get { return passwordFlyout; }
            set
            {
                passwordFlyout = value;
                RaisePropertyChanged("PasswordFlyout");
            }
        }
        private bool passwordFlyout;
        /// <summary>
        /// 是否打开修改密码
        /// </summary>
        public bool IsOpenUpdPassword
        {
            get { return isOpenUpdPassword; }
            set
            {
                isOpenUpdPassword = value;
                RaisePropertyChanged("IsOpenUpdPassword");
            }
        }
        private bool isOpenUpdPassword;
        /// <summary>
        /// 重置密码提示语
        /// </summary>
        public string ResetPasswordText
        {
            get { return resetPasswordText; }
            set
            {
                resetPasswordText = value;
                RaisePropertyChanged("ResetPasswordText");
            }
        }
        private string resetPasswordText;
        /// <summary>
        /// 重置密码提示路径
        /// </summary>
        public string ResetPasswordPath
        {
            get { return resetPasswordPath; }
            set
            {
                resetPasswordPath = value;
                RaisePropertyChanged("ResetPasswordPath");
            }
        }
        private string resetPasswordPath;
        /// <summary>
        /// 原密码文本
        /// </summary>
        public string PasswordOld
        {
            get { return passwordOld; }
            set
            {
                passwordOld = value;
                RaisePropertyChanged("PasswordOld");
            }
        }
        private string passwordOld;
        /// <summary>
        /// 新密码文本
        /// </summary>
        public string PasswordNew
        {
            get { return passwordNew; }
            set
            {
                passwordNew = value;
                RaisePropertyChanged("PasswordNew");
            }
        }
        private string passwordNew;
        /// <summary>
        /// 新密码确认文本
        /// </summary>
        public string PasswordNewConfirm
        {
            get { return passwordNewConfirm; }
            set
            {
                passwordNewConfirm = value;
                RaisePropertyChanged("PasswordNewConfirm");
            }
        }
        private string passwordNewConfirm;
        /// <summary>
        /// 海关关区代码
        /// </summary>
        public string HaiGuanDaiMa
        {
            get { return haiGuanDaiMa; }
            set
            {
                haiGuanDaiMa = value;
                RaisePropertyChanged("HaiGuanDaiMa");
            }
        }
        private string haiGuanDaiMa;
        /// <summary>
        /// 打开重置密码
        /// </summary>
        public bool IsOpenPasswordReset
        {
            get { return isOpenPasswordReset; }
            set
            {
                isOpenPasswordReset = value;
                RaisePropertyChanged("IsOpenPasswordReset");
            }
        }
        private bool isOpenPasswordReset;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }
        private string password = string.Empty;
        /// <summary>
        /// 结果无数据
        /// </summary>
        public Visibility ResultNoData
        {
            get { return resultNoData; }
            set
            {
                resultNoData = value;
                RaisePropertyChanged("ResultNoData");
            }
        }
        private Visibility resultNoData = Visibility.Collapsed;
        /// <summary>
        /// 密码说明
        /// </summary>
        public string PwsMsg
        {
            get { return pwsMsg; }
            set
            {
                pwsMsg = value;
                RaisePropertyChanged("PwsMsg");
            }
        }
        private string pwsMsg = string.Empty;

        /// <summary>
        /// 备份列表
        /// </summary>
        public ObservableCollection<RadioButton> fileNameRDList
        {
            get { return fileNameRDListNew; }
            set
            {
                fileNameRDListNew = value;
                RaisePropertyChanged("fileNameRDList");
            }
        }
        private ObservableCollection<RadioButton> fileNameRDListNew = new ObservableCollection<RadioButton>();
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool isFG
        {
            get { return isFGNew; }
            set
            {
                isFGNew = value;
                RaisePropertyChanged("isFG");
            }
        }
        private bool isFGNew = true;

        /// <summary>
        /// 备份结果状态
        /// </summary>
        public int NResult
        {
            get { return nResult; }
        }
        private int nResult;
        /// <summary>
        /// 本地备份界面
        /// </summary>
        public bool LocalBackUpFlyoutIsOpen
        {
            get { return localBackUpFlyoutIsOpen; }
            set
            {
                localBackUpFlyoutIsOpen = value;
                RaisePropertyChanged("LocalBackUpFlyoutIsOpen");
            }
        }
        /// <summary>
        /// ShowLocalBackUpCommand opens it and a successful LocalBackUp closes it; the failure path
        /// in ShowBackupFailed does not touch it.
        /// </summary>
        private bool localBackUpFlyoutIsOpen = false;
        /// <summary>
        /// 本地还原界面
        /// </summary>
        public bool LocalReductionFlyoutIsOpen
        {
            get { return localReductionFlyoutIsOpen; }
            set
            {
                localReductionFlyoutIsOpen = value;
                RaisePropertyChanged("LocalReductionFlyoutIsOpen");
            }
        }
        private bool localReductionFlyoutIsOpen = false;
        /// <summary>
        /// 本地还原进度界面
        /// </summary>
        public bool LocalReductionProgressFlyoutIsOpen
        {
            get { return localReductionProgressFlyoutIsOpen; }
            set
            {
                localReductionProgressFlyoutIsOpen = value;
                RaisePropertyChanged("LocalReductionProgressFlyoutIsOpen");
            }
        }
        /// <summary>
        /// DoingMethod opens this while the table SQL runs and closes it at the end, on success or
        /// on failure.
        /// </summary>
        private bool localReductionProgressFlyoutIsOpen = false;
        /// <summary>
        /// 数据源路径
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }
        /// <summary>
        /// Holds a folder or a .rar file path depending on mode and command: the backup target
        /// folder, the restore source folder or the restore archive. An empty value makes backup
        /// and both restores return without doing anything.
        /// </summary>
        private string filePath = string.Empty;
        /// <summary>
        /// 云LOGO是否显示
        /// </summary>
        public Visibility CloudPngVisibility
        {
            get { return cloudPngVisibility; }
            set
            {
                cloudPngVisibility = value;
                RaisePropertyChanged("CloudPngVisibility");
            }
        }
        /// <summary>
        /// Set to Collapsed while a backup or restore runs and to Visible again after a success.
        /// </summary>
        private Visibility cloudPngVisibility;
        /// <summary>
        /// 是否全部数据还原
        /// </summary>
        public bool IsClearData
        {
            get { return isClearData; }
            set
            {
                isClearData = value;
                RaisePropertyChanged("IsClearData");
            }
        }
        /// <summary>
        /// Read by GetReductionTable(string, string), DoingMethod and Get_Delete_FG_sql. False
        /// merges into local data: primary-key cleanup runs first, and the version log table is
        /// skipped when it already has rows. True calls ClearData before the table SQL runs.
        /// </summary>
        private bool isClearData = false;
        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }
        private string errorText = string.Empty;
        /// <summary>
        /// 数据库还原状态显示model
        /// </summary>
        public ObservableCollection<LocalReductionModel> LocalReductionModelList
        {
            get { return localReductionModelList; }
            set
            {
                localReductionModelList = value;
                RaisePropertyChanged("LocalReductionModelList");
            }
        }
        /// <summary>
        /// Stays null until the first file-mode restore; GetReductionTable(string, string) creates
        /// or clears it and fills one row per table to restore, and DoingMethod walks it in order.
        /// </summary>
        private ObservableCollection<LocalReductionModel> localReductionModelList;
        /// <summary>
        /// 是否显示出海关信息二维码
        /// </summary>
        public bool IsOpenCpInfoQr
        {
            get { return IsOpenCpInfoQrNew; }
            set
            {
                IsOpenCpInfoQrNew = value;
                RaisePropertyChanged("IsOpenCpInfoQr");
            }
        }
        /// <summary>
        /// Set true when the archive's cpInfo check fails with a non-empty cpInfo; the yes command
        /// continues the restore and the no command only closes the prompt.
        /// </summary>
        private bool IsOpenCpInfoQrNew = false;

        /// <summary>
        /// 显示本地备份界面显示方法
        /// </summary>      
        public ICommand ShowLocalBackUpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // LocalBackUp writes the select-path node after each backup, from FilePath in
                    // one mode and from UserSelectPath in the other, and this proposal is built
                    // from it.
                    LocalBackUpFlyoutIsOpen = true;
                    //获取本地备份文件目录选择路径
                    String path = new OptionXmlCommon().GetNodeValue(OptionXmlSystemSetting.LOCALIZATION_SELECT_PATH_NODE_NAME);
                    // In this mode the saved path is used as is; the backup itself adds a
                    // timestamped folder inside it.
                    if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        FilePath = path;
                    }
                    else
                    {
                        // With no saved path, FilePath stays empty, which LocalBackUp treats as
                        // nothing to do until a folder is browsed.
                        if (string.IsNullOrEmpty(path))
                        {
                            FilePath = "";
                            return;
                        }
                        // Builds <path>\<yyyyMMdd><HH><mm>\. The null element adds nothing to
                        // Concat, and the ternaries pad single digits, so 7:05 gives 0705 and the
                        // folder name is twelve digits.
                        string[] info = new string[7];
                        info[0] = path;
                        info[1] = @"\";
                        info[2] = DateTime.Now.Date.ToString("yyyyMMdd");
                        info[3] = null;
                        info[4] = (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() : ("0" + DateTime.Now.Hour.ToString()));
                        info[5] = (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() : ("0" + DateTime.Now.Minute.ToString()));
                        info[6] = @"\";
                        String p = string.Concat(info);
                        // The folder is created as soon as the flyout opens, before any backup
                        // runs; CreateDirectory does nothing if it already exists.
                        Directory.CreateDirectory(p);
                        FilePath = p;
                    }
                });
            }
        }
        /// <summary>
        /// 备份操作方法
        /// </summary>
        public ICommand LocalBackUpCommand
        {
            // Each get returns a new RelayCommand bound to LocalBackUp, so every guard lives in
            // that method.
            get { return new RelayCommand(LocalBackUp); }
        }

        /// <summary>
        /// 显示本地还原界面显示方法
        /// </summary>
        public ICommand ShowLocalReductionCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The source starts from the saved home path, which the file-mode backup sets
                    // to its timestamped target folder.
                    LocalReductionFlyoutIsOpen = true;
                    String path = new OptionXmlCommon().GetNodeValue(OptionXmlSystemSetting.HOME_PATH_NODE_NAME);
                    if (string.IsNullOrEmpty(path))
                    {
                        FilePath = "";
                    }
                    else if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        FilePath = path;
                    }
                    else
                    {
                        // In file mode the proposal is the 备份 folder under that home path;
                        // ReductionBrowseCommand later opens its dialog in the folder that
                        // contains what FilePath names.
                        FilePath = path + @"\备份";
                    }
                });
            }
        }

        /// <summary>
        /// 还原操作方法
        /// </summary>
        public ICommand LocalReductionCommand
        {
            get { return new RelayCommand(() =>
            {
                // Closes any cpInfo prompt left from an earlier attempt before the mode picks the
                // folder restore or the file restore.
                IsOpenCpInfoQr = false;
                if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                {
                    LocalReduction();
                }
                else
                {
                    LocalReduction2();
                }
            });  }
        }

        /// <summary>
        /// 浏览路径方法
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The dialog starts at the current FilePath; cancelling clears FilePath, so a
                    // later backup returns at once.
                    FolderBrowserDialog dialogPath = new FolderBrowserDialog();
                    dialogPath.Description = "已选择路径";
                    dialogPath.SelectedPath = FilePath;
                    dialogPath.ShowNewFolderButton = true;
                    if (dialogPath.ShowDialog() == DialogResult.OK)
                    {
                        // UserSelectPath keeps the chosen root, which the file-mode backup saves
                        // as the select path, while FilePath may get a timestamped subfolder.
                        UserSelectPath = dialogPath.SelectedPath;
                        if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            FilePath = UserSelectPath;
                        }
                        else
                        {
                            // Same <root>\<yyyyMMdd><HH><mm>\ layout as the flyout proposal,
                            // created only if missing, so two browses in the same minute reuse one
                            // folder.
                            string[] info = new string[7];
                            info[0] = dialogPath.SelectedPath;
                            info[1] = @"\";
                            info[2] = DateTime.Now.Date.ToString("yyyyMMdd");
                            info[3] = null;
                            info[4] = (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() : ("0" + DateTime.Now.Hour.ToString()));
                            info[5] = (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() : ("0" + DateTime.Now.Minute.ToString()));
                            info[6] = @"\";
                            String p = string.Concat(info);
                            if (!Directory.Exists(p)) Directory.CreateDirectory(p);
                            FilePath = p;
                        }
                    }
                    else FilePath = "";
                });
            }
        }
        /// <summary>
        /// 还原数据源浏览路径选择
        /// </summary>
        public ICommand ReductionBrowseCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Folder mode restores a directory, so a folder dialog is used, and cancelling
                    // leaves FilePath as it was.
                    if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        FolderBrowserDialog dialogPath = new FolderBrowserDialog();
                        dialogPath.Description = "已选择路径";
                        dialogPath.SelectedPath = FilePath;
                        dialogPath.ShowNewFolderButton = true;
                        if (dialogPath.ShowDialog() == DialogResult.OK)
                        {
                            FilePath = dialogPath.SelectedPath;
                        }
                    }
                    else
                    {
                        // File mode restores a single .rar archive; cancelling clears FilePath,
                        // which makes LocalReduction2 return without a message.
                        OpenFileDialog dialogFilePath = new OpenFileDialog();
                        if (!string.IsNullOrEmpty(FilePath))
                        {
                            // GetDirectoryName takes the part before the last separator, so a
                            // FilePath of D:\a\备份 opens the dialog in D:\a.
                            dialogFilePath.InitialDirectory = System.IO.Path.GetDirectoryName(FilePath);
                        }
                        dialogFilePath.Filter = "压缩包(压缩包文件备份于ixvetec静默安装程序根目录)|*.rar";
                        if (dialogFilePath.ShowDialog() == DialogResult.OK)
                        {
                            FilePath = dialogFilePath.FileName;
                            // A newly picked file clears the message left by an earlier failed
                            // check.
                            ErrorText = String.Empty;
                        }
                        else FilePath = "";
                    }
                });
            }
        }
        /// <summary>
        /// 跳转不携带海关信息还原数据
        /// </summary>
        public ICommand BtnCpInfoQrYesCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Continues the restore with the directory and file name that LocalReduction2
                    // stored before the prompt opened.
                    IsOpenCpInfoQr = false;
                    DoingMethod();                   
                });
            }
        }
        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public ICommand BtnCpInfoQrNoCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Declining restores nothing; the stored directory and name stay until the
                    // next attempt overwrites them.
                    IsOpenCpInfoQr = false;
                });
            }
        }
        /// <summary>
        /// 本地备份
        /// </summary>
        public void LocalBackUp()
        {
            try
            {
                // An empty FilePath (no folder chosen, or the dialog cancelled) and a running
                // backup or restore both end the command silently.
                if (string.IsNullOrEmpty(FilePath))
                {
                    return;
                }
                if (isWorking)
                {
                    return;
                }
                // Set on the UI thread before the task is queued, so a second click is ignored;
                // the task clears it on success and ShowBackupFailed clears it on failure.
                isWorking = true;
                CloudPngVisibility = Visibility.Collapsed;
                IsBackupShow = true;
                // The catch below only sees failures raised before the task starts. Exceptions
                // thrown inside the task are handled by the task's own catch.
                _ = Task.Factory.StartNew(() =>
                {
                    try
                    {
                    // Folder mode copies the MobileDataBaseBackUp folder under the program
                    // directory into FilePath, then renames that copy with a timestamp.
                    if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        object[] obj = { System.AppDomain.CurrentDomain.BaseDirectory + @"\MobileDataBaseBackUp\", FilePath, null };
                        CommonFunctions.CopyDirectory(obj);

                        // Builds \MobileDataBaseBackUp<yyyyMMdd><HH><mm> with no trailing
                        // separator, so FilePath + info2 names a folder directly inside FilePath,
                        // ending in 0705 for a backup at 7:05.
                        string[] info = new string[5];
                        info[0] = @"\MobileDataBaseBackUp";
                        info[1] = DateTime.Now.Date.ToString("yyyyMMdd");
                        info[2] = null;
                        info[3] = (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() : ("0" + DateTime.Now.Hour.ToString()));
                        info[4] = (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() : ("0" + DateTime.Now.Minute.ToString()));
                        string info2 = string.Concat(info);

                        // Directory.Move throws if the target already exists, as after a second
                        // backup to the same root in the same minute; the task's catch then
                        // reports 备份失败.
                        if (Directory.Exists(FilePath + @"\MobileDataBaseBackUp\")) Directory.Move(FilePath + @"\MobileDataBaseBackUp\", FilePath + info2);

                        // Saves the chosen root, which ShowLocalBackUpCommand uses directly in
                        // this mode the next time the flyout opens.
                        OptionXMLManager option = new OptionXMLManager();
                        option.SaveXmlElementValue(OptionXmlSystemSetting.LOCALIZATION_SELECT_PATH_NODE_NAME, this.FilePath);
                    }
                    else
                    {
                        // File mode copies the database named by GlobalSystemParam.LocalBaseName
                        // from the program directory, always writing it as LocalBase.db and
                        // overwriting an earlier copy; if the source is missing no file is copied
                        // and the steps below still run.
                        string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName);
                        if (File.Exists(path))
                        {
                            File.Copy(path, System.IO.Path.Combine(FilePath, "LocalBase.db"), true);
                        }
                        // Saves both the root and the timestamped target: the root feeds the next
                        // backup proposal, and the target becomes the home path that
                        // ShowLocalReductionCommand starts from.
                        OptionXMLManager optionXMLManager = new OptionXMLManager();
                        optionXMLManager.SaveXmlElementValue(OptionXmlSystemSetting.LOCALIZATION_SELECT_PATH_NODE_NAME, this.UserSelectPath);
                        optionXMLManager.SaveXmlElementValue(OptionXmlSystemSetting.HOME_PATH_NODE_NAME, this.FilePath);
                    }
                    // Holds the progress view for two seconds; the property sets that follow run
                    // on the pool thread and raise PropertyChanged from there.
                    Thread.Sleep(2000);
                    LocalBackUpFlyoutIsOpen = false;
                    IsBackupShow = false;
                    CloudPngVisibility = Visibility.Visible;
                    ResultText = "备份成功";
                    IsFinalShow = true;
                    isWorking = false;
                    }
                    catch (Exception ex)
                    {
                        ShowBackupFailed(ex);
                    }
                });
            }
            catch (Exception exLaolocal)
            {
                ShowBackupFailed(exLaolocal);
            }
        }

        /// <summary>
        /// Ends a backup as failed: frees the backup and restore buttons, shows 备份失败 and logs the
        /// exception.
        /// </summary>
        private void ShowBackupFailed(Exception ex)
        {
            isWorking = false;
            ResultPic = Visibility.Hidden;
            ResultText = "备份失败";
            IsFinalShow = true;
            CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
        }

        /// <summary>
        /// 本地还原
        /// </summary>
        public void LocalReduction()
        {
            // Folder-mode restore: FilePath must be an existing directory holding the backup
            // folders. Any other path is cleared and reported through ErrorText before work
            // starts.
            ErrorText = "";
            if (string.IsNullOrEmpty(FilePath))
            {
                return;
            }
            if (!Directory.Exists(FilePath))
            {
                FilePath = "";
                ErrorText = "目录不是有效的文件目录";
                return;
            }
            if (isWorking)
            {
                return;
            }
            isWorking = true;
            CloudPngVisibility = Visibility.Collapsed;
            _ = Task.Factory.StartNew(() =>
            {
                try
                {
                    // The progress view is raised inside the task, and the two-second pause keeps
                    // it visible before the checks begin.
                    IsRecoveryShow = true;
                    Thread.Sleep(2000);
                    bool flag = false;
                    // Only the first entry in the folder is used as the backup; an empty folder
                    // ends as 还原失败 without further checks.
                    string[] array = Directory.GetFileSystemEntries(FilePath);
                    List<string> versionData = new OptionXmlCommon().GetVersionData();
                    if (array.Count<string>() <= 0)
                    {
                        ResultPic = Visibility.Hidden;
                        ResultText = "还原失败";
                        IsFinalShow = true;
                        isWorking = false;
                        return;
                    }
                    // Expects the first entry to be a folder holding a .db file named after
                    // itself. Substring from LastIndexOf keeps the separator, so entry D:\bk\X
                    // gives D:\bk\X\\X.db, while the count call below adds 1 and passes X.db.
                    string dbFile = array[0] + @"\" + array[0].Substring(array[0].LastIndexOf(@"\")).ToString() + ".db";
                    if (!File.Exists(dbFile))
                    {
                        ResultPic = Visibility.Hidden;
                        ResultText = "还原失败";
                        IsFinalShow = true;
                        isWorking = false;
                        return;
                    }
                    // Passes the backup folder, its database file name and a Version_<v>.db name
                    // built from the first entry of the option XML version list; a result below 1
                    // ends the restore with a failure text.
                    int tableCount = cloudBackupLogic.GetDataCount_L(array[0], array[0].Substring(array[0].LastIndexOf(@"\") + 1).ToString() + ".db", "Version_" + versionData[0] + ".db");
                    if (tableCount < 1)
                    {
                        ResultPic = Visibility.Hidden;
                        ResultText = "备份失败";
                        IsFinalShow = true;
                        isWorking = false;
                        return;
                    }
                    // The copy and the per-khda script runs happen in GetReductionTable(), which
                    // reads FilePath again and returns false on any exception.
                    flag = GetReductionTable();
                    if (!flag)
                    {
                        ResultPic = Visibility.Hidden;
                        ResultText = "还原失败";
                        IsFinalShow = true;
                        isWorking = false;
                        return;
                    }
                    Thread.Sleep(2000);
                    IsRecoveryShow = false;
                    CloudPngVisibility = Visibility.Visible;
                    ResultText = "还原成功";
                    IsFinalShow = true;
                    isWorking = false;
                }
                catch (Exception ex)
                {
                    // Any exception, including an empty version list at versionData[0], lands
                    // here; it clears isWorking, shows 还原失败 and logs.
                    isWorking = false;
                    ResultPic = Visibility.Hidden;
                    ResultText = "还原失败";
                    IsFinalShow = true;
                    CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
                }
            });
        }
        /// <summary>
        /// 还原本地数据库
        /// </summary>
        public void LocalReduction2()
        {
            try
            {
                // File-mode restore, step one: checks the chosen archive against the local
                // database before DoingMethod starts the work. No isWorking check happens until
                // DoingMethod.
                ErrorText = "";
                if (string.IsNullOrEmpty(FilePath))
                {
                    return;
                }
                // A path that is not an existing file is cleared without a message.
                if (!File.Exists(FilePath))
                {
                    FilePath = "";
                    return;
                }
                // Splits at the last backslash, so D:\bk\a.rar gives directory D:\bk and name
                // a.rar. Both are kept in fields because the confirm command may call DoingMethod
                // later.
                reductionDbPath = FilePath.Substring(0, FilePath.LastIndexOf('\\'));
                reductionDbName = FilePath.Substring(FilePath.LastIndexOf('\\') + 1);
                try
                {
                    // The return value is dropped; an exception from this call or from
                    // IsCheckCpInfo is turned into the missing-tables message by the catch below.
                    _ = new IntelligentReportDataCheckLogic().SchemaLocal_Viewsc(FilePath);
                    String cpInfo = String.Empty;
                    // A failed check with an empty cpInfo is a structure mismatch and stops with a
                    // message. A failed check that fills cpInfo opens the prompt, and the restore
                    // then goes on only through BtnCpInfoQrYesCommand.
                    if (!cloudBackupLogic.IsCheckCpInfo(reductionDbPath, reductionDbName, ref cpInfo))
                    {
                        if (String.IsNullOrEmpty(cpInfo))
                        {
                            ErrorText = "数据库/视图/存储过程不一致，无法进行该操作";
                        }
                        else
                        {
                            IsOpenCpInfoQr = true;
                        }
                        return;
                    }
                }
                catch (Exception)
                {
                    ErrorText = String.Format("订单库{0}数据不正确,该订单库缺少相关的表\n请下载最新的订单库覆盖当前数据库进行更新\n或者重新生成订单库", GlobalSystemParam.SysName);
                    return;
                }
                // Checks passed: start the background restore with the stored directory and name.
                DoingMethod();
            }
            catch (Exception ex)
            {
                isWorking = false;
                ResultPic = Visibility.Hidden;
                ResultText = "还原失败";
                IsFinalShow = true;
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
            }
        }
        /// <summary>
        /// This is reached both from LocalReduction2 and from the prompt's yes button. The
        /// isWorking guard keeps a second click from starting a parallel restore. Every exit path
        /// of the task clears the flag again, including an exception, which is caught and reported
        /// as a failed restore.
        /// </summary>
        public void DoingMethod()
        {
            if (isWorking)
            {
                return;
            }
            isWorking = true;
            CloudPngVisibility = Visibility.Collapsed;
            Task.Factory.StartNew(() =>
            {
                try
                {
                IsRecoveryShow = true;
                Thread.Sleep(2000);
                bool flag = false;
                // Rebuilds LocalReductionModelList from the stored archive; false means an
                // exception there and ends as 还原失败 before any table SQL runs.
                flag = GetReductionTable(reductionDbPath, reductionDbName);
                if (!flag)
                {
                    ResultPic = Visibility.Hidden;
                    ResultText = "还原失败";
                    IsFinalShow = true;
                    isWorking = false;
                    return;
                }
                // ClearData runs only after the table list was built successfully, so a failed
                // list build returns before it.
                if (IsClearData)
                {
                    cloudBackupLogic.ClearData();
                }
                Thread.Sleep(2000);
                LocalReductionProgressFlyoutIsOpen = true;
                // Tables run in list order, one SQL list each, with a two-second pause before
                // each. With three rows: after row 0 it is Complete and row 1 is Wait, and after
                // row 2 nothing further is marked.
                for (int i = 0; i < LocalReductionModelList.Count; i++)
                {
                    Thread.Sleep(2000);
                    cloudBackupLogic.ExcuteSql(LocalReductionModelList[i].HySqlList);
                    // Two specific tables get an extra update call right after their SQL runs.
                    if ("ETRIMP_BGD".Equals(LocalReductionModelList[i].HyTableName))
                    {
                        cloudBackupLogic.UpdateBgdDataCjUnit();
                    }
                    else if ("ETRIMP_FP".Equals(LocalReductionModelList[i].HyTableName))
                    {
                        cloudBackupLogic.UpdateFpJhrq();
                    }
                    // Invoke blocks until the UI thread has run the delegate, so the captured i
                    // still holds this iteration's value.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        LocalReductionModelList[i].HyShowCurrentProgress = ShowCurrentProgress.Complete;
                        if (i < LocalReductionModelList.Count - 1)
                        {
                            LocalReductionModelList[i + 1].HyShowCurrentProgress = ShowCurrentProgress.Wait;
                        }
                    }));
                }
                // The follow-up calls have their own try: a failure is logged under DataRestore
                // and the restore is still reported as successful.
                PlatformProcessing processing = new PlatformProcessing();
                try
                {
                    if (!IsClearData)
                    {
                        processing.BackupRestoreUpdateBgd();
                    }
                    // default(...) is the enum's zero value, so DeleteJlhxData runs only when the
                    // current declare system type is that value.
                    if (GlobalSystemParam.CurrentSBVersionType == default(CommonEnum.DeclareSystemType))
                    {
                        processing.DeleteJlhxData();
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "DataRestore");
                }
                LocalReductionProgressFlyoutIsOpen = false;
                IsRecoveryShow = false;
                CloudPngVisibility = Visibility.Visible;
                ResultText = "还原成功";
                IsFinalShow = true;
                isWorking = false;
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above closes the progress flyout, clears
                    // isWorking and reports 还原失败.
                    LocalReductionProgressFlyoutIsOpen = false;
                    isWorking = false;
                    ResultPic = Visibility.Hidden;
                    ResultText = "还原失败";
                    IsFinalShow = true;
                    CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
                }
            });
        }
        /// <summary>
        /// 按客户档案更新本地数据库
        /// </summary>
        public bool GetReductionTable()
        {
            try
            {
                // Looks up the khda records for the current NsrdjNo; a missing KhdaList key leaves
                // an empty list, which is still passed to the folder copy.
                SDQueryRequestEntity request = new SDQueryRequestEntity();
                request.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                Dictionary<string, object> queryResult = platformDataLogic.SDQueryKhdaInfo(request);
                List<khda_info> khdaInfoList = new List<khda_info>();
                if (queryResult.ContainsKey("KhdaList"))
                {
                    khdaInfoList = (List<khda_info>)queryResult["KhdaList"];
                }
                // Copies the backup folder in FilePath into the program directory along with that
                // list; then every khda returned by GetAllKhdaData has its database checked and
                // scripted.
                CommonFunctions.CopyRestoreDirectory(new object[] { FilePath, System.AppDomain.CurrentDomain.BaseDirectory, khdaInfoList });
                List<string> khdaList = platformDataLogic.GetAllKhdaData();
                foreach (string khda in khdaList)
                {
                    string[] names = new string[5];
                    names[0] = @"DataBase\";
                    names[1] = khda;
                    names[2] = @"\";
                    names[3] = khda;
                    // For khda K1 the name becomes DataBase\K1\K1.db, relative to the program
                    // directory.
                    names[4] = ".db";
                    // ExecuteScript and Schema_Viewsc work through the global LocalBaseName, so it
                    // is switched to each customer database in turn. After each check it
                    // is set back to LocalBase.db.
                    GlobalSystemParam.LocalBaseName = string.Concat(names);
                    if (localCheckLogic.Schema_Viewsc(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName)))
                    {
                        PlatformProcessing processing = new PlatformProcessing();
                        // IsManufacturingOrForeignTrade is called with an empty string, and only
                        // the result 1 selects the manufacturing script.
                        bool isManufacturing = processing.IsManufacturingOrForeignTrade("") == "1";
                        processing.ExecuteScript(isManufacturing);
                        GlobalSystemParam.LocalBaseName = "LocalBase.db";
                    }
                    else
                    {
                        // A failed schema check is logged and the loop moves on to the next khda;
                        // it does not make the method return false.
                        CommonFunctions.WriteExceptionLog(new Exception("本地数据库结构校验失败"), GlobalSystemParam.LocalBaseName);
                        GlobalSystemParam.LocalBaseName = "LocalBase.db";
                    }
                }
            }
            catch
            {
                // Resetting here matters because LocalBackUp copies whatever file LocalBaseName
                // names; an exception mid-loop would otherwise leave it pointing at a khda
                // database.
                GlobalSystemParam.LocalBaseName = "LocalBase.db";
                return false;
            }
            return true;
        }

        /// <summary>
        /// File-mode table plan: for each local table that has rows in the archive, it works out
        /// the shared columns and a marker flag and builds the restore SQL, filling
        /// LocalReductionModelList for DoingMethod. Returns false on any exception and true
        /// otherwise, even when no table qualifies.
        /// </summary>
        public bool GetReductionTable(string _dbPath, string _dbName)
        {
            try
            {
                // The key is the table name and the value is the display text shown for that row.
                Dictionary<String, String> localbaseTableName = cloudBackupLogic.GetLocalHYList();//本地表名称
                // Rows from an earlier run are removed so the list holds only this archive's
                // tables.
                if (LocalReductionModelList != null)
                {
                    LocalReductionModelList.Clear();

                }
                else
                {
                    LocalReductionModelList = new ObservableCollection<LocalReductionModel>();
                }
                Int32 N = 0;//备份条数
                bool flagtmp = true;
                // In merge mode the primary-key cleanup against the archive runs before any table
                // is listed; it reads the archive through FilePath, the same file that _dbPath and
                // _dbName name.
                if (!IsClearData)
                {
                    cloudBackupLogic.ClearnMxForPrimaryKey(FilePath, localbaseTableName);
                }
                //备份文件是否缺少合作状态字段
                bool isCheckGjBack = !cloudBackupLogic.Get_table_data("ETRIMP_MOBILE_VERSION_LOG", FilePath).Columns.Contains("THIRD_PARTY_COOPERATION_STUTAS");
                // isCheckGjBack goes to every table's SQL builder as needUpd; it is true when the
                // archive's version log table lacks the cooperation status column.
                foreach (KeyValuePair<String, String> dddd in localbaseTableName)
                {
                    // N is the archive's row count for this table; tables with no rows in the
                    // archive get no row and no SQL.
                    N = cloudBackupLogic.GetTabCount(_dbPath, _dbName, dddd.Key);
                    if (N >= 1)
                    {

                        List<string> tableFieldStr = new List<string>();

                        //获取备份文件表结构
                        DataTable backTbStruct = (DataTable)cloudBackupLogic.Get_table_data(dddd.Key, FilePath);

                        //获取本地文件表结构
                        DataTable localTbStruct = (DataTable)cloudBackupLogic.Get_table_data(dddd.Key, "");
                        // A table is listed unless it is the version log table in merge mode while
                        // the local copy already has rows, so that table is kept as it is when
                        // merging; when clearing, every table with archive rows is listed.
                        string isHaveTableStr = string.Empty;
                        //备份文件包含的表文本比较
                        if (IsClearData || dddd.Key != "ETRIMP_MOBILE_VERSION_LOG"
                            || cloudBackupLogic.GetLocalTabCount(dddd.Key) <= 0)
                        {
                            // isHaveTableStr names a marker column the local table has, and for
                            // the version log table the second column wins when both exist. It is
                            // cleared below when the archive has the same column, so a non-empty
                            // HyFlag means the local table has the marker and the archive does
                            // not.
                            if (localTbStruct.Columns.Contains("ISHAVEALLKHDABAK"))
                            {
                                isHaveTableStr = "ISHAVEALLKHDABAK";
                            }
                            if (dddd.Key == "ETRIMP_MOBILE_VERSION_LOG"
                                && localTbStruct.Columns.Contains("ISSHOWGETBACKMSG_SUANTA"))
                            {
                                isHaveTableStr = "ISSHOWGETBACKMSG_SUANTA";
                            }
                            //遍历备份文件表结构的字段
                            foreach (DataColumn dbColumn in backTbStruct.Columns)
                            {
                                // Only columns present in both structures are restored, in the
                                // archive's column order and trimmed; for example, archive A,B,C
                                // against local A,C,D gives A,C.
                                if (!localTbStruct.Columns.Contains(dbColumn.ColumnName))
                                {
                                    continue;
                                }
                                tableFieldStr.Add(dbColumn.ColumnName.Trim());
                                if (isHaveTableStr == "ISHAVEALLKHDABAK" && dbColumn.ColumnName == "ISHAVEALLKHDABAK")
                                {
                                    isHaveTableStr = "";
                                }
                                else if (isHaveTableStr == "ISSHOWGETBACKMSG_SUANTA" && dbColumn.ColumnName == "ISSHOWGETBACKMSG_SUANTA")
                                {
                                    isHaveTableStr = "";
                                }
                            }
                            //创建模型
                            LocalReductionModel lm = new LocalReductionModel();
                            //赋值属性
                            lm.HyTableName = dddd.Key;
                            lm.HyTableText = dddd.Value;
                            lm.HyDataRowsCount = N;
                            // HyTablecount takes the local table's row count as Get_table_data
                            // returned it, and the primary key is taken from the local table's
                            // first column.
                            lm.HyTablecount = localTbStruct.Rows.Count;
                            lm.HyPrimaryKey = localTbStruct.Columns[0].ColumnName;
                            lm.HyTableField = tableFieldStr;
                            lm.HyFlag = isHaveTableStr;
                            // The SQL is built now, while FilePath and IsClearData hold this run's
                            // values, and DoingMethod executes it later.
                            lm.HySqlList = Get_Delete_FG_sql(lm, isCheckGjBack);
                            // Only the first listed table starts in the Wait state; each of the
                            // others gets it when DoingMethod completes the table before it.
                            if (flagtmp) lm.HyShowCurrentProgress = ShowCurrentProgress.Wait;
                            //显示到datagrid
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                LocalReductionModelList.Add(lm);
                            }));
                            flagtmp = false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 本地数据恢复SQL
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public List<String> Get_Delete_FG_sql(LocalReductionModel c, bool needUpd = false)
        {
            // Wraps the single statement string from Pj_RestoreData_sql_fg in a list, passing the
            // table name, key, shared fields, marker flag, archive path, clear mode and needUpd,
            // which is false when a caller omits it.
            List<String> facsql = new List<String> { cloudBackupLogic.Pj_RestoreData_sql_fg(c.HyTableName, c.HyPrimaryKey, c.HyTableField,c.HyFlag, FilePath, IsClearData,needUpd) };
            return facsql;
        }
        #endregion
    }
}
