// Members the agency check page's pieces use and no piece declares (written from their uses).
using System.Collections.Generic;
using System.Data;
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
