/*
 * These members build SQL text by concatenating values escaped through SqlValue, then hand it to
 * dataOperate. dataOperate returns a scalar, a typed list or a DataSet, or runs the statement. The
 * count and list queries pair a detail table (alias h) with a header table (alias b) on a document
 * number and filter on the declaration month (sb_ym). Two update methods rewrite that month on the
 * matched detail rows. Upd_qrsb_cl_part1 runs Chk_ checks and Create_ calls before its inserts.
 * Upd_qrsb_cl_part2 and its WZF variant refresh QRSB_CL from derived tables whose predicate text
 * comes from get_where_str, and ReadOptionXml reads one Y/N flag from an XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Xml;
using DetailEntities.WM;
using DetailEntities.SC;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 外销HS编码不一致的记录数
        /// </summary>
        /// <param name="Sb_ym">申报年月</param>
        /// <returns>ExportDetailDeclarationHSInconformityCounts</returns>
        public int SelectSCOutBadzDataRows(string sb_ym)
        {
            // Doubling single quotes keeps the value a single literal between the quotes the query
            // wraps around it. A null input stays null and concatenates as an empty string, giving
            // sb_ym=''.
            sb_ym = SqlValue(sb_ym);
            string strsql;
            string[] strArray = new string[5];
            // Counts h rows where at least one of six CE_ columns differs from the joined b row. A
            // <> test against NULL is not true, so h rows with no b match drop out. So do pairs
            // where a compared column is NULL on either side.
            strArray[0] = "SELECT COUNT(*)  FROM [SC].[hwcksb_table] h";
            strArray[1] = " LEFT JOIN [dbo].[BD_SCM_QTA270_T2] b ON h.QTA270_NO = b.QTA270_NO";
            strArray[2] = " WHERE (h.CE_Piece <> b.CE_Piece OR h.CE_PackAmount <> b.CE_PackAmount OR h.CE_Weight <> b.CE_Weight OR h.CE_QuaAmount <> b.CE_QuaAmount OR h.CE_Unit <> b.CE_Unit OR h.CE_Unit2 <> b.CE_Unit2) ";
            strArray[3] = " AND h.sb_ym ='" + sb_ym + "'";
            // This ties the header month to h.sb_ym_2012 rather than to h.sb_ym. So a row counts
            // only when both its month columns line up: h.sb_ym with the input and h.sb_ym_2012
            // with b.sb_ym.
            strArray[4] = " AND b.sb_ym = h.sb_ym_2012";
            strsql = string.Concat(strArray);

            // GetData returns the COUNT as an object, which is read back through its string form;
            // a scalar of 3 becomes "3" and then 3.
            return Convert.ToInt32(dataOperate.GetData(strsql).ToString());
        }

        /// <summary>
        /// 外销HS编码信息
        /// </summary>
        /// <param name="Sb_ym">申报年月</param>
        /// <returns>Sbjkq_Hwcksb_Info</returns>
        public IList<hwcksb_info> SelectSCOutBadzDataRowsInfo(string sb_ym)
        {
            sb_ym = SqlValue(sb_ym);
            // Returns every h column plus b.pc_no under the alias 报文批次. Because b.sb_ym must equal
            // both the input and h.sb_ym_2012, all three month values must match the input. For
            // example, with input X, h.sb_ym, b.sb_ym and h.sb_ym_2012 must all be X.
            string strsql = "select distinct h.*,b.pc_no 报文批次 from [SC].[hwcksb_table] h" +
                            " left join [dbo].[BD_SCM_QTA270_T2] b on h.QTA270_NO = b.QTA270_NO" +
                            " where (h.CE_Piece<>b.CE_Piece or h.CE_PackAmount<>b.CE_PackAmount or h.CE_Weight<>b.CE_Weight or h.CE_QuaAmount<>b.CE_QuaAmount or h.CE_Unit<>b.CE_Unit or h.CE_Unit2<>b.CE_Unit2)" +
                            " and h.sb_ym='" + sb_ym + "' " +
                            " and b.sb_ym='" + sb_ym + "'" +
                            " and b.sb_ym = h.sb_ym_2012";
            // DISTINCT drops only rows identical in every h column and the batch. One h row joined
            // to two b rows with different pc_no values still yields two entries.
            return dataOperate.QueryData<hwcksb_info>(strsql);
        }

        /// <summary>
        /// 出口明细去重记录
        /// </summary>
        /// <param name="Sb_ym">申报年月</param>
        /// <returns>Sbjkq_Hwcksb_Info_WM</returns>
        public IList<ExportDetailDeclarationEntity> SelectCkmxDataRowsInfo(string sb_ym, string sb_pc)
        {
            sb_ym = SqlValue(sb_ym);
            sb_pc = SqlValue(sb_pc);
            // Export detail rows join their declaration header on DCL_NO = DCLSTX_NO. The month
            // and batch are required on both sides, and the two month columns must also equal each
            // other.
            string strsql = "select distinct h.*,b.pc_no 报文批次 from [WM].[sb_ckmx_table] h" +
                            " left join [dbo].[BD_WMS_DC_DCLSTX_T3] b on h.DCL_NO = b.DCLSTX_NO" +
                            " where  h.sb_ym='" + sb_ym + "' and b.pc_no='" + sb_pc + "'" +
                            " and b.sb_ym='" + sb_ym + "' and h.pc_no='" + sb_pc + "'" +
                            " and b.sb_ym = h.sb_ym";
            return dataOperate.QueryData<ExportDetailDeclarationEntity>(strsql);
        }

        /// <summary>
        /// 出口明细去重记录行数(SC的外销)
        /// </summary>
        /// <param name="Sb_ym">申报年月</param>
        /// <returns>Sbjkq_Hwcksb_Info</returns>
        public int SelectSCCkmxDataRows(string sb_ym)
        {
            sb_ym = SqlValue(sb_ym);
            // COUNT(distinct QTA270_NO) counts each document number once however many h rows share
            // it. No CE_ mismatch test applies here, so every matched row for the month is
            // included.
            string strsql = "SELECT COUNT(distinct h.QTA270_NO)  FROM [SC].[hwcksb_table] h" +
                   " LEFT JOIN [dbo].[BD_SCM_QTA270_T2] b ON h.QTA270_No = b.QTA270_No " +
                   " WHERE  h.sb_ym='" + sb_ym + "'" +
                   " and b.sb_ym = h.sb_ym_2012";
            // This count is of distinct numbers, so it can be smaller than the row count returned
            // by SelectSCCkmxDataRowsInfo for the same month.
            return Convert.ToInt32(dataOperate.GetData(strsql).ToString());
        }

        /// <summary>
        /// 出口明细去重记录(SC的外销)
        /// </summary>
        /// <param name="Sb_ym">申报年月</param>
        /// <returns>Sbjkq_Hwcksb_Info</returns>
        public IList<hwcksb_info> SelectSCCkmxDataRowsInfo(string sb_ym)
        {
            sb_ym = SqlValue(sb_ym);
            // Lists the full rows behind SelectSCCkmxDataRows, with the batch from b attached as
            // 报文批次.
            string strsql = "select distinct h.*,b.pc_no 报文批次 from [SC].[hwcksb_table] h" +
                   " left join [dbo].[BD_SCM_QTA270_T2] b on h.QTA270_No = b.QTA270_No " +
                   " where  h.sb_ym='" + sb_ym + "'" +
                   " and b.sb_ym = h.sb_ym_2012";
            return dataOperate.QueryData<hwcksb_info>(strsql);
        }

        /// <summary>
        /// 更改SC的坏账记录的申报日期
        /// </summary>
        /// <param name="Sb_ym">申报日期</param>
        /// <returns></returns>
        public void UpdateSCBadzDataSbym(string sb_ym)
        {
            sb_ym = SqlValue(sb_ym);
            string strsql;
            string[] strArray = new string[5];
            // The UPDATE ... FROM form lets the SET act on h rows chosen through the join to b.
            // The new month is spliced between the quotes of strArray[0] and strArray[2].
            strArray[0] = "update [SC].[hwcksb_table] set sb_ym='";
            strArray[1] = sb_ym;
            strArray[2] = "' from [SC].[hwcksb_table] h ";
            strArray[3] = " left join [dbo].[BD_SCM_QTA270_T2] b on h.QTA270_no = b.QTA270_no";
            // The WHERE holds only the six-column mismatch test and no month filter. So every
            // mismatched h row in the table is moved to the given month, whatever month it had
            // before.
            strArray[4] = " where (h.CE_Piece <> b.CE_Piece or h.CE_PackAmount <> b.CE_PackAmount or h.CE_Weight <> b.CE_Weight or h.CE_QuaAmount <> b.CE_QuaAmount or h.CE_Unit <> b.CE_Unit or h.CE_Unit2 <> b.CE_Unit2)";
            strsql = string.Concat(strArray);
            dataOperate.ExecuteSql(strsql);
        }

        /// <summary>
        /// 更改出口明细去重记录的申报日期和批次
        /// </summary>
        /// <param name="Sb_ym">申报日期</param>
        /// <returns></returns>
        public void UpdateBadzDataSbym(string sb_ym,string sb_pc)
        {
            sb_ym = SqlValue(sb_ym);
            sb_pc = SqlValue(sb_pc);
            string strsql;
            // Eleven fragments build one UPDATE that sets both sb_ym and pc_no on the WM export
            // detail rows it selects through the join to the T3 header.
            string[] strArray = new string[11];
            strArray[0] = "update [WM].[sb_ckmx_table] set sb_ym='";
            strArray[1] = sb_ym;
            strArray[2] = "',pc_no='";
            strArray[3] = sb_pc;
            strArray[4] = "' from [WM].[sb_ckmx_table] h ";
            strArray[5] = " left join [dbo].[BD_WMS_DC_DCLSTX_T3] b on h.DCL_No = b.DCLSTX_No";
            strArray[6] = " where  cast(Invt_Src_Tp as int)=61";
            strArray[7] = " and Declgse_Src_Cusmid is not null";
            strArray[8] = " and QTN_CCL>1";
            strArray[9] = " and h.sb_ym<='" + sb_ym + "'";
            strArray[10] = " and h.sb_ym>='"+sb_ym+"' and h.sb_ym>='201709' ";
            strsql = string.Concat(strArray);
            dataOperate.ExecuteSql(strsql);
        }
        /// <summary>
        /// 读取选项设置
        /// </summary>
        public bool ReadOptionXml()
        {
            // The reader is declared outside the try so that the finally block can close it
            // whether Load succeeds or throws.
            XmlReader xmlReader = null;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                // The path is built from the process's current working directory, so the file is
                // looked up relative to where the program was started.
                xmlReader = XmlReader.Create(System.IO.Directory.GetCurrentDirectory() + "\\ETRIMP_CS.xml", settings);
                xmlDoc.Load(xmlReader);
                if (xmlDoc.DocumentElement != null)
                {
                    // Only the root's direct children are scanned. Comments were skipped by the
                    // reader settings, and any exception raised here is caught below and gives
                    // false.
                    foreach (XmlElement xe in xmlDoc.DocumentElement.ChildNodes)// 读取配置文件里的节点
                    {
                        // The name is upper-cased before comparing, so any casing of the element
                        // name matches; the first matching child decides the result.
                        if (xe.Name.ToUpper() == "ACQQC")
                        {
                            // Only the exact text "Y" gives true; "y", " Y" or an empty element
                            // give false.
                            return xe.InnerText == "Y" ? true : false;
                        }
                    }
                }
                // Reached when the root is missing or no child has the wanted name; a missing file
                // throws instead and also ends as false through the catch.
                return false;
            }
            catch (Exception e)
            {
                // Failures are logged and reported as false, so callers cannot tell a read error
                // from the option being off.
                LogHelper.Error(e,"ReadOption failed.");
                return false;
            }
            finally
            {
                if (xmlReader != null)
                    xmlReader.Close();
            }
        }

        /// <summary>
        /// 获取申报数据
        /// </summary>
        public decimal Get_ts_amt(string sbym, string sbpc)
        {
            string strsql;
            object val;
            // Sums TS_AMT over D3 rows whose trimmed dc_no appears among the T3 headers for the
            // month and batch with trimmed he_status '0'. Trimming both sides lets padded and
            // unpadded numbers match.
            strsql = string.Format(@"select sum([TS_AMT]) from [dbo].[BD_WMS_DC_DCLSTX_D3] where rtrim(ltrim(dc_no)) in
(select rtrim(ltrim(dc_no)) from [dbo].[BD_WMS_DC_DCLSTX_T3] where sb_ym='{0}' and pc_no='{1}' and rtrim(ltrim(he_status))='0')", SqlValue(sbym), SqlValue(sbpc));
            val = dataOperate.GetData(strsql);
            // A null scalar from GetData is returned as 0 rather than converted.
            if (val == null)
            {
                return 0;
            }
            return Convert.ToDecimal(val.ToString());
        }

        /// <summary>
        /// 获取回执的账册号
        /// </summary>
        public DataSet Get_ghfns_no(string sbym, string sbpc)
        {
            string strsql;
            // Gives one column, ghfns_no, with trimmed and de-duplicated values from the T3
            // headers with he_status '0' for the month and batch.
            strsql = string.Format(@"select distinct rtrim(ltrim(ghfns_no)) as ghfns_no from [dbo].[BD_WMS_DC_DCLSTX_T3] where sb_ym='{0}' and pc_no='{1}' and rtrim(ltrim(he_status))='0'", SqlValue(sbym), SqlValue(sbpc));
            return dataOperate.GetDataSet(strsql);
        }

        /// <summary>
        /// 更新QRSB_CL,QRSB_YMPC月结
        /// </summary>
        public void Upd_qrsb_cl_part1(string sb_ym, string sb_pc)
        {
            // A zero from each Chk_ call leads to the matching Create_ call, so the creates come
            // before the two inserts that follow.
            if (Chk_qrsb_ldlp_no_tssb() == 0)
            {
                Create_qrsb_ldlp_no_tssb();
            }
            if (Chk_qrsb_ldlp_no_lsl() == 0)
            {
                Create_qrsb_ldlp_no_lsl();
            }
            // The inserts run on every call, after the optional creates, for the given month and
            // batch.
            Ins_ldlp_no_tssb(sb_ym, sb_pc);
            Ins_ldlp_no_lsl(sb_ym, sb_pc);
        }

        /// <summary>
        /// 更新QRSB_CL,QRSB_YMPC月结
        /// </summary>
        /// <param name="is_cksh">true:出口；false:进口</param>
        public void Upd_qrsb_cl_part2(bool is_cksh, string sb_ym, string sb_pc)
        {
            // One UPDATE ... FROM statement is built and run. It sets four counters or amounts on
            // QRSB_CL from derived tables b (ws_no count), t (TS_AMT sum) and q (HS blanks and
            // quantity sum), and sets sbpc_tssb to the escaped batch.
            StringBuilder sbsql = new StringBuilder();

            // The export branch reads [WM].sb_ckmx_table and writes the Gk1 columns. The import
            // branch reads [WM].sb_jkmx_table and writes the G1 columns, while Qrsb_Sl_cnt, Ts_amt
            // and sbpc_tssb are shared.
            if (is_cksh)
            {
                // The isnull(..., 0) wrappers store 0 in a column whenever its derived table
                // supplies no joined row.
                sbsql.Append(string.Concat(@"update QRSB_CL set HS_cnt_Gk1 = rtrim(isnull(q.HS_cnt_Gk1, 0)), [BADZ_CNT_Gk1] = rtrim(ISNULL(q.[BADZ_CNT_Gk1], 0)), Qrsb_Sl_cnt=rtrim(isnull(b.sl_cnt, 0)), Ts_amt=ltrim(isnull(t.ts_amt, 0)),sbpc_tssb='", SqlValue(sb_pc), "' from QRSB_CL cl"));
                sbsql.Append(string.Concat(" left join (select count(distinct ws_no) sl_cnt from [WM].sb_ckmx_table where ", get_where_str("G_Ws_No", sb_ym, sb_pc), ") b on b.sl_cnt<>cl.Qrsb_Sl_cnt"));
                sbsql.Append(string.Concat(" left join (select sum(TS_AMT) ts_amt from [dbo].[BD_WMS_DC_DCLSTX_T3] where ", get_where_str("rtrim(ltrim(DcLstX_No))", sb_ym, sb_pc), " and rtrim(ltrim(he_status))='0') t on t.ts_amt<>cl.Ts_amt"));
                // HS_cnt counts rows with a null or blank Hs_Gk. BADZ sums Gds_Qty only for rows
                // with an HS code and a nonzero quantity, times a CASE that yields 1 or NULL, and
                // SUM skips the NULLs. Example: rows (blank HS, 5) and (HS set, 3) with the CASE
                // true give HS_cnt 1 and BADZ 3.
                sbsql.Append(string.Concat(" left join (select sum(case when Hs_Gk is null or ltrim(Hs_Gk)='' then 1 else 0 end) HS_cnt_Gk1,sum(case when HS_Gk is null or ltrim(HS_Gk)='' or Gds_Qty is null or Gds_Qty = 0 then 0 else Gds_Qty end*case when ", get_where_str("Sumqty_Sku_Qty", sb_ym, sb_pc), " then 1 end) BADZ_CNT_Gk1 from [WM].sb_ckmx_table where ", get_where_str("", sb_ym, sb_pc), ") q on q.HS_cnt_Gk1<>cl.HS_cnt_Gk1 or q.BADZ_CNT_Gk1<>cl.BADZ_CNT_Gk1"));
                // Only QRSB_CL rows for the given month whose LDLP_NO starts with '0' are updated.
                sbsql.Append(" where sb_ym='"+SqlValue(sb_ym)+"' and cl.LDLP_NO like '0%'");
            }
            else
            {
                sbsql.Append(string.Concat(@"update QRSB_CL set HS_cnt_G1 = rtrim(isnull(q.HS_cnt_G1, 0)), [BADZ_CNT_G1] = rtrim(ISNULL(q.[BADZ_CNT_G1], 0)), Qrsb_Sl_cnt=rtrim(isnull(b.sl_cnt, 0)), Ts_amt=ltrim(isnull(t.ts_amt, 0)),sbpc_tssb='", SqlValue(sb_pc), "' from QRSB_CL cl"));
                sbsql.Append(string.Concat(" left join (select count(distinct ws_no) sl_cnt from [WM].sb_jkmx_table where  ", get_where_str("G_Ws_No", sb_ym, sb_pc), ") b on b.sl_cnt<>cl.Qrsb_Sl_cnt"));
                sbsql.Append(string.Concat(" left join (select sum(TS_AMT) ts_amt from [dbo].[BD_WMS_DC_DCLSTX_T3] where ", get_where_str("rtrim(ltrim(DcLstX_No))", sb_ym, sb_pc), " and rtrim(ltrim(he_status))='0') t on t.ts_amt<>cl.Ts_amt"));
                sbsql.Append(string.Concat(" left join (select sum(case when Hs_Gk is null or ltrim(Hs_Gk)='' then 1 else 0 end) HS_cnt_G1,sum(case when HS_Gk is null or ltrim(Hs_Gk)='' or Gds_Qty is null or Gds_Qty = 0 then 0 else Gds_Qty end*case when ", get_where_str("Sumqty_Sku_Qty", sb_ym, sb_pc), " then 1 end) BADZ_CNT_G1 from [WM].sb_jkmx_table where ", get_where_str("", sb_ym, sb_pc), ") q on q.HS_cnt_G1<>cl.HS_cnt_G1 or q.BADZ_CNT_G1<>cl.BADZ_CNT_G1"));
                sbsql.Append(" where sb_ym = '" + SqlValue(sb_ym) + "' and cl.LDLP_NO like '0%'");
            }
            dataOperate.ExecuteSql(sbsql.ToString());
        }

        /// <summary>
        /// 更新QRSB_CL,QRSB_YMPC月结-往返境并架明细
        /// </summary>
        /// <param name="is_cksh">true:出口；false:进口</param>
        public void Upd_qrsb_cl_part2_WZF(bool is_cksh, string sb_ym, string sb_pc)
        {
            // Same statement shape as Upd_qrsb_cl_part2, reading the WZF export or import tables
            // instead.
            StringBuilder sbsql = new StringBuilder();

            if (is_cksh)
            {
                sbsql.Append(string.Concat(@"update QRSB_CL set HS_cnt_Gk1 = rtrim(isnull(q.HS_cnt_Gk1, 0)), [BADZ_CNT_Gk1] = rtrim(ISNULL(q.[BADZ_CNT_Gk1], 0)), Qrsb_Sl_cnt=rtrim(isnull(b.sl_cnt, 0)), Ts_amt=ltrim(isnull(t.ts_amt, 0)),sbpc_tssb='", SqlValue(sb_pc), "' from QRSB_CL cl"));
                // The quantity here is a count of distinct TransferVoyage values rather than
                // ws_no.
                sbsql.Append(string.Concat(" left join (select count(distinct TransferVoyage) sl_cnt from [WM].sb_WZFckmx_table where ", get_where_str("G_Ws_No", sb_ym, sb_pc), ") b on b.sl_cnt<>cl.Qrsb_Sl_cnt"));
                sbsql.Append(string.Concat(" left join (select sum(TS_AMT) ts_amt from [dbo].[BD_WMS_DC_DCLSTX_T3] where ", get_where_str("rtrim(ltrim(DcLstX_No))", sb_ym, sb_pc), " and rtrim(ltrim(he_status))='0') t on t.ts_amt<>cl.Ts_amt"));
                // The multiplier is gQty when its condition holds and 1 otherwise, never NULL, so
                // every row with an HS code and a quantity contributes. Example: Gds_Qty 2 with
                // gQty 4 adds 8 when the condition holds, else 2.
                sbsql.Append(string.Concat(" left join (select sum(case when Hs_Gk is null or ltrim(Hs_Gk)='' then 1 else 0 end) HS_cnt_Gk1,sum(case when HS_Gk is null or ltrim(Hs_Gk)='' or Gds_Qty is null or Gds_Qty = 0 then 0 else Gds_Qty end*(case when ", get_where_str("gQty", sb_ym, sb_pc), " then gQty else 1 end)) BADZ_CNT_Gk1 from [WM].sb_WZFckmx_table where ", get_where_str("", sb_ym, sb_pc), ") q on q.HS_cnt_Gk1<>cl.HS_cnt_Gk1 or q.BADZ_CNT_Gk1<>cl.BADZ_CNT_Gk1"));
                sbsql.Append(" where sb_ym='" + SqlValue(sb_ym) + "' and cl.LDLP_NO like '0%'");
            }
            else
            {
                sbsql.Append(string.Concat(@"update QRSB_CL set HS_cnt_G1 = rtrim(isnull(q.HS_cnt_G1, 0)), [BADZ_CNT_G1] = rtrim(ISNULL(q.[BADZ_CNT_G1], 0)), Qrsb_Sl_cnt=rtrim(isnull(b.sl_cnt, 0)), Ts_amt=ltrim(isnull(t.ts_amt, 0)),sbpc_tssb='", SqlValue(sb_pc), "' from QRSB_CL cl"));
                sbsql.Append(string.Concat(" left join (select count(distinct TransferVoyage) sl_cnt from [WM].sb_WZFjkmx_table where ", get_where_str("G_Ws_No", sb_ym, sb_pc), ") b on b.sl_cnt<>cl.Qrsb_Sl_cnt"));
                sbsql.Append(string.Concat(" left join (select sum(TS_AMT) ts_amt from [dbo].[BD_WMS_DC_DCLSTX_T3] where ", get_where_str("rtrim(ltrim(DcLstX_No))", sb_ym, sb_pc), " and rtrim(ltrim(he_status))='0') t on t.ts_amt<>cl.Ts_amt"));
                sbsql.Append(string.Concat(" left join (select sum(case when Hs_Gk is null or ltrim(Hs_Gk)='' then 1 else 0 end) HS_cnt_G1,sum(case when HS_Gk is null or ltrim(Hs_Gk)='' or Gds_Qty is null or Gds_Qty = 0 then 0 else Gds_Qty end*(case when ", get_where_str("gQty", sb_ym, sb_pc), " then gQty else 1 end)) BADZ_CNT_G1 from [WM].sb_WZFjkmx_table where ", get_where_str("", sb_ym, sb_pc), ") q on q.HS_cnt_G1<>cl.HS_cnt_G1 or q.BADZ_CNT_G1<>cl.BADZ_CNT_G1"));
                sbsql.Append(" where sb_ym = '" + SqlValue(sb_ym) + "' and cl.LDLP_NO like '0%'");
            }
            dataOperate.ExecuteSql(sbsql.ToString());
        }

        /// <summary>
        /// where条件字符串
        /// </summary>
        /// <param name="tabName">检查字段或表的名字</param>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns>where条件字符串</returns>
        public string get_where_str(string tabName, string sb_ym, string sb_pc)
        {
            // Maps a key to a fixed SQL fragment: a predicate or a LEFT JOIN. Keys not listed,
            // including "" and any expression text, fall to default and give an empty string.
            StringBuilder sb = new StringBuilder();

            switch (tabName)
            {
                case "Sumqty_Sku_Qty":
                    sb.Append(" sum(sku.qty) over (partition by g_code,G_Qty) <= G_Qty");
                    break;
                case "G_Ws_No":
                    sb.Append(" ws_no is not null");
                    break;
                case "BD_SBENT_DCLSTX_T3":
                    // The join fragments embed tabName as the outer table's alias, so the calling
                    // query must alias that table with exactly this name.
                    sb.Append(string.Concat(@" left join (SELECT * FROM [dbo].[BD_SBENT_DCLSTX_T3] WITH(READPAST)) b on ", tabName, ".DCLSTX_NO = b.QP_NO"));
                    break;
                case "BD_WMS_DC_DCLSTX_T3":
                    sb.Append(string.Concat(" left join (SELECT * FROM [dbo].[BD_WMS_DC_DCLSTX_T3] WITH(READPAST)) b on ", tabName, ".DCLSTX_NO = b.DCLSTX_NO"));
                    break;
                case "QTA261":
                    // The derived table is aliased tabName + "_1" and matched on the first 11
                    // characters of Bill_No.
                    sb.Append(string.Concat(" left join (SELECT Bill_No,Seg_Unt_Price,Qty,Unit,OE_Gds_Seq_No,Gds_Code,LstChgDatetime FROM BD_CIQ_QTA261 where Data_Oper_Code <> 'D' and LstChgDatetime >= '2011-01-01') ", tabName, "_1 on ", tabName, ".QP_NO", " = Substring(", tabName, "_1.Bill_No, 1, 11)"));
                    break;
                case "QTB093":
                    sb.Append(string.Concat(" left join (SELECT Gds_Qty,Unit,Bill_No,Bill_Gds_No,OE_Gds_Seq_No,LstChgDatetime FROM BD_CIQ_QTB093 where Data_Oper_Code <> 'D' and LstChgDatetime >= '2011-01-01') ", tabName, "_1 on ", tabName, ".QP_NO", " = Substring(", tabName, "_1.Bill_No, 1, 11)"));
                    break;
                case "QTB095":
                    sb.Append(" left join (SELECT Goods_ID,Goods_CIQ_Code,Unit_Code,LstChgDatetime FROM BD_CIQ_QTB095) QTB095_1 on b.SB_VersionNo = '10' and b.Goods_No = QTB095_1.Goods_CIQ_Code and QTB095_1.LstChgDatetime is not null");
                    break;
                case "BD_SBENT_SKUCORPINV_D3":
                    // This fragment and the D3 one refer to the alias ccrinv, which the enclosing
                    // query must define.
                    sb.Append(string.Concat(@" left join (SELECT * FROM [dbo].[BD_SBENT_SKUCORPINV_D3] WITH(READPAST)) c on ", tabName, ".DCLSTX_NO = c.QP_NO and rtrim(ltrim(Inv_Gds_Seq_No)) = ccrinv.Gds_Seq_No"));
                    break;
                case "BD_WMS_DC_DCLSTX_D3":
                    sb.Append(string.Concat(" left join (SELECT * FROM [dbo].[BD_WMS_DC_DCLSTX_D3] WITH(READPAST)) c on ", tabName, ".DCLSTX_NO = c.DCLSTX_NO and rtrim(ltrim(Inv_Gds_Seq_No)) = ccrinv.Gds_Seq_No"));
                    break;
                case "BD_SCM_PURORDER_CANCEL_T2":
                    sb.Append(" left join (SELECT * FROM [dbo].[BD_SCM_PURORDER_CANCEL_T2] WITH(READPAST)) b on b.AVGPRICE_USE_TYPE = 'M' and ccrinv.Decl_QTY is not null and ccrinv.Decl_QTY <> 0");
                    break;
                case "BD_SCM_PURORDER_D2":
                    sb.Append(" left join (SELECT * FROM [dbo].[BD_SCM_PURORDER_D2] WITH(READPAST)) a on a.PURORDER_NO = cp.ORDER_NO and rtrim(ltrim(sku.sku_code)) = a.SKU_CODE");
                    break;
                case "hwcksb_table":
                    sb.Append(string.Concat(" left join(SELECT distinct QTA270_NO as cksb_no ,SB_PC FROM [dbo].[hwcksb_table] WITH(READPAST)) c on wzf.CK_No = cksb_no"));
                    break;
                default:
                    break;
            }
            // None of the fragments contains {0} or {1}, so the returned text equals the chosen
            // fragment. A literal brace added to a fragment would be read as a format item.
            return string.Format(sb.ToString(), sb_ym, sb_pc);
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        private static string SqlValue(string value)
        {
            // Each ' becomes '' (a'b gives a''b); null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
