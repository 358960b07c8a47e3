/*
 * Holds the customer view model's toolbar actions for checking, declaring, extracting and printing
 * customer records. Detection and Declaration both read the rows selected in SelectedDC, open a
 * modal window loaded with those rows, and afterwards clear the check boxes and query the data
 * again. Abstract and GetHexExtract use the IsExtract flag so only one extraction runs at a time,
 * and they toggle WaitImg around it through the application dispatcher. Print and
 * GotoAuditingFeedback each open a modal window owned by the platform main window, with a freshly
 * set-up view model.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using MahApps.Metro.Controls;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FTCSCreateRecord = ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSCreateRecord;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    // inside the namespace, so that it comes before the platform's static MainWindow (ETRIMP_IntegrationPlatWPF.MainWindow)
    using MainWindow = ETRIMP_IntegrationPlatWPF.WPF_IntegrationPlat;

    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 信息检测按钮方法
        /// </summary>
        /// <param name="b"></param>
        private void Detection(MetroWindow b)
        {
            try
            {
                // Nothing happens until at least one row is checked; otherwise the T006328 error
                // is shown and the list is left as it is.
                if (SelectedDC is not null && SelectedDC.Count != 0)
                {
                    DataSet ret = _bizCheckScoreLogic.GetLoadIndexTree("", "");
                    // If GetLoadIndexTree returns no index rows, the user gets an information
                    // message and the method returns before the check boxes are cleared.
                    if (ret is not null && ret.Tables is not null && ret.Tables[0].Rows.Count != 0)
                    {
                        // The three-way answer decides which windows open: Yes opens detection and
                        // then record creation, No opens only record creation, and Cancel (null)
                        // opens neither.
                        bool? result = ETRIMP_MessageBoxWPF.Show(b, "", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNoCancel);
                        if (result == true)
                        {
                            InformationDetection detectInfo = new() { DataContext = new InformationDetectionNewViewModel() };
                            detectInfo.Owner = b;
                            // The detection and record windows each get their own
                            // ObservableCollection copy of the selected values, cast to ghs; a
                            // selected value of another type makes the cast throw, which the catch
                            // below reports.
                            detectInfo.DataContext.As<InformationDetectionNewViewModel>().DetectData(new ObservableCollection<ghs>(SelectedDC.Values.Cast<ghs>()));
                            detectInfo.ShowDialog();
                        }

                        // HasValue is true for both Yes and No, so record creation also follows
                        // the detection dialog after a Yes.
                        if (result.HasValue)
                        {
                            FTCSCreateRecord DeclareRecord = new() { DataContext = new CreateRecordViewModel() };
                            DeclareRecord.Owner = b;
                            DeclareRecord.DataContext.As<CreateRecordViewModel>().LoadData(new ObservableCollection<ghs>(SelectedDC.Values.Cast<ghs>()));
                            DeclareRecord.ShowDialog();
                        }
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(b, "", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }

                    // This is reached after any of the three answers, Cancel included, so the
                    // selection is always reset and the grid reloaded once index rows exist.
                    ClearCheckBox();
                    QueryData();
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(b, "T006328", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception er)
            {
                ErrorCatching(er, "T006611");
            }
        }

        /// <summary>
        /// 抽取数据
        /// </summary>
        private void Abstract()
        {
            // A second click while an extraction is still running returns here, so two extractions
            // never overlap.
            if (IsExtract)
            {
                return;
            }
            IsExtract = true;
            Action Extract = GetHexExtract;
            // The work runs on a thread-pool task so the click handler returns at once;
            // GetHexExtract is responsible for clearing IsExtract.
            Task.Factory.StartNew(Extract);
        }

        /// <summary>
        /// 后台执行数据抽取
        /// </summary>
        private void GetHexExtract()
        {
            try
            {
                // Waiting on the BeginInvoke operation makes sure WaitImg is already true before
                // the task moves on.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; }), new object[0]).Wait();

                // The task pauses for 80 ms between turning on the wait indicator and starting the
                // extraction.
                Thread.Sleep(80);

                // Extraction runs inside a synchronous dispatcher call, so it executes on the UI
                // thread and this background task waits for it to finish; IsExtract, set in
                // Abstract, is cleared when the call ends.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GetDataFromWtdbAndRdxxToZfdb();
                    IsExtract = false;
                }), new object[0]);

                // The indicator is turned off only after the synchronous extraction call above has
                // returned.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new object[0]);
            }
            catch (Exception ex)
            {
                // On failure, both WaitImg and IsExtract are reset so the indicator hides and
                // Abstract can start a new extraction.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new object[0]);
                IsExtract = false;
                ErrorCatching(ex, "T006484");

            }
        }


        private void Declaration(MetroWindow b)//点击正式申报按钮方法
        {
            try
            {
                if (SelectedDC is not null && SelectedDC.Count != 0)
                {

                    // The whole declaration is refused if even one selected row is a wtdb_info
                    // that fails the sq_type comparison; rows of other types are skipped by the
                    // null check.
                    if (SelectedDC.Values.Cast<ParentClass>().Count(a => (a as wtdb_info) is not null && (a as wtdb_info).sq_type == "") > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "T006329", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    var ss1 = new FTCSDeclare { DataContext = new FTCSDataDeclareViewModel() };
                    // The dialog is owned by the first open window of the platform main window
                    // type, matched through the MainWindow alias; if none is open, Owner is null.
                    ss1.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a is MainWindow);
                    // Only the keys of the selected rows are passed on, so the declare view model
                    // works from these identifiers and not from the row objects.
                    ss1.DataContext.As<FTCSDataDeclareViewModel>().DeclareDataIdList = SelectedDC.Keys.ToList();
                    ss1.ShowDialog();

                    // This runs after the dialog closes, whatever the user did in it.
                    ClearCheckBox();
                    QueryData();
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "T006328", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ErrorCatching(ex, "T006741");

            }
        }
        private void Print(MetroWindow b)
        {
            try
            {
                // Printing needs at least one loaded declaration row, not a checked selection.
                if (DeclarationsCollection.Count >= 1)
                {
                    FTCSPrint _ftcsPrint = new() { DataContext = new FTCSPrintViewModel() };
                    _ftcsPrint.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a is MainWindow);
                    // The print date is taken from the currently selected row when it is a
                    // wtdb_info with an sq_date; in every other case the current time is used.
                    wtdb_info info = SelectItem as wtdb_info;
                    if (info is not null && info.sq_date.HasValue)
                    {
                        _ftcsPrint.DataContext.As<FTCSPrintViewModel>().SqDate = info.sq_date.Value;
                    }
                    else
                    {
                        _ftcsPrint.DataContext.As<FTCSPrintViewModel>().SqDate = DateTime.Now;
                    }
                    _ftcsPrint.ShowDialog();
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "T006252", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ErrorCatching(ex, "T006741");
            }

        }
        /// <summary>
        /// 质检反馈界面
        /// </summary>
        private static void GotoAuditingFeedback()
        {
            ReadIn rdInWindow = new();
            rdInWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a is MainWindow);
            // AuditingFeedbackViewModel.instance is a shared static instance, so its state is
            // reset on each call below before the dialog opens.
            rdInWindow.DataContext = AuditingFeedbackViewModel.instance;
            AuditingFeedbackViewModel.instance.AppealOpinion = "";
            AuditingFeedbackViewModel.instance.SetReplyAndAppealVisibility(false);
            AuditingFeedbackViewModel.instance.SetReportBackEnable(false);
            // IndexOfFeedBack is set to 6 on every opening, so the window starts with the same
            // feedback index each time.
            AuditingFeedbackViewModel.instance.IndexOfFeedBack = 6;
            rdInWindow.ShowDialog();
        }
    }
}
