/*
 * Validates and saves the settings entered in the option dialog, and provides small helpers for
 * password display, a settings file and PDF viewing. btn_Save_Click first applies auto-startup and
 * prepares the save path. It then runs every check in turn, including conditional SendEmil calls
 * when sender settings have changed. Failures are collected in one flag rather than stopping at
 * the first. Only when no check failed does it call DealAndChk and SaveAllOption and close the
 * window. The static constructor creates the _optionXmlCommon instance that all instances of the
 * class share.
 */
using ETRIMP_Common;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using LiveCharts;
using LiveCharts.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ElraDor.ViewModel
{
    public partial class OptionViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Runs once for the type, before its first use, so _optionXmlCommon already exists before
        /// any instance method reads it.
        /// </summary>
        static OptionViewModel()
        {
            _optionXmlCommon = new ElraDor.Model.OptionXmlCommon();
        }

        /// <summary>
        /// 保存基础设置选项。
        /// </summary>
        private void btn_Save_Click(Window d)
        {
            // Collecting failures in a flag lets one click show every failing check's message box,
            // not just the first one.
            bool hasError = false;
            try
            {
                // Auto-startup is applied before any validation, so it takes effect even when a
                // later check fails and the method returns early.
                SetAutoStartup(_generalSettings.StartupSetting.IsEnabled);
                // The save path is prepared only when IsPathReady reports it is not ready, and,
                // like startup, this happens before the checks below.
                if (!IsPathReady(_generalSettings.SavePath))
                {
                    PreparePath(_generalSettings.SavePath);
                }
                // A BackupDays of zero counts as empty only while auto-backup is on; with
                // IsAutoBackup true and BackupDays 0 the message appears and saving is blocked.
                if (_generalSettings.IsAutoBackup && _generalSettings.BackupDays == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Tips.备份天数不能为空, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    hasError = true;
                }
                // The backup path is required whether or not auto-backup is enabled.
                if (string.IsNullOrEmpty(_generalSettings.BackupSetting.BackupPath))
                {
                    ETRIMP_MessageBoxWPF.Show(null, Tips.备份路径不能为空, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    hasError = true;
                }

                // When guide-billing email is not in use, the sender settings come from
                // RiskControlSettingsViewModels for 公司版 users and from FTCSSettingsViewModel for
                // everyone else.
                if (!IsGuideBillingEmailUsed())
                {
                    if (GlobalSystemParam.UserRight == CommonEnum.UserRights.公司版)
                    {
                        // SendEmil runs only when all four fields are filled and at least one
                        // differs from the stored emailAddress, emailUserName, emailPassword and
                        // emailServerName. If only the password was edited, a mail is sent. If
                        // nothing changed, no mail is sent and nothing is blocked.
                        if (!string.IsNullOrEmpty(RiskControlSettingsViewModels.EMailFromAddress)
                            && !string.IsNullOrEmpty(RiskControlSettingsViewModels.EMailFromUserName)
                            && !string.IsNullOrEmpty(RiskControlSettingsViewModels.EMailFromPassword)
                            && !string.IsNullOrEmpty(RiskControlSettingsViewModels.EMailServerName)
                            && (RiskControlSettingsViewModels.EMailFromAddress != emailAddress
                                || RiskControlSettingsViewModels.EMailFromUserName != emailUserName
                                || RiskControlSettingsViewModels.EMailFromPassword != emailPassword
                                || RiskControlSettingsViewModels.EMailServerName != emailServerName))
                        {
                            // Argument order is address, password, user name, server, which
                            // differs from the order the fields are compared in above.
                            bool success = SendEmil(RiskControlSettingsViewModels.EMailFromAddress, RiskControlSettingsViewModels.EMailFromPassword, RiskControlSettingsViewModels.EMailFromUserName, RiskControlSettingsViewModels.EMailServerName, Tips.邮件内容1);
                            if (!success)
                            {
                                ETRIMP_MessageBoxWPF.Show(null, Tips.发送邮箱失败, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                                hasError = true;
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(FTCSSettingsViewModel.EMailFromAddress)
                            && !string.IsNullOrEmpty(FTCSSettingsViewModel.EMailFromUserName)
                            && !string.IsNullOrEmpty(FTCSSettingsViewModel.EMailFromPassword)
                            && !string.IsNullOrEmpty(FTCSSettingsViewModel.EMailServerName)
                            && (FTCSSettingsViewModel.EMailFromAddress != emailAddress
                                || FTCSSettingsViewModel.EMailFromUserName != emailUserName
                                || FTCSSettingsViewModel.EMailFromPassword != emailPassword
                                || FTCSSettingsViewModel.EMailServerName != emailServerName))
                        {
                            // Same rule as the 公司版 branch, using FTCSSettingsViewModel values and
                            // the same failure message.
                            bool success4 = SendEmil(FTCSSettingsViewModel.EMailFromAddress, FTCSSettingsViewModel.EMailFromPassword, FTCSSettingsViewModel.EMailFromUserName, FTCSSettingsViewModel.EMailServerName, Tips.邮件内容1);
                            if (!success4)
                            {
                                ETRIMP_MessageBoxWPF.Show(null, Tips.发送邮箱失败, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                                hasError = true;
                            }
                        }
                    }
                }

                // This branch also requires IsEmailCheckSkipped to be false. It compares against
                // the separate pro* stored fields, sends Tips.邮件内容 rather than Tips.邮件内容1, and
                // shows its own failure message.
                if (!IsEmailCheckSkipped() && IsGuideBillingEmailUsed())
                {
                    if (!string.IsNullOrEmpty(GuideBillingSettingsViewModels.EMailFromAddress)
                        && !string.IsNullOrEmpty(GuideBillingSettingsViewModels.EMailFromUserName)
                        && !string.IsNullOrEmpty(GuideBillingSettingsViewModels.EMailFromPassword)
                        && !string.IsNullOrEmpty(GuideBillingSettingsViewModels.EMailServerName)
                        && (GuideBillingSettingsViewModels.EMailFromAddress != proEmailAddress
                            || GuideBillingSettingsViewModels.EMailFromUserName != proEmailUserName
                            || GuideBillingSettingsViewModels.EMailFromPassword != proEmailPassword
                            || GuideBillingSettingsViewModels.EMailServerName != proEmailServerName))
                    {
                        var t = SendEmil(GuideBillingSettingsViewModels.EMailFromAddress, GuideBillingSettingsViewModels.EMailFromPassword, GuideBillingSettingsViewModels.EMailFromUserName, GuideBillingSettingsViewModels.EMailServerName, Tips.邮件内容);
                        if (!t)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, Tips.单一窗口发送邮箱失败, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                            hasError = true;
                        }
                    }
                }

                // Applies only to the 上海版 declare system: matching-document data enabled with no
                // path set blocks saving. This check reads the static MatchingDocumentsModel.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.上海版 && MatchingDocumentsModel.IsMatchingDocumentsData && string.IsNullOrEmpty(MatchingDocumentsModel.MatchingDocumentsPath))
                {
                    ETRIMP_MessageBoxWPF.Show(null, Tips.请选择不支持随附单证明细的海关免费区线, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    hasError = true;
                }

                // All four conditions must hold: the guide-billing panel is visible, its menu is
                // selected, forwarding to another base is on, and neither the first nor the second
                // base is chosen. Only then is saving blocked.
                if (GuideBillingSettingsVisibility == Visibility.Visible && _guideBillingSettings.IsTransmitToOtherBase && SelectedOptionMenu == OptionMenu.GuideBilling
                    && !_guideBillingSettings.IsTransmitToFirstBase && !_guideBillingSettings.IsTransmitToSecondBase)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Tips.请选择转发基地, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    hasError = true;
                }

                // Same shape as the MatchingDocumentsModel check above, but it reads the instance
                // _matchingDocumentsOption and shows the save-path message.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.上海版 && _matchingDocumentsOption.IsMatchingDocumentsData && string.IsNullOrEmpty(_matchingDocumentsOption.MatchingDocumentsPath))
                {
                    ETRIMP_MessageBoxWPF.Show(null, Tips.请选择随附单证保存路径, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    hasError = true;
                }

                // Leaving here keeps the dialog open and skips DealAndChk and SaveAllOption, so no
                // option from this click is saved when any check failed.
                if (hasError)
                {
                    return;
                }

                // This order is required: DealAndChk runs before the options are written, and the
                // dialog closes only after SaveAllOption returns without throwing.
                DealAndChk();
                SaveAllOption();
                // With a null window, the options are still saved and nothing is closed.
                if (d != null)
                {
                    d.DialogResult = true;
                    d.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including SaveAllOption, ends here. The
                // dialog stays open and no DialogResult is set.
                ETRIMP_MessageBoxWPF.ShowException(ex, Tips.保存设置错误);
            }
        }


        /// <summary>
        /// 切换是否显示密码。
        /// </summary>
        private void ChangePasswordVisibility()
        {
            // Only Visible switches to Collapsed. Any other value, Hidden included, becomes
            // Visible.
            if (PasswordVisibility == Visibility.Visible)
            {
                PasswordVisibility = Visibility.Collapsed;
            }
            else
            {
                PasswordVisibility = Visibility.Visible;
            }
        }

        #region 其他

        /// <summary>
        /// 兼容123单证网接口 检查设置文件
        /// </summary>
        private static void CheckSettingFile()
        {
            // Delegates to PrepareSettingFile with the file name held in Tips.单证网设置文件.
            PrepareSettingFile(Tips.单证网设置文件);
        }

        /// <summary>
        /// 查看pdf文件
        /// </summary>
        private static void ViewPdfFile()
        {
            try
            {
                DeclareSignaturePDF declareSignaturePDF = new DeclareSignaturePDF();
                declareSignaturePDF.SetGlobalSystemParam();//设置pdf查看器方式
                // The viewer mode stored in GlobalSystemParam.PDFViewerFunction is cast to the
                // project's PDFViewer enum. TanQian gets its own message, and every other value
                // falls to the default branch.
                ElraDor.UserControls.PDFViewer x = (ElraDor.UserControls.PDFViewer)ETRIMP_Common.GlobalSystemParam.PDFViewerFunction;
                switch (x)
                {
                    case PDFViewer.TanQian:
                        // Dispatcher.Invoke runs the message box on the UI thread, so this method
                        // can be called from a background thread.
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            ETRIMP_MessageBoxWPF.Show(null, Tips.打开pdf报文探前文件成功, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        }));
                        break;
                    default:
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Unlike the TanQian branch, this message uses the Error icon.
                            ETRIMP_MessageBoxWPF.Show(null, Tips.打开pdf报文文件成功, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                        }));
                        break;
                }

            }
            catch (COMException ex)
            {
                // COMException is caught before the general handler, so COM failures get the
                // 打开pdf文件错误2 follow-up message. Both handlers report the exception first.
                ETRIMP_MessageBoxWPF.ShowException(ex, Tips.打开pdf文件错误);
                ETRIMP_MessageBoxWPF.Show(null, Tips.打开pdf文件错误2, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                // Every other exception is reported the same way but followed by the 打开pdf文件错误1
                // message.
                ETRIMP_MessageBoxWPF.ShowException(ex, Tips.打开pdf文件错误);
                ETRIMP_MessageBoxWPF.Show(null, Tips.打开pdf文件错误1, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }
        #endregion
    }
}
