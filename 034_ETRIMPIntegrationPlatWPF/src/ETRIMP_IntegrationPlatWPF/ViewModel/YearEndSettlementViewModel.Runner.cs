// What the year-end page's own runner (M YearEndSettlementViewModel.CheckProgress: CheckingCommand -> CheckYearEndSettlement ->
// RunCheckTask/CheckAssemblyThread with its progress timer, ExportReportCommand, BgdOnViewDetailCommand) uses and no piece
// declares, written from those uses: its obfuscated fields (the token source and timer of the built piece .cs, the
// progress counters), the command actions (start, stop on a failed query, finish, export of the results) and the
// detail viewers its detail handler opens (report files under the program's folders; nothing calls that handler yet).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel
    {
        /// <summary>the run's token source (the built piece's cancellationTokenSource)</summary>
        private CancellationTokenSource runTokenSource
        {
            get { return cancellationTokenSource; }
            set { cancellationTokenSource = value; }
        }

        private bool timerWired;
        /// <summary>the progress timer (the built piece's perfTimer): each tick moves the bar one step; a bar segment takes
        /// Time ms in TotalAmount ticks</summary>
        private DispatcherTimer T4twCYSBVR
        {
            get
            {
                if (!timerWired)
                {
                    timerWired = true;
                    perfTimer.Interval = TimeSpan.FromMilliseconds(Time / TotalAmount);
                    perfTimer.Tick += _Timer_Tick;
                }
                return perfTimer;
            }
        }

        /// <summary>ticks over which the bar moves to its next target</summary>
        private int progressTicks { get { return TotalAmount; } }
        /// <summary>the top-level items the run counts</summary>
        private IEnumerable<CheckYearEndSettlementModelBase> topLevelItems { get { return CheckModels; } }
        /// <summary>top-level items started</summary>
        private int startedItemCount;
        /// <summary>bar value at the last recalculation, its target and its step per tick</summary>
        private double lastProgressValue, progressTarget, progressStep;

        /// <summary>检查: a new run over all items (message and parameters of the last run cleared)</summary>
        private void StartNewCheck()
        {
            Lu7wjvKtuK = string.Empty;
            ParamterDictionary.Clear();
            CheckYearEndSettlement();
        }

        /// <summary>a step left a message: the run stops, the message is shown and the page is usable again</summary>
        private void StopOnMessage()
        {
            StopProgress();
            ProgressVisibility = Visibility.Collapsed;
            IsEnabled = true;
            ETRIMP_MessageBoxWPF.Show(null, Lu7wjvKtuK, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>the run has finished: the bar full, the page usable again</summary>
        private void FinishRun()
        {
            StopProgress();
            ProgressValue = 100;
            ProgressVisibility = Visibility.Collapsed;
            IsEnabled = true;
        }

        /// <summary>导出报告: every item with its state and message into the export folder's workbook</summary>
        private void zHnwrggwgv()
        {
            try
            {
                DataTable table = new DataTable(WindowTitle);
                table.Columns.Add("检查项目");
                table.Columns.Add("检查结果");
                table.Columns.Add("说明");
                AddReportRows(table, CheckModels, string.Empty);
                DataSet data = new DataSet();
                data.Tables.Add(table);
                WelveLio.ExcelHelper helper = new WelveLio.ExcelHelper(new ETRIMP_Common.CommonXmlManager().GetExportPath());
                string path = helper.DataOutput(data, WindowTitle, true);
                helper.OpenExcelFiles(path);
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(null, ex.Message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        private static void AddReportRows(DataTable table, IEnumerable<CheckYearEndSettlementModelBase> items, string indent)
        {
            foreach (CheckYearEndSettlementModelBase item in items)
            {
                table.Rows.Add(indent + item.Title, item.CheckState.ToString(), item.ErrorMsg);
                CheckYearEndSettlementHeaderModel header = item as CheckYearEndSettlementHeaderModel;
                if (header != null && header.Children != null)
                {
                    AddReportRows(table, header.Children, indent + "  ");
                }
            }
        }

        /// <summary>the declare-data report of a taxpayer and check number: <c>&lt;DeclareData&gt;\&lt;taxpayer&gt;_&lt;check&gt;</c></summary>
        private static string static_getPdfDeclareDataFilePath(string nsrsbh, string checkId)
        {
            return Path.Combine(CylaVio.Lib.MyHelper.TargetDeclareDataPath, nsrsbh + "_" + checkId);
        }
    }

    /// <summary>the taxpayer and signed-in user the year-end detail viewers name reports by</summary>
    public sealed class GlobalUtility
    {
        public static readonly GlobalUtility GlobalInstance = new GlobalUtility();

        public sealed class TaxpayerInfo
        {
            public string NSRSBH { get { return ETRIMP_Common.GlobalSystemParam.NsrdjNo; } }
        }

        public sealed class UserInfo
        {
            public string USERNAME { get { return ETRIMP_Common.GlobalSystemParam.LoginUser == null ? string.Empty : ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name; } }
        }

        public TaxpayerInfo NsrInfo { get; } = new TaxpayerInfo();
        public UserInfo CurrentUserInfo { get; } = new UserInfo();
    }

    /// <summary>the audit-file viewer's list: title -> file</summary>
    public class OperationsAuditPDFViewModel : ObservableObject
    {
        public Dictionary<string, string> operationsAuditPath;

        private ObservableCollection<Dictionary<string, string>> operationsAuditPaths;
        public ObservableCollection<Dictionary<string, string>> OperationsAuditPaths
        {
            get { return operationsAuditPaths; }
            set { operationsAuditPaths = value; RaisePropertyChanged("OperationsAuditPaths"); }
        }
    }

    /// <summary>the information-collection file viewer's list: title -> file</summary>
    public class WUXXViewModel : ObservableObject
    {
        public Dictionary<string, string> wuxxFilePath;

        private ObservableCollection<Dictionary<string, string>> wuxxInfos;
        public ObservableCollection<Dictionary<string, string>> WuxxInfos
        {
            get { return wuxxInfos; }
            set { wuxxInfos = value; RaisePropertyChanged("WuxxInfos"); }
        }
    }

    /// <summary>the report-card text viewer's list: title -> file</summary>
    public class ReportCardTxtViewModel : ObservableObject
    {
        public Dictionary<string, string> reportCardTxtPath;

        private ObservableCollection<Dictionary<string, string>> infos;
        public ObservableCollection<Dictionary<string, string>> Infos
        {
            get { return infos; }
            set { infos = value; RaisePropertyChanged("Infos"); }
        }
    }

    /// <summary>opens a generated declare-data report with the program the system gives its file type</summary>
    public static class DeclareDataViewWindow
    {
        public static void ShowReportViewWindow(string filePath, string userName, string operatorName, string title)
        {
            System.Diagnostics.Process.Start(filePath);
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    /// <summary>a year-end row whose detail is the declare-data report check (完整性申报资料报表审核标准检验)</summary>
    public class CheckDecInformationModel : CheckYearEndSettlementSubModel
    {
        public List<IxveTroModel.YearEndModel.DeclareDataModel> declareDataModels;
    }

    /// <summary>a year-end row whose detail is the declare-file rule check (秒报文件属性检查规则)</summary>
    public class CheckDecFilesReportRuleModel : CheckYearEndSettlementSubModel
    {
        public List<IxveTroModel.YearEndModel.DeclareDataModel> declareDataModels;
    }
}

namespace IxveTroModel.YearEndModel
{
    /// <summary>one declare-data record of a year-end row (the viewers only count them)</summary>
    public class DeclareDataModel
    {
    }
}

namespace CylaVio.Lib
{
    /// <summary>the folders the year-end detail viewers read their report files from (under the program's folder)</summary>
    public static class MyHelper
    {
        public static string TargetAuditPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Audit"); } }
        public static string TargetWuxxPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Wuxx"); } }
        public static string TargetReportCardPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportCard"); } }
        public static string TargetDeclareDataPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeclareData"); } }

        /// <summary>the file a report is kept under (the path itself: no copies are made)</summary>
        public static string DuplicateFile(string path)
        {
            return path;
        }
    }
}
