/*
 * Builds a WinForms ReportViewer for one declaration table, for the declaration period and batch
 * given to the constructor. GetPrintTableList is the entry point and branches on the current
 * declaration system type. The 城市 path loads rows through IntelligentReportDataCheckLogic and
 * reshapes them in place with GetPreviewRealityData. The other path checks the table against the
 * version list and filters rows by period and batch through PringWhereWM. Both paths then hand the
 * first table, a parameter list from GetReportParameter and a file name from GetReportName to
 * ReportHelper. The system-info DataSet is read lazily through DsSysInfo and shared by the
 * parameter builders, and any exception is logged and turns into a null report.
 */
using DetailEntities;
using ElraDor.Model;
using ETRIMP_Common;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DradaZo
{
    /// <summary>
    /// 打印报表
    /// </summary>
    public class PrintReportList
    {
        /// <summary>
        /// 报表类
        /// </summary>
        private readonly ReportHelper reportHelper;
        /// <summary>
        /// 报表参数类
        /// </summary>
        private readonly PrintReportParameter printReport;
        /// <summary>
        /// 版本类型
        /// </summary>
        private string version;
        /// <summary>
        /// 智能报表数据检查对象
        /// </summary>
        private IntelligentReportDataCheckLogic intelligentReportDataCheckObj;
        /// <summary>
        /// 申报年月
        /// </summary>
        public string SbYm;
        /// <summary>
        /// 批次
        /// </summary>
        public string SbPc;
        /// <summary>
        /// 系统参数
        /// </summary>
        private DataSet sysInfo;
        /// <summary>
        /// 打印报表集合构造事例
        /// </summary>
        /// <param name="sbym">申报年月</param>
        /// <param name="sbpc">批次</param>
        public PrintReportList(string sbym, string sbpc)
        {
            // All fields are set once here. SbYm must have at least six characters, year then
            // month, because later code takes Substring(0, 4) and Substring(4, 2): for example
            // "202403" gives "2024" and "03", and a shorter value throws when a report needs those
            // parts.
            this.reportHelper = new ReportHelper();
            printReport = new PrintReportParameter();
            // The version string is read once at construction, so a later change to
            // GlobalSystemParam.CurrentVersion is not seen by this instance. In the non-城市 path it
            // is searched for a separator-delimited table name.
            this.version = GlobalSystemParam.CurrentVersion;
            intelligentReportDataCheckObj = new IntelligentReportDataCheckLogic();
            // SbYm and SbPc are public fields, so changing them after construction changes the
            // period and batch used by every later query, filter and parameter of this instance.
            SbYm = sbym;
            SbPc = sbpc;
        }

        /// <summary>
        /// 系统参数
        /// </summary>
        public DataSet DsSysInfo
        {
            // Loads on first read and caches the result in sysInfo, so every report built by this
            // instance shares one system-info query.
            get
            {
                // If QuerySysInfo returns null, sysInfo stays null and the query is repeated on
                // the next read.
                if (sysInfo == null)
                    sysInfo = intelligentReportDataCheckObj.QuerySysInfo();
                return sysInfo;
            }
            // Assigning a DataSet replaces the cached one, and assigning null makes the next read
            // query again.
            set { sysInfo = value; }
        }

        /// <summary>
        /// 获取报表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>报表对象(智能报表)</returns>
        public Microsoft.Reporting.WinForms.ReportViewer GetPrintTableList(string tableName = "")
        {
            // dsData is used only on the 城市 path. dsTemp and dsQszhtjbdxx are used only on the
            // other path.
            DataSet dsData = null;
            DataSet dsTemp = null;
            DataSet dsQszhtjbdxx = null;
            ReportViewer report = null;

            // Any exception from the queries, the reshaping, the parameter building or the view
            // creation is logged in the catch below, and the method then returns null, the same
            // result as "nothing to print".
            try
            {
                // The 城市 path queries by period only and reshapes the rows. Every other type, 区县
                // included, requires the table to appear in the version list and filters by both
                // period and batch.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.城市)
                {
                    // These three table names never produce a report in 城市 mode, whatever data
                    // they hold.
                    if (tableName == "Base_Tab2_DJ" || tableName == "<ExcludedTableB>" || tableName == "<ExcludedTableC>")
                    {
                        return null;
                    }
                    // getRealityTableName maps the requested name to the table actually queried.
                    // With the default empty tableName, it yields an empty name.
                    dsData = intelligentReportDataCheckObj.QueryTable(getRealityTableName(tableName), SbYm);
                    // A missing result, a result with no tables or an empty first table all return
                    // null without building anything, so a caller can't tell "no rows" apart from
                    // "failed" except through the log.
                    if (dsData == null || dsData.Tables.Count <= 0 || dsData.Tables[0].Rows.Count <= 0)
                    {
                        return null;
                    }

                    // A null return means processing failed, and nothing is printed. The method works on dsData in place: it may
                    // clear the set and add a filtered, merged or sorted table, so
                    // dsData.Tables[0] afterwards is the processed table that is handed to the
                    // report.
                    if (GetPreviewRealityData(dsData, tableName) == null)
                    {
                        return null;
                    }
                    // GetReportParameter and GetReportName receive the original tableName, not the
                    // name GetPreviewRealityData gave the table. Strings are passed by value, so
                    // its local renames such as base_zycfg_tab never reach these switches. They do
                    // see the processed dsData, which matters for the sums computed there.
                    report = reportHelper.CreateReportView(dsData.Tables[0], GetReportParameter(tableName, dsData, DsSysInfo), GetReportName(tableName), GlobalSystemParam.CurrentSBVersionType.ToString());
                }
                else
                {
                    // Wrapping the name in the separator on both sides means that only a whole
                    // entry of the delimited list matches. A name that is only part of another
                    // entry does not match, and the method returns null.
                    if (!version.Contains("<Sep>" + tableName + "<Sep>"))
                    {
                        return null;
                    }
                    // For <TableK>, the whole table is fetched with an empty condition and then
                    // filtered in memory. Every other table has the same condition pushed into the
                    // query instead.
                    if (tableName == "<TableK>")
                    {
                        dsTemp = new DataSet();
                        dsQszhtjbdxx = intelligentReportDataCheckObj.QueryTableWM("<QueryOption>", getRealityTableName(tableName), "");
                        DataView dataView = new DataView(dsQszhtjbdxx.Tables[0]);
                        // The where-clause from PringWhereWM is reused as a DataView row filter,
                        // so it must be valid in DataColumn expression syntax as well as in the
                        // query text. Doubled single quotes from EscapeQuote are accepted by both.
                        dataView.RowFilter = PringWhereWM(tableName);
                        // OriginalRows keeps the original version of unchanged and deleted rows
                        // and leaves out rows added since the last AcceptChanges.
                        dataView.RowStateFilter = DataViewRowState.OriginalRows;
                        // ToTable copies the visible rows into a new table, so dsTemp gets its own
                        // table and the fetched dsQszhtjbdxx is no longer needed.
                        dsTemp.Tables.Add(dataView.ToTable());
                    }
                    else
                    {
                        // The condition passed to the query starts with "  and " and then carries
                        // the period, batch and table-specific filter built by PringWhereWM.
                        dsTemp = intelligentReportDataCheckObj.QueryTableWM("", getRealityTableName(tableName), "  and " + PringWhereWM(tableName));
                    }

                    // The first table's name is what CheckPrint later looks at. Base_Table6 gets
                    // an alias, and every other table keeps the requested name.
                    dsTemp.Tables[0].TableName = tableName == "Base_Table6" ? "<Table6Alias>" : tableName;
                    // Names found as a whole delimited entry in this list have the suffix stripped
                    // from their table name. This overrides the name set just above.
                    if ("<RenamedTables>".Contains("<Sep>" + tableName + "<Sep>"))
                    {
                        dsTemp.Tables[0].TableName = tableName.Replace("<TableSuffix>", "");
                    }

                    // This is the same empty-result rule as on the 城市 path: no rows means no
                    // report.
                    if (dsTemp == null || dsTemp.Tables.Count <= 0 || dsTemp.Tables[0].Rows.Count <= 0)
                    {
                        return null;
                    }
                    // This is built the same way as on the 城市 path, but from the filtered dsTemp.
                    // GetReportParameter here takes its non-城市 branch, because the version type is
                    // read again inside it.
                    report = reportHelper.CreateReportView(dsTemp.Tables[0], GetReportParameter(tableName, dsTemp, DsSysInfo), GetReportName(tableName), GlobalSystemParam.CurrentSBVersionType.ToString());
                }
            }
            catch (Exception ex)
            {
                // The context text only labels the log entry. The null set next is what the caller
                // sees.
                CommonFunctions.WriteExceptionLog(ex, "PrintReportList类" + "获取报表集合");
                report = null;
            }
            return report;
        }


        /// <summary>
        /// 获取报表(智能报表)
        /// </summary>
        /// <param name="dsQszhtjbdxx"></param>表结果集
        /// <param name="stable_name"></param>表名
        /// <returns></returns>
        private DataSet GetPreviewRealityData(DataSet dsQszhtjbdxx, string stable_name)
        {
            // Works on the caller's DataSet in place and returns that same instance on success, or
            // null after logging any exception. First, a name-specific step replaces code values
            // with looked-up text, adds the constant sxb column, filters rows or merges extra
            // sources. Some names are then treated as base_zycfg_tab. Next, one of three sort
            // orders may be applied. Finally the first table is renamed to the resulting name.
            try
            {
                // For BasicTable1, two code columns are each translated through their own code
                // table. A value with no matching code row keeps its original content.
                if (stable_name == PageUrlPath.BasicTable1)
                {
                    SpecialCodeTable specialCodeTable = new SpecialCodeTable();
                    // The code table is disposed when the loop ends. Only the value column of the
                    // first matching row is used when several rows match.
                    using (DataTable dtSpecialCode = specialCodeTable.BuildCodeDataSetA().Tables[0])
                    {
                        for (int si = 0; si < dsQszhtjbdxx.Tables[0].Rows.Count; si++)
                        {
                            DataRow[] dr = dtSpecialCode.Select("<CodeFilter>" + dsQszhtjbdxx.Tables[0].Rows[si]["Tab1_18_SBMC"]);
                            if (dtSpecialCode.Rows.Count == 0)
                                continue;
                            if (dr.Length <= 0)
                                continue;
                            // This overwrites the code in the row with the looked-up value from
                            // the code table.
                            dsQszhtjbdxx.Tables[0].Rows[si]["Tab1_18_SBMC"] = dr[0]["<CodeValueColumn>"];
                        }
                    }
                    // The second pass follows the same lookup-and-replace pattern for Tab1_19_SBBM
                    // with a different code table.
                    using (DataTable dtSpecialCodeBM = specialCodeTable.Get_gjyslb_mb().Tables[0])
                    {
                        for (int i = 0; i < dsQszhtjbdxx.Tables[0].Rows.Count; i++)
                        {
                            DataRow[] sbrow = dtSpecialCodeBM.Select("<CodeFilter>" + dsQszhtjbdxx.Tables[0].Rows[i]["Tab1_19_SBBM"]);
                            if (dtSpecialCodeBM.Rows.Count == 0)
                                continue;
                            if (sbrow.Length <= 0)
                                continue;
                            dsQszhtjbdxx.Tables[0].Rows[i]["Tab1_19_SBBM"] = sbrow[0]["<CodeValueColumn>"];
                        }
                    }
                }
                else if (stable_name == PageUrlPath.BasicTable5)
                {
                    // Adds a plain column, which is string-typed by default. Rows skipped below,
                    // because of an empty code or no matching code row, keep DBNull in
                    // spe_pre_flag.
                    DataColumn dc = new DataColumn("spe_pre_flag");
                    dsQszhtjbdxx.Tables[0].Columns.Add(dc);

                    SpecialCodeTable specialCodeTable = new SpecialCodeTable();
                    using (DataTable dtSpecialCode = specialCodeTable.Get_kyqshjlb_mb().Tables[0])
                    {
                        // For each row with a code, the code is replaced by the looked-up text,
                        // and the flag is derived from that text: "9999" when it contains the
                        // marker and "3001" otherwise.
                        foreach (DataRow dr in dsQszhtjbdxx.Tables[0].Rows)
                        {
                            if (dr["Tab5_1_SBBM"].ToString().Length == 0)
                                continue;
                            DataRow[] sbrow = dtSpecialCode.Select("<CodeFilter>" + dr["Tab5_1_SBBM"]);
                            if (dtSpecialCode.Rows.Count == 0)
                                continue;
                            if (sbrow.Length <= 0)
                                continue;
                            dr["Tab5_1_SBBM"] = sbrow[0]["<CodeValueColumn>"];
                            if (dr["Tab5_1_SBBM"].ToString().Contains("<SpecialMark>"))
                                dr["spe_pre_flag"] = "9999";
                            else
                            {
                                dr["spe_pre_flag"] = "3001";
                            }
                        }
                    }
                }
                else if (stable_name == "base_zycfg_tab")
                {
                    // Columns.Add with an expression creates a computed, read-only column, so
                    // every row reads "3001" in sxb.
                    dsQszhtjbdxx.Tables[0].Columns.Add("sxb", typeof(String), "3001");
                }
                else if (stable_name == "BASE_TAB5")
                {
                    // Keeps only the rows that match both the full period and its four-digit year:
                    // for SbYm "202403", the year part is "2024". If no row matches,
                    // CopyToDataTable throws, the catch returns null, and GetPrintTableList prints
                    // nothing.
                    DataTable dtFilter = new DataTable("BASE_TAB5");
                    dtFilter.Merge(dsQszhtjbdxx.Tables[0].Select("<YmFilter>" + SbYm + "<YearFilter>" + SbYm.Substring(0, 4) + "'").CopyToDataTable());
                    // The filtered table replaces the queried one, so later steps and the caller's
                    // Tables[0] see only the kept rows.
                    dsQszhtjbdxx.Tables.Clear();
                    dsQszhtjbdxx.Tables.Add(dtFilter);
                }
                else if (stable_name == PageUrlPath.BasicTable2)
                {
                    // For BasicTable2, the plan table from PageQuery is the base. The queried
                    // rows, tagged with sxb "3001", are merged into it, followed by the rows for
                    // the period from Gethwck_qqsq_rep2 tagged with another sxb value.
                    PageQuery pgQuery = new ETRIMP_Common.PageQuery();
                    using (DataSet dsPlan = (DataSet)pgQuery.GetDS(PageUrlPath.Plan))
                    {
                        if (dsQszhtjbdxx != null && dsQszhtjbdxx.Tables.Count > 0)
                        {
                            dsQszhtjbdxx.Tables[0].Columns.Add("sxb", typeof(String), "3001");
                            // With MissingSchemaAction.Ignore, columns that the plan table lacks
                            // are dropped from the merged rows, so sxb survives this merge only if
                            // the plan table already has it. With preserveChanges true, existing
                            // changes in the plan table win over incoming values when rows match
                            // by primary key.
                            dsPlan.Tables[0].Merge(dsQszhtjbdxx.Tables[0], true, MissingSchemaAction.Ignore);
                        }
                        using (DataSet ds = (DataSet)intelligentReportDataCheckObj.Gethwck_qqsq_rep2(PageUrlPath.Plan, SbYm))
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                ds.Tables[0].Columns.Add("sxb", typeof(String), "<SortValueB>");
                                // This merge uses the default schema action, so columns of these
                                // rows that are missing from the plan table, sxb among them, are
                                // added to it.
                                dsPlan.Tables[0].Merge(ds.Tables[0]);
                            }
                        }
                        dsQszhtjbdxx.Tables.Clear();
                        // A DataTable can belong to only one DataSet, and dsPlan is disposed when
                        // the using block ends. Adding a copy gives the caller a table that it
                        // owns.
                        dsQszhtjbdxx.Tables.Add(dsPlan.Tables[0].Copy());
                    }
                    // From here on, this table is sorted and named like base_zycfg_tab. The caller
                    // still uses the original name for parameters and the report file.
                    stable_name = "base_zycfg_tab";
                }
                else if (stable_name == "Base_JBBZCF_TAB")
                {
                    // No reshaping is done for this name; only the later sort choice and the final
                    // table name follow base_zycfg_tab.
                    stable_name = "base_zycfg_tab";
                }

                // This check runs after the else-if chain above, not as part of it. It keeps only
                // rows whose Tab5_C_ZDMC is longer than 20 by CommonFunctions.GetStringLen.
                if (stable_name == PageUrlPath.BasicTable5new)
                {
                    var query = dsQszhtjbdxx.Tables[0].AsEnumerable().Where(
                      x => CommonFunctions.GetStringLen(x.Field<string>("Tab5_C_ZDMC")) > 20);

                    // If no row qualifies, the table is not replaced, so the report shows every
                    // queried row rather than none.
                    if (query != null && query.ToList().Count() > 0)
                    {
                        dsQszhtjbdxx.Tables.Clear();
                        dsQszhtjbdxx.Tables.Add(query.CopyToDataTable());
                    }
                    // The computed sxb column is added to whichever table is now first, filtered
                    // or not.
                    dsQszhtjbdxx.Tables[0].Columns.Add("sxb", typeof(String), "3001");
                    stable_name = "base_zycfg_tab";
                }

                // The sort is chosen by the final stable_name. Tables with any other name keep the
                // order their rows arrived in.
                string sortString = string.Empty;
                switch (stable_name)
                {
                    case "<TableB>":
                        OptionXmlCommon optionXml = new OptionXmlCommon();
                        string nodeValue = optionXml.GetNodeValue("<OptionNode>");
                        // An empty option means the second order. "true" or "True" selects the
                        // first order. A value that isn't a boolean string makes Convert.ToBoolean
                        // throw, and the catch then returns null, so nothing is printed.
                        if (!string.IsNullOrEmpty(nodeValue) && Convert.ToBoolean(nodeValue))
                        {
                            sortString = "<SortA>";
                        }
                        else
                        {
                            sortString = "<SortB>";
                        }
                        break;
                    case PageUrlPath.BasicTable5:
                        sortString = "<SortC>";
                        break;
                    case "<TableI>":
                        sortString = "<SortD>";
                        break;
                }
                if (!string.IsNullOrEmpty(sortString))
                {
                    // Setting Sort changes only the view, while the report reads Tables[0].
                    // ToTable materialises the sorted rows, and that table replaces the unsorted
                    // one.
                    dsQszhtjbdxx.Tables[0].DefaultView.Sort = sortString;
                    DataTable dtSorted = dsQszhtjbdxx.Tables[0].DefaultView.ToTable();
                    dsQszhtjbdxx.Tables.Clear();
                    dsQszhtjbdxx.Tables.Add(dtSorted);
                }
                // For the branches that reassigned stable_name, the table ends up named
                // base_zycfg_tab instead of the requested name.
                dsQszhtjbdxx.Tables[0].TableName = stable_name;
                return dsQszhtjbdxx;
            }
            catch (Exception ex)
            {
                // Steps completed before the failure stay in the caller's DataSet, but the caller
                // returns null at once and does not use it.
                CommonFunctions.WriteExceptionLog(ex, "获取基金预算表头数据");
                return null;
            }
        }

        /// <summary>
        /// 获取实际查询的表名
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>实际表名</returns>
        private string getRealityTableName(string tableName)
        {
            // The mapping depends on the declaration system type. For a type that is neither 城市
            // nor 区县, the result is always an empty string.
            string realityTableName = string.Empty;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.城市)
            {
                switch (tableName)
                {
                    // An empty name stays empty in 城市 mode. BasicTable5new is mapped to a fixed
                    // table, and every other name has the name part removed.
                    case "":
                        break;
                    case PageUrlPath.BasicTable5new:
                        realityTableName = "<RealityTableA>";
                        break;
                    default:
                        realityTableName = tableName.Replace("<NamePart>", "");
                        break;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.区县)
            {
                // In 区县 mode, four names are mapped to fixed tables. Every other name has the name
                // part removed, the same as the 城市 default.
                switch (tableName)
                {
                    case "Base_Table1":
                        realityTableName = "<RealityTableB>";
                        break;
                    case "Base_Table2":
                        realityTableName = "<RealityTableC>";
                        break;
                    case "<TableK>":
                        realityTableName = "<RealityTableD>";
                        break;
                    case "Base_Table6":
                        realityTableName = "<RealityTableE>";
                        break;
                    default:
                        realityTableName = tableName.Replace("<NamePart>", "");
                        break;
                }
            }
            return realityTableName;
        }

        /// <summary>
        /// 获取报表文件名称
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>报表文件名称</returns>
        private string GetReportName(string tableName)
        {
            // Maps a requested table name to the report file that ReportHelper loads. This mapping
            // is the same for both declaration system types. Matching is case-sensitive, so each
            // label matches only its exact spelling.
            string reportName = string.Empty;
            switch (tableName)
            {
                case "<TableA>":
                    // This case runs its own QuerySysInfo instead of using the cached DsSysInfo,
                    // and disposes the result. If no system info comes back, reportName stays
                    // empty.
                    using (DataSet dsSys = intelligentReportDataCheckObj.QuerySysInfo())
                    {
                        if (dsSys != null && dsSys.Tables.Count > 0)
                        {
                            // The flag in the first system-info row chooses between two report
                            // files: "3001" selects the first one.
                            if (dsSys.Tables[0].Rows[0]["<FlagColumn>"].ToString() == "3001")
                            {
                                reportName = "<ReportA>";
                            }
                            else
                            {
                                reportName = "<ReportB>";
                            }
                        }
                    }
                    break;
                case "<TableC>":
                    reportName = "<ReportC>";
                    break;
                case PageUrlPath.BasicTable5new:
                    reportName = "<ReportD>";
                    break;
                case "Base_JBBZCF_TAB":
                    reportName = "<ReportE>";
                    break;
                case PageUrlPath.BasicTable2:
                    reportName = "<ReportF>";
                    break;
                case "Base_Table1":
                    reportName = "<ReportG>";
                    break;
                case "Base_Table2":
                    reportName = "<ReportH>";
                    break;
                case "<TableK>":
                    reportName = "<ReportI>";
                    break;
                case "Base_Tab8":
                case "<TableL>":
                case "<TableM>":
                    // For these names, the suffix is swapped for the report extension in place.
                    // The default case appends the extension to the whole name after the name part
                    // is removed.
                    reportName = tableName.Replace("<NamePart>", "").Replace("<TableSuffix>", "<ReportExt>");
                    break;
                default:
                    reportName = tableName.Replace("<NamePart>", "") + "<ReportExt>";
                    break;
            }
            return reportName;
        }

        /// <summary>
        /// 获取报表参数对象,用于报表中需要输出的数据
        /// </summary>
        /// <param name="tabName">表名中文名称</param>
        /// <param name="ds">数据集</param>
        /// <param name="dsSysInfo">系统参数</param>
        /// <returns>报表参数对象</returns>
        public List<ReportParameter> GetReportParameter(string tabName, DataSet ds, DataSet dsSysInfo)
        {
            // Builds the named parameters the report file expects, so each name here must match a
            // parameter that report declares. The list is built per declaration system type and
            // per requested table name, and a type that is neither 城市 nor 区县 gets an empty list.
            // Most cases add the shared unit and period values through List_Parameter.
            List<ReportParameter> parameterList = new List<ReportParameter>();
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.城市)
            {
                switch (tabName)
                {
                    // This case sits in the 城市 branch, and only the caller's original name reaches
                    // it. "base_zycfg_tab" matches here only when that name itself was requested,
                    // not when GetPreviewRealityData renamed a table to it.
                    case "base_zycfg_tab":
                    case PageUrlPath.BasicTable2:
                        parameterList.Add(new ReportParameter("<FlagParam>", "3001"));

                        decimal hj = new decimal(0);
                        decimal hz = new decimal(0);
                        // hj sums Tab2_201_YZHTHJ over the rows whose sb_ym equals the period. hz
                        // sums the same column under a second filter. Compute throws if the column
                        // is missing, and that exception reaches the catch in GetPrintTableList.
                        hj = CommonFunctions.ToDecimal(ds.Tables[0].Compute("sum(Tab2_201_YZHTHJ)", "sb_ym='" + SbYm + "'").ToString());
                        hz = CommonFunctions.ToDecimal(ds.Tables[0].Compute("sum(Tab2_201_YZHTHJ)", "<FilterB>" + SbYm + "'").ToString());

                        List_Parameter(parameterList, dsSysInfo);
                        // The period label is built from the year and month parts: "202403"
                        // becomes "2024年03月份".
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        parameterList.Add(new ReportParameter("hj", hj.ToString()));
                        parameterList.Add(new ReportParameter("hz", hz.ToString()));

                        break;
                    case PageUrlPath.BasicTable5new:
                    case "Base_JBBZCF_TAB":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));

                        break;
                    case "BASE_TAB3":
                        // Every value starts as an empty string. If the summary query returns no
                        // row, each parameter is still added, but blank.
                        string jbbznd = "", jbbzsl = "", jbbzjl = "", jbbzyl = "", jbbznm = "",
                            jbbzjyz = "", jbbzy = "", jbbzjjbz = "", jbbzjjyz = "",
                            jbbzjjy = "", jbbzjjel = "", jbbzjjsy = "", jbbzjjsl = "", jbbzjjsjl = "", jbbzjjsyl = "",
                             jbbzjgbz = "", jbbzjgyz = "", jbbzjgy = "", jbbzjgel = "", jbbzjgsy = "", jbbzjgsl = "",
                            jbbzjgsjl = "", jbbzjgsyl = "", jbbzdfbz = "", jbbzdfyz = "", jbbzdfy = "", jbbzother = "";
                        // The summary is requested by year and month separately, so "202403" is
                        // passed as "2024" and "03".
                        DataSet dsSZHtjb = (DataSet)intelligentReportDataCheckObj.Get_tshz_sum(SbYm.Substring(0, 4), SbYm.Substring(4, 2));
                        try
                        {
                            if (dsSZHtjb != null && dsSZHtjb.Tables.Count > 0 && dsSZHtjb.Tables[0].Rows.Count > 0)
                            {
                                // Only the first row of the summary is read, and each column
                                // becomes a parameter of the same name further down.
                                jbbznd = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_year"].ToString();
                                jbbzsl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_bzsl"].ToString();
                                jbbzjl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jl_bz"].ToString();
                                jbbzyl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_yl_bz"].ToString();
                                jbbznm = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_nm_bz"].ToString();
                                jbbzjyz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jyz_bz"].ToString();
                                jbbzy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_y_bz"].ToString();
                                jbbzjjbz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_bz"].ToString();
                                jbbzjjyz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_yz"].ToString();
                                jbbzjjy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_y"].ToString();
                                jbbzjjel = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_el"].ToString();
                                jbbzjjsy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_sy"].ToString();
                                jbbzjjsl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_sl"].ToString();
                                jbbzjjsjl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_sjl"].ToString();
                                jbbzjjsyl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jj_syl"].ToString();
                                jbbzjgbz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_bz"].ToString();
                                jbbzjgyz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_yz"].ToString();
                                jbbzjgy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_y"].ToString();
                                jbbzjgel = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_el"].ToString();
                                jbbzjgsy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_sy"].ToString();
                                jbbzjgsl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_sl"].ToString();
                                jbbzjgsjl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_sjl"].ToString();
                                jbbzjgsyl = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_jg_syl"].ToString();
                                jbbzdfbz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_df_bz"].ToString();
                                jbbzdfyz = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_df_yz"].ToString();
                                jbbzdfy = dsSZHtjb.Tables[0].Rows[0]["jbbzxx_df_y"].ToString();
                                jbbzother = dsSZHtjb.Tables[0].Rows[0]["<JbbzxxField27>"].ToString();
                            }
                        }
                        finally
                        {
                            // The finally block disposes the summary even when reading a column
                            // throws. That exception still reaches GetPrintTableList's catch.
                            if (dsSZHtjb != null)
                                ((IDisposable)dsSZHtjb).Dispose();
                        }
                        // For this table the period label is sent as wsbny rather than
                        // strLogoDateTime, after the shared unit parameters.
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        parameterList.Add(new ReportParameter("jbbzxx_year", jbbznd));
                        parameterList.Add(new ReportParameter("jbbzxx_bzsl", jbbzsl));
                        parameterList.Add(new ReportParameter("jbbzxx_jl_bz", jbbzjl));
                        parameterList.Add(new ReportParameter("jbbzxx_yl_bz", jbbzyl));
                        parameterList.Add(new ReportParameter("jbbzxx_nm_bz", jbbznm));
                        parameterList.Add(new ReportParameter("jbbzxx_jyz_bz", jbbzjyz));
                        parameterList.Add(new ReportParameter("jbbzxx_y_bz", jbbzy));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_bz", jbbzjjbz));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_yz", jbbzjjyz));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_y", jbbzjjy));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_el", jbbzjjel));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_sy", jbbzjjsy));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_sl", jbbzjjsl));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_sjl", jbbzjjsjl));
                        parameterList.Add(new ReportParameter("jbbzxx_jj_syl", jbbzjjsyl));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_bz", jbbzjgbz));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_yz", jbbzjgyz));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_y", jbbzjgy));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_el", jbbzjgel));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_sy", jbbzjgsy));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_sl", jbbzjgsl));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_sjl", jbbzjgsjl));
                        parameterList.Add(new ReportParameter("jbbzxx_jg_syl", jbbzjgsyl));
                        parameterList.Add(new ReportParameter("jbbzxx_df_bz", jbbzdfbz));
                        parameterList.Add(new ReportParameter("jbbzxx_df_yz", jbbzdfyz));
                        parameterList.Add(new ReportParameter("jbbzxx_df_y", jbbzdfy));
                        parameterList.Add(new ReportParameter("<JbbzxxField27>", jbbzother));
                        break;
                    case "BASE_TAB5":
                        // This follows the same pattern as BASE_TAB3. Thirty values default to
                        // empty strings and are filled from the first row of Get_tshz_fb_sn for
                        // the period. The report data itself was already narrowed to the period
                        // and year in GetPreviewRealityData.
                        string sbslgz_xq_sl = "", sbslgz_xq_yz = "", sbslgz_xq_el = "", sbslgz_xq_sl_bz = "",
                              sbslgz_xq_yz_bz = "", sbslgz_xq_el_bz = "", sbslgz_wskw_sl = "", sbslgz_wskw_yz = "",
                              sbslgz_wskw_el = "", sbslgz_wskw_sl_bz = "", sbslgz_wskw_yz_bz = "", sbslgz_wskw_el_bz = "",
                              sbslgz_xskw_sl = "", sbslgz_xskw_yz = "", sbslgz_xskw_el = "", sbslgz_xskw_sl_bz = "",
                              sbslgz_xskw_yz_bz = "", sbslgz_xskw_el_bz = "", sbslgz_xcm_sl = "", sbslgz_xcm_yz = "",
                              sbslgz_xcm_el = "", sbslgz_xcm_sl_bz = "", sbslgz_xcm_yz_bz = "", sbslgz_xcm_el_bz = "",
                              sbslgz_other1 = "", sbslgz_other2 = "", sbslgz_other3 = "", sbslgz_other4 = "",
                              sbslgz_other5 = "", sbslgz_other6 = "";
                        DataSet dsFBSbslgzxqtjxx = (DataSet)intelligentReportDataCheckObj.Get_tshz_fb_sn(SbYm);
                        try
                        {
                            if (dsFBSbslgzxqtjxx != null && dsFBSbslgzxqtjxx.Tables.Count > 0 && dsFBSbslgzxqtjxx.Tables[0].Rows.Count > 0)
                            {
                                sbslgz_xq_sl = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_SL"].ToString();
                                sbslgz_xq_yz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_YZ"].ToString();
                                sbslgz_xq_el = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_EL"].ToString();
                                sbslgz_xq_sl_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_SL_BZ"].ToString();
                                sbslgz_xq_yz_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_YZ_BZ"].ToString();
                                sbslgz_xq_el_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XQ_EL_BZ"].ToString();
                                sbslgz_wskw_sl = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_SL"].ToString();
                                sbslgz_wskw_yz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_YZ"].ToString();
                                sbslgz_wskw_el = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_EL"].ToString();
                                sbslgz_wskw_sl_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_SL_BZ"].ToString();
                                sbslgz_wskw_yz_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_YZ_BZ"].ToString();
                                sbslgz_wskw_el_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_WSKW_EL_BZ"].ToString();
                                sbslgz_xskw_sl = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_SL"].ToString();
                                sbslgz_xskw_yz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_YZ"].ToString();
                                sbslgz_xskw_el = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_EL"].ToString();
                                sbslgz_xskw_sl_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_SL_BZ"].ToString();
                                sbslgz_xskw_yz_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_YZ_BZ"].ToString();
                                sbslgz_xskw_el_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XSKW_EL_BZ"].ToString();
                                sbslgz_xcm_sl = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_SL"].ToString();
                                sbslgz_xcm_yz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_YZ"].ToString();
                                sbslgz_xcm_el = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_EL"].ToString();
                                sbslgz_xcm_sl_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_SL_BZ"].ToString();
                                sbslgz_xcm_yz_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_YZ_BZ"].ToString();
                                sbslgz_xcm_el_bz = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["SBSLGZ_XCM_EL_BZ"].ToString();
                                sbslgz_other1 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField25>"].ToString();
                                sbslgz_other2 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField26>"].ToString();
                                sbslgz_other3 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField27>"].ToString();
                                sbslgz_other4 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField28>"].ToString();
                                sbslgz_other5 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField29>"].ToString();
                                sbslgz_other6 = dsFBSbslgzxqtjxx.Tables[0].Rows[0]["<SbslgzField30>"].ToString();
                            }
                        }
                        finally
                        {
                            // The query result is disposed whether or not reading its columns
                            // succeeded.
                            if (dsFBSbslgzxqtjxx != null)
                                ((IDisposable)dsFBSbslgzxqtjxx).Dispose();
                        }
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_SL", sbslgz_xq_sl));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_YZ", sbslgz_xq_yz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_EL", sbslgz_xq_el));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_SL_BZ", sbslgz_xq_sl_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_YZ_BZ", sbslgz_xq_yz_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XQ_EL_BZ", sbslgz_xq_el_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_SL", sbslgz_wskw_sl));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_YZ", sbslgz_wskw_yz));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_EL", sbslgz_wskw_el));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_SL_BZ", sbslgz_wskw_sl_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_YZ_BZ", sbslgz_wskw_yz_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_WSKW_EL_BZ", sbslgz_wskw_el_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_SL", sbslgz_xskw_sl));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_YZ", sbslgz_xskw_yz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_EL", sbslgz_xskw_el));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_SL_BZ", sbslgz_xskw_sl_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_YZ_BZ", sbslgz_xskw_yz_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XSKW_EL_BZ", sbslgz_xskw_el_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_SL", sbslgz_xcm_sl));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_YZ", sbslgz_xcm_yz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_EL", sbslgz_xcm_el));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_SL_BZ", sbslgz_xcm_sl_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_YZ_BZ", sbslgz_xcm_yz_bz));
                        parameterList.Add(new ReportParameter("SBSLGZ_XCM_EL_BZ", sbslgz_xcm_el_bz));
                        parameterList.Add(new ReportParameter("<SbslgzField25>", sbslgz_other1));
                        parameterList.Add(new ReportParameter("<SbslgzField26>", sbslgz_other2));
                        parameterList.Add(new ReportParameter("<SbslgzField27>", sbslgz_other3));
                        parameterList.Add(new ReportParameter("<SbslgzField28>", sbslgz_other4));
                        parameterList.Add(new ReportParameter("<SbslgzField29>", sbslgz_other5));
                        parameterList.Add(new ReportParameter("<SbslgzField30>", sbslgz_other6));
                        break;
                    case "<TableA>":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        break;
                    case "<TableB>":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        break;
                    case "<TableC>":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        // LOGO carries only the year with its suffix, for example "2024年" for
                        // "202403".
                        parameterList.Add(new ReportParameter("LOGO", SbYm.Substring(0, 4) + "年"));
                        break;
                    // These names share the same parameters: the shared unit values plus the wsbny
                    // period label.
                    case "BASE_TAB8":
                    case "BASE_ZYCFG_TAB":
                    case "BASE_ZYCFG_TAB2":
                    case "BASE_ZYCFG_TAB3":
                    case "<TableD>":
                    case "<TableE>":
                    case "<TableF>":
                    case "<TableG>":
                    case "Base_Table5":
                    case "<TableH>":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        break;
                    case PageUrlPath.BasicTable1:
                        // The quarter text comes from the month: 01–03 gives the first, 04–06 the
                        // second, 07–09 the third, and anything else the fourth. For example,
                        // "202405" has month 5 and gives the second. A month part that isn't
                        // numeric makes Convert.ToInt32 throw.
                        string bcrq = string.Empty;
                        if (Convert.ToInt32(SbYm.Substring(4, 2)) <= 3) bcrq = "保存于一季度";
                        else if (Convert.ToInt32(SbYm.Substring(4, 2)) > 3 && Convert.ToInt32(SbYm.Substring(4, 2)) <= 6) bcrq = "保存于二季度";
                        else if (Convert.ToInt32(SbYm.Substring(4, 2)) > 6 && Convert.ToInt32(SbYm.Substring(4, 2)) <= 9) bcrq = "保存于三季度";
                        else bcrq = "保存于四季度";
                        // Like List_Parameter, this prefers a non-empty lockname over sbdwmc. It
                        // does not add units or sbny, though.
                        if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
                        {
                            var lockname = dsSysInfo.Tables[0].Rows[0]["lockname"].ToString();
                            if (string.IsNullOrEmpty(lockname))
                            {
                                parameterList.Add(new ReportParameter("sbdwmc", dsSysInfo.Tables[0].Rows[0]["sbdwmc"].ToString()));
                            }
                            else
                            {
                                parameterList.Add(new ReportParameter("sbdwmc", lockname));
                            }
                        }
                        // In this case, wsbny holds only the four-digit year, not the
                        // year-and-month label.
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4)));
                        parameterList.Add(new ReportParameter("bcrq", bcrq));
                        break;
                    case "Base_Table7":
                        // The unit name starts from system info and may be replaced by
                        // GetRdxxValue through the ref argument. When system info is present, the
                        // list ends up holding two parameters named sbdwmc: first
                        // List_Parameter's, then this one.
                        string stishi = string.Empty;
                        if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
                        {
                            stishi = dsSysInfo.Tables[0].Rows[0]["sbdwmc"].ToString();
                        }
                        intelligentReportDataCheckObj.GetRdxxValue("sbdwmc", ref stishi);
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("sbdwmc", stishi));
                        break;
                    case "Base_Tab6":
                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    case PageUrlPath.BasicTable5:
                        // The quarter is computed the same way as for BasicTable1, with different
                        // label texts. This case does not call List_Parameter.
                        string quarterText = string.Empty;
                        if (Convert.ToInt32(SbYm.Substring(4, 2)) <= 3) quarterText = "<Quarter1>";
                        else if (Convert.ToInt32(SbYm.Substring(4, 2)) > 3 && Convert.ToInt32(SbYm.Substring(4, 2)) <= 6) quarterText = "<Quarter2>";
                        else if (Convert.ToInt32(SbYm.Substring(4, 2)) > 6 && Convert.ToInt32(SbYm.Substring(4, 2)) <= 9) quarterText = "<Quarter3>";
                        else quarterText = "<Quarter4>";
                        parameterList.Add(new ReportParameter("bcrq", quarterText));
                        string sbnyText = string.Empty;
                        if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
                        {
                            // sbny here comes from the system-info row, not from SbYm. It is empty
                            // when system info is missing.
                            sbnyText = dsSysInfo.Tables[0].Rows[0]["sb_ym"].ToString();
                        }
                        parameterList.Add(new ReportParameter("sbny", sbnyText));
                        break;
                    case "<TableI>":
                        string tishi = string.Empty;
                        if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
                        {
                            tishi = dsSysInfo.Tables[0].Rows[0]["sb_ym"].ToString();
                        }
                        parameterList.Add(new ReportParameter("sbny", tishi));
                        break;
                    // <TableJ>, and any name not listed, gets no parameters from this switch. The
                    // call after the switch still receives the list.
                    case "<TableJ>":
                        break;
                    default:
                        break;
                }
                // Unless the name appears as a whole delimited entry in ZSSBDYBQ, the list is
                // passed to printReport.PrintEwmcode together with the ZSSB flag.
                if (!PageUrlPath.ZSSBDYBQ.Contains("<Sep>" + tabName + "<Sep>"))
                {
                    printReport.PrintEwmcode(printEwmcodeFlag.ZSSB.ToString(), parameterList);
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.区县)
            {
                switch (tabName)
                {
                    // For these tables, the period label and SbPc are added before the shared unit
                    // values, so they come first in the list.
                    case "Base_Table1":
                    case "Base_Table2":
                    case "Base_Table3":
                    case "Base_Table4":
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        parameterList.Add(new ReportParameter("SbPc", SbPc));
                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    case "Base_Tab7":
                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    case "Base_Tab6":
                    case "Base_Tab8":
                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    case "JHTJB":
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        // SBDWMC is sent empty here, in addition to whatever sbdwmc List_Parameter
                        // adds.
                        parameterList.Add(new ReportParameter("SBDWMC", ""));
                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    case "<TableE>":
                    case "<TableF>":
                    case "<TableK>":
                    case "<TableL>":
                    case "<TableM>":
                        List_Parameter(parameterList, dsSysInfo);
                        parameterList.Add(new ReportParameter("wsbny", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        break;
                    case "Base_Table6":
                        parameterList.Add(new ReportParameter("strLogoDateTime", SbYm.Substring(0, 4) + "年" + SbYm.Substring(4, 2) + "月份"));
                        parameterList.Add(new ReportParameter("SbPc", SbPc));

                        // Counts the rows of Base_Tab6 for this period and batch that have a
                        // non-empty czr_sfzh. Both values go through EscapeQuote, so a batch "a'b"
                        // is embedded as 'a''b'. The count is sent as text in oldDataCount.
                        int oldDataCount = intelligentReportDataCheckObj.GetTableCount(string.Format("Select * from Base_Tab6 where SB_YM = '{0}' and sb_pc = '{1}'  and czr_sfzh != ''", EscapeQuote(SbYm), EscapeQuote(SbPc)), "oldDataCount");
                        parameterList.Add(new ReportParameter("oldDataCount", oldDataCount.ToString()));

                        List_Parameter(parameterList, dsSysInfo);
                        break;
                    default:
                        break;
                }
                // Every 区县 table except Base_Tab7 gets a PrintEwmcode call. The flag is chosen by
                // the enterprise export type, and other export types make no call.
                if (tabName != "Base_Tab7")
                {
                    switch (GlobalSystemParam.TheEnterpriseExportType)
                    {
                        case CommonEnum.EnterpriseExportType.meldavo:
                            printReport.PrintEwmcode(printEwmcodeFlag.DBTS_SB.ToString(), parameterList);
                            break;
                        case CommonEnum.EnterpriseExportType.日照:
                            printReport.PrintEwmcode(printEwmcodeFlag.ZSSB.ToString(), parameterList);
                            break;
                        default:
                            break;
                    }
                }
            }
            return parameterList;
        }
        /// <summary>
        /// Appends the shared unit and period parameters from the first row of the first
        /// system-info table. units comes from sbdwbm and sbny from sb_ym. sbdwmc takes lockname
        /// when that is non-empty, and the sbdwmc column otherwise. Nothing is added when dsSysInfo
        /// is null or has no tables. A first table with no rows makes Rows[0] throw.
        /// </summary>
        public void List_Parameter(List<ReportParameter> _parameterList, DataSet dsSysInfo)
        {
            if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
            {
                _parameterList.Add(new ReportParameter("units", dsSysInfo.Tables[0].Rows[0]["sbdwbm"].ToString()));
                _parameterList.Add(new ReportParameter("sbny", dsSysInfo.Tables[0].Rows[0]["sb_ym"].ToString()));
                var lockname = dsSysInfo.Tables[0].Rows[0]["lockname"].ToString();
                if (string.IsNullOrEmpty(lockname))
                {
                    _parameterList.Add(new ReportParameter("sbdwmc", dsSysInfo.Tables[0].Rows[0]["sbdwmc"].ToString()));
                }
                else
                {
                    _parameterList.Add(new ReportParameter("sbdwmc", lockname));
                }
            }
        }

        /// <summary>
        /// 判断打印时是否有数据
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="sb_ym">申报年月</param>
        /// <returns></returns>
        public bool CheckPrint(DataSet ds, string sb_ym)
        {
            // Decides from the first table whether a DataSet can be printed. It checks against the
            // table name the DataSet carries, so it depends on the names GetPrintTableList
            // assigns.
            if (ds != null)
            {
                // A null DataSet or one with no tables is never printable.
                if (ds.Tables.Count == 0) { return false; }
                // Tables not in CheckPrintTables are accepted without looking at their rows, even
                // when they are empty.
                if (!PageUrlPath.CheckPrintTables.Contains(ds.Tables[0].TableName))
                {
                    return true;
                }
                if (ds.Tables[0].Rows.Count <= 0)
                { return false; }
                // For listed tables, Check_tab_sbno must return at most 1: a result of 2 refuses
                // printing even when rows exist.
                if (intelligentReportDataCheckObj.Check_tab_sbno(ds.Tables[0].TableName, sb_ym, "") > 1)
                { return false; }

                return true;
            }
            return false;
        }


        /// <summary>
        /// (通用)获取报表查询条件
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public string PringWhereWM(string tab)
        {
            // The base condition filters by period and batch, with quotes doubled in both values.
            // The same string serves as a query fragment after "and" and as the <TableK> DataView
            // row filter.
            string whereCondition = "sb_ym='" + EscapeQuote(SbYm) + "<PcFilter>" + EscapeQuote(SbPc) + "'";

            switch (tab)
            {
                case "Base_Tab6":
                    whereCondition += "<WhereA>";
                    break;
                case "Base_Table4":
                case "Base_Tab7":
                    whereCondition += "<WhereB>";
                    break;
                case "<TableE>":
                case "<TableF>":
                    whereCondition += "<WhereC>";
                    break;
                // For <TableN>, the whole condition is replaced, so only the period is filtered
                // and the batch is ignored.
                case "<TableN>":
                    whereCondition = "sb_ym='" + EscapeQuote(SbYm) + "'";
                    break;
                case "Base_Tab8":
                    whereCondition += "<WhereD>";
                    break;
                case "<TableL>":
                case "<TableM>":
                    whereCondition += "<WhereE>";
                    break;
                default:
                    break;
            }

            return whereCondition;
        }

        /// <summary>
        /// 转义条件值中的单引号
        /// </summary>
        /// <param name="value">条件值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeQuote(string value)
        {
            // Each single quote is doubled, so "a'b" becomes "a''b". Null stays null, and string
            // concatenation treats it as empty, so a null SbYm produces sb_ym=''.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
