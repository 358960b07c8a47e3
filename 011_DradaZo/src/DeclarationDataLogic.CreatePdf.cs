/*
 * Produces the report PDFs for the current declaration and deletes its stored declaration data.
 * CreatePDF first checks a global parameter that turns the annex output on. It then picks a list
 * of report entries from the business type, the system version type and SbType, and passes each
 * entry to ConvertRdlcReportToPdf with a ReportViewer from GetReportViewer. DeclarePeriod and SbPc
 * are shared instance state that key both the report data and the deletes. DelSbData collects
 * DELETE statements into a list and runs them with one ExcuteSql call.
 */
using ETRIMP_Common;
using Entities.MatchingDocuments;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// Renders each selected report in turn. It returns early, leaving the preview flag false,
        /// in three cases: the annex parameter is missing or not true, a switch case returns, or a
        /// conversion returns -2.
        /// </summary>
        public void CreatePDF(string documentPath, string pathPDFPreview)
        {
            // Cleared first so that every early return leaves it false. Only the last line of the
            // method sets it back to true.
            GlobalSystemParam.PDF_IsShowPreview = false;
            bool isHaveAnnex = false;
            // Reads the switch for annex output. With no table or no row, the method stops before
            // any report is built.
            using (DataSet ds = (DataSet)dataOperate.DoScalar("select GLOBAL_PARAMETER.PARAMETER_VALUE from GLOBAL_PARAMETER  WHERE PARAMETER_TYPE = 8 and PARAMETER_CODE = 7"))
            {
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                    return;
                // bool.TryParse accepts only "true" or "false", in any letter case. A stored value
                // such as "1" parses to false, so the method returns.
                bool.TryParse(ds.Tables[0].Rows[0]["PARAMETER_VALUE"].ToString(), out isHaveAnnex);
                if (!isHaveAnnex)
                    return;
            }

            // Each entry holds a display name, a two-int array later read through GetPdfXY, and a
            // report flag that selects the ReportViewer.
            List<PDF_INFO> themeList = new List<PDF_INFO>();

            // PDF_TYPE is compared with the enum member's name. The two business-type blocks are
            // independent. If PDF_TYPE matches neither, the list stays empty, the loop does
            // nothing, and the preview flag is still set to true.
            if (GlobalSystemParam.PDF_TYPE == CommonEnum.YcsbYwlxEnum.进出口.ToString())
            {
                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.场地维护票据核销监管)
                {
                    themeList.Add(CreatePdfInfo("出口货物报关单", new int[] { 50, 465 }, "rpt_CB001_Report"));
                    themeList.Add(CreatePdfInfo("出口货物报关单（无随附单证）", new int[] { 50, 465 }, "Relevant_CB001_Report"));
                    themeList.Add(CreatePdfInfo("关区内贸出口船舶装载舱单", new int[] { 35, 470 }, "CB003_Report"));
                    themeList.Add(CreatePdfInfo("出口货物封锁核销申请表", new int[] { 35, 470 }, "CB002_Report"));
                    themeList.Add(CreatePdfInfo("出境货物报检单", new int[] { 50, 465 }, "CB020_Report"));
                    themeList.Add(CreatePdfInfo("入境货物报检单", new int[] { 35, 465 }, "rpt_cb009_Report"));
                    themeList.Add(CreatePdfInfo("出境货物换证凭单", new int[] { 35, 710 }, "rpt_test_cb014_Report"));
                    themeList.Add(CreatePdfInfo("入境货物换证凭单", new int[] { 35, 710 }, "JK_InstrumentChange_Report"));
                    themeList.Add(CreatePdfInfo("证明书", new int[] { 35, 710 }, "Destroy_CB002_Report"));
                }
                else
                {
                    themeList.Add(CreatePdfInfo("通知单", new int[] { 35, 465 }, "rpt_cb011_Report"));
                    themeList.Add(CreatePdfInfo("货物查验确认单", new int[] { 35, 465 }, "rpt_test_cb048_Report"));
                    themeList.Add(CreatePdfInfo("入境移动装置检疫证明", new int[] { 35, 465 }, "rpt_cb009_Report"));
                    themeList.Add(CreatePdfInfo("出境移动装置检疫证明", new int[] { 35, 465 }, "test_cli009_Report2_jk"));
                    themeList.Add(CreatePdfInfo("卫生处理", new int[] { 35, 465 }, "rpt_cb003_Report"));
                    themeList.Add(CreatePdfInfo("入境货物木质包装声明监管记录", new int[] { 35, 695 }, "rpt_cb020_Report"));
                    themeList.Add(CreatePdfInfo("关区内贸出口船舶装载舱单", new int[] { 35, 470 }, "CB003_Report"));
                    themeList.Add(CreatePdfInfo("出口货物封锁核销申请表", new int[] { 35, 470 }, "CB002_Report"));
                }
            }

            if (GlobalSystemParam.PDF_TYPE == CommonEnum.YcsbYwlxEnum.出口.ToString())
            {
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.场地维护票据核销监管)
                {
                    // In this branch the list gets at most one entry. The grouped cases and
                    // default return before any conversion runs.
                    switch (SbType)
                    {
                        case CommonEnum.SbType.辐射检测报告:
                            themeList.Add(CreatePdfInfo("检疫处理证明", new int[] { 35, 465 }, "rpt_CB026_Report"));
                            break;
                        case CommonEnum.SbType.卫生:
                            themeList.Add(CreatePdfInfo("出入境人员健康申明卡", new int[] { 35, 465 }, "rpt_cb007_Report"));
                            break;
                        case CommonEnum.SbType.录单:
                        case CommonEnum.SbType.辐射检测:
                        case CommonEnum.SbType.报关:
                        case CommonEnum.SbType.查验:
                        case CommonEnum.SbType.查验处置:
                            return;
                        case CommonEnum.SbType.录入单:
                            themeList.Add(CreatePdfInfo("出口货物报关单录入单", new int[] { 35, 470 }, "rpt_CB101_Report"));
                            break;
                        case CommonEnum.SbType.出境:
                            themeList.Add(CreatePdfInfo("出口货物放行通知单", new int[] { 420, 155 }, "ImportExportCertificationInOut_Report1"));
                            break;
                        case CommonEnum.SbType.其他类:
                            themeList.Add(CreatePdfInfo("航空器直接离境现场签单联", new int[] { 35, 465 }, "rpt_CB010_OL_Report"));
                            break;
                        case CommonEnum.SbType.辐射检测重量:
                            themeList.Add(CreatePdfInfo("货物实际过磅重量证明", new int[] { 65, 465 }, "rpt_CB038_Report"));
                            break;
                        case CommonEnum.SbType.陆运出境快速放行直通车:
                            themeList.Add(CreatePdfInfo("出境快速放行直通车", new int[] { 35, 465 }, "JCY_LYCJKSFXZTC_DZSB_Report"));
                            break;
                        default:
                            return;
                    }
                }
                else
                {
                    // The same SbType values as the branch above, but some map to different report
                    // flags and XY arrays. For example, 录入单 uses rpt_test_cb051_Report here and
                    // rpt_CB101_Report above.
                    switch (SbType)
                    {
                        case CommonEnum.SbType.录入单:
                            themeList.Add(CreatePdfInfo("出口货物报关单录入单", new int[] { 35, 470 }, "rpt_test_cb051_Report"));
                            break;
                        case CommonEnum.SbType.辐射检测重量:
                            themeList.Add(CreatePdfInfo("货物实际过磅重量证明", new int[] { 50, 465 }, "rpt_CK_CB10_Report"));
                            break;
                        case CommonEnum.SbType.卫生:
                            themeList.Add(CreatePdfInfo("出国（境）船舶离境报告书", new int[] { 35, 470 }, "rpt_ck_cb003_Report"));
                            break;
                        case CommonEnum.SbType.辐射检测报告:
                            themeList.Add(CreatePdfInfo("入国（境）船舶进境报告书", new int[] { 35, 465 }, "rpt_CB003_Report"));
                            break;
                        case CommonEnum.SbType.其他类:
                            themeList.Add(CreatePdfInfo("航空器直接入境现场签单联", new int[] { 35, 465 }, "rpt_CB010_OL_Report"));
                            break;
                        case CommonEnum.SbType.录单:
                        case CommonEnum.SbType.辐射检测:
                        case CommonEnum.SbType.报关:
                        case CommonEnum.SbType.查验:
                        case CommonEnum.SbType.查验处置:
                            return;
                        case CommonEnum.SbType.出境:
                            themeList.Add(CreatePdfInfo("出口货物放行通知单", new int[] { 420, 155 }, "ImportExportCertificationInOut_Report1"));
                            break;
                        default:
                            return;
                    }
                }
            }

            // Entries are converted in list order. A -2 from any conversion skips all the
            // remaining entries. Any other return code is ignored.
            for (int v = 0; v < themeList.Count; v++)
            {
                // GetPdfFlag returns an object, so it is compared through ToString.
                if (GetPdfFlag(themeList[v]).ToString() == "Relevant_CB001_Report")
                {
                    // This entry is rendered only if DZ_JK_BGD_JBXX has at least one row for
                    // DeclarePeriod whose LKH is neither empty nor "-1". A DBNull LKH concatenated
                    // with "" becomes "", so it counts as empty.
                    using (DataSet _ds = (DataSet)dataOperate.DoScalar(string.Format("select L.LKH from DZ_JK_BGD_JBXX L WHERE L.JK_BK_HY_BM='{0}'", EscapeSqlLiteral(DeclarePeriod))))
                    {
                        if (_ds != null && _ds.Tables.Count > 0)
                        {
                            EnumerableRowCollection<DataRow> query = from u in _ds.Tables[0].AsEnumerable()
                                                                     where !(u["LKH"] + "").Equals("") && !(u["LKH"] + "").Equals("-1")
                                                                     select u;
                            if (query != null && query.ToList().Count() > 0)
                            {
                                // Renders from the DZSB_NATIONAL_STANDARD viewer instead of the
                                // entry's own flag, but still uses the entry's name and XY array.
                                int rc = ConvertRdlcReportToPdf(_declareSignaturePDF, DeclarePeriod, GetReportViewer("DZSB_NATIONAL_STANDARD"), documentPath, pathPDFPreview, GetPdfName(themeList[v]), GetPdfXY(themeList[v]));
                                if (rc == -2)
                                    return;
                            }
                        }
                    }
                }
                else
                {
                    // Every other entry is rendered from the viewer named by its own flag.
                    int rc = ConvertRdlcReportToPdf(_declareSignaturePDF, DeclarePeriod, GetReportViewer(GetPdfFlag(themeList[v])), documentPath, pathPDFPreview, GetPdfName(themeList[v]), GetPdfXY(themeList[v]));
                    if (rc == -2)
                        return;
                }
            }

            // Reached only when the list was processed with no -2 result, or was empty.
            GlobalSystemParam.PDF_IsShowPreview = true;
        }

        private PDF_INFO CreatePdfInfo(string name, int[] xy, object flag)
        {
            PDF_INFO v = new PDF_INFO(name, xy, flag);
            return v;
        }

        /// <summary>
        /// Builds a new PrintReportList on every call from the current DeclarePeriod and SbPc. The
        /// flag's string form is the key passed to GetPrintTableList.
        /// </summary>
        public ReportViewer GetReportViewer(object flag)
        {
            return new PrintReportList(DeclarePeriod, SbPc).GetPrintTableList(flag.ToString());
        }

        /// <summary>
        /// Removes the stored declaration records keyed by DeclarePeriod and SbPc. When
        /// IsHaveDZPDFunction is set, it also clears rows from tables whose names come from a
        /// query.
        /// </summary>
        public void DelSbData()
        {
            var sbr = new StringBuilder();
            // In every statement, {0} stands for DeclarePeriod and {1} for SbPc. All the
            // statements are joined into a single string.
            sbr.Append(@"DELETE from DZSB_XX where BGD_NO='{0}' and DATA_SOURCE='{1}' ");
            sbr.Append(@"DELETE from DZSB_CHANGED where XH='{0}' ");
            sbr.Append(@"DELETE from DZSB_CANCELED where BGD_NO='{0}'");
            sbr.Append(@"DELETE from DZSB_TQDB where BGD_NO='{0}'");
            sbr.Append(@"DELETE from DZWG_JK_BGD_XXMX where BGD_NO='{0}'");
            sbr.Append(@"DELETE from DZWG_JK_BGD_PJRY where BGD_NO='{0}'");
            sbr.Append(@"DELETE from SB_JSON_DATA where DATA_SOURCE='{1}'");
            sbr.Append(@"DELETE FROM SB_RMFY WHERE XH='{0}' AND DATA_SOURCE='{1}'");
            sbr.Append("DELETE FROM SB_FJ WHERE YWLX='3' AND XH='{0}'");
            sbr.Append("DELETE FROM SB_HWXX WHERE YWLX='3' AND XH='{0}' AND DATA_SOURCE='{1}'");

            var sqlList = new List<string>();
            // The whole joined text goes into the list as one element. For example, DeclarePeriod
            // "A1" and SbPc "B2" produce "... BGD_NO='A1' and DATA_SOURCE='B2' ..." throughout.
            sqlList.Add(string.Format(sbr.ToString(), EscapeSqlLiteral(DeclarePeriod), EscapeSqlLiteral(SbPc)));

            if (GlobalSystemParam.IsHaveDZPDFunction)
            {
                // The Oracle DECODE maps CUSTOM_CODE to a table name. '1311' and '9511' give
                // SB_KYLXZTS_JBXX, '2511' gives SB_GYZYD_JBXX, and any other code gives SB_JBXX.
                // Rows are limited to HTDZBS equal to SbPc, an org code starting with
                // DeclarePeriod, and persons with TEST_MARK '1'.
                string sql = @"SELECT DECODE(CUSTOM_CODE,'1311','SB_KYLXZTS_JBXX',
                                                                                        '9511','SB_KYLXZTS_JBXX',
                                                                                        '2511','SB_GYZYD_JBXX','SB_JBXX') AS POI
                                                          FROM  v_decl_import_sb
                                                         WHERE HTDZBS = '{1}' 
                                                           AND DECLARE_ORG_CODE LIKE '{0}%'
                                                           AND FOR_TOS_PERSON_CODE IN
                                                               (SELECT USER_ID FROM T_INF_USERINFO WHERE TEST_MARK = '1')";

                IList<DzGhsCmname> cmnames = dataOperate.QueryData<DzGhsCmname>(string.Format(sql, EscapeSqlLiteral(DeclarePeriod), EscapeSqlLiteral(SbPc)));
                if (cmnames != null && cmnames.Count > 0)
                {
                    // Only items whose CMTYPE is "3" add a statement, and the table name is taken
                    // from CMNAME. These deletes match XH against every BGD_ID in DZSB_XX plus
                    // STOCK_IN tasks in DZSB_TASK, with no filter on DeclarePeriod or SbPc.
                    sqlList.AddRange(cmnames.Where(o => o.CMTYPE == ("3")).Select(x => @"DELETE FROM " + x.CMNAME + @" WHERE XH in(
                                SELECT BGD_ID FROM DZSB_XX 
                                UNION all 
                                SELECT BGD_ID from DZSB_TASK WHERE SB_TYPE='STOCK_IN'
                                ) "));
                }
            }

            // Runs the joined delete text first, then any per-table deletes, in list order.
            dataOperate.ExcuteSql(sqlList);
        }
    }
}
