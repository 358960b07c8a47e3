/*
 * Builds the list of ReportViewer parameters for one printed report. The set depends on the report
 * code and on which declaration system type is active globally. Most cases hand the bulk of the
 * list to DataSetDeclareNormal with the idd data set, then append a year-month label cut from the
 * first six characters of DEC. A few report codes also pull extra values from the data check
 * logic, sum figures from the id data set, or derive a quarter from the month digits. After the
 * switch, PrintEwmcode on the print parameter object receives the finished list with a flag chosen
 * per branch, except for the report codes excluded there.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;

namespace ETRIMP_IntegrationPlat.Reports
{
    internal partial class ReportParameterBuilder : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Returns a new list on every call. reportNum selects the case. id is only read for
        /// reports 1001 and 1002. idd feeds DataSetDeclareNormal and the few cases that read its
        /// first row directly.
        /// </summary>
        public List<ReportParameter> GetReportParameters(string reportNum, DataSet id, DataSet idd)
        {
            List<ReportParameter> reportParameters = new List<ReportParameter>();
            // Only two system types are handled; any other type skips both branches, so the method
            // returns the empty list created above.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DataConverter)
            {
                switch (reportNum)
                {
                    case "1001"://非以转代检通知书
                    case "1002"://往返非以转代检通知书
                        //传递报表参数
                        reportParameters.Add(new ReportParameter("SPZLX", "非"));
                        decimal zz = 0;
                        decimal hh = 0;
                        // Sums dcl_sno over rows of the first id table whose sbm is one of the
                        // listed codes and whose sldw equals DEC. Single quotes in DEC are doubled
                        // so the value stays one literal inside the DataTable filter expression;
                        // for example O'K becomes O''K. The object Compute returns is turned into
                        // text before ToDecimal converts it.
                        zz = ETRIMP_Common.CommonFunctions.ToDecimal(id.Tables[0].Compute("sum(dcl_sno)", "sbm in('U001002','U001008','U001012','U001013','U001014','U001006','U016001') and sldw='" + Convert.ToString(DEC).Replace("'", "''") + "'").ToString());
                        // Uses the same sum expression and filter as the line above; the result is
                        // stored in hh and sent as TOTALZHONGLIANG.
                        hh = ETRIMP_Common.CommonFunctions.ToDecimal(id.Tables[0].Compute("sum(dcl_sno)", "sbm in('U001002','U001008','U001012','U001013','U001014','U001006','U016001') and sldw='" + Convert.ToString(DEC).Replace("'", "''") + "'").ToString());
                        DataSetDeclareNormal(reportParameters, idd);
                        // NIAN reads DEC as a yyyyMM string: characters 0 to 3 followed by 年, then
                        // characters 4 and 5 followed by 月. If DEC is shorter than six characters,
                        // Substring throws.
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        reportParameters.Add(new ReportParameter("JIANSHU", zz.ToString()));
                        reportParameters.Add(new ReportParameter("TOTALZHONGLIANG", hh.ToString()));
                        break;
                    case "1003"://往返以转代检通知书
                    case "1004"://对外贸易月度统计快报
                        // Codes 1003 and 1004 only add the shared parameters and the year-month
                        // label.
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "1006":
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "1005"://出口运输包装性能检验结果单
                        // Thirty locals start as empty strings, so every parameter below can still
                        // be added when the lookup returns nothing.
                        string t = "", x = "", y = "", ad = "", bf = "", bl = "", by = "", cm = "", cs = "", dd = "", _do = "",
                            dr = "", ds = "", dt = "", dw = "", eg = "", fj = "", gb = "", gq = "", gw = "", gx = "", gy = "",
                            gz = "", ha = "", hb = "", hc = "", hd = "", he = "", hf = "", hg = "";
                        // Get_tshz_fb_sn is called with DEC. The using block disposes the returned
                        // data set once the block ends, which is why the values are copied into
                        // locals first.
                        using (DataSet exts_sm = ((DradaZo.IntelligentReportDataCheckLogic)DataCheckLogic).Get_tshz_fb_sn((string)DEC))
                        {
                            // Only the first row of the first table is read. A null set, no tables
                            // or no rows leave all thirty values as empty strings.
                            if (exts_sm != null && exts_sm.Tables.Count > 0 && exts_sm.Tables[0].Rows.Count > 0)
                            {
                                t = exts_sm.Tables[0].Rows[0]["fbdwmc"].ToString();
                                x = exts_sm.Tables[0].Rows[0]["fbdwdz"].ToString();
                                y = exts_sm.Tables[0].Rows[0]["fbdwdh"].ToString();
                                ad = exts_sm.Tables[0].Rows[0]["fbdwdzbm"].ToString();
                                bf = exts_sm.Tables[0].Rows[0]["bf"].ToString();
                                bl = exts_sm.Tables[0].Rows[0]["bl"].ToString();
                                by = exts_sm.Tables[0].Rows[0]["cskmbm"].ToString();
                                cm = exts_sm.Tables[0].Rows[0]["cskmmc"].ToString();
                                cs = exts_sm.Tables[0].Rows[0]["mdd"].ToString();
                                dd = exts_sm.Tables[0].Rows[0]["mddmc"].ToString();
                                _do = exts_sm.Tables[0].Rows[0]["kzdwcghtdwmc"].ToString();
                                dr = exts_sm.Tables[0].Rows[0]["kzdwcghtdwdz"].ToString();
                                ds = exts_sm.Tables[0].Rows[0]["kzdwcghtdwdh"].ToString();
                                dt = exts_sm.Tables[0].Rows[0]["kzdwcghtdwdzbm"].ToString();
                                dw = exts_sm.Tables[0].Rows[0]["cjtzmc"].ToString();
                                eg = exts_sm.Tables[0].Rows[0]["cjtzgg"].ToString();
                                fj = exts_sm.Tables[0].Rows[0]["cjtzmczb"].ToString();
                                gb = exts_sm.Tables[0].Rows[0]["zxdjsjh"].ToString();
                                gq = exts_sm.Tables[0].Rows[0]["jyxkzh"].ToString();
                                gw = exts_sm.Tables[0].Rows[0]["fbhzdwmc"].ToString();
                                gx = exts_sm.Tables[0].Rows[0]["fbhzdwdz"].ToString();
                                gy = exts_sm.Tables[0].Rows[0]["fbhzdwdh"].ToString();
                                gz = exts_sm.Tables[0].Rows[0]["fbhzdwdzbm"].ToString();
                                ha = exts_sm.Tables[0].Rows[0]["gjshrdwmc"].ToString();
                                hb = exts_sm.Tables[0].Rows[0]["gjshrdwdz"].ToString();
                                hc = exts_sm.Tables[0].Rows[0]["gjshrdwdh"].ToString();
                                hd = exts_sm.Tables[0].Rows[0]["gjshrdwdzbm"].ToString();
                                he = exts_sm.Tables[0].Rows[0]["sxjytgdwmc"].ToString();
                                hf = exts_sm.Tables[0].Rows[0]["sxjytgdwdh"].ToString();
                                hg = exts_sm.Tables[0].Rows[0]["sxjytgdwdzbm"].ToString();
                            }
                        }
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        // Each parameter name is the column its value was read from, so the report
                        // sees the same names as the lookup result.
                        reportParameters.Add(new ReportParameter("fbdwmc", t));
                        reportParameters.Add(new ReportParameter("fbdwdz", x));
                        reportParameters.Add(new ReportParameter("fbdwdh", y));
                        reportParameters.Add(new ReportParameter("fbdwdzbm", ad));
                        reportParameters.Add(new ReportParameter("bf", bf));
                        reportParameters.Add(new ReportParameter("bl", bl));
                        reportParameters.Add(new ReportParameter("cskmbm", by));
                        reportParameters.Add(new ReportParameter("cskmmc", cm));
                        reportParameters.Add(new ReportParameter("mdd", cs));
                        reportParameters.Add(new ReportParameter("mddmc", dd));
                        reportParameters.Add(new ReportParameter("kzdwcghtdwmc", _do));
                        reportParameters.Add(new ReportParameter("kzdwcghtdwdz", dr));
                        reportParameters.Add(new ReportParameter("kzdwcghtdwdh", ds));
                        reportParameters.Add(new ReportParameter("kzdwcghtdwdzbm", dt));
                        reportParameters.Add(new ReportParameter("cjtzmc", dw));
                        reportParameters.Add(new ReportParameter("cjtzgg", eg));
                        reportParameters.Add(new ReportParameter("cjtzmczb", fj));
                        reportParameters.Add(new ReportParameter("zxdjsjh", gb));
                        reportParameters.Add(new ReportParameter("jyxkzh", gq));
                        reportParameters.Add(new ReportParameter("fbhzdwmc", gw));
                        reportParameters.Add(new ReportParameter("fbhzdwdz", gx));
                        reportParameters.Add(new ReportParameter("fbhzdwdh", gy));
                        reportParameters.Add(new ReportParameter("fbhzdwdzbm", gz));
                        reportParameters.Add(new ReportParameter("gjshrdwmc", ha));
                        reportParameters.Add(new ReportParameter("gjshrdwdz", hb));
                        reportParameters.Add(new ReportParameter("gjshrdwdh", hc));
                        reportParameters.Add(new ReportParameter("gjshrdwdzbm", hd));
                        reportParameters.Add(new ReportParameter("sxjytgdwmc", he));
                        reportParameters.Add(new ReportParameter("sxjytgdwdh", hf));
                        reportParameters.Add(new ReportParameter("sxjytgdwdzbm", hg));

                        break;
                    case "1007":
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "1008":
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "1009":
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        // Report 1009 also sends NIANFEN, holding just the four year characters
                        // followed by 年.
                        reportParameters.Add(new ReportParameter("NIANFEN", ((string)DEC).Substring(0, 4) + "年"));
                        break;
                    case "1010":
                    case "1011":
                    case "1012":
                    case "1013":
                    case "1014":
                    case "1015":
                    case "1016":
                    case "1017":
                    case "1018":
                    case "1019":
                        // Codes 1010 through 1019 share the same pattern as 1003, 1004 and 1006 to
                        // 1008: the shared parameters plus NIAN.
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "1023":
                        string jihuashijian = string.Empty;//计划时间
                        // The quarter is chosen from the month digits at positions 4 and 5 of DEC,
                        // in the ranges up to 3, 4 to 6, 7 to 9, and anything else. For example,
                        // 05 parses to 5 and takes the second branch. Non-numeric digits make
                        // Convert.ToInt32 throw. Each sentence leaves runs of spaces before 年 and
                        // 季度.
                        if (Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 3)
                        {
                            jihuashijian = "        本期监管计划内容：  年    季度，是   年1月1日至   年3月31日工厂生产的货物    ";
                        }
                        else if (Convert.ToInt32(((string)DEC).Substring(4, 2)) > 3 && Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 6)
                        {
                            jihuashijian = "        本期监管计划内容：  年    季度，是   年4月01日至   年6月30日工厂生产的货物      ";
                        }
                        else if (Convert.ToInt32(((string)DEC).Substring(4, 2)) > 6 && Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 9)
                        {
                            jihuashijian = "        本期监管计划内容：  年    季度，是   年7月01日至   年9月30日工厂生产的货物      ";
                        }
                        else
                        {
                            jihuashijian = "        本期监管计划内容：  年    季度，是   年10月01日至  年12月31日工厂生产的货物     ";
                        }
                        string dataSetName = "";
                        // Only the table count is checked, so the first row must exist here. A
                        // non-empty 集装箱号 value fills ZHUANGZHUANGWU; otherwise 货物名称 is used. With
                        // no tables the parameter is not added at all.
                        if (idd != null && idd.Tables.Count > 0)
                        {
                            dataSetName = idd.Tables[0].Rows[0]["集装箱号"].ToString();
                            if (string.IsNullOrEmpty(dataSetName))
                            {
                                reportParameters.Add(new ReportParameter("ZHUANGZHUANGWU", idd.Tables[0].Rows[0]["货物名称"].ToString()));
                            }
                            else
                            {
                                reportParameters.Add(new ReportParameter("ZHUANGZHUANGWU", dataSetName));
                            }
                        }
                        // Unlike the other cases, NIAN here carries only the four year characters,
                        // with no 年 suffix. This case does not call DataSetDeclareNormal.
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4)));
                        reportParameters.Add(new ReportParameter("JIDUMING", jihuashijian));
                        break;
                    case "1026":
                        string generalid = string.Empty;
                        if (idd != null && idd.Tables.Count > 0)
                        {
                            generalid = idd.Tables[0].Rows[0]["generalid"].ToString();
                        }
                        ((DradaZo.IntelligentReportDataCheckLogic)DataCheckLogic).GetRdxxValue("generalid", ref generalid);
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("generalid", generalid));
                        break;
                    case "1028":
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    case "1027":
                        string jiduming = string.Empty;
                        // Uses the same month-to-quarter split as report 1023 but produces the
                        // quarter label directly. For example, month 10 fails the first three
                        // tests and lands in 第四季度.
                        if (Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 3)
                        {
                            jiduming = "第一季度";
                        }
                        else if (Convert.ToInt32(((string)DEC).Substring(4, 2)) > 3 && Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 6)
                        {
                            jiduming = "第二季度";
                        }
                        else if (Convert.ToInt32(((string)DEC).Substring(4, 2)) > 6 && Convert.ToInt32(((string)DEC).Substring(4, 2)) <= 9)
                        {
                            jiduming = "第三季度";
                        }
                        else
                        {
                            jiduming = "第四季度";
                        }
                        // Report 1027 adds no shared parameters; only JIDUMING and
                        // byheyanlibianhao are sent.
                        reportParameters.Add(new ReportParameter("JIDUMING", jiduming));
                        string heyanlibianhao = string.Empty;
                        if (idd != null && idd.Tables.Count > 0)
                        {
                            heyanlibianhao = idd.Tables[0].Rows[0]["bylsid"].ToString();
                        }
                        // The bylsid column is sent under the name byheyanlibianhao, the same name
                        // report 1029 uses below.
                        reportParameters.Add(new ReportParameter("byheyanlibianhao", heyanlibianhao));
                        break;
                    case "1029":
                        string bylsid = string.Empty;
                        if (idd != null && idd.Tables.Count > 0)
                        {
                            bylsid = idd.Tables[0].Rows[0]["bylsid"].ToString();
                        }
                        reportParameters.Add(new ReportParameter("byheyanlibianhao", bylsid));
                        break;
                    // Report 1020 and unknown codes add nothing here, yet they still reach the
                    // PrintEwmcode call after the switch.
                    case "1020":
                        break;
                    default:
                        break;
                }

                // The code is wrapped in pipes before the lookup so that only whole codes match.
                // For example, 1026 becomes |1026| and is found, while 102 becomes |102| and is
                // not. Reports 1026 and 1027 therefore skip the 封皮 PrintEwmcode call.
                if (!"|1026|1027|".Contains(string.Format("|{0}|", reportNum)))
                {
                    ((DradaZo.PrintReportParameter)PrintParameter).PrintEwmcode(DradaZo.printEwmcodeFlag.封皮.ToString(), reportParameters);
                }
            }
            else if(ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DataLogger)
            {
                // This branch mostly uses R1-1911 codes. Codes 1028, 1015 and 1016 also appear
                // here and share the handling of the codes grouped with them.
                switch (reportNum)
                {
                    case "R1-1911-03"://非以转代检联系单（预检）
                    case "R1-1911-07"://往返非以转代检联系单（预检）
                    case "R1-1911-06":
                    case "R1-1911-09":
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        // ExitPort is cast straight to string for EXIT, while NIAN is built from
                        // DEC in the same way as the other branch.
                        reportParameters.Add(new ReportParameter("EXIT", (string)ExitPort));
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    case "R1-1911-04"://往返非以转代检联系单（验收前）
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    case "1028":
                    case "R1-1911-10":
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    case "R1-1911-05":
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        // CCSJ is always sent as an empty string for this report.
                        reportParameters.Add(new ReportParameter("CCSJ", ""));
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    case "1015":
                    case "1016":
                    case "R1-1911-01"://往返非以转代检换证联系单（赴境外出证）
                    case "R1-1911-02"://往返非以转代检换证联系单（国内换证）
                    case "R1-1911-11":
                        DataSetDeclareNormal(reportParameters, idd);
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        break;
                    case "R1-1911-08":
                        reportParameters.Add(new ReportParameter("NIAN", ((string)DEC).Substring(0, 4) + "年" + ((string)DEC).Substring(4, 2) + "月"));
                        reportParameters.Add(new ReportParameter("EXIT", (string)ExitPort));
                        // The count filter for declare_detail matches sbyf to DEC and exit to
                        // ExitPort. Single quotes in both values are doubled before they are
                        // placed between quote marks. The resulting count is sent as text in
                        // JILUSHU.
                        int recordCount = ((DradaZo.IntelligentReportDataCheckLogic)DataCheckLogic).GetTableCount(string.Format("sbyf='{0}' and exit='{1}'", Convert.ToString(DEC).Replace("'", "''"), Convert.ToString(ExitPort).Replace("'", "''")), "declare_detail");
                        reportParameters.Add(new ReportParameter("JILUSHU", recordCount.ToString()));
                        DataSetDeclareNormal(reportParameters, idd);
                        break;
                    default:
                        break;
                }

                // R1-1911-04 is the only code in this branch that skips PrintEwmcode; unknown
                // codes still reach it.
                if (reportNum != "R1-1911-04")
                {
                    // The flag follows the global enterprise export type: difang uses 联系单 and
                    // online uses 封皮. Any other value leaves the list without a PrintEwmcode call.
                    switch (ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType)
                    {
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.difang:
                            ((DradaZo.PrintReportParameter)PrintParameter).PrintEwmcode(DradaZo.printEwmcodeFlag.联系单.ToString(), reportParameters);
                            break;
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.online:
                            ((DradaZo.PrintReportParameter)PrintParameter).PrintEwmcode(DradaZo.printEwmcodeFlag.封皮.ToString(), reportParameters);
                            break;
                        default:
                            break;
                    }
                }
            }

            // The same list instance that was passed to DataSetDeclareNormal and PrintEwmcode is
            // returned, so anything those calls put into it is included.
            return reportParameters;
        }
    }
}
