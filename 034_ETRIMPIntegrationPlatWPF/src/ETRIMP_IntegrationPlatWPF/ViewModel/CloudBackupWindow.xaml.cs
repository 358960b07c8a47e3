/*
 * Backs the cloud and local backup and restore window: it exposes bindable state and commands, and
 * hands the file, database and cloud work to CloudBackupLogic and DataOperationFunctions. For a
 * cloud backup, StartBackup hands RunBackup to a task; RunBackup checks cloud access, may open the
 * password flyout, then calls UploadBackup. For a cloud restore, CheckCloudBackup lists the
 * backups as radio buttons, then RestoreSelectedBackup downloads and imports the chosen one on a
 * task. For local work, ExecuteBrowse makes a timestamped target folder for RunLocalBackup, and
 * CheckLocalReduction vets a package before RunLocalReduction builds one LocalReductionModel per
 * table and runs its SQL. _isRunning keeps the local jobs from overlapping, _syncPasswordToLocal
 * records which cloud flow a password prompt interrupted, and _filePath is shared by both local
 * flows.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{

    partial class CloudBackupViewModel : ObservableObject
    {
        /// <summary>
        /// Starts with an empty backup-name list, empty text fields, _syncPasswordToLocal true and
        /// isFG true, so a cloud restore uses the GetString(2084) lead-in value unless the view
        /// clears isFG.
        /// </summary>
        public CloudBackupViewModel()
        {
            this._backupLogic = new CloudBackupLogic();
            this._fileOperation = new DataOperationFunctions();
            this._backupFileNames = new List<string>();
            _syncPasswordToLocal = true;
            // ResultText starts with resource 470, the same text RunLocalReduction writes on
            // success; a successful cloud restore does not overwrite it.
            _resultText = GetString(470);
            _resultText2 = "";
            _password = string.Empty;
            // Stays collapsed until CheckCloudBackup finds that listing the cloud files failed or
            // returned nothing.
            _resultNoData = Visibility.Collapsed;
            _pwsMsg = string.Empty;
            // Created here so FillBackupList can add buttons to it without a null check.
            _fileNameRDList = new ObservableCollection<RadioButton>();
            _isFG = true;
            _filePath = string.Empty;
            _errorText = string.Empty;
            _reductionDirectory = string.Empty;
            _reductionFileName = string.Empty;
        }

        #region 属性字段

        private readonly CloudBackupLogic _backupLogic; //备份Logic
        private readonly DataOperationFunctions _fileOperation; //文件操作

        //数据库文件名数组
        private List<string> _backupFileNames;
        /// <summary>
        /// True when the password prompt came from RunBackup, false when it came from
        /// CheckCloudBackup; after a successful password update, SubmitPassword reads it to resume
        /// the backup or to list the cloud backups again.
        /// </summary>
        private bool _syncPasswordToLocal;
        private string _passwordOldPop;
        private string _passwordNewPop;
        private string _passwordNewConfirmPop;
        private string _selectState;
        private bool _isBackupShow;
        private bool _isRecoveryShow;
        private bool _isSelectBackupShow;
        private Visibility _resultPic;
        private string _resultText;
        private string _resultText2;
        private bool _isFinalShow;
        private bool _passwordFlyout;
        private bool _isOpenUpdPassword;
        private string _resetPasswordText;
        private string _resetPasswordPath;
        private string _passwordOld;
        private string _passwordNew;
        private string _passwordNewConfirm;
        private string _haiGuanDaiMa;
        private bool _isOpenPasswordReset;
        private string _password;
        private Visibility _resultNoData;
        private string _pwsMsg;
        private ObservableCollection<RadioButton> _fileNameRDList;
        private bool _isFG;
        /// <summary>
        /// Last access or operation code from CheckCloudBackup, RunBackup or UploadBackup; 0 means
        /// success, and CheckCloudBackup sets -1 when the cloud list is empty. BackupResult exposes
        /// it read-only.
        /// </summary>
        private int _resultCode;
        private bool _localBackUpFlyoutIsOpen;
        private bool _localReductionFlyoutIsOpen;
        private bool _localReductionProgressFlyoutIsOpen;
        /// <summary>
        /// Shared by both local flows. For backup it holds the timestamped folder made by
        /// ExecuteBrowse; for restore it holds the package file picked in ExecuteReductionBrowse,
        /// so picking in one flow replaces the other's value.
        /// </summary>
        private string _filePath;
        private Visibility _cloudPngVisibility;
        /// <summary>
        /// When false, the restore first clears rows that clash on primary key and skips the
        /// GetString(2212) table if it already has local rows; when true, ClearData runs before any
        /// table SQL.
        /// </summary>
        private bool _isClearData;
        private string _errorText;
        private ObservableCollection<LocalReductionModel> _localReductionModelList;
        /// <summary>
        /// Set before a local backup or restore task starts and cleared by that task on each
        /// outcome it reports. StartLocalBackup and StartLocalReduction return without doing
        /// anything while it is set.
        /// </summary>
        private bool _isRunning;
        private bool _isOpenCpInfoQr;
        /// <summary>
        /// This field and the next one are split from _filePath at its last backslash by
        /// CheckLocalReduction, and again by RunLocalReduction for Statistician logins;
        /// DeleteReductionTempDirectory builds its target under this directory.
        /// </summary>
        private string _reductionDirectory;
        private string _reductionFileName;

        /// <summary>
        /// This property and the next two hold inline error texts for the change-password dialog;
        /// ExecuteBtnUpdPassword empties all three before validating, so only the current failure
        /// is shown.
        /// </summary>
        public string PasswordOldPop
        {
            get => _passwordOldPop;
            set
            {
                _passwordOldPop = value;
                // Each setter here raises the notification even when the value is unchanged, and
                // passes a name fetched through GetString; a binding refreshes only when that
                // string equals the bound property's name, so each resource id must stay paired
                // with its property.
                RaisePropertyChanged(GetString(484));
            }
        }
        public string PasswordNewPop
        {
            get => _passwordNewPop;
            set
            {
                _passwordNewPop = value;
                RaisePropertyChanged(GetString(516));
            }
        }
        public string PasswordNewConfirmPop
        {
            get => _passwordNewConfirmPop;
            set
            {
                _passwordNewConfirmPop = value;
                RaisePropertyChanged(GetString(548));
            }
        }
        /// <summary>
        /// StartBackup sets this to GetString(1686) and ExecuteRecovery sets it to GetString(2520),
        /// so the view can tell which cloud flow is active.
        /// </summary>
        public string SelectState
        {
            get => _selectState;
            set
            {
                _selectState = value;
                RaisePropertyChanged(GetString(594));
            }
        }

        public bool IsBackupShow
        {
            get => _isBackupShow;
            set
            {
                _isBackupShow = value;
                RaisePropertyChanged(GetString(620));
            }
        }

        public bool IsRecoveryShow
        {
            get => _isRecoveryShow;
            set
            {
                _isRecoveryShow = value;
                RaisePropertyChanged(GetString(648));
            }
        }

        public bool IsSelectBackupShow
        {
            get => _isSelectBackupShow;
            set
            {
                _isSelectBackupShow = value;
                RaisePropertyChanged(GetString(680));
            }
        }

        /// <summary>
        /// The field starts at default(Visibility), which is Visible; the failure paths of each job
        /// set it to Hidden.
        /// </summary>
        public Visibility ResultPic
        {
            get => _resultPic;
            set
            {
                _resultPic = value;
                RaisePropertyChanged(GetString(720));
            }
        }

        public string ResultText
        {
            get => _resultText;
            set
            {
                _resultText = value;
                RaisePropertyChanged(GetString(742));
            }
        }

        /// <summary>
        /// Second result line, filled only by RunLocalBackup with the server error message;
        /// StartLocalBackup clears it before each run.
        /// </summary>
        public string ResultText2
        {
            get => _resultText2;
            set
            {
                _resultText2 = value;
                RaisePropertyChanged(GetString(766));
            }
        }
        /// <summary>
        /// Set to true at the end of each background job so the view shows ResultText and
        /// ResultPic.
        /// </summary>
        public bool IsFinalShow
        {
            get => _isFinalShow;
            set
            {
                _isFinalShow = value;
                RaisePropertyChanged(GetString(792));
            }
        }

        /// <summary>
        /// Opened when no cloud password is stored or when the access check returns 2 or 3, and
        /// closed once access succeeds.
        /// </summary>
        public bool PasswordFlyout
        {
            get => _passwordFlyout;
            set
            {
                _passwordFlyout = value;
                RaisePropertyChanged(GetString(818));
            }
        }

        public bool IsOpenUpdPassword
        {
            get => _isOpenUpdPassword;
            set
            {
                _isOpenUpdPassword = value;
                RaisePropertyChanged(GetString(850));
            }
        }
        public string ResetPasswordText
        {
            get => _resetPasswordText;
            set
            {
                _resetPasswordText = value;
                RaisePropertyChanged(GetString(888));
            }
        }
        public string ResetPasswordPath
        {
            get => _resetPasswordPath;
            set
            {
                _resetPasswordPath = value;
                RaisePropertyChanged(GetString(926));
            }
        }
        public string PasswordOld
        {
            get => _passwordOld;
            set
            {
                _passwordOld = value;
                RaisePropertyChanged(GetString(964));
            }
        }
        public string PasswordNew
        {
            get => _passwordNew;
            set
            {
                _passwordNew = value;
                RaisePropertyChanged(GetString(990));
            }
        }
        public string PasswordNewConfirm
        {
            get => _passwordNewConfirm;
            set
            {
                _passwordNewConfirm = value;
                RaisePropertyChanged(GetString(1016));
            }
        }
        /// <summary>
        /// Filled from SysInformation.SysInfo.Cpcode each time ExecuteUpdPassword opens the
        /// change-password dialog.
        /// </summary>
        public string HaiGuanDaiMa
        {
            get => _haiGuanDaiMa;
            set
            {
                _haiGuanDaiMa = value;
                RaisePropertyChanged(GetString(1056));
            }
        }
        public bool IsOpenPasswordReset
        {
            get => _isOpenPasswordReset;
            set
            {
                _isOpenPasswordReset = value;
                RaisePropertyChanged(GetString(1084));
            }
        }
        /// <summary>
        /// Text that SubmitPassword sends to UpdateCloudPW. The access checks fill it with the
        /// stored password on codes 2 and 3, and the reset and change flows fill it with the new
        /// password.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(GetString(1126));
            }
        }

        public Visibility ResultNoData
        {
            get => _resultNoData;
            set
            {
                _resultNoData = value;
                RaisePropertyChanged(GetString(1146));
            }
        }

        public string PwsMsg
        {
            get => _pwsMsg;
            set
            {
                _pwsMsg = value;
                RaisePropertyChanged(GetString(1174));
            }
        }
        /// <summary>
        /// One radio button per display name, built by FillBackupList. ExecuteSelectedBackupData
        /// reads the Content of the checked button, and GetBackupFileName maps that text back to a
        /// stored file name.
        /// </summary>
        public ObservableCollection<RadioButton> fileNameRDList
        {
            get { return _fileNameRDList; }
            set { _fileNameRDList = value; RaisePropertyChanged(GetString(1190)); }
        }
        /// <summary>
        /// Chooses the value GetLeadinData returns, which RestoreCloudBackup copies into
        /// OSSParam.LeadinData before downloading.
        /// </summary>
        public bool isFG
        {
            get => _isFG;
            set
            {
                _isFG = value;
                RaisePropertyChanged(GetString(1222));
            }
        }

        /// <summary>
        /// Read-only view of _resultCode for callers outside the view model.
        /// </summary>
        public int BackupResult { get { return _resultCode; } }

        public bool LocalBackUpFlyoutIsOpen
        {
            get => _localBackUpFlyoutIsOpen;
            set
            {
                _localBackUpFlyoutIsOpen = value;
                RaisePropertyChanged(GetString(1234));
            }
        }

        public bool LocalReductionFlyoutIsOpen
        {
            get => _localReductionFlyoutIsOpen;
            set
            {
                _localReductionFlyoutIsOpen = value;
                RaisePropertyChanged(GetString(1284));
            }
        }

        public bool LocalReductionProgressFlyoutIsOpen
        {
            get => _localReductionProgressFlyoutIsOpen;
            set
            {
                _localReductionProgressFlyoutIsOpen = value;
                RaisePropertyChanged(GetString(1340));
            }
        }
        /// <summary>
        /// Setting the property notifies the view, while most methods read _filePath directly; both
        /// always hold the same value.
        /// </summary>
        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                RaisePropertyChanged(GetString(1412));
            }
        }
        public Visibility CloudPngVisibility
        {
            get => _cloudPngVisibility;
            set
            {
                _cloudPngVisibility = value;
                RaisePropertyChanged(GetString(1432));
            }
        }

        /// <summary>
        /// Mirrors _isClearData. RunLocalReduction reads the property, while ShowLocalReduction and
        /// Pj_RestoreData_sql read the field.
        /// </summary>
        public bool IsClearData
        {
            get => _isClearData;
            set
            {
                _isClearData = value;
                RaisePropertyChanged(GetString(1472));
            }
        }
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged(GetString(1498));
            }
        }
        /// <summary>
        /// Null until the first ShowLocalReduction call creates it; after that, each restore clears
        /// it and refills it on the UI thread.
        /// </summary>
        public ObservableCollection<LocalReductionModel> LocalReductionModelList
        {
            get { return _localReductionModelList; }
            set { _localReductionModelList = value; RaisePropertyChanged(GetString(1520)); }
        }

        /// <summary>
        /// Opens the confirm dialog when IsCheckCpInfo reports a mismatch together with a message;
        /// the Yes and No commands close it again.
        /// </summary>
        public bool IsOpenCpInfoQr
        {
            get => _isOpenCpInfoQr;
            set
            {
                _isOpenCpInfoQr = value;
                RaisePropertyChanged(GetString(1570));
            }
        }

        #endregion

        #region 命令绑定

        /// <summary>
        /// 备份命令
        /// </summary>
        public ICommand BackupCommand { get { return new RelayCommand(ExecuteBackup); } }

        /// <summary>
        /// 修改密码命令
        /// </summary>
        public ICommand PasswordEditCommand { get { return new RelayCommand(ExecutePasswordEdit); } }

        /// <summary>
        /// 选择备份数据命令
        /// </summary>
        public ICommand SelectedBackupDataCommand { get { return new RelayCommand(ExecuteSelectedBackupData); } }

        /// <summary>
        /// 重置密码命令
        /// </summary>
        public ICommand ResetPassword { get { return new RelayCommand(ExecuteResetPassword); } }
        /// <summary>
        /// 修改密码命令
        /// </summary>
        public ICommand UpdPassword { get { return new RelayCommand(ExecuteUpdPassword); } }
        /// <summary>
        /// 重置密码-执行命令
        /// </summary>
        public ICommand BtnResetPassword { get { return new RelayCommand(ExecuteBtnResetPassword); } }
        /// <summary>
        /// 修改密码-执行命令
        /// </summary>
        public ICommand BtnUpdPassword { get { return new RelayCommand(ExecuteBtnUpdPassword); } }
        /// <summary>
        /// 还原命令
        /// </summary>
        public ICommand RecoveryCommand { get { return new RelayCommand(ExecuteRecovery); } }


        /// <summary>
        /// As with the commands above, each getter builds a new RelayCommand on every read instead
        /// of caching one.
        /// </summary>
        public ICommand ShowLocalBackUpCommand { get { return new RelayCommand(ExecuteShowLocalBackUp); } }

        public ICommand LocalBackUpCommand { get { return new RelayCommand(ExecuteLocalBackUp); } }

        public ICommand ShowLocalReductionCommand { get { return new RelayCommand(ExecuteShowLocalReduction); } }

        public ICommand LocalReductionCommand { get { return new RelayCommand(ExecuteLocalReduction); } }

        public ICommand BrowseCommand { get { return new RelayCommand(ExecuteBrowse); } }

        public ICommand ReductionBrowseCommand { get { return new RelayCommand(ExecuteReductionBrowse); } }

        public ICommand BtnCpInfoQrYesCommand { get { return new RelayCommand(ExecuteCpInfoQrYes); } }

        public ICommand BtnCpInfoQrNoCommand { get { return new RelayCommand(ExecuteCpInfoQrNo); } }
        #endregion

        /// <summary>
        /// Messages, property-change names, path pieces and table and column names in this class
        /// are all looked up here by numeric id.
        /// </summary>
        private static string GetString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        #region 方法绑定

        /// <summary>
        /// 修改密码操作
        /// </summary>
        private void SubmitPassword()
        {
            try
            {
                // A positive count from UpdateCloudPW is the only path that changes anything; on
                // zero or less nothing happens and no message is shown, and exceptions are only
                // logged.
                if (_backupLogic.UpdateCloudPW(Password) > 0)
                {
                    // Stored in the shared config object that RunBackup and CheckCloudBackup later
                    // pass to CheckCloudAccess.
                    SysInformation.SysCfgInfo.CloudApp.Password = Password;

                    //是否同步新密码至本地
                    if (_syncPasswordToLocal)
                    {
                        // Set by RunBackup, so the interrupted backup starts again from its access
                        // check.
                        StartBackup();
                    }
                    else
                    {
                        // Set by CheckCloudBackup, so the cloud backup list is requested again
                        // with the new password.
                        CheckCloudBackup();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(1602));
            }
        }


        #region 备份
        /// <summary>
        /// Runs on the UI thread. It starts RunBackup only when CheckBAXX passes; otherwise it
        /// shows an information box and starts nothing.
        /// </summary>
        private void StartBackup()
        {
            // 检查BAXX是否存在，存在则表示备份过数据。
            if (_backupLogic.CheckBAXX())
            {
                SelectState = GetString(1686);
                IsBackupShow = true;
                // The task is not awaited; RunBackup reports back only through the properties it
                // sets.
                Task.Factory.StartNew(RunBackup);
                return;
            }
            ETRIMP_MessageBoxWPF.Show(null, GetString(1634), ETRIMP_MessageBoxCaption.Inform, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// Runs on the UI thread for ExecuteRecovery and SubmitPassword. It makes the same access
        /// checks as RunBackup, but on success it lists the cloud backups as radio buttons instead
        /// of uploading.
        /// </summary>
        private void CheckCloudBackup()
        {
            List<object> objResult;
            // Called before the config password is read, so the check below sees whatever
            // GetCloudPwd loaded.
            _backupLogic.GetCloudPwd();
            if (string.IsNullOrEmpty(SysInformation.SysCfgInfo.CloudApp.Password))
            {
                PasswordFlyout = true;
                PwsMsg = GetString(1694);
                // False makes SubmitPassword come back here after the user enters a password.
                _syncPasswordToLocal = false;
                return;
            }
            objResult = _backupLogic.CheckCloudAccess(GlobalSystemParam.Cpcode, SysInformation.SysCfgInfo.CloudApp.Password);
            // The first element of the returned list is the access code. Codes 1, 2 and 3 are
            // handled below; any other value falls through to listing the backups.
            _resultCode = int.Parse(objResult[0].ToString());

            if (_resultCode == 1)
            {
                // Code 1: a password is requested with ResetOrRegistPwd(false) and stored; the
                // method then returns without listing backups.
                objResult = _backupLogic.ResetOrRegistPwd(false);
                if (int.Parse(objResult[0].ToString()) != 0)
                {
                    return;
                }
                SysInformation.SysCfgInfo.CloudApp.Password = objResult[1].ToString();
                // Text file named from the Cpcode between two resource pieces; an existing file is
                // left untouched and is not rewritten.
                string pwdFile = string.Concat(GetString(1724), GlobalSystemParam.Cpcode, GetString(1734));
                if (File.Exists(pwdFile))
                {
                    return;
                }
                _backupLogic.SaveCloudPwdToTxt(pwdFile, objResult[1].ToString());
                return;
            }
            if (_resultCode == 2 || _resultCode == 3)
            {
                // Codes 2 and 3 prefill the field with the stored password; code 2 also formats
                // the remainingErrorTimes count into the message, and code 3 uses a message with
                // no arguments.
                Password = SysInformation.SysCfgInfo.CloudApp.Password;
                if (_resultCode == 2)
                {
                    PwsMsg = string.Format(GetString(1746), OSSParam.ossAccessInfo.remainingErrorTimes);
                }
                else
                {
                    PwsMsg = string.Format(GetString(1792), new object[0]);
                }
                PasswordFlyout = true;
                _syncPasswordToLocal = false;
                return;
            }

            PasswordFlyout = false;
            List<string> lstFileName = new List<string>();
            // The array serves as an out parameter. The list is read back through objArray[0], not
            // lstFileName, so the code sees whatever GetCloudFileList left in that slot.
            object[] objArray = new object[1];
            objArray[0] = lstFileName;
            _resultCode = _backupLogic.GetCloudFileList(OSSParam.ossAccessInfo, objArray, false);
            if (_resultCode != 0)
            {
                // A nonzero listing code leaves _resultCode at that code and shows the no-data
                // marker.
                ResultNoData = Visibility.Visible;
                return;
            }
            if (((List<string>)objArray[0]).Count > 0)
            {
                // Full names are kept so that GetBackupFileName can later turn the chosen display
                // text back into a file name.
                _backupFileNames = (List<string>)objArray[0];
                FillBackupList((List<string>)objArray[0]);
                return;
            }
            // An empty list is reported as -1 with the same no-data marker.
            _resultCode = -1;
            ResultNoData = Visibility.Visible;
        }

        /// <summary>
        /// Returns 0 on success, or the first nonzero code from listing, XML export or upload.
        /// OSSParam.CloudDBPath points at the cloud work folder only while this runs and is reset
        /// to null on every exit, including the exception path.
        /// </summary>
        private int UploadBackup()
        {
            try
            {
                int iResult = 0;
                List<string> lstFileName = new List<string>();

                object[] objArray = new object[1];
                objArray[0] = lstFileName;
                // The list is fetched first: a failure here stops before anything is copied, and
                // the list is passed to UpLoadFile at the end.
                iResult = _backupLogic.GetCloudFileList(OSSParam.ossAccessInfo, objArray, false);
                if (iResult != 0)
                {
                    OSSParam.CloudDBPath = null;
                    return iResult;
                }

                string cloudPath = string.Concat(OSSParam.AppBase, GetString(1830));
                OSSParam.CloudDBPath = cloudPath;
                if (!Directory.Exists(cloudPath))
                {
                    Directory.CreateDirectory(cloudPath);
                }

                object[] xmlArray;
                // Statistician logins reach the database through _fileOperation. The server file
                // is copied under a temporary name, that copy is downloaded into the cloud folder
                // as GetString(1848), and then the copy is deleted. Any-company logins build both
                // names from SeverBaseName; other logins use fixed resource names.
                if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Statistician)
                {
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        string serverFile = string.Concat(GetString(1874), GlobalSystemParam.SeverBaseName, GetString(1904));
                        _fileOperation.CopyFile(string.Concat(new string[] {
                            GetString(1874),
                            GlobalSystemParam.SeverBaseName,
                            GetString(1888),
                            GlobalSystemParam.SeverBaseName,
                            GetString(1894)
                        }), serverFile, true);
                        _fileOperation.DownLoadFile(Path.Combine(OSSParam.CloudDBPath, GetString(1848)), serverFile);
                        _fileOperation.DeleteFile(serverFile);
                    }
                    else
                    {
                        _fileOperation.CopyFile(GetString(1848), GetString(1932), true);
                        _fileOperation.DownLoadFile(Path.Combine(OSSParam.CloudDBPath, GetString(1848)), GetString(1932));
                        _fileOperation.DeleteFile(GetString(1932));
                    }
                }
                else
                {
                    // FileCopy takes an array of source, destination and overwrite flag. The
                    // source is a single AppBase file for Offline logins and for Agent client
                    // logins that are not any-company; otherwise it is a nested path built from
                    // Cpcode and NsrdjNo.
                    object[] copyArray = new object[3];
                    if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Offline
                        || (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Agent && !GlobalSystemParam.IsAnyCompanyLogin && GlobalSystemParam.IsDLClientLogin))
                    {
                        copyArray[0] = string.Concat(OSSParam.AppBase, GetString(1848));
                    }
                    else
                    {
                        copyArray[0] = string.Concat(new string[] {
                            OSSParam.AppBase,
                            GetString(1874),
                            GlobalSystemParam.Cpcode,
                            GlobalSystemParam.NsrdjNo,
                            GetString(1888),
                            GlobalSystemParam.Cpcode,
                            GlobalSystemParam.NsrdjNo,
                            GetString(1894)
                        });
                    }
                    copyArray[1] = string.Concat(cloudPath, GetString(1848));
                    copyArray[2] = true;
                    _backupLogic.FileCopy(copyArray);
                }

                // GetXMLDate also works through an array of temp folder, a false flag and a result
                // slot; the code is read from slot 2 after the call, and only 0 goes on to upload.
                xmlArray = new object[3];
                xmlArray[0] = _backupLogic.GetTempFloderPath();
                xmlArray[1] = false;
                xmlArray[2] = 0;
                _backupLogic.GetXMLDate(xmlArray);
                iResult = (int)xmlArray[2];
                if (iResult == 0)
                {
                    iResult = _backupLogic.UpLoadFile((List<string>)objArray[0], false);
                }

                OSSParam.CloudDBPath = null;
                return iResult;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(1972));
                OSSParam.CloudDBPath = null;
                // An exception returns a nonzero value, so callers show the failure text.
                return -1;
            }
        }

        /// <summary>
        /// Downloads the chosen cloud backup and imports it. The return value is 0 on success, and
        /// nonzero when the download or import fails or an exception occurs.
        /// </summary>
        private int RestoreCloudBackup(string backupName)
        {
            try
            {
                int num = -1;
                // The display text is mapped back to the stored name; when nothing matches, the
                // result is an empty string and it is still passed to the download.
                string str = GetBackupFileName(backupName);
                // Set before the download so the chosen isFG value is in place for the download
                // and import calls.
                OSSParam.LeadinData = GetLeadinData();
                num = _backupLogic.DownLoadBackUpFile(str);
                if (num == 0)
                {
                    num = _backupLogic.ImportData();
                    if (num != 0)
                    {
                        return num;
                    }
                    // Runs only after a successful import, and only when IsNeedFlzl is set.
                    if (GlobalSystemParam.IsNeedFlzl)
                    {
                        _backupLogic.UpdateFlzlWithOSS(str);
                    }
                }
                OSSParam.CloudDBPath = null;
                return num;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(1602));
                OSSParam.CloudDBPath = null;
                return -1;
            }
        }


        /// <summary>
        /// Picks at most six names to show. If the first name contains the GetString(1986) marker,
        /// it takes up to three marked names from the front, then up to three names walking
        /// backward from the end. Otherwise it takes the last three. For example, with names m0,
        /// m1, x2, x3, x4 where only the m names are marked, the list becomes m0, m1, x4, x3, x2
        /// before sorting.
        /// </summary>
        private void FillBackupList(List<string> lstTemp)
        {
            List<string> list = new List<string>();
            if (lstTemp.Count > 0)
            {
                int index;
                int num6;
                if (lstTemp[0].Contains(GetString(1986)))
                {
                    foreach (string str in lstTemp)
                    {
                        if (list.Count >= 3)
                        {
                            break;
                        }
                        if (str.Contains(GetString(1986)))
                        {
                            list.Add(str);
                        }
                    }
                    index = lstTemp.Count - 1;
                    num6 = 0;
                    // The loop condition stops at index 1, so this backward pass never reaches the
                    // first name; that name can appear only through the marked pass above.
                    while (index > 0)
                    {
                        if (num6 >= 3)
                        {
                            break;
                        }
                        list.Add(lstTemp[index]);
                        index--;
                        num6++;
                    }
                }
                else
                {
                    int num3;
                    int num4;
                    // The unmarked case takes up to three names from the end; with two names, both
                    // are taken.
                    for (num3 = lstTemp.Count - 1, num4 = 0; num3 >= 0; num3--)
                    {
                        if (num4 >= 3)
                        {
                            break;
                        }
                        list.Add(lstTemp[num3]);
                        num4++;
                    }
                }
                // Sorted so the buttons appear in name order whichever branch picked them.
                list.Sort();
            }
            string strParameter = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                strParameter = GetBackupDisplayName(list[i]);
                if (i == 0)
                {
                    // The first button is checked, so ExecuteSelectedBackupData has a selection
                    // unless the user clears it.
                    fileNameRDList.Add(new RadioButton { Content = strParameter, GroupName = GetString(2000), IsChecked = true });
                }
                else
                {
                    fileNameRDList.Add(new RadioButton { Content = strParameter, GroupName = GetString(2000), IsChecked = false });
                }
            }
        }

        /// <summary>
        /// Builds display text from the third underscore-separated part of the name, adding a
        /// resource piece after original characters 4, 6, 8, 10, 12 and 14. With one-character
        /// pieces, a 14-character part becomes 20 characters; a shorter part makes Insert throw.
        /// Names with fewer than three parts give an empty string.
        /// </summary>
        private string GetBackupDisplayName(string name)
        {
            string[] strArray = name.Split(new char[] { '_' });
            string str = string.Empty;
            if (strArray.Length < 3)
            {
                return str;
            }
            str = strArray[2];
            str = str.Insert(4, GetString(2024));
            str = str.Insert(7, GetString(2030));
            str = str.Insert(10, GetString(2036));
            str = str.Insert(13, GetString(2042));
            str = str.Insert(16, GetString(2048));
            str = str.Insert(19, GetString(2054));
            if (name.Contains(GetString(1986)))
            {
                // Marked names get an extra suffix, which GetBackupFileName trims off again.
                str = string.Concat(str, GetString(2060));
            }
            return str;
        }
        /// <summary>
        /// Reverses GetBackupDisplayName. It trims from the end any characters found in the suffix
        /// text, removes one character at positions 4, 6, 8, 10, 12 and 14, and returns the first
        /// stored name whose third part matches. The round trip holds only when each inserted piece
        /// was one character. No match gives an empty string, and text shorter than 15 characters
        /// makes Remove throw.
        /// </summary>
        private string GetBackupFileName(string displayName)
        {
            string lastPath = string.Empty;
            string path = displayName.TrimEnd(GetString(2060).ToCharArray());
            path = path.Remove(4, 1);
            path = path.Remove(6, 1);
            path = path.Remove(8, 1);
            path = path.Remove(10, 1);
            path = path.Remove(12, 1);
            path = path.Remove(14, 1);

            foreach (var item in _backupFileNames)
            {
                string[] fileSplitResult = item.Split(new[] { '_' });
                if (fileSplitResult.Length < 3)
                {
                    continue;
                }
                if (fileSplitResult[2] != path)
                {
                    continue;
                }
                lastPath = item;
                break;
            }

            return lastPath;
        }

        private string GetLeadinData()
        {
            // isFG false selects GetString(2076); otherwise the result is GetString(2084).
            if (isFG == false)
            {
                return GetString(2076);
            }
            return GetString(2084);
        }
        #endregion

        #region 本地备份
        /// <summary>
        /// Runs on the UI thread. With no target folder, or while another local job is running, it
        /// returns without a message; otherwise it marks the job running and starts RunLocalBackup
        /// on a task.
        /// </summary>
        public void StartLocalBackup()
        {
            try
            {
                ResultText2 = "";
                if (string.IsNullOrEmpty(_filePath))
                {
                    return;
                }
                if (_isRunning)
                {
                    return;
                }
                _isRunning = true;
                CloudPngVisibility = Visibility.Collapsed;
                IsBackupShow = true;

                Task.Factory.StartNew(RunLocalBackup);
            }
            catch (Exception ex)
            {
                // Only the synchronous setup can fail here; the flag is cleared so a later attempt
                // is not blocked.
                _isRunning = false;
                ResultPic = Visibility.Hidden;
                ResultText = GetString(2092);
                IsFinalShow = true;
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
            }
        }
        #endregion

        #region 本地还原
        /// <summary>
        /// Vets the chosen package before a local restore. A missing file clears FilePath; an
        /// unreadable package or a failed check puts a message in ErrorText. A mismatch that comes
        /// with a message opens the confirm dialog instead of restoring, and only a match calls
        /// StartLocalReduction directly.
        /// </summary>
        public void CheckLocalReduction()
        {
            try
            {
                ErrorText = "";
                if (string.IsNullOrEmpty(_filePath))
                {
                    return;
                }
                if (!File.Exists(_filePath))
                {
                    FilePath = "";
                    return;
                }
                // For example, a path ending in a backslash and b.db splits into the folder before
                // that backslash and b.db. A path with no backslash makes Substring throw, which
                // the outer catch reports as a failed restore.
                _reductionDirectory = _filePath.Substring(0, _filePath.LastIndexOf('\\'));
                _reductionFileName = _filePath.Substring(_filePath.LastIndexOf('\\') + 1);
                try
                {
                    IntelligentReportDataCheckLogic obj = new IntelligentReportDataCheckLogic();
                    // Any exception from this schema check or from IsCheckCpInfo lands in the
                    // inner catch, which shows GetString(2154) with SysName and stops.
                    obj.SchemaLocal_Viewsc(_filePath);
                    // Returns a two-element array: a same-company flag, then a message.
                    object[] obj2 = (object[])_backupLogic.IsCheckCpInfo(_reductionDirectory, _reductionFileName, "");
                    bool isSameCompany = (bool)obj2[0];
                    string message = (string)obj2[1];
                    if (!isSameCompany)
                    {
                        if (!string.IsNullOrEmpty(message))
                        {
                            IsOpenCpInfoQr = true;
                        }
                        else
                        {
                            ErrorText = GetString(2106);
                        }
                        return;
                    }
                }
                catch (Exception)
                {
                    ErrorText = string.Format(GetString(2154), GlobalSystemParam.SysName);
                    return;
                }
                StartLocalReduction();
            }
            catch (Exception ex)
            {
                _isRunning = false;
                ResultPic = Visibility.Hidden;
                ResultText = GetString(2198);
                IsFinalShow = true;
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
            }
        }

        /// <summary>
        /// Shared by CheckLocalReduction and the confirm dialog's Yes command. It refuses to start
        /// a second job and hands RunLocalReduction to a task.
        /// </summary>
        public void StartLocalReduction()
        {
            if (_isRunning)
            {
                return;
            }
            _isRunning = true;
            CloudPngVisibility = Visibility.Collapsed;
            Task.Factory.StartNew(RunLocalReduction);
        }

        /// <summary>
        /// 本地还原
        /// </summary>
        /// <param name="strPath">还原包所在目录</param>
        /// <param name="strTableFiled">还原包文件名</param>
        /// <param name="strLJDW">数据库路径</param>
        /// <returns></returns>
        public bool ShowLocalReduction(string strPath, string strTableFiled, string strLJDW = "")
        {
            // Fills LocalReductionModelList with one model per table from GetLocalHYList (key is
            // the table name, value is its display text), each carrying the SQL that restores that
            // table. strLJDW, when given, replaces _filePath as the source database. Runs on the
            // restore task and returns false after logging any exception.
            Dictionary<string, string> dicLocalHYC;
            int iTabCount = 0;
            try
            {
                dicLocalHYC = _backupLogic.GetLocalHYList();

                //清空
                if (LocalReductionModelList != null)
                {
                    // The list is bound to the view, so it is cleared and filled through the
                    // dispatcher instead of directly from this background thread.
                    Application.Current.Dispatcher.Invoke(new Action(() => LocalReductionModelList.Clear()));
                }
                else
                {
                    LocalReductionModelList = new ObservableCollection<LocalReductionModel>();
                }
                iTabCount = 0;

                bool bfirst = true;

                if (!_isClearData)
                {
                    if (string.IsNullOrEmpty(strLJDW))
                    {
                        // Without clearing, rows that would clash on primary key are removed
                        // first.
                        _backupLogic.ClearnMxForPrimaryKey(_filePath, dicLocalHYC);
                    }
                    else
                    {
                        _backupLogic.ClearnMxForPrimaryKey(strLJDW, dicLocalHYC);
                    }
                }
                bool is_dwcljsf = false;
                if (string.IsNullOrEmpty(strLJDW))
                {
                    // True when the source's GetString(2212) table lacks the GetString(2238)
                    // column; Pj_RestoreData_sql receives this as its parameter named bfirst, not
                    // the local bfirst below.
                    is_dwcljsf = !(_backupLogic.Get_table_data(GetString(2212), _filePath).Columns.Contains(GetString(2238)));
                }
                else
                {
                    is_dwcljsf = !(_backupLogic.Get_table_data(GetString(2212), strLJDW).Columns.Contains(GetString(2238)));
                }
                foreach (KeyValuePair<string, string> kvp in dicLocalHYC)
                {
                    // Row count of this table inside the package; tables with no rows get no
                    // model.
                    iTabCount = _backupLogic.GetTabCount(strPath, strTableFiled, kvp.Key);
                    if (iTabCount < 1)
                    {
                        continue;
                    }
                    List<string> listTable_Field = new List<string>();

                    DataTable dtTable_Field = new DataTable();
                    if (string.IsNullOrEmpty(strLJDW))
                    {
                        dtTable_Field = _backupLogic.Get_table_data(kvp.Key, _filePath);
                    }
                    else
                    {
                        dtTable_Field = _backupLogic.Get_table_data(kvp.Key, strLJDW);
                    }

                    // Called with an empty path, which reads the same table from the local side
                    // for comparison.
                    DataTable dt = _backupLogic.Get_table_data(kvp.Key, "");

                    string pkColumn = string.Empty;

                    // Without clearing, the GetString(2212) table is skipped once it already has
                    // local rows.
                    if (!_isClearData && kvp.Key == GetString(2212) && _backupLogic.GetLocalTabCount(kvp.Key) > 0)
                    {
                        continue;
                    }

                    // pkColumn is set when the local table has GetString(2250), or GetString(2294)
                    // for table GetString(2268). It is cleared again if the source also has that
                    // column. For example, if the local side has the column and the source does
                    // not, HyFlag keeps the column name; if both have it, HyFlag is empty.
                    if (dt.Columns.Contains(GetString(2250)))
                    {
                        pkColumn = GetString(2250);
                    }
                    if (kvp.Key == GetString(2268) && dt.Columns.Contains(GetString(2294)))
                    {
                        pkColumn = GetString(2294);
                    }
                    foreach (DataColumn column in dtTable_Field.Columns)
                    {
                        // Only columns present on both sides go into the field list, so
                        // source-only columns are not restored.
                        if (!dt.Columns.Contains(column.ColumnName))
                        {
                            continue;
                        }

                        listTable_Field.Add(column.ColumnName.Trim());
                        if (pkColumn == GetString(2250) && column.ColumnName == GetString(2250))
                        {
                            pkColumn = "";
                        }
                        else if (pkColumn == GetString(2294) && column.ColumnName == GetString(2294))
                        {
                            pkColumn = "";
                        }
                    }

                    LocalReductionModel tempLRM = new LocalReductionModel();
                    tempLRM.HyTableName = kvp.Key;
                    tempLRM.HyTableText = kvp.Value;
                    tempLRM.HyDataRowsCount = iTabCount;
                    tempLRM.HyTablecount = dt.Rows.Count;
                    // dt.Columns[0] throws for a table with no columns, which ends the whole call
                    // with false.
                    tempLRM.HyPrimaryKey = dt.Columns[0].ColumnName;//离散的表还原时要指定一个主键名。
                    tempLRM.HyTableField = listTable_Field;
                    tempLRM.HyFlag = pkColumn;

                    tempLRM.HySqlList = Pj_RestoreData_sql(tempLRM, is_dwcljsf, strLJDW);
                    if (bfirst)
                    {
                        tempLRM.HyShowCurrentProgress = ShowCurrentProgress.Wait;
                    }

                    //在UI线程添加
                    Action action = delegate ()
                    {
                        LocalReductionModelList.Add(tempLRM);
                    };
                    Application.Current.Dispatcher.Invoke(action);
                    bfirst = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(2312));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns a one-element list holding the SQL text built by Pj_RestoreData_sql_fg. An empty
        /// strDataBase means the source is _filePath.
        /// </summary>
        public List<string> Pj_RestoreData_sql(LocalReductionModel localReductionModel, bool bfirst = false, string strDataBase = "")
        {
            List<string> list = new List<string>();

            if (string.IsNullOrEmpty(strDataBase))
            {
                list.Add(_backupLogic.Pj_RestoreData_sql_fg(localReductionModel.HyTableName, localReductionModel.HyPrimaryKey, localReductionModel.HyTableField, localReductionModel.HyFlag, _filePath, _isClearData, bfirst));

            }
            else
            {
                list.Add(_backupLogic.Pj_RestoreData_sql_fg(localReductionModel.HyTableName, localReductionModel.HyPrimaryKey, localReductionModel.HyTableField, localReductionModel.HyFlag, strDataBase, _isClearData, bfirst));

            }
            return (list);
        }
        #endregion
        #endregion

        #region 绑定命令

        /// <summary>
        /// 显示备份窗口命令
        /// </summary>
        private void ExecuteBackup()
        { StartBackup(); }

        /// <summary>
        /// 打开修改密码
        /// </summary>
        private void ExecutePasswordEdit()
        {

            // An empty password shows an information box and submits nothing.
            if (!string.IsNullOrEmpty(Password))
            {
                SubmitPassword();
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null, GetString(2324), ETRIMP_MessageBoxCaption.Inform, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// 选择备份数据
        /// </summary>
        private void ExecuteSelectedBackupData()
        {
            // Nothing happens until FillBackupList has added at least one button.
            if (fileNameRDList == null)
            {
                return;
            }
            if (fileNameRDList.Count == 0)
            {
                return;
            }
            IsRecoveryShow = true;
            // Only the first checked button is used; with none checked the name stays empty and
            // the restore fails inside RestoreCloudBackup.
            List<RadioButton> checkedList = fileNameRDList.Where(f => f.IsChecked == true).ToList();
            string strFielName = string.Empty;
            if (checkedList.Count > 0)
            {
                strFielName = checkedList[0].Content.ToString();
            }
            // The restore runs on a task so the UI thread is free while it downloads and imports.
            Task.Factory.StartNew(() => RestoreSelectedBackup(strFielName));
        }

        private void RestoreSelectedBackup(string backupName)
        {
            // Waits three seconds before starting the restore.
            Thread.Sleep(3000);
            try
            {
                int result = RestoreCloudBackup(backupName);
                IsFinalShow = true;
                // Only failures change the text; on success the result panel shows whatever
                // ResultText already holds.
                if (result != 0)
                {
                    ResultPic = Visibility.Hidden;
                    ResultText = GetString(2198);
                }
            }
            catch (Exception ex)
            {
                ResultPic = Visibility.Hidden;
                ResultText = GetString(2198);
                CommonFunctions.WriteExceptionLog(ex, GetString(258704));
            }
        }

        /// <summary>
        /// ResetOrRegistPwd(true) returns a code and, on code 0, the new password, which is stored,
        /// saved to a file under the export path and shown in the reset dialog. Code -88 and any
        /// other nonzero code each get their own message.
        /// </summary>
        private void ExecuteResetPassword()
        {
            try
            {
                PwsMsg = string.Empty;
                List<Object> objResult = _backupLogic.ResetOrRegistPwd(true);
                if (int.Parse(objResult[0].ToString()) == 0)
                {
                    SysInformation.SysCfgInfo.CloudApp.Password = objResult[1].ToString();
                    string exportPath = new CommonXmlManager().GetExportPath();
                    string passwordFile = string.Format(GetString(2340), exportPath, GlobalSystemParam.Cpcode);
                    _backupLogic.SaveCloudPwdToTxt(passwordFile, objResult[1].ToString());
                    ResetPasswordText = objResult[1].ToString();
                    this.ResetPasswordPath = passwordFile;
                    // Prefilled so that ExecuteBtnResetPassword can submit the new password
                    // without the user typing it.
                    Password = ResetPasswordText;
                    IsOpenUpdPassword = false;
                    IsOpenPasswordReset = true;
                }
                else if (int.Parse(objResult[0].ToString()) == -88)
                {
                    PwsMsg = GetString(2366);
                }
                else
                {
                    PwsMsg = GetString(2434);
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(2448));
            }
        }
        /// <summary>
        /// Swaps the reset dialog for the change dialog; both are never open at once through these
        /// commands.
        /// </summary>
        private void ExecuteUpdPassword()
        {
            IsOpenPasswordReset = false;
            IsOpenUpdPassword = true;
            HaiGuanDaiMa = SysInformation.SysInfo.Cpcode;
        }
        private void ExecuteBtnResetPassword()
        {
            this.IsOpenPasswordReset = false;
            // Submits the reset password already placed in Password.
            SubmitPassword();
        }
        private void ExecuteBtnUpdPassword()
        {
            PasswordNewPop = string.Empty;
            PasswordNewConfirmPop = string.Empty;
            PasswordOldPop = string.Empty;
            // CheckFirstPwd returns a two-element array: a validity flag, then the message shown
            // when the new password fails.
            object[] obj2 = (object[])_backupLogic.CheckFirstPwd(PasswordNew, "");
            bool is_first = (bool)obj2[0];
            string first_message = (string)obj2[1];
            if (is_first == false)
            {
                PasswordNewPop = first_message;
                return;
            }
            if (!PasswordNew.Equals(PasswordNewConfirm))
            {
                this.PasswordNewConfirmPop = GetString(2492);
                return;
            }
            // A nonzero code shows the text at index 3 of the result under the old-password field.
            List<Object> objResult = _backupLogic.ModifyCloudPassword(SysInformation.UserName, PasswordOld, PasswordNew);
            if (int.Parse(objResult[0].ToString()) != 0)
            {
                PasswordOldPop = objResult[3].ToString();
                return;
            }
            IsOpenUpdPassword = false;
            // After a successful change, the new password goes into the config and into Password,
            // so SubmitPassword sends it on.
            SysInformation.SysCfgInfo.CloudApp.Password = PasswordNew;
            Password = PasswordNew;
            ///如果密码更改成功，检查数据库备份情况
            SubmitPassword();
        }
        private void ExecuteRecovery()
        {
            SelectState = GetString(2520);
            IsSelectBackupShow = true;
            // Runs on the UI thread, so any network calls in CheckCloudBackup block the window
            // until they return.
            CheckCloudBackup();
        }
        private void ExecuteShowLocalBackUp()
        {
            LocalBackUpFlyoutIsOpen = true;
        }
        private void ExecuteLocalBackUp()
        {
            StartLocalBackup();
        }
        private void ExecuteShowLocalReduction()
        {
            LocalReductionFlyoutIsOpen = true;
        }
        private void ExecuteLocalReduction()
        {
            IsOpenCpInfoQr = false;
            CheckLocalReduction();
        }

        private void ExecuteBrowse()
        {
            System.Windows.Forms.FolderBrowserDialog openFilefileDialog = new System.Windows.Forms.FolderBrowserDialog();
            openFilefileDialog.Description = GetString(2528);
            // Opens at the last path, which after an earlier browse is the timestamped folder this
            // method made.
            openFilefileDialog.SelectedPath = _filePath;
            openFilefileDialog.ShowNewFolderButton = true;//是否显示新建文件夹按钮

            // Cancelling clears FilePath, which makes StartLocalBackup return without running.
            if (openFilefileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                FilePath = "";
                return;
            }

            // The folder name joins the selected path, the date in GetString(2554) format, a
            // separator, then the hour and minute, between GetString(1888) pieces.
            string[] PathforSave = new string[7];
            PathforSave[0] = openFilefileDialog.SelectedPath;
            PathforSave[1] = GetString(1888);
            PathforSave[2] = DateTime.Now.Date.ToString(GetString(2554));
            PathforSave[3] = GetString(2574);
            // Values of 9 or less get the GetString(2580) prefix; for example hour 7 becomes that
            // prefix followed by 7, while 14 stays 14.
            PathforSave[4] = (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() : string.Concat(GetString(2580), DateTime.Now.Hour.ToString()));
            PathforSave[5] = (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() : string.Concat(GetString(2580), DateTime.Now.Minute.ToString()));
            PathforSave[6] = GetString(1888);

            string strPath = string.Concat(PathforSave);
            // The folder is created as soon as it is chosen, before any backup runs.
            Directory.CreateDirectory(strPath);
            FilePath = strPath;
        }

        private void ExecuteReductionBrowse()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (!string.IsNullOrEmpty(_filePath))
            {
                // Starts in the folder of the previous selection when there is one.
                openFileDialog.InitialDirectory = Path.GetDirectoryName(_filePath);
            }
            openFileDialog.Filter = GetString(2586);
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A new pick also clears the previous error text.
                FilePath = openFileDialog.FileName;
                ErrorText = "";
                return;

            }
            FilePath = "";


        }

        private void ExecuteCpInfoQrYes()
        {
            IsOpenCpInfoQr = false;
            // The user chose to restore despite the mismatch, so the check is bypassed.
            StartLocalReduction();
        }
        private void ExecuteCpInfoQrNo()
        {
            IsOpenCpInfoQr = false;
        }
        #endregion
        /// <summary>
        /// 云端备份
        /// </summary>
        private void RunBackup()
        {
            // Runs on the task started by StartBackup. It makes the same access checks as
            // CheckCloudBackup, but with SysInformation.SysInfo.Cpcode, and on success it uploads
            // instead of listing.
            List<Object> objResult2 = null;
            // Clears the temp folder before the run and again after the upload.
            _backupLogic.ClearTempFloder();
            _backupLogic.GetCloudPwd();
            if (string.IsNullOrEmpty(SysInformation.SysCfgInfo.CloudApp.Password))
            {
                PasswordFlyout = true;
                // True makes SubmitPassword restart the backup once the user has supplied a
                // password.
                _syncPasswordToLocal = true;
                PwsMsg = GetString(1694);
                return;
            }
            objResult2 = _backupLogic.CheckCloudAccess(SysInformation.SysInfo.Cpcode, SysInformation.SysCfgInfo.CloudApp.Password);
            _resultCode = int.Parse(objResult2[0].ToString());

            // Code 1 stores a password, and writes it to a file unless that file exists, then
            // returns without uploading or showing a result.
            if (_resultCode == 1)
            {
                objResult2 = _backupLogic.ResetOrRegistPwd(false);
                if (int.Parse(objResult2[0].ToString()) != 0)
                {
                    return;
                }
                SysInformation.SysCfgInfo.CloudApp.Password = objResult2[1].ToString();
                string pwdFile = string.Concat(GetString(1724), GlobalSystemParam.Cpcode, GetString(1734));
                if (File.Exists(pwdFile))
                {
                    return;
                }
                _backupLogic.SaveCloudPwdToTxt(pwdFile, objResult2[1].ToString());
                return;
            }
            if (_resultCode == 2 || _resultCode == 3)
            {
                Password = SysInformation.SysCfgInfo.CloudApp.Password;
                if (_resultCode == 2)
                {
                    PwsMsg = string.Format(GetString(1746), OSSParam.ossAccessInfo.remainingErrorTimes);
                }
                else
                {
                    PwsMsg = string.Format(GetString(1792), new object[0]);
                }
                PasswordFlyout = true;
                _syncPasswordToLocal = true;
                return;
            }

            PasswordFlyout = false;
            _resultCode = UploadBackup();
            _backupLogic.ClearTempFloder();
            // Shows the result panel whatever the code is; only a nonzero code switches to the
            // failure picture and text.
            IsFinalShow = true;
            if (_resultCode != 0)
            {
                ResultPic = Visibility.Hidden;
                ResultText = GetString(2092);
            }
            else
            {
                ResultText = GetString(2614);
            }
        }


        /// <summary>
        /// 本地备份
        /// </summary>
        private void RunLocalBackup()
        {
            // Non-Statistician logins copy the local database file from the application folder
            // into FilePath; when that file is absent, nothing is copied and Result stays true.
            // Statistician logins download the server copy through _fileOperation, any-company
            // logins using a name built from SeverBaseName.
            bool Result = true;
            if (GlobalSystemParam.CurrentLoginStatus != LoginStatus.Statistician)
            {
                string localDataBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName);
                if (File.Exists(localDataBase))
                {
                    try
                    {
                        File.Copy(localDataBase, Path.Combine(FilePath, GetString(1848)), true);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.SysName);
                        Result = false;
                    }
                }
            }
            else if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                Result = _fileOperation.DownLoadFile(Path.Combine(FilePath, GetString(1848)), string.Concat(new string[] {
                    GetString(1874),
                    GlobalSystemParam.SeverBaseName,
                    GetString(1888),
                    GlobalSystemParam.SeverBaseName,
                    GetString(1894)
                }));
            }
            else
            {
                Result = _fileOperation.DownLoadFile(Path.Combine(FilePath, GetString(1848)), GetString(1848));
            }

            // Waits two seconds before reporting the result.
            Thread.Sleep(2000);

            if (Result == false)
            {
                _isRunning = false;
                ResultPic = Visibility.Hidden;
                // A pending server message is shown on the second line and then cleared from the
                // global, so a later run does not repeat it.
                if (!string.IsNullOrEmpty(GlobalSystemParam.ErrServersMessage))
                {
                    ResultText = GetString(2092);
                    ResultText2 = GlobalSystemParam.ErrServersMessage;
                    GlobalSystemParam.ErrServersMessage = "";
                }
                else
                {
                    ResultText = GetString(2092);
                }
                IsFinalShow = true;
                return;
            }

            // Success closes the flyout and the progress panel and shows the cloud image again
            // before reporting.
            LocalBackUpFlyoutIsOpen = false;
            IsBackupShow = false;
            CloudPngVisibility = Visibility.Visible;
            ResultText = GetString(2614);
            IsFinalShow = true;
            _isRunning = false;
        }

        /// <summary>
        /// 数据还原
        /// </summary>
        private void RunLocalReduction()
        {
            // Runs on the task started by StartLocalReduction. It builds the table list,
            // optionally clears data, runs each table's SQL in list order while moving the
            // progress marker, then does the follow-up updates. Each reported outcome clears
            // _isRunning.
            try
            {
                IsRecoveryShow = true;
                Thread.Sleep(2000);

                bool goresult = false;
                // Statistician logins first send the package to the server, then use the database
                // path it reports as the source; an empty reply at either step counts as failure.
                if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Statistician)
                {
                    string sendResult = _fileOperation.SendFile(FilePath, string.Concat(GlobalSystemParam.Cpcode, GlobalSystemParam.NsrdjNo));

                    if (string.IsNullOrEmpty(sendResult))
                    {
                        goresult = false;
                    }
                    else
                    {
                        string dataBasePath = _fileOperation.GetFilePath(sendResult);
                        if (string.IsNullOrEmpty(dataBasePath))
                        {
                            goresult = false;
                        }
                        else
                        {
                            // Split again here because the confirm dialog can start this job
                            // without a new CheckLocalReduction.
                            _reductionDirectory = _filePath.Substring(0, _filePath.LastIndexOf('\\'));
                            _reductionFileName = _filePath.Substring(_filePath.LastIndexOf('\\') + 1);
                            goresult = ShowLocalReduction(_reductionDirectory, _reductionFileName, dataBasePath);
                        }
                    }
                }
                else
                {
                    // Other logins read the package directly, using the directory and file name
                    // set by CheckLocalReduction.
                    goresult = ShowLocalReduction(_reductionDirectory, _reductionFileName, "");
                }

                if (!goresult)
                {
                    // A failed build removes the temp directory before reporting.
                    DeleteReductionTempDirectory();
                    ResultPic = Visibility.Hidden;
                    ResultText = GetString(2198);
                    IsFinalShow = true;
                    _isRunning = false;
                    return;
                }
                if (IsClearData)
                {

                    // Runs only after the table list is built, so a package that cannot be read
                    // leaves existing data in place.
                    _backupLogic.ClearData();
                }

                Thread.Sleep(2000);
                LocalReductionProgressFlyoutIsOpen = true;

                for (int i = 0; i < LocalReductionModelList.Count; i++)
                {
                    Thread.Sleep(2000);
                    // Tables run one at a time with a two-second wait before each.
                    _backupLogic.ExcuteSql(LocalReductionModelList[i].HySqlList);

                    // Two tables get a follow-up update straight after their SQL runs.
                    if (GetString(2664).Equals(LocalReductionModelList[i].HyTableName))
                    {
                        _backupLogic.UpdateBgdDataCjUnit();
                    }
                    else if (GetString(2692).Equals(LocalReductionModelList[i].HyTableName))
                    {
                        _backupLogic.UpdateFpJhrq();
                    }

                    // Copied so the delegate uses this iteration's index, not the shared loop
                    // variable.
                    int i1 = i;
                    Action action = delegate ()
                    {
                        // Marks this table Complete and the next one Wait; the last table has no
                        // successor to mark.
                        LocalReductionModelList[i1].HyShowCurrentProgress = ShowCurrentProgress.Complete;
                        if (i1 < LocalReductionModelList.Count - 1)
                        {
                            LocalReductionModelList[i1 + 1].HyShowCurrentProgress = ShowCurrentProgress.Wait;
                        }
                    };
                    Application.Current.Dispatcher.Invoke(action);
                }

                var current = new PlatformProcessing();
                // Errors in these follow-up steps are logged only and do not turn the restore into
                // a failure.
                try
                {
                    if (!_isClearData)
                    {
                        // Runs only when data was not cleared first.
                        current.BackupRestoreUpdateBgd();
                    }

                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.BusinessSurtax)
                    {
                        int iJlhxCount = current.DeleteJlhxData();
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, GetString(2722));
                }

                LocalReductionProgressFlyoutIsOpen = false;
                IsRecoveryShow = false;
                CloudPngVisibility = Visibility.Visible;
                ResultText = GetString(470);
                IsFinalShow = true;
                _isRunning = false;

                // The temp directory is removed after success is reported.
                DeleteReductionTempDirectory();
            }
            catch (Exception ex)
            {
                // An exception here is logged and reported as a failed restore.
                CommonFunctions.WriteExceptionLog(ex, GetString(2312));
                LocalReductionProgressFlyoutIsOpen = false;
                ResultPic = Visibility.Hidden;
                ResultText = GetString(2198);
                IsFinalShow = true;
                _isRunning = false;
            }
        }

        /// <summary>
        /// The directory removed sits under _reductionDirectory. Any-company logins use a name
        /// built from Cpcode and NsrdjNo; other logins use a fixed resource name.
        /// </summary>
        private void DeleteReductionTempDirectory()
        {
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                _fileOperation.DeleteDirectory(Path.Combine(_reductionDirectory, string.Concat(GetString(1874), GlobalSystemParam.Cpcode, GlobalSystemParam.NsrdjNo, GetString(2628))));
            }
            else
            {
                _fileOperation.DeleteDirectory(Path.Combine(_reductionDirectory, GetString(2642)));
            }
        }
    }
}
