/*
 * Validates the template type and year-month, polls a feedback status on a timer, downloads the
 * feedback file, and unzips and reads it for the YZQ feedback view model. The status timer's
 * Elapsed handler turns the timer off and calls QueryCommandExecute. That method either turns the
 * timer back on for another poll, records a "back" status and starts FKDownloadCommandExecute
 * through the dispatcher, or records a "noback" status and shows its text.
 * FKDownloadCommandExecute calls ReadInAuditingFeedbackFile, which resets and may set the shared
 * downloadAbandoned flag. The download checks that flag before it writes its record.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;

#endregion

namespace ZaltaVik.ViewModel {
    /// <summary>
    ///     原产地反馈
    /// </summary>
    public partial class WinYZQFKViewModel : ObservableObject {
        #region 视图绑定指令

        /// <summary>
        ///     校验模板类型与申报年月
        /// </summary>
        private bool DataStatusChangedCommandExecute() {
            // A template type is required only when IsTS is false; a null Key means nothing is
            // selected.
            if (IsTS == false && DzTypeSelectedItem.Key == null) {
                ETRIMP_MessageBoxWPF.Show(null,
                    Msg.Warning_YouNeedSelectTwo,
                    ETRIMP_MessageBoxCaption.Warning,
                    ETRIMP_MessageBoxIcon.Warning,
                    ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // An empty currentSbYm stops validation with the same warning as a missing template
            // type.
            if (string.IsNullOrEmpty(currentSbYm)) {
                ETRIMP_MessageBoxWPF.Show(null,
                    Msg.Warning_YouNeedSelectTwo,
                    ETRIMP_MessageBoxCaption.Warning,
                    ETRIMP_MessageBoxIcon.Warning,
                    ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            DateTime temp;
            // When IsTS is false, only DateFormatStr is accepted. When IsTS is true, DateFormatStr
            // is tried first and DateFormatStrTwo second. The parsed value in temp is discarded,
            // because parsing is used only as a check.
            if (IsTS == false) {
                if (DateTime.TryParseExact(SbYm, CommonKeyData.DateFormatStr,
                    null, DateTimeStyles.None, out temp) == false) {
                    ETRIMP_MessageBoxWPF.Show(null,
                        Msg.Warning_InputRightYm,
                        ETRIMP_MessageBoxCaption.Warning,
                        ETRIMP_MessageBoxIcon.Warning,
                        ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
            }
            else {
                if (DateTime.TryParseExact(SbYm, CommonKeyData.DateFormatStr,
                    null, DateTimeStyles.None, out temp) == false
                    && DateTime.TryParseExact(SbYm, CommonKeyData.DateFormatStrTwo,
                    null, DateTimeStyles.None, out temp) == false) {
                    ETRIMP_MessageBoxWPF.Show(null,
                        Msg.Warning_InputRightYm,
                        ETRIMP_MessageBoxCaption.Warning,
                        ETRIMP_MessageBoxIcon.Warning,
                        ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
            }

            // Reached only when every check passed; each failure shows a warning and returns false
            // before this.
            return true;
        }

        /// <summary>
        ///     查询反馈状态
        /// </summary>
        private void QueryCommandExecute() {
            try {
                // Only the first entry of the returned status list is used, both its Key and its
                // Value.
                var statusList = yzqFeedbackRecordLogic.QueryStatus(TheYzqFkTypeEnum.ToString());
                YZQRecordInfo yzqRecordInfo = new YZQRecordInfo();
                // Returning here leaves the timer disabled by the Elapsed handler, so an empty or
                // null result ends polling.
                if (statusList == null || !statusList.Any()) {
                    return;
                }

                // For a "back" status the timer stays off and the record is marked Success. The
                // download then runs on the dispatcher, but only if UpdateTableInfo reports true.
                if (statusList.First().Key == CommonKeyData.YzqFk_Back) {
                    statusTimer.Enabled = false;
                    yzqRecordInfo.Ctype = requestRecordId;
                    yzqRecordInfo.Templet = CommonKeyData.YzqTemplet_Back;
                    yzqRecordInfo.YZQFEEDBACKFLAG = CommonEnum.YZQFeedBackFlag.Success.ToString();
                    yzqRecordInfo.DownFileName = CommonKeyData.YzqFileName_Back;
                    if (yzqFeedbackRecordLogic.UpdateTableInfo(yzqRecordInfo)) {
                        Application.Current.Dispatcher.Invoke(new Action(() => FKDownloadCommandExecute()));
                    }
                }
                else if (statusList.First().Key == CommonKeyData.YzqFk_Noback) {
                    yzqRecordInfo.Ctype = requestRecordId;
                    yzqRecordInfo.Templet = CommonKeyData.YzqTemplet_Noback;
                    yzqRecordInfo.YZQFEEDBACKFLAG = CommonEnum.YZQFeedBackFlag.Failed.ToString();
                    yzqRecordInfo.DownFileName = "";
                    if (yzqFeedbackRecordLogic.UpdateTableInfo(yzqRecordInfo)) {
                        Application.Current.Dispatcher.Invoke(new Action(() => ZtText = statusList.First().Value));
                    }
                }
                else {
                    // Any other status key turns the timer back on, so the next Elapsed event
                    // polls again.
                    statusTimer.Enabled = true;
                }
            }
            catch (Exception ex) {
                // After an exception the timer stays disabled, and the exception message replaces
                // the status text.
                LogService.WriteException(ex, "原产地反馈");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ZtVisibility = Visibility.Hidden;
                    ZtText = ex.Message;
                }));
            }
        }

        /// <summary>
        ///     刷新历史下载记录
        /// </summary>
        private void RefreshCommandExecute() {
            try {
                // Sets the status text and then asks TextViewModel.Instance.Run to show the status
                // area; no records are reloaded here.
                ZtText = Msg.Text_LoadHistoryRecord;
                TextViewModel.Instance.Run(() => ZtVisibility = Visibility.Visible);
            }
            catch (Exception ex) {
                LogService.WriteException(ex, "刷新历史下载记录");
            }
        }

        /// <summary>
        ///     区域反馈下载
        /// </summary>
        private void FKDownloadCommandExecute() {
            try {
                string strerr = string.Empty;
                // DownLoad_FK returns the file path and fills feedbackInfo, feedbackStatus and
                // strerr by reference; strerr is later stored as the record's ErrMsg.
                FilePath = yzqFeedbackRecordLogic.DownLoad_FK(TheYzqFkTypeEnum.ToString(), ref feedbackInfo, ref feedbackStatus, ref strerr);
                Message = Msg.Text_YZQReadingFile;
                // Must run before the downloadAbandoned check below, because this call resets that
                // flag and sets it on failure.
                ReadInAuditingFeedbackFile();

                // When this flag is set the download is abandoned here; the failure message
                // appears only if confirmWindow is not null, otherwise the return is silent.
                if (downloadAbandoned) {
                    if (confirmWindow != null) {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ProgressBarVisibility = Visibility.Hidden;
                            ZtVisibility = Visibility.Hidden;
                            ETRIMP_MessageBoxWPF.Show(null, Msg.Warning_OperationFailure, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        }));
                    }
                    return;
                }

                // The status area is shown only while the download is unfinished and a
                // confirmWindow exists.
                if (IsDownLoadFinish == false && confirmWindow != null) {
                    Application.Current.Dispatcher.Invoke(new Action(() => ZtVisibility = Visibility.Visible));
                }

                if (FilePath != null) {
                    // The zip path is the text before the first '#', so "C:\\x\\a.zip#1" shows
                    // "a.zip". A path without '#' makes IndexOf return -1, Substring then throws,
                    // and the catch below handles it.
                    string zipName = FilePath.Substring(0, FilePath.IndexOf("#"));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Hidden;
                        ZtText = Path.GetFileName(zipName);
                    }));
                }

                // The download record is marked Success with the download template. Its file name
                // is Cpcode plus a suffix that depends on IsTS.
                YZQRecordInfo yzqrecordInfo = new YZQRecordInfo();
                yzqrecordInfo.Ctype = requestRecordId;
                yzqrecordInfo.Templet = CommonKeyData.YzqTemplet_Download;
                yzqrecordInfo.YZQFEEDBACKFLAG = CommonEnum.YZQFeedBackFlag.Success.ToString();
                yzqrecordInfo.ErrMsg = strerr;
                if (IsTS == false) {
                    yzqrecordInfo.DownFileName = GlobalSystemParam.Cpcode + CommonKeyData.YzqFkxx;
                }
                else {
                    yzqrecordInfo.DownFileName = GlobalSystemParam.Cpcode + CommonKeyData.YzqFkxx_TS;
                }

                // If the record update fails, the method returns and leaves the progress bar,
                // status area and result flags as they were.
                if (yzqFeedbackRecordLogic.UpdateTableInfo(yzqrecordInfo) == false) {
                    return;
                }

                if (IsTS == false) {
                    FkxxText = GlobalSystemParam.Cpcode + CommonKeyData.YzqFkxx;
                }
                else {
                    FkxxText = GlobalSystemParam.Cpcode + CommonKeyData.YzqFkxx_TS;
                }
                // Unlike the earlier updates, these property sets are not routed through the
                // dispatcher.
                ZtText = CommonEnum.YZQFeedBackFlag.Success.ToString();
                ProgressBarVisibility = Visibility.Hidden;
                ZtVisibility = Visibility.Hidden;
                IsRefresh = false;
                IsOk = true;
                FinishOpen = true;
            }
            catch (Exception ex) {
                // Any failure, including a missing '#' in FilePath, is logged and shown as a
                // warning message box.
                LogService.WriteException(ex, "区域反馈下载");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ZtVisibility = Visibility.Hidden;
                    ETRIMP_MessageBoxWPF.Show(null, ex.Message, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }));
            }
        }

        #endregion

        #region 视图绑定事件

        /// <summary>
        ///     系统定时器触发
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="e">事件触发参数</param>
        private void CoStartupTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            // Disabling first stops further Elapsed events while the query runs;
            // QueryCommandExecute alone decides whether to turn the timer back on.
            statusTimer.Enabled = false;
            QueryCommandExecute();
        }

        /// <summary>
        ///     停止并释放系统定时器
        /// </summary>
        private void StopStartupTimer() {
            // A timer that is already disabled, for example by the Elapsed handler, is neither
            // stopped nor disposed here.
            if (statusTimer != null && statusTimer.Enabled) {
                statusTimer.Stop();
                statusTimer.Dispose();
            }
        }

        #endregion

        /// <summary>
        ///     解压并读取反馈文件
        /// </summary>
        public void ReadInAuditingFeedbackFile() {
            // Reset on every call so that a failure from an earlier read does not abandon a later
            // download.
            downloadAbandoned = false;
            // An empty path, or one without the zip flag (compared in lowercase), returns with
            // nothing read and the flag still false.
            if (string.IsNullOrEmpty(FilePath)) {
                return;
            }
            if (!FilePath.ToLower().Contains(CommonKeyData.YzqFk_ZipFlag)) {
                return;
            }

            string folder = "";
            bool deleteFolder = true;
            try {
                try {
                    if (FilePath != string.Empty) {
                        // Creates the extraction folder under the application base directory; the
                        // steps below run only if the folder exists.
                        folder = Create_folder(AppDomain.CurrentDomain.BaseDirectory, CommonKeyData.YzqFk_DecryFolder, true);
                        if (Directory.Exists(folder)) {
                            // Fk_Decry_zip extracts into the folder and returns the file list.
                            // SBPath is set to the folder even when the list is empty.
                            List<string> files = CommonFunctions.Fk_Decry_zip(FilePath, folder);
                            SBPath = folder;
                            if (files != null && files.Count > 0) {
                                string firstFile = files[0].ToString();
                                // Only the first file's lowercased extension is checked; if it
                                // matches, the whole list is passed to FK_NewRead.
                                if (CommonKeyData.YzqFk_FileExtension == Path.GetExtension(firstFile).ToLower()) {
                                    FK_NewRead(files);
                                }
                            }
                        }
                    }
                    else {
                        return;
                    }
                }
                catch {
                    // the download is abandoned (FKDownloadCommandExecute stops before its record)
                    downloadAbandoned = true;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        ETRIMP_MessageBoxWPF.Show(null, Msg.Warning_OperationFailure, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK)));
                    // On failure the extraction folder is kept, so the finally block below skips
                    // deleting it.
                    deleteFolder = false;
                }
            }
            finally {
                // After a successful read or an early exit, the folder and all its contents are
                // deleted. Anything FK_NewRead needs from the extracted files must therefore be
                // read before it returns.
                if (Directory.Exists(folder) && deleteFolder) {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
