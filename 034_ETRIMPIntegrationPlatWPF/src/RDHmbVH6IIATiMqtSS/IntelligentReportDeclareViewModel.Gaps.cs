// The quick declaration's result and print page (pieces .ResultFormAndPrint, .CallProxies and IntelligentReportDeclareViewModel.cs, the
// same class): the state, lists and helpers those pieces use and no file declares,
// written from their uses. Texts that the pieces look up by number come from the hidden-string provider
// (empty). The obfuscator's start and constructor hooks have nothing to start here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using DradaZo;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Microsoft.Reporting.WinForms;

namespace RDHmbVH6IIATiMqtSS
{
    internal partial class IntelligentReportDeclareViewModel
    {
        /// <summary>the declaration's data logic</summary>
        internal IntelligentReportDataCheckLogic xpZermitWQ = new IntelligentReportDataCheckLogic();
        /// <summary>the cloud backup run after a successful declaration</summary>
        internal CloudBackupLogic cloudBackupLogic = new CloudBackupLogic();
        /// <summary>the declared reports (one per row of the result table)</summary>
        public ObservableCollection<vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7> DeclareResultForm = new ObservableCollection<vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7>();
        /// <summary>the reports to print</summary>
        private List<PrintCollectionEntity> printItems = new List<PrintCollectionEntity>();
        /// <summary>the report codes chosen for preview/printing, each between markers</summary>
        private string chosenReportCodes = string.Empty;

        private object listShowHZ;
        /// <summary>the summary list shown after the declaration file is built</summary>
        public object ListShowHZ { get { return listShowHZ; } set { listShowHZ = value; RaisePropertyChanged("ListShowHZ"); } }

        private string aB23TFhvbYValue;
        /// <summary>the folder of the declaration's PDF files</summary>
        public string aB23TFhvbY { get { return aB23TFhvbYValue; } set { aB23TFhvbYValue = value; RaisePropertyChanged("aB23TFhvbY"); } }

        private Visibility pdfPreviewVisibility = Visibility.Collapsed;
        public Visibility PdfPreviewVisibility { get { return pdfPreviewVisibility; } set { pdfPreviewVisibility = value; RaisePropertyChanged("PdfPreviewVisibility"); } }

        private Visibility delareVisibility = Visibility.Collapsed;
        public Visibility DelareVisibility { get { return delareVisibility; } set { delareVisibility = value; RaisePropertyChanged("DelareVisibility"); } }

        private Visibility ycsbVisibility = Visibility.Collapsed;
        public Visibility YCSBVisibility { get { return ycsbVisibility; } set { ycsbVisibility = value; RaisePropertyChanged("YCSBVisibility"); } }

        private Visibility printVisibily = Visibility.Collapsed;
        public Visibility PrintVisibily { get { return printVisibily; } set { printVisibily = value; RaisePropertyChanged("PrintVisibily"); } }

        private string printAnima;
        /// <summary>the print panel's animation (Slide_Up when it opens)</summary>
        public string PrintAnima { get { return printAnima; } set { printAnima = value; RaisePropertyChanged("PrintAnima"); } }

        private string path;
        /// <summary>the declaration file's path (the build's message)</summary>
        public string Path { get { return path; } set { path = value; RaisePropertyChanged("Path"); } }

        /// <summary>hidden-string lookup (the suite's provider: empty)</summary>
        internal static object HiddenString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>the result table of the declaration is shown as the declared reports</summary>
        internal void ShowDeclareResult(DataTable table)
        {
            FillDeclareResultForm(table);
        }

        /// <summary>the print list of every declared report, built off the UI thread when the print panel opens</summary>
        private void BuildPrintListForAllReports()
        {
            p0j0I9lrHQ("");
        }

        /// <summary>clears the result of the last declaration</summary>
        internal void ClearDeclarationResult()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeclareResultForm.Clear();
                printItems.Clear();
                Path = string.Empty;
                aB23TFhvbY = string.Empty;
                PdfPreviewVisibility = Visibility.Collapsed;
                YCSBVisibility = Visibility.Collapsed;
                PrintVisibily = Visibility.Collapsed;
            }));
        }

        /// <summary>a declaration step failed: the message (if any) is shown and the declaration controls are reset</summary>
        internal void OnDeclareStepFailed(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (!string.IsNullOrEmpty(message))
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, message);
                }
                IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
                DelareVisibility = Visibility.Collapsed;
                IntegrationPlatViewModel.instance.FileDelareSet();
                IntegrationPlatViewModel.instance.CancelOrDeclare = Vsp3iwxRDK;
            }));
            ClearDeclarationResult();
        }

        /// <summary>the table a report's data is read from (reports are stored under their code)</summary>
        private static object GetReportTableName(string reportCode)
        {
            return reportCode;
        }

        /// <summary>the report's data set is named by its code</summary>
        private static void NameReportDataSet(DataSet data, string reportCode)
        {
            if (data != null && data.Tables.Count > 0)
            {
                data.Tables[0].TableName = reportCode;
            }
        }

        /// <summary>the title of a declared report</summary>
        private string GetReportTitle(string reportCode)
        {
            vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7 form = DeclareResultForm.FirstOrDefault(f => f.IO14vFPKef == reportCode);
            return form == null || string.IsNullOrEmpty(form.Title) ? reportCode : form.Title;
        }

        /// <summary>the report's row filter / kind argument (its text is a hidden string: empty, i.e. all rows)</summary>
        private static string GetReportFilter(string reportCode)
        {
            return (string)HiddenString(92456);
        }

        /// <summary>the report's parameters: each field of the first row of the company's common-report settings</summary>
        private static List<ReportParameter> BuildReportParameters(string reportCode, DataSet reportData, DataSet commonReports)
        {
            List<ReportParameter> parameters = new List<ReportParameter>();
            if (commonReports == null || commonReports.Tables.Count == 0 || commonReports.Tables[0].Rows.Count == 0)
            {
                return parameters;
            }
            DataRow row = commonReports.Tables[0].Rows[0];
            foreach (DataColumn column in commonReports.Tables[0].Columns)
            {
                parameters.Add(new ReportParameter(column.ColumnName, Convert.ToString(row[column])));
            }
            return parameters;
        }

        /// <summary>a PDF folder that exists</summary>
        internal static bool PdfFolderExists(string path)
        {
            return !string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path);
        }

        // The obfuscator's constructor hooks: nothing to set up.
        internal static void esWaVSAMrcbFveMuoYLZ(object instance) { }
        internal static void xiytZnAM5H1xaiCVMOVQ(object instance) { }
        internal static void XEwg3kAMu0MdtaS8tej0(object instance) { }
        internal static void eodl7oAMNfdAtY4Vm2CR() { }
    }

    /// <summary>The obfuscator's start hook the pieces' nested classes call first: nothing to start.</summary>
    internal static class WFAJWc6I7nWLJyybhvV
    {
        internal static void o6nEv45zhZTRm() { }
    }
}

namespace vBwa32aY1CdAPCxWG1
{
    /// <summary>A declared report of the quick declaration's result: id, title, count, tab, report code, preview.</summary>
    internal class vo9i6I2ZihQVWTT5N7 : ElraDor.Helper.ObservableObject
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public int Num { get; set; }
        public string TabName { get; set; }
        /// <summary>the report code</summary>
        public string IO14vFPKef { get; set; }
        private Visibility isPreview = Visibility.Collapsed;
        public Visibility IsPreview { get { return isPreview; } set { isPreview = value; RaisePropertyChanged("IsPreview"); } }
    }
}

namespace sGPVyyUI3dT6VMJObh
{
    /// <summary>A step of the declaration's progress list: title, time, image, whether it is the current step.</summary>
    internal class fv0Kreu1Fo18n1Tud8 : ElraDor.Helper.ObservableObject
    {
        public string Title { get; set; }
        public string Time { get; set; }
        public string ImagePath { get; set; }
        private bool currentPos;
        public bool CurrentPos { get { return currentPos; } set { currentPos = value; RaisePropertyChanged("CurrentPos"); } }
    }
}
