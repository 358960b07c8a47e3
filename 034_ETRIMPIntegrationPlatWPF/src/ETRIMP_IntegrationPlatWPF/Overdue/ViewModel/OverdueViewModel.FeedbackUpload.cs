/*
 * Handlers behind the overdue audit-notice screen of the OverdueViewModel partial class: they load
 * a row's details on a left click, run the smart check before an online upload, open the
 * key-content feedback dialog, run the feedback-record upload and open the data import window. The
 * smart check and the feedback-record upload follow the same pattern: server-side checks through
 * eG562MPhsmF on the current declaration held in iWr62QGdXx9, confirmation prompts, then a
 * background task. Work that touches bound properties or shows dialogs from a worker goes through
 * the application Dispatcher. The _isDeclaring flag stops a second feedback upload from starting
 * while one is running.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Entities;
using Entities.PlatFormEntities;
using DradaZo;
using DDIT.OnlineDeclare;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        #region 勾选项和初始化

        private void ListSelected(ExCommandParameter ex)
        {
            // The cast assumes the bound event always passes MouseButtonEventArgs; any other args
            // type throws InvalidCastException here.
            MouseButtonEventArgs arges = (MouseButtonEventArgs)ex.EventArgs;
            if (arges.ChangedButton == MouseButton.Left)
            {
                // Walks up the visual tree from the clicked element. A CheckBox inside a row is
                // met before the row itself, so ticking a box returns without reloading the report
                // details.
                DependencyObject dependency = arges.OriginalSource as DependencyObject;
                while (dependency != null)
                {
                    if (dependency is DataGridRow)
                    {
                        // Only a click that lands inside a DataGridRow, and not on its checkbox,
                        // reloads the details with InitReportInfo(true).
                        InitReportInfo(true);
                        return;
                    }

                    if (dependency is CheckBox)
                    {
                        return;
                    }

                    dependency = VisualTreeHelper.GetParent(dependency);
                }
            }
        }
        #endregion

        #region 智能审核

        private void SmartCheck(MetroWindow win)
        {
            try
            {
                // A count above zero from this check blocks the upload and points the user to the
                // client to correct the data; only zero goes on to the selection test.
                int countFailReport = eG562MPhsmF.CheckAllReport(_tableName, iWr62QGdXx9.strSBXH, true, iWr62QGdXx9.strSBBH);

                if (countFailReport > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(win, "智能审核有未通过项，请先下载客户端对上报数据进行修改。", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Warning);
                }
                else
                {
                    // A null SelectedDC counts as zero selected notices, which stops with a prompt
                    // to select one.
                    int count = SelectedDC?.Count() ?? 0;

                    if (count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请先选择一条税务机关审核通知。", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Inform);
                        return;
                    }

                    bool? result = ETRIMP_MessageBoxWPF.Show(null, "智能审核已通过，您确定要对" + count + "条审核通知进行网上反馈？", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.确定取消);
                    if (result == true)
                    {
                        // The upload runs on a pool thread so the modal prompt path returns at
                        // once. WaitImg is set through Dispatcher.Invoke, which blocks until the
                        // UI thread has applied it, then the worker pauses 80 ms before uploading.
                        Task.Factory.StartNew(() =>
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = true;
                            }));

                            Thread.Sleep(80);

                            UploadReportByWebservice();
                        });
                    }
                }


            }
            catch (Exception ex)
            {
                // Only exceptions raised on the calling thread reach this handler, shown with
                // error code 33006; the started task is not awaited here.
                ETRIMP_MessageBoxWPF.ShowErrorMessage(ex, "33006");
            }
        }
        #endregion

        #region 关键内容反馈
        private void KeyInfoFeedBack()
        {
            // AuditingFeedbackViewModel.instance is a shared object, so its fields are reset
            // before each opening to clear values left from the last use.
            ReadIn feedback = new ReadIn();
            feedback.Owner = Application.Current.MainWindow;
            feedback.DataContext = AuditingFeedbackViewModel.instance;
            AuditingFeedbackViewModel.instance.SWJG_DM = "";
            AuditingFeedbackViewModel.instance.sphBilCount = false;
            AuditingFeedbackViewModel.instance.seclvAC = false;
            AuditingFeedbackViewModel.instance.Dtaee = false;
            // Picks the feedback page from the business type, e.g. "celx3" gives IndexOfFeedBack 5
            // and any of report_guid_4/5/6 gives 7. An unlisted type leaves IndexOfFeedBack at
            // whatever value it last held.
            switch (_businessType)
            {
                case "report_guid_1":
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 3;
                    break;
                case "report_guid_2":
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 4;
                    break;
                case "celx3":
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 5;
                    break;
                case "report_guid_4":
                case "report_guid_5":
                case "report_guid_6":
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 7;
                    break;
                case "report_guid_7":
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 8;
                    break;
                default:
                    break;
            }
            feedback.ShowDialog();
        }
        #endregion

        #region 查看反馈记录
        private void FeedBackRecord(MetroWindow win)
        {
            try
            {
                if (WuxxInfoRightList == null || WuxxInfoRightList.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择需要反馈的内容。", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Warning);
                    return;
                }

                // The upload flags are reset to "allowed, no message" before any checks; only the
                // CA password branch further down can set them back.
                IsHaveUpLoad = true;
                IsHaveUpLoadMsg = string.Empty;

                if (_businessType != null && _businessType.Equals("celx3"))
                {
                    #region 编码反馈
                    // For "celx3" only, any product counted here ends the feedback before the
                    // report checks run.
                    int countProduct = eG562MPhsmF.Check1708MadeIn(iWr62QGdXx9.strSBXH);
                    if (countProduct > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "检测到当前申报所对应已上传的进出口清单中按照新格式编号和在线生成的产品，不支持再使用税务机关编码。", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Warning);
                        return;
                    }
                    #endregion
                }

                if (iWr62QGdXx9 != null)
                {
                    string stepTwoRserve = iWr62QGdXx9.strSBBH;

                    #region 逻辑与格式校验

                    // The same check is called twice: with true it finds logic errors, which
                    // always stop the upload; with false it finds format errors, which only ask
                    // for confirmation.
                    int logicDataErrCount = eG562MPhsmF.CheckAllReport(_tableName, iWr62QGdXx9.strSBXH, true, stepTwoRserve);

                    if (logicDataErrCount > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(win, "逻辑校验失败。请先进行数据修正", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Warning);
                        return;
                    }

                    int errCount = eG562MPhsmF.CheckAllReport(_tableName, iWr62QGdXx9.strSBXH, false, stepTwoRserve);

                    if (errCount > 0)
                    {
                        bool? result = ETRIMP_MessageBoxWPF.Show(win, "请注意：格式校验失败，在进行网上反馈后将会被标记为错误数据！你确认要继续反馈吗？", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.确定取消);
                        // Choosing cancel on the prompt ends the method, and no upload starts.
                        if (!result.Value)
                        {
                            return;
                        }
                    }

                    if (_tableName.Equals("celx2") && eG562MPhsmF.CheckInsuranceComForFree(iWr62QGdXx9.strSBXH, stepTwoRserve) > 0)
                    {
                        bool? result = ETRIMP_MessageBoxWPF.Show(win, "请注意：格式校验失败，在进行网上反馈后将会被标记为错误数据！你确认要继续反馈吗？", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.确定取消);
                        if (!result.Value)
                        {
                            return;
                        }
                    }

                    #region 传企业基础信息逻辑校验

                    // In the resident enterprise annual report mode, both transfer price tables
                    // are checked whenever either one is the current table. Any nonzero count
                    // stops the upload, each combination with its own message; only 0 and 0 lets
                    // it continue.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.居民企业年报)
                    {
                        if (_tableName.Equals("celx4") || _tableName.Equals("celx5"))
                        {
                            int errCount1 = eG562MPhsmF.CheckTransferPriceForReportGUID("celx4", iWr62QGdXx9.strSBXH);

                            int errCount2 = eG562MPhsmF.CheckTransferPriceForReportGUID("celx5", iWr62QGdXx9.strSBXH);

                            if (errCount1 > 0 && errCount2 == 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(win, "逻辑校验失败！母公司报告表与子公司申报表不匹配之和不为0，请先修改网上申报表后再进行上传操作！", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Inform);
                                return;
                            }
                            else if (errCount1 == 0 && errCount2 > 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(win, "逻辑校验失败！母公司报告表与子公司申报表不匹配之和均为0，请先修改网上申报表后再进行上传操作！", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Inform);
                                return;
                            }
                            else if (errCount1 > 0 && errCount2 > 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(win, "逻辑校验失败！母公司报告表与子公司申报表不匹配之和均不为0，请先修改网上申报表后再进行上传操作！", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Inform);
                                return;
                            }
                        }
                    }

                    #endregion

                    #endregion

                    #region 获取审核通知反馈情况

                    bool showNoFeedBack = false;
                    string showNoFeedBackErrMsg = "";

                    // Only the first row of the first table is read: an SBXH of "FLAG" selects the
                    // strict CA password branch. The finally disposes the DataSet even if reading
                    // it throws.
                    DataSet someReportDataSet = eG562MPhsmF.GetIfHasBeenFeedback();
                    try
                    {
                        if (someReportDataSet != null && someReportDataSet.Tables.Count > 0)
                        {
                            if (someReportDataSet.Tables[0].Rows.Count > 0)
                            {
                                if (someReportDataSet.Tables[0].Rows[0]["SBXH"].ToString().Equals("FLAG"))
                                {
                                    showNoFeedBack = true;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (someReportDataSet != null)
                        {
                            someReportDataSet.Dispose();
                        }
                    }
                    #endregion

                    // In this branch BizCheckCaPwd is called with false, and in the else branch
                    // with true, since both pass the negation of showNoFeedBack.
                    if (showNoFeedBack)
                    {
                        string showFeedBackErrMsg = string.Empty;
                        if (!VZH62pSotou.BizCheckCaPwd(!showNoFeedBack, ref showFeedBackErrMsg))
                        {
                            // A message asking for the verification window is turned into a prompt
                            // to log in to the tax system for the CA password, shown through the
                            // Dispatcher.
                            if (showFeedBackErrMsg.Contains("需要验证窗口"))
                            {
                                Action ac = () =>
                                {
                                    ETRIMP_MessageBoxWPF.Show(win, "系统未获取到您的CA密码，请先登录税务系统获取。", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Warning);
                                };

                                Application.Current.Dispatcher.Invoke(ac);
                            }

                            // An in-use password message is cleared while the user is not logged
                            // out, so the check counts as passed and the upload goes on.
                            if (showFeedBackErrMsg.Contains(@"用户口令密码[在用]"))
                            {
                                if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.已注销)
                                {
                                    showFeedBackErrMsg = "";
                                }
                            }

                            // Any message left ends the upload; the exact text "FLAG" ends it
                            // without showing anything.
                            if (showFeedBackErrMsg.Length > 0)
                            {
                                if (showFeedBackErrMsg != "FLAG")
                                {
                                    ETRIMP_MessageBoxWPF.Show(null, showFeedBackErrMsg, ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Inform);
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        string errMsg = string.Empty;
                        // Here a failed password check does not stop the upload; it only marks
                        // IsHaveUpLoad false and keeps the message, with an in-use password
                        // message replaced by the logged-out status text.
                        if (!VZH62pSotou.BizCheckCaPwd(!showNoFeedBack, ref errMsg))
                        {
                            if (errMsg.Contains(@"用户口令密码[在用]"))
                            {
                                errMsg = "已注销";
                            }

                            if (errMsg.Length > 0)
                            {
                                IsHaveUpLoad = false;
                                IsHaveUpLoadMsg = errMsg;
                            }
                        }
                    }

                    #region 反馈数据与界面逻辑
                    string u = new CommonXmlManager().Declare_ReadUserDeclare_XMLData();

                    string d = System.DateTime.Now.ToString("yyyyMMdd");
                    // The value stored in Svp62ZXtOkO is an MD5Encrypt hash of the text read from
                    // the XML data joined with today's date as eight digits (year, month, day), so
                    // it changes each day.
                    Svp62ZXtOkO = (u + d).MD5Encrypt("ENCRYPT_KEY");
                    AuditFeedBackRecordEntity entity = null;

                    #endregion

                    // Guards against a second feedback upload while one is still running; the flag
                    // is set before the worker starts.
                    if (_isDeclaring)
                    {
                        return;
                    }
                    _isDeclaring = true;

                    // The progress window is made on the UI thread and passed to the worker, and
                    // ShowDialog blocks this handler until the window closes.
                    WinDeclare feedbackWin = new WinDeclare();
                    feedbackWin.Owner = Application.Current.MainWindow;

                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            bool isSuccess = VZH62pSotou.BizCheckSozoNoList(_businessType, stepTwoRserve, iWr62QGdXx9.strSBXH, feedbackWin);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // The finally runs whether BizCheckSozoNoList succeeds or throws. Each
                            // run writes a status update for the business type with an empty
                            // rserver5 and rwlCshStatus 0.
                            AuditStatusParams updateAjzt = new AuditStatusParams
                            {
                                tbName = _businessType,
                                rserver5 = string.Empty,
                                rwlCshStatus = 0
                            };

                            AuditExecuteParams p = new AuditExecuteParams();
                            p.SetAuditStatus.Add(updateAjzt);

                            VZH62pSotou.BizSetNoListStatus(iWr62QGdXx9.strSBXH, stepTwoRserve, p);
                        }

                    });

                    feedbackWin.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Clearing _isDeclaring here lets the user try again after an error on the calling
                // thread; the error is shown with code 33007.
                _isDeclaring = false;
                ETRIMP_MessageBoxWPF.ShowErrorMessage(ex, "33007");
            }
        }
        #endregion

        #region 数据导入
        private void DataInput()
        {
            WinDataImport win1 = new WinDataImport();
            // The import window builds its own OverdueImportViewModel as DataContext; the cast
            // throws if another type is bound. The window and the business type are passed in
            // before showing.
            OverdueImportViewModel import = (OverdueImportViewModel)win1.DataContext;
            import.CurrentWindow = win1;
            import.Report_GUID = _businessType;
            win1.Owner = Application.Current.MainWindow;
            // Counts and the list are only reloaded when the import dialog returns true.
            // RefreshCount runs before ThreadQuery.
            if (win1.ShowDialog() == true)
            {
                RefreshCount();
                ThreadQuery();
            }
        }
        #endregion
    }
}
