// What the agency check page (034 ForeignTradeAgencyViewModel.StartChecking, its first two balls) asks of the report-data
// check logic and no piece declares; written from the callers, over the declaration table the neighbouring
// agency statements use (tblCJTSSBSJ: sb_ym, cpgsbpc, jkzt '1' = declared, '0' = not yet declared).
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private static int CountOf(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
            object value = ds.Tables[0].Rows[0][0];
            return value == null || value is System.DBNull ? 0 : System.Convert.ToInt32(value);
        }

        /// <summary>Rows of the period and batch already declared (jkzt '1'): the check stops while any stand.</summary>
        public int CheckSBType(string sbYm, string sbPc)
        {
            return QueryTssbYsbListCount(sbYm, sbPc);
        }

        /// <summary>Rows of the period and batch not yet declared (jkzt '0'), which the check will take.</summary>
        public int CheckTSType(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from tblCJTSSBSJ where jkzt = '0' and sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" }));
        }

        /// <summary>The same count, read again after the user confirmed the rows to take.</summary>
        public int CheckAFR(string sbYm, string sbPc)
        {
            return CheckTSType(sbYm, sbPc);
        }

        /// <summary>With nothing undeclared in the batch, the period's rows of every state are looked up.</summary>
        public DataSet NeedIssueSearch(string sbYm, string sbPc)
        {
            return dataOperate.SqlQuery("select * from tblCJTSSBSJ where sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" });
        }

        /// <summary>
        /// 绑定台账: the period's undeclared rows take the batch (cpgsbpc) of the check where they have none.
        /// </summary>
        public int AddLedgerInformation(string sbYm, string sbPc)
        {
            return dataOperate.SqlExecuteNonQuery("update tblCJTSSBSJ set cpgsbpc = ? where jkzt = '0' and sb_ym = ? and (cpgsbpc is null or cpgsbpc = '')", new[] { sbPc ?? "", sbYm ?? "" });
        }

        /// <summary>
        /// Two rows of one count each: row 0 the rows already declared (jkzt '1'), row 1 the rows to declare (jkzt '0').
        /// </summary>
        public DataSet QuerySbData()
        {
            return dataOperate.QueryDataSet("select count(*) from tblCJTSSBSJ where jkzt = '1' union all select count(*) from tblCJTSSBSJ where jkzt = '0'");
        }

        /// <summary>核对数量: the period and batch's export details that carry their export invoice number (CntCkfphEmpty lists the rest).</summary>
        public int CkdAndQdOfExportCount_CKFPH(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from Export_Detail_Declaration where sb_ym = ? and sb_pc = ? and inv_no is not null and inv_no <> ''", new[] { sbYm ?? "", sbPc ?? "" }));
        }

        /// <summary>销售 rows of the period and batch (TSSB: DEC_DATE, TAX_NO, as the self-run page's ledger SQL reads it).</summary>
        public int ExportLedgerOfFullCount(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from Tssb where DEC_DATE = ? and TAX_NO = ?", new[] { sbYm ?? "", sbPc ?? "" }));
        }

        /// <summary>采购 rows of the period and batch (TSJH: DEC_DATE, TAX_NO).</summary>
        public int PurchaseLedgerOfFullCount(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from Tsjh where DEC_DATE = ? and TAX_NO = ?", new[] { sbYm ?? "", sbPc ?? "" }));
        }
            /// <summary>
        /// The purchase invoices whose declaration (tssb_No) is missing, in the columns of QueryPurchaseInvoiceList
        /// (ball 4 of the agency page counts them as 发票转报关单号缺失).
        /// </summary>
        public System.Collections.Generic.IList<T> QueryPurchaseInvoiceListg4<T>()
        {
            string sql = @"SELECT a.invoiceCode1 AS fpcode, a.invoiceNumber AS fpnumber, a.invoiceDate AS invoicedate,
    substring(b.purchaseId,0,1) AS gjfs, b.tradingCurrency AS gjfscode, main.tssb_No, a.tssb_ID AS ywssh, a.invoiceID AS id
FROM t_invoice_for_suppliers l_inv
JOIN t_invoice a ON l_inv.invoiceID = a.invoiceID
JOIN t_purchaseOrder b ON b.purchaseOrderNo = a.purchaseOrderNo
LEFT JOIN t_tssb_info main ON main.tssb_ID = a.tssb_ID
WHERE main.tssb_No IS NULL OR main.tssb_No = ''";
            return dataOperate.QueryData<T>(sql);
        }
    }
}
