/*
 * Runs a count-down while a verification code is fetched, and loads, checks and saves registration
 * state for the view model. InitUI reads a stored start time from the option XML. If fewer than
 * ShowRemianNum seconds have passed, it takes the elapsed seconds off the count and starts a
 * one-second timer; CountdownTimer_Elapsed then counts down to zero. SetDLGridVisible resets the
 * same count-down state on the UI thread before applying a connection page. DLRegistCheck,
 * SaveDeclareMode and LoadEnterpriseRegistInfo share EnterpriseInfo and GlobalSystemParam, and
 * each logs any exception rather than throwing it.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        public void InitUI()
        {
            OptionXmlCommon optionXmlCommon = new OptionXmlCommon();
            // The count-down is resumed only when a start time was stored; otherwise the fields
            // below are simply cleared.
            if (!optionXmlCommon.IsNullOrEmpty("DecSystem.Content.StartTime"))
            {
                string startTime = (string)optionXmlCommon.GetNodeContent("DecSystem.Content.StartTime", string.Empty);
                // Convert.ToDateTime parses with the current culture, and nothing in InitUI
                // catches a string that fails to parse.
                TimeSpan time = DateTime.Now.Subtract(Convert.ToDateTime(startTime));
                double Seconds = time.TotalSeconds;
                if (Seconds <= ShowRemianNum)
                {
                    // Convert.ToInt32 rounds to the nearest whole number, so with a count of 300
                    // and 40.6 seconds elapsed, the remaining count is 300 - 41 = 259.
                    ShowRemianNum = ShowRemianNum - Convert.ToInt32(Seconds);
                    RegisterMessage = "远程下载验证码需较长时间，请耐心等待1-3分钟";
                    NetState = Visibility.Visible;
                    VerificationTextIsEnabled = false;
                    RemianNumVisibility = Visibility.Visible;
                    //开启倒计时
                    N666Wvs8mLo = new System.Timers.Timer(1000);
                    // Without a SynchronizingObject, a System.Timers.Timer raises Elapsed on a
                    // thread-pool thread, so the handler sets these properties off the UI thread.
                    N666Wvs8mLo.Elapsed += (CountdownTimer_Elapsed);
                    N666Wvs8mLo.AutoReset = true;
                    // AutoReset makes the event repeat every second; setting Enabled starts the
                    // timer at once.
                    N666Wvs8mLo.Enabled = true;
                }
            }
            // These five display fields are cleared whether or not a count-down was started.
            this.EnterpriseInfo.ShowRegistVerificationCode = "";
            this.EnterpriseInfo.ShowExportVerificationCode = "";
            this.EnterpriseInfo.ShowRegistHisDataVerificationCode = "";
            this.EnterpriseInfo.ShowExportHisDataVerificationCode = "";
            this.EnterpriseInfo.ShowQuestionContent = "";
        }

        /// <summary>
        /// 倒计时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CountdownTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick removes one second. A count of 259 reaches zero after 259 ticks.
            ShowRemianNum = ShowRemianNum - 1;
            if (ShowRemianNum == 0)
            {
                VerificationTextIsEnabled = true;
                // Stopping and disposing ends the ticks, so the zero branch runs once per timer.
                N666Wvs8mLo.Stop();
                N666Wvs8mLo.Dispose();
                // The count goes back to 300 seconds, ready for the next wait.
                ShowRemianNum = 300;
                RemianNumVisibility = Visibility.Collapsed;
                RegisterMessage = "验证码会在5分钟后过期，需获取新验证码，请在2分钟内获取验证码，并点击'上传和办理'按钮进行报关/检申.";
                NetState = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 设置表格显示信息
        /// </summary>
        /// <param name="page"></param>
        public void SetDLGridVisible(int page)
        {
            // Dispatcher.Invoke runs the body on the UI thread and blocks the caller until it has
            // finished.
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                VerificationTextIsEnabled = true;
                NetState = Visibility.Collapsed;
                ShowRemianNum = 300;
                RemianNumVisibility = Visibility.Collapsed;
                // This stops further ticks without disposing the timer (a stopped one stands from
                // the start; InitUI or state 3 replace it by a running count-down).
                N666Wvs8mLo.Enabled = false;
                // Page 0 clears the message and question text. Pages 1 to 4 each clear one
                // verification code. Then the panels of connection state `page` (1..6) are shown.
                if (page == 0)
                {
                    RegisterMessage = "";
                    this.EnterpriseInfo.ShowQuestionContent = "";
                }
                if (page == 1)
                {
                    this.EnterpriseInfo.ShowRegistVerificationCode = "";
                }
                if (page == 2)
                {
                    this.EnterpriseInfo.ShowRegistHisDataVerificationCode = "";
                }
                if (page == 3)
                {
                    this.EnterpriseInfo.ShowExportVerificationCode = "";
                }
                if (page == 4)
                {
                    this.EnterpriseInfo.ShowExportHisDataVerificationCode = "";
                }
                // ApplyConnectState runs last, so it sees the reset count-down state and the
                // cleared fields.
                new o96CZX2FYtyZcm7hMGv { Irgq49ZQtYT = this, Uduq46G3Q14 = page }.ApplyConnectState();
            }), new object[0]);
        }

        /// <summary>
        /// 判断注册信息是否正确
        /// </summary>
        /// <returns></returns>
        public bool DLRegistCheck()
        {
            // Any exception is logged and turned into a failed check.
            try
            {
                string str;
                // On this path the serial certificates are looked up with the codes entered in
                // EnterpriseInfo, and CurrentSerialCertificate is left as it was.
                if (Lil6WDfeZ4F)
                {
                    str = string.Empty;
                    ETRIMP_Common.GlobalSystemParam.SerialCertificateList = new InterfaceClassLibrary().GetVerificationSerial(EnterpriseInfo.AreaCode, EnterpriseInfo.RegistCode,
                        EnterpriseInfo.AgentCode, ref str);
                    if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null || ETRIMP_Common.GlobalSystemParam.SerialCertificateList.Count == 0)
                    {
                        return false;
                    }
                    // The outcome of the certificate-file check is kept in T5n6WLC1qMb as well as
                    // being returned.
                    T5n6WLC1qMb = new InterfaceClassLibrary().CheckCertUsable(VerificationDLFilePath);
                    lgA6netcXiL.RegistCode = EnterpriseInfo.RegistCode;
                    return T5n6WLC1qMb;
                }
                //1、先验证序列证书
                str = string.Empty;
                // On this path the lookup uses an empty area code and passes lgA6netcXiL.AgentCode
                // for both code arguments.
                ETRIMP_Common.GlobalSystemParam.SerialCertificateList = new InterfaceClassLibrary().GetVerificationSerial("", lgA6netcXiL.AgentCode, lgA6netcXiL.AgentCode, ref str);
                if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null || ETRIMP_Common.GlobalSystemParam.SerialCertificateList.Count == 0)
                {
                    return false;
                }
                // The first certificate in the list becomes the current one.
                ETRIMP_Common.GlobalSystemParam.CurrentSerialCertificate = ETRIMP_Common.GlobalSystemParam.SerialCertificateList[0];
                //2、再验证离线认证证书
                bool isSuccess = new InterfaceClassLibrary().CheckCertUsable("");
                // A failed certificate check returns false at once. With IsAnyCompanyLogin set, a
                // passing check is returned without any code matching.
                if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin || !isSuccess)
                {
                    return isSuccess;
                }
                // PadLeft adds leading zeros up to the stored length. For example, an entered "42"
                // against a stored "0042" becomes "0042" and matches. An entry longer than the
                // stored code is not shortened, so it cannot match.
                if (EnterpriseInfo.AreaCode.PadLeft(lgA6netcXiL.AreaCode.Length, '0') != lgA6netcXiL.AreaCode)
                {
                    return false;
                }
                // Either the registration code or the agent code may match the stored agent code
                // after padding.
                if (EnterpriseInfo.RegistCode.PadLeft(lgA6netcXiL.AgentCode.Length, '0') == lgA6netcXiL.AgentCode
                    || EnterpriseInfo.AgentCode.PadLeft(lgA6netcXiL.AgentCode.Length, '0') == lgA6netcXiL.AgentCode)
                {
                    return isSuccess;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.LogInfo(ex, "业务办理");
                return false;
            }
        }

        /// <summary>
        /// 保存申报模式
        /// </summary>
        private bool SaveDeclareMode()
        {
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string localBaseName = ETRIMP_Common.GlobalSystemParam.LocalBaseName;
                // With IsAnyCompanyLogin set, only the file copy is done: no declare system type
                // is set and no registration info is saved.
                if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                {
                    string companyBaseFile = Path.Combine(baseDirectory, "", "" + localBaseName);
                    if (!File.Exists(companyBaseFile))
                    {
                        return false;
                    }
                    // The copy overwrites any existing file at the destination.
                    File.Copy(companyBaseFile, Path.Combine(baseDirectory, localBaseName), true);
                    return true;
                }

                string modeBaseFile;
                // ProductOrForeign chooses the declare system type recorded in GlobalSystemParam
                // before the file is copied.
                if (ProductOrForeign)
                {
                    ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.单机版;
                    modeBaseFile = Path.Combine(baseDirectory, "", "" + localBaseName);
                }
                else
                {
                    ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.业务现场版;
                    modeBaseFile = Path.Combine(baseDirectory, "", "" + localBaseName);
                }
                if (!File.Exists(modeBaseFile))
                {
                    return false;
                }
                File.Copy(modeBaseFile, Path.Combine(baseDirectory, localBaseName), true);
                // The four entered codes are saved only after the file copy has succeeded.
                G4J6nETq7Jx.SaveRegistInfo(EnterpriseInfo.AreaCode, EnterpriseInfo.CustomsCode, EnterpriseInfo.RegistCode, EnterpriseInfo.AgentCode);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogInfo(ex, "业务办理");
                return false;
            }
        }

        private void LoadEnterpriseRegistInfo()
        {
            try
            {
                // During a historical data import with a blank key, the method returns and leaves
                // IsEnabled and the displayed codes as they are.
                if (HistoricalDataImport && string.IsNullOrWhiteSpace(this.OcV6nWj6Jto))
                {
                    return;
                }
                if (!string.IsNullOrWhiteSpace(this.OcV6nWj6Jto))
                {
                    string declareMode = G4J6nETq7Jx.GetDeclareMode(this.OcV6nWj6Jto);
                    if (!string.IsNullOrWhiteSpace(declareMode))
                    {
                        // Each flag is set by whether its digit appears in the mode string, so
                        // "01" sets both and "2" clears both.
                        this.ProductOrForeign = declareMode.Contains("0");
                        this.ProductRadio = declareMode.Contains("1");
                    }
                    // The using block disposes the DataSet once the row has been read.
                    using (DataSet dataSet = G4J6nETq7Jx.GetRegistInfo(this.OcV6nWj6Jto))
                    {
                        // Only the first row of the first table is used. When there is no row, the
                        // fields and IsEnabled stay unchanged.
                        if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                        {
                            DataRow row = dataSet.Tables[0].Rows[0];
                            this.EnterpriseInfo.ShowRegistVerificationCode = row["ShowRegistVerificationCode"].ToString();
                            this.EnterpriseInfo.ShowExportVerificationCode = row["ShowExportVerificationCode"].ToString();
                            this.EnterpriseInfo.ShowRegistHisDataVerificationCode = row["ShowRegistHisDataVerificationCode"].ToString();
                            this.EnterpriseInfo.ShowExportHisDataVerificationCode = row["ShowExportHisDataVerificationCode"].ToString();
                            this.EnterpriseInfo.ShowQuestionContent = this.OcV6nWj6Jto;
                            // Editing is switched off once stored registration info has been
                            // shown.
                            this.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // A blank key switches editing back on and clears all displayed codes.
                    this.IsEnabled = true;
                    this.EnterpriseInfo.ShowRegistVerificationCode = "";
                    this.EnterpriseInfo.ShowExportVerificationCode = "";
                    this.EnterpriseInfo.ShowRegistHisDataVerificationCode = "";
                    this.EnterpriseInfo.ShowExportHisDataVerificationCode = "";
                    this.EnterpriseInfo.ShowQuestionContent = "";
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the method returns nothing, so callers
                // cannot tell that it failed.
                LogHelper.LogInfo(ex, "业务办理");
            }
        }
    }
}
