// Members the agency check page's pieces use and no piece declares (written from their uses).
using System.Collections.Generic;
using System.Data;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        private string _cancelOrDeclare;
        /// <summary>The page's declare-button text (the constructor sets "申报"), as on the main view model.</summary>
        public string CancelOrDeclare
        {
            get { return _cancelOrDeclare; }
            set { _cancelOrDeclare = value; RaisePropertyChanged("CancelOrDeclare"); }
        }

        /// <summary>
        /// 011's Chk_AllTables_*_No_ReInfo answer the records that lack their archived details as a table;
        /// ESB_Checked reads a problem text (empty = passed): the missing records' keys, one per line.
        /// </summary>
        private static string ToCheckText(DataTable table)
        {
            if (table == null || table.Rows.Count == 0) return string.Empty;
            List<string> keys = new List<string>();
            foreach (DataRow row in table.Rows) keys.Add(System.Convert.ToString(row[0]));
            return string.Join("\r\n", keys);
        }

        /// <summary>The page's report-data check logic (011; its field intelligentReportDataCheckLogic): every step's queries and statements go through it.</summary>
        private IntelligentReportDataCheckLogic reportCheckLogic { get { return intelligentReportDataCheckLogic; } }

        /// <summary>台账: the ledger rows the invoice-explain dialog lists (pieces .StartChecking/.InvoiceChecks fill it, .Dialogs hands it over)</summary>
        private System.Collections.ObjectModel.ObservableCollection<Entities.MatchingDocuments.Ledger> Cx16o2sBY1g = new System.Collections.ObjectModel.ObservableCollection<Entities.MatchingDocuments.Ledger>();

        /// <summary>The certificate lookup the risk check's rule 5 asks (GetDt_pcdevice_cert).</summary>
        private readonly AgencyBusinessLogic BusinessLogic = new AgencyBusinessLogic();

        private sealed class AgencyBusinessLogic
        {
            /// <summary>
            /// The number of device certificates recorded in dt_pcdevice_cert; 0 when none is recorded
            /// (or the table is absent). Rule 5 runs only when there is none.
            /// </summary>
            public int GetDt_pcdevice_cert()
            {
                try
                {
                    DataSet ds = new EvmeBex.DataOperate().QueryDataSet("select count(*) from dt_pcdevice_cert");
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
                    return System.Convert.ToInt32(ds.Tables[0].Rows[0][0]);
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>One line of a ball's result list: its caption, text and colour; the command (if any) opens its details.</summary>
        private BallInformationDataBase GetBallInformation(string caption, string content, BallColorEnum color, object command)
        {
            return new BallInformationDataBase(caption, content, color, command);
        }

        /// <summary>True when the check was stopped (its shared token cancelled) before it finished.</summary>
        private bool IsCheckClosed()
        {
            return CheckDataBase.CancellationToken != null && CheckDataBase.CancellationToken.IsCancellationRequested;
        }

        private string _viewPage;
        /// <summary>The details view the last "查看详情" asked for (route with its query) and the rows it shows.</summary>
        public string ViewPage
        {
            get { return _viewPage; }
            set { _viewPage = value; RaisePropertyChanged("ViewPage"); }
        }

        private object _viewPageData;
        public object ViewPageData
        {
            get { return _viewPageData; }
            set { _viewPageData = value; RaisePropertyChanged("ViewPageData"); }
        }

        /// <summary>Switches the page's details view to the route, with the rows it lists.</summary>
        private void ViewPageSwitch(string view, object data)
        {
            ViewPageData = data;
            ViewPage = view;
        }

        /// <summary>The agency report being checked (ESB_Checked): its batch, currency and waybill rows.</summary>
        private AgencyReportEntity reportEntity = new AgencyReportEntity();

        private sealed class AgencyReportEntity
        {
            public string Ys_pc { get; set; }
            public string Yb_bz { get; set; }
            public bool IsHaveMx { get; set; }
            public List<AgencyReportRow> mxList { get; set; } = new List<AgencyReportRow>();
        }

        private sealed class AgencyReportRow
        {
            public int no { get; set; }
            public string Entry_id { get; set; }
            public string Ems_no { get; set; }
            public string Ck_pcno { get; set; }
            public string Cmcode { get; set; }
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>The invoice-explain dialog's prompt as the agency page calls it (piece .Dialogs)</summary>
    internal static class WinInvoiceExplainViewModelPrompt
    {
        /// <summary>shows the text in a prompt box before the dialog opens</summary>
        public static void StringMesBoxShow(this WinInvoiceExplainViewModel viewModel, string text)
        {
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, text, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
        }
    }
}
