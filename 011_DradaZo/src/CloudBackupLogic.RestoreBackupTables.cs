/*
 * Restores a set of backed-up tables into the system database, one table at a time. For each name
 * it opens the table's .zip source under backDirectory and counts its rows with QueryCount. It
 * then builds a select list that maps the source columns onto the matching system table, adding
 * renamed, defaulted and computed columns for particular tables. The rows are read in pages
 * through QueryPage and adjusted with new keys, extra columns and PlugID lookups. They are then
 * handed to CollectBackupRecords or ImportBackupTable, which share the firstdelete flag. Cloud
 * restores report progress through OSSParam.updState, and other restores return each table's
 * imported count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using EvmeBex;
using HtmlAgilityPack;
using CryptoUtilities;


namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Returns null when clearing a table's existing data fails, or when a cloud restore
        /// reports through OSSParam.updState. When an exception occurs, it is logged and the
        /// DataSet is returned without its result table.
        /// </summary>
        private DataSet RestoreBackupTables(string backDirectory, List<string> TableView, string restoreCloud = "", bool isSystemRestore = false)
        {
            // i counts finished tables. It only advances in cloud restores that have a progress
            // callback, where it is the index passed to OSSParam.updState.
            int i = 0;
            DataSet ds = new DataSet();
            // These lists collect tables whose source lacks columns that the system table has.
            // During paging, each listed table gets the missing columns added, and CheckCodeColumn
            // fills them.
            List<string> imgTableList = new List<string>();
            List<string> srcnameTableList = new List<string>();
            List<string> actIDTableList = new List<string>();
            // firstdelete is passed by reference into every import call for every table. Once a
            // callee sets it to false, the method stops after the current table and returns null.
            bool firstdelete = true;

            //创建插入表
            DataTable dtResult = new DataTable();
            // dtResult is the report for non-cloud callers, with one row per table holding its
            // display name and imported count.
            dtResult.Columns.Add("Tablename".Trim(), typeof(string));
            dtResult.Columns.Add("Imptablecount".Trim(), typeof(int));
            dtResult.Columns[0].Caption = "数据包中的文件表名";
            dtResult.Columns[1].Caption = "导入系统资源中该表记录数";

            DataTable hgcodeData = null;
            // hgcodeData is read once, before the table loop, and is used on every page to look up
            // hgcode_ID values for PlugID.
            hgcodeData = this.QueryDataSet("stcode", "").Tables[0];
            // When a cloud restore includes hgcode, the statements that ConvertAll builds from
            // GetRestoreTableNames run before any table is restored. This block and the
            // RestoreDataBaseList lookup sit outside the try, so a failure here reaches the caller
            // instead of being logged.
            if (restoreCloud != "" && OSSParam.RestoreDataBaseList["hgcode"])
            {
                List<string> TableAllData = new List<string>();
                List<string> TableName = GetRestoreTableNames();
                TableAllData.AddRange(ConvertAll(TableName));
                ExecuteUserDefined(TableAllData.ToArray());
            }

            // tmpName holds the table being processed so that the catch can name it in the log.
            string tmpName = "";
            try
            {
                foreach (var TableitemName in TableView)
                {
                    tmpName = TableitemName;
                    string updLogname = string.Empty;
                    // updLogname is only filled for the one restoreCloud value tested here.
                    // Otherwise it stays empty and the path ends in \.zip.
                    if (restoreCloud == CryptoHelpers.DecryptString(125082))
                    {
                        updLogname = FindNodeValue(tmpName, "DeviceRestore_");
                    }
                    string rootDir = backDirectory + @"\" + updLogname + @".zip";
                    // xmlname is the file name between the last backslash and the first dot, so a
                    // path ending in \abc.zip gives abc. It is the table name used in every query
                    // against the source.
                    string xmlname = rootDir.Substring(rootDir.LastIndexOf(@"\") + 1, rootDir.Length - rootDir.LastIndexOf(@"\") - 1);
                    xmlname = xmlname.Substring(0, xmlname.IndexOf("."));
                    // QueryCount opens rootDir as the database and counts the rows in xmlname. A
                    // table with no counted rows is skipped here and only gets its zero-count row
                    // after the loop.
                    int count = QueryCount(xmlname, rootDir);
                    if (count > 0)
                    {
                        // In cloud restores, tables whose name contains this value run RunCommand
                        // before their columns are read.
                        if (restoreCloud != "" && tmpName.Contains(CryptoHelpers.DecryptString(268442)))
                        {
                            RunCommand(tmpName);
                        }
                        List<string> columns = new List<string>();
                        // dt holds the backup table's columns from LoadTableFromVfp, and table is
                        // the target system table from Get_table_data. The select list below is
                        // built by comparing the two.
                        DataTable dt = LoadTableFromVfp(xmlname, rootDir, tmpName);
                        DataTable table = this.Get_table_data(tmpName, "");
                        // A source with act_id but without actid, mapped to a target that has
                        // actid, goes into actIDTableList when the target also needs activity_id.
                        // Otherwise it goes into srcnameTableList. Because of the else, a table
                        // lands in at most one of the two lists.
                        if (dt.Columns.Contains("act_id") && table.Columns.Contains("actid") && !dt.Columns.Contains("actid") && table.Columns.Contains("activity_id") && !dt.Columns.Contains("activity_id"))
                        {
                            actIDTableList.Add(tmpName);
                        }
                        else if (dt.Columns.Contains("act_id") && table.Columns.Contains("actid") && !dt.Columns.Contains("actid"))
                        {
                            srcnameTableList.Add(tmpName);
                        }
                        // imgTableList marks tables whose target has ImageFlag that the source
                        // lacks, while the source has the column that CheckCodeColumn later reads.
                        if (table.Columns.Contains("ImageFlag") && dt.Columns.Contains(CryptoHelpers.DecryptString(227450)) && !dt.Columns.Contains("ImageFlag"))
                        {
                            imgTableList.Add(tmpName);
                        }

                        // The target's first column is used as the key column. It is passed to
                        // RestoreDataBase and to BuildDelimitedValues.
                        string maxPimaryKey = table.Columns[0].ColumnName;
                        // A source column becomes a select-list entry only when the target has a
                        // column with the same name, or that name plus _sys8. Source columns that
                        // the target lacks are dropped.
                        foreach (DataColumn item in dt.Columns)
                        {
                            // When restoreCloud is empty, this one table leaves out source columns
                            // whose names appear in the resource list.
                            if (restoreCloud == "" && tmpName == CryptoHelpers.DecryptString(268458) && CryptoHelpers.DecryptString(268480).Contains(item.ColumnName.Trim()))
                            {
                                continue;
                            }
                            // table_caption is added as well as, not instead of, the normal
                            // handling of table_desc below.
                            if (restoreCloud == CryptoHelpers.DecryptString(125082) && tmpName == CryptoHelpers.DecryptString(126348) && item.ColumnName.Trim() == "table_desc")
                            {
                                columns.Add("table_caption");
                            }
                            if (table.Columns.Contains(item.ColumnName.Trim()))
                            {
                                // String target columns are normally selected as isnull(col,'') as
                                // col, so that nulls arrive as empty text. The two names excluded
                                // here, and the table and column pairs in the branches below, are
                                // selected bare. The comma-joined lists are tested with Contains,
                                // which is a substring test, so a name that forms part of a listed
                                // name also matches.
                                if (table.Columns[item.ColumnName.Trim()].DataType == typeof(string) && item.ColumnName.ToLower() != CryptoHelpers.DecryptString(47582) && item.ColumnName.ToLower() != "plugid")
                                {
                                    // For these three tables, proj_name is selected under the
                                    // target name projectname. continue skips the remaining checks
                                    // for that column.
                                    if (item.ColumnName.Trim() == "proj_name" && (tmpName == "stproject" || tmpName == "smonitorcollector" || tmpName == "smonitorreportplan"))
                                    {
                                        columns.Add("projectname");
                                        continue;
                                    }
                                    if (item.ColumnName.Trim() == "actity_settings" && tmpName == "report_plan_activity")
                                    {
                                        columns.Add("activity_settings");
                                    }
                                    else if (tmpName == "stspec_detail" && item.ColumnName.ToLower() != "pic")
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if (tmpName == "stsrccode" && item.ColumnName.ToLower() != "pic")
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if (tmpName == "table_minigis_table" && item.ColumnName.ToLower() == "IsShowReportPreview")
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if ("stspec_detail,stsrccode,table_fields,table_minigis_table".Contains(tmpName) && "pic,picstyle,uploadcount".Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if ("smonitorreportdistribution,smonitorreportdescription,smonitorcollector,smonitorreportplan,report_plan_outputs,report_plan_activity".Contains(tmpName) && "warningingmode,sms,email,msgtitle,msgcontent".Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if ("desp_task_rule,desp_task_rule_log".Contains(tmpName) && "touseralert,toothers,toemail,httpaction,tomsg".Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if ("desp_task_rule_log_history".Contains(tmpName) && "id,logid,createtime,toothers".Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if (CryptoHelpers.DecryptString(269610).Contains(tmpName) && CryptoHelpers.DecryptString(47582).Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else if (CryptoHelpers.DecryptString(122124).Contains(tmpName) && CryptoHelpers.DecryptString(122516).Contains(item.ColumnName.ToLower()))
                                    {
                                        columns.Add(item.ColumnName.Trim());
                                    }
                                    else
                                    {
                                        columns.Add("isnull(" + item.ColumnName.Trim() + ",'') as " + item.ColumnName.Trim());
                                    }

                                }
                                else
                                {
                                    // Non-string target columns, and the two excluded names, take
                                    // the source value unchanged.
                                    columns.Add(item.ColumnName.Trim());
                                }
                            }
                            else if (table.Columns.Contains(item.ColumnName.Trim() + "_sys8"))
                            {
                                // A target column with the _sys8 suffix receives the source column
                                // of the base name, with nulls turned into empty text.
                                columns.Add("isnull(" + item.ColumnName.Trim() + ",'') as " + item.ColumnName.Trim() + "_sys8");
                            }
                        }
                        if (dt.Columns.Contains("W_UserName") && "t_task_dictionary,t_task_dictionary_his".Contains("," + tmpName + ","))
                        {
                            columns.Add("RIGHT(act_id,CHARINDEX('_',REVERSE(act_id)) - 1) AS W_UserName");
                        }
                        // Tables that have this source column, except stcode, the excluded name
                        // parts and the names in nTableName, get a computed ImageFlag. Where dcode
                        // is '0' it is ImageFlag, or 0 when ImageFlag is null; otherwise it is
                        // badsum.
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(166934)) && tmpName != "stcode" && !tmpName.Contains(CryptoHelpers.DecryptString(269704)) && !tmpName.Contains(CryptoHelpers.DecryptString(260814)) && !tmpName.Contains(CryptoHelpers.DecryptString(260838)) && !tmpName.Contains(CryptoHelpers.DecryptString(260906)) && !tmpName.Contains(CryptoHelpers.DecryptString(260826)) && !nTableName.Contains("," + tmpName + ","))
                        {
                            columns.Add("(case when dcode='0' then isnull(ImageFlag,0) else badsum end) as ImageFlag");
                        }
                        // The following blocks append extra select expressions for single table
                        // and column combinations. Each applies only when the source has the named
                        // column.
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(259892)) && tmpName == CryptoHelpers.DecryptString(259868))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269852));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(259928)) && tmpName == CryptoHelpers.DecryptString(259868))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269902));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(46724)) && tmpName == CryptoHelpers.DecryptString(259944))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269952));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(259944))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269992));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)))
                        {
                            if (tmpName == CryptoHelpers.DecryptString(259966) || tmpName == CryptoHelpers.DecryptString(259996))
                            {
                                columns.Add(CryptoHelpers.DecryptString(270036));
                            }
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)))
                        {
                            if (tmpName == CryptoHelpers.DecryptString(259966) || tmpName == CryptoHelpers.DecryptString(259996))
                            {
                                columns.Add(CryptoHelpers.DecryptString(270080));
                            }
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(260042)) && tmpName == CryptoHelpers.DecryptString(259996))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270124));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260056))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270168));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260056))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270212));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260086))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270256));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260086))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270304));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260156))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270352));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260156))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270396));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260220))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270440));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260220))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270486));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(30254)) && tmpName == CryptoHelpers.DecryptString(260220))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270532));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260306))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270578));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260306))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270624));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(30254)) && tmpName == CryptoHelpers.DecryptString(260306))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270670));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260394))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270716));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260394))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270764));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260468))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270812));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260468))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270860));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(260542))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270908));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(260542))
                        {
                            columns.Add(CryptoHelpers.DecryptString(270956));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(259892)) && tmpName == CryptoHelpers.DecryptString(125092))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269852));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(260596)) && tmpName == CryptoHelpers.DecryptString(125092))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271004));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(259892)) && tmpName == CryptoHelpers.DecryptString(125116))
                        {
                            columns.Add(CryptoHelpers.DecryptString(269852));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(260596)) && tmpName == CryptoHelpers.DecryptString(125116))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271004));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(271058))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271092));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(271058))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271140));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45076)) && tmpName == CryptoHelpers.DecryptString(125668))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271188));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(85460)) && tmpName == CryptoHelpers.DecryptString(125668))
                        {
                            columns.Add(CryptoHelpers.DecryptString(271236));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(45088)) && !dt.Columns.Contains(CryptoHelpers.DecryptString(45076)))
                        {
                            if (tmpName == CryptoHelpers.DecryptString(45050) || tmpName == CryptoHelpers.DecryptString(148136))
                            {
                                columns.Add(CryptoHelpers.DecryptString(271284));
                            }
                        }
                        // Before paging, helpers adjust some tables. CollectExportColumns adds to
                        // columns, while ApplyColumnValidation and ApplyTableMappings receive dt.
                        if (tmpName == CryptoHelpers.DecryptString(24824))
                        {
                            CollectExportColumns(dt, columns);
                        }
                        if (tmpName.Contains(CryptoHelpers.DecryptString(260814)))
                        {
                            ApplyColumnValidation(dt, tmpName);
                        }
                        if (tmpName.Contains(CryptoHelpers.DecryptString(260826)))
                        {
                            ApplyTableMappings(dt, tmpName);
                            if (CryptoHelpers.DecryptString(263578).Equals(TableitemName))
                            {
                                columns.Add(CryptoHelpers.DecryptString(271328));
                                columns.Add(CryptoHelpers.DecryptString(271394));
                                columns.Add(CryptoHelpers.DecryptString(271460));
                                columns.Add(CryptoHelpers.DecryptString(271514));
                            }
                            else if (CryptoHelpers.DecryptString(263804).Equals(TableitemName))
                            {
                                columns.Add(CryptoHelpers.DecryptString(271572));
                                columns.Add(CryptoHelpers.DecryptString(271636));
                            }
                            else if (CryptoHelpers.DecryptString(263898).Equals(TableitemName))
                            {
                                // Insert(0, ...) places the expression first in the select list,
                                // ahead of the mapped columns.
                                columns.Insert(0, CryptoHelpers.DecryptString(271700));
                                columns.Add(CryptoHelpers.DecryptString(271766));
                            }
                        }
                        if (TableitemName.Equals(CryptoHelpers.DecryptString(260838)))
                        {
                            if (dt.Columns.Contains(CryptoHelpers.DecryptString(260888)))
                            {
                                // The column is renamed on dt itself, so later checks on dt see
                                // the new name.
                                dt.Columns[CryptoHelpers.DecryptString(260888)].ColumnName = CryptoHelpers.DecryptString(260862);
                            }
                            columns.Add(CryptoHelpers.DecryptString(271832));
                        }
                        if (TableitemName.Equals(CryptoHelpers.DecryptString(260906)))
                        {
                            if (dt.Columns.Contains(CryptoHelpers.DecryptString(260960)))
                            {
                                dt.Columns[CryptoHelpers.DecryptString(260960)].ColumnName = CryptoHelpers.DecryptString(260934);
                            }
                            columns.Add(CryptoHelpers.DecryptString(271878));
                        }
                        // At most one case in this chain of table names applies. Each adds its
                        // expressions at the start of the list, the end, or both.
                        if (CryptoHelpers.DecryptString(262894).Equals(TableitemName) || CryptoHelpers.DecryptString(262924).Equals(TableitemName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(271944));
                        }
                        else if (CryptoHelpers.DecryptString(263006).Equals(TableitemName) || CryptoHelpers.DecryptString(263038).Equals(TableitemName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(272004));
                        }
                        else if (CryptoHelpers.DecryptString(263124).Equals(tmpName) || CryptoHelpers.DecryptString(263160).Equals(tmpName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(271700));
                        }
                        else if (CryptoHelpers.DecryptString(263234).Equals(TableitemName) || CryptoHelpers.DecryptString(263264).Equals(TableitemName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(272066));
                            columns.Add(CryptoHelpers.DecryptString(272124));
                        }
                        else if (CryptoHelpers.DecryptString(263384).Equals(TableitemName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(272182));
                            columns.Add(CryptoHelpers.DecryptString(272240));
                        }
                        else if (CryptoHelpers.DecryptString(263466).Equals(TableitemName))
                        {
                            columns.Insert(0, CryptoHelpers.DecryptString(272298));
                            columns.Add(CryptoHelpers.DecryptString(272066));
                        }
                        else if (CryptoHelpers.DecryptString(122124).Equals(TableitemName))
                        {
                            columns.Add(CryptoHelpers.DecryptString(272368));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(272434)) && dt.Columns.Contains(CryptoHelpers.DecryptString(272458)) && dt.Columns.Contains(CryptoHelpers.DecryptString(272482)) && dt.Columns.Contains(CryptoHelpers.DecryptString(272504)) && tmpName.Contains(CryptoHelpers.DecryptString(272526)) && !dt.Columns.Contains(CryptoHelpers.DecryptString(272542)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(272562));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(72492)) && dt.Columns.Contains(CryptoHelpers.DecryptString(272682)) && tmpName.Contains(CryptoHelpers.DecryptString(272526)) && !dt.Columns.Contains(CryptoHelpers.DecryptString(272706)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(272734));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(49276)) && dt.Columns.Contains(CryptoHelpers.DecryptString(272808)) && tmpName.Contains(CryptoHelpers.DecryptString(272526)) && !dt.Columns.Contains(CryptoHelpers.DecryptString(272832)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(272860));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(187716)) && dt.Columns.Contains(CryptoHelpers.DecryptString(187732)) && tmpName.Contains(CryptoHelpers.DecryptString(272934)) && !dt.Columns.Contains(CryptoHelpers.DecryptString(272950)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(272970));
                        }
                        if (tmpName == CryptoHelpers.DecryptString(226724) && dt.Columns.Contains(CryptoHelpers.DecryptString(30320)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(273026));
                        }
                        if (tmpName == CryptoHelpers.DecryptString(227316) && dt.Columns.Contains(CryptoHelpers.DecryptString(44966)))
                        {
                            columns.Add(CryptoHelpers.DecryptString(273052));
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(28382)))
                        {
                            // After this expression is appended, one specific entry is removed
                            // from the list if it is present.
                            columns.Add(CryptoHelpers.DecryptString(273110));
                            if (columns.Contains(CryptoHelpers.DecryptString(273154)))
                            {
                                columns.Remove(CryptoHelpers.DecryptString(273154));
                            }
                        }
                        // Audit columns that the target has but the source lacks are filled with
                        // constants. These are the current SysInformation.UserName and the time
                        // when this table was reached, formatted yyyy-MM-dd HH:mm:ss, the same for
                        // every row.
                        if (table.Columns.Contains("W_CreateUser") && !dt.Columns.Contains("W_CreateUser"))
                        {
                            columns.Add("'" + ETRIMP_Common.SysInformation.UserName + "' as W_CreateUser");
                        }
                        if (table.Columns.Contains("W_CreateTime") && !dt.Columns.Contains("W_CreateTime"))
                        {
                            columns.Add("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' as W_CreateTime");
                        }
                        if (table.Columns.Contains("W_ModifyUser") && !dt.Columns.Contains("W_ModifyUser"))
                        {
                            columns.Add("'" + ETRIMP_Common.SysInformation.UserName + "' as W_ModifyUser");
                        }
                        if (CryptoHelpers.DecryptString(260984).Contains("," + tmpName + ","))
                        {
                            // For tables in this comma-delimited list, CollectTableColumnNames
                            // adds to the select list based on dt.
                            CollectTableColumnNames(dt, columns);
                        }
                        if (table.Columns.Contains(CryptoHelpers.DecryptString(261178)))
                        {
                            if (CryptoHelpers.DecryptString(166362).Equals(TableitemName) || CryptoHelpers.DecryptString(148422).Equals(TableitemName))
                            {
                                columns.Add(CryptoHelpers.DecryptString(273240));
                                columns.Add(CryptoHelpers.DecryptString(273286));
                            }
                        }
                        if (table.Columns.Contains(CryptoHelpers.DecryptString(261324)))
                        {
                            if (CryptoHelpers.DecryptString(261276).Equals(TableitemName) || CryptoHelpers.DecryptString(261302).Equals(TableitemName))
                            {
                                columns.Add(CryptoHelpers.DecryptString(273332));
                            }
                        }
                        if (dt.Columns.Contains(CryptoHelpers.DecryptString(261400)) && CryptoHelpers.DecryptString(261374).Equals(TableitemName))
                        {
                            columns.Add(CryptoHelpers.DecryptString(273380));
                        }

                        // restoreData is built from the table name, key column, final select list,
                        // the target's row count and the source count. Its Tablename, PrimaryKey
                        // and Imptablecount are used below.
                        RestoreDataBase restoreData = new RestoreDataBase(tmpName, maxPimaryKey, columns, table.Rows.Count, count, "");
                        // On a standalone system restoring without hgcode, tables in the listed
                        // groups first run three statements, each embedding the quoted key values
                        // from BuildDelimitedValues. For example, keys k1 and k2 appear as
                        // 'k1','k2'. The statements are joined and run in a single ExecuteSql
                        // call.
                        if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Standalone && !OSSParam.RestoreDataBaseList["hgcode"])
                        {
                            string sql = string.Empty;
                            if (CryptoHelpers.DecryptString(273428).Contains("," + tmpName + ","))
                            {
                                string values = BuildDelimitedValues(maxPimaryKey, xmlname, rootDir);
                                sql = sql + CryptoHelpers.DecryptString(273500) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(273592) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(273680) + values + CryptoHelpers.DecryptString(181798);
                            }
                            else if (CryptoHelpers.DecryptString(273770).Contains("," + tmpName + ","))
                            {
                                string values = BuildDelimitedValues(maxPimaryKey, xmlname, rootDir);
                                sql = sql + CryptoHelpers.DecryptString(273842) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(273934) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274022) + values + CryptoHelpers.DecryptString(181798);
                            }
                            else if (CryptoHelpers.DecryptString(274112).Contains("," + tmpName + ","))
                            {
                                string values = BuildDelimitedValues(maxPimaryKey, xmlname, rootDir);
                                sql = sql + CryptoHelpers.DecryptString(274184) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274276) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274364) + values + CryptoHelpers.DecryptString(181798);
                            }
                            else if (CryptoHelpers.DecryptString(274454).Contains("," + tmpName + ","))
                            {
                                string values = BuildDelimitedValues(maxPimaryKey, xmlname, rootDir);
                                sql = sql + CryptoHelpers.DecryptString(274526) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274618) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274706) + values + CryptoHelpers.DecryptString(181798);
                            }
                            else if (CryptoHelpers.DecryptString(274796).Contains("," + tmpName + ","))
                            {
                                string values = BuildDelimitedValues(maxPimaryKey, xmlname, rootDir);
                                sql = sql + CryptoHelpers.DecryptString(274868) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(274960) + values + CryptoHelpers.DecryptString(181798);
                                sql = sql + CryptoHelpers.DecryptString(275048) + values + CryptoHelpers.DecryptString(181798);
                            }
                            if (!string.IsNullOrEmpty(sql))
                            {
                                dataOperate.ExecuteSql(sql);
                            }
                        }
                        // Cloud restores report that the table has started, using the current
                        // index i.
                        if (restoreCloud != "" && OSSParam.updState != null)
                        {
                            OSSParam.updState(i, CryptoHelpers.DecryptString(275138));
                        }

                        // cf is the count divided by 10000, rounded up: 20000 rows give 2 and
                        // 25000 give 3.
                        int cf = count % 10000 == 0 ? count / 10000 : count / 10000 + 1;

                        bool flag = false;
                        bool temflag = false;
                        // More than two pages, which means over 20000 rows, selects the batched
                        // path below, and temflag starts true for that path.
                        if (cf > 2)
                        {
                            temflag = true;
                        }
                        //分批查询
                        for (int j = 0; j < cf + 1; j++)
                        {
                            DataTable imp_table = QueryPage(columns, xmlname, rootDir, tmpName, j);
                            try
                            {

                                if (imp_table == null || imp_table.Rows.Count == 0)
                                {
                                    continue;
                                }
                                // Unless this is a device restore with the flagged database, every
                                // table except one gets fresh keys. Each row receives a new GUID
                                // in N format, 32 hex digits without hyphens, and the key column
                                // is added as a string if the page lacks it.
                                if (OSSParam.RestoreType != "DeviceRestore" || !OSSParam.RestoreDataBaseList[CryptoHelpers.DecryptString(267008)])
                                {
                                    if (!CryptoHelpers.DecryptString(275160).Equals(tmpName))
                                    {
                                        if (!imp_table.Columns.Contains(restoreData.PrimaryKey))
                                        {
                                            imp_table.Columns.Add(restoreData.PrimaryKey, typeof(string));
                                        }

                                        for (int muk = 0; muk < imp_table.Rows.Count; muk++)
                                        {
                                            imp_table.Rows[muk][restoreData.PrimaryKey] = Guid.NewGuid().ToString("N");

                                        }
                                    }
                                }

                                if (restoreCloud == CryptoHelpers.DecryptString(125082))
                                {
                                    // For these tables in this cloud mode, an update_date column
                                    // set to the current time is added when the page has none.
                                    if (imp_table.TableName == CryptoHelpers.DecryptString(45050) || imp_table.TableName == CryptoHelpers.DecryptString(43058) || imp_table.TableName == CryptoHelpers.DecryptString(59502) || imp_table.TableName == CryptoHelpers.DecryptString(43084) || imp_table.TableName == CryptoHelpers.DecryptString(43136) || imp_table.TableName == CryptoHelpers.DecryptString(59528) || imp_table.TableName == CryptoHelpers.DecryptString(257236))
                                    {
                                        if (!imp_table.Columns.Contains("update_date"))
                                        {
                                            imp_table.Columns.Add("update_date", typeof(DateTime));
                                            for (int muk = 0; muk < imp_table.Rows.Count; muk++)
                                            {
                                                imp_table.Rows[muk]["update_date"] = DateTime.Now;
                                            }
                                        }
                                    }

                                    // CisDisplayName takes the trimmed value of the other column,
                                    // and that column is then emptied, so the text is moved rather
                                    // than copied.
                                    if (imp_table.TableName == CryptoHelpers.DecryptString(43058) && !imp_table.Columns.Contains("CisDisplayName"))
                                    {
                                        imp_table.Columns.Add("CisDisplayName", typeof(string));
                                        for (int muk = 0; muk < imp_table.Rows.Count; muk++)
                                        {
                                            imp_table.Rows[muk]["CisDisplayName"] = imp_table.Rows[muk][CryptoHelpers.DecryptString(47582)].ToString().Trim();
                                            imp_table.Rows[muk][CryptoHelpers.DecryptString(47582)] = "";

                                        }
                                    }


                                }


                                // FormatColumns runs on pages that carry hgcode_ID, or whose table
                                // name contains either of these values.
                                if (imp_table.Columns.Contains("hgcode_ID") || imp_table.TableName.Contains(CryptoHelpers.DecryptString(268442)) || imp_table.TableName.Contains(CryptoHelpers.DecryptString(275204)))
                                {
                                    FormatColumns(imp_table);

                                }
                                // The rename acts on dt, the source schema, not on the page just
                                // read.
                                if (dt.Columns.Contains("W_CreateUserID") && "stcode,stCodeTypeStruct".Equals(TableitemName))
                                {
                                    dt.Columns["W_CreateUserID"].ColumnName = "W_CreateUserID1";
                                }
                                // PlugID is rewritten from hgcodeData by joining on HGCODE. Rows
                                // with no matching code keep their PlugID. If several codes match,
                                // each is assigned in turn and the last one stays. Field<string>
                                // needs both HGCODE columns to hold strings.
                                if (imp_table.Columns.Contains("PlugID") && imp_table.TableName != "stcode" && !nTableName.Contains("," + imp_table.TableName + @","))
                                {
                                    var TargetTable = from impTable in imp_table.AsEnumerable()
                                                      join tbGCode in hgcodeData.AsEnumerable()
                                                      on impTable.Field<string>("HGCODE") equals tbGCode.Field<string>("HGCODE")
                                                      select new { row = impTable, hgcode_ID = tbGCode.Field<string>("hgcode_ID") };

                                    foreach (var row in TargetTable)
                                    {
                                        row.row["PlugID"] = row.hgcode_ID;
                                    }
                                }

                                // Setting PrimaryKey makes the DataTable enforce unique, non-null
                                // key values. Duplicate keys throw, and the outer catch then ends
                                // the restore.
                                imp_table.PrimaryKey = new DataColumn[] { imp_table.Columns[restoreData.PrimaryKey] };

                                // Listed tables get their missing columns on every page, and
                                // CheckCodeColumn fills them from the named source column.
                                if (actIDTableList.Contains(restoreData.Tablename))
                                {
                                    imp_table.Columns.Add("actid", typeof(string));
                                    imp_table.Columns.Add("activity_id", typeof(string));
                                    CheckCodeColumn(imp_table, "act_id");
                                }

                                if (srcnameTableList.Contains(restoreData.Tablename))
                                {
                                    imp_table.Columns.Add("actid", typeof(string));
                                    CheckCodeColumn(imp_table, "act_id");
                                }

                                if (imgTableList.Contains(restoreData.Tablename))
                                {
                                    imp_table.Columns.Add("ImageFlag", typeof(string));
                                    CheckCodeColumn(imp_table, CryptoHelpers.DecryptString(227450));
                                }

                                // smonitorcollector_his runs RunCommand before each of its pages
                                // is imported, not once per table.
                                if (restoreData.Tablename == "smonitorcollector_his")
                                {
                                    RunCommand("smonitorcollector_his");
                                }

                                // Large tables, apart from three named ones, go through
                                // CollectBackupRecords, which shares firstdelete and temflag
                                // across pages. flag records that this path ran, so the data is
                                // flushed after the last page. Every other table is imported page
                                // by page with ImportBackupTable.
                                if (cf > 2 && imp_table.TableName != CryptoHelpers.DecryptString(30390) && imp_table.TableName != CryptoHelpers.DecryptString(275220) && imp_table.TableName != CryptoHelpers.DecryptString(26908))
                                {
                                    CollectBackupRecords(imp_table, restoreData.Tablename, ref firstdelete, ref temflag, isSystemRestore);
                                    if (!flag)
                                    {
                                        flag = true;
                                    }
                                }
                                else
                                {
                                    ImportBackupTable(imp_table, restoreData.Tablename, ref firstdelete, isSystemRestore, "");
                                }

                            }
                            finally
                            {
                                // Each page's DataTable is disposed whether or not the import
                                // threw.
                                if (imp_table != null)
                                {
                                    imp_table.Dispose();
                                }
                            }
                        }
                        if (flag)
                        {
                            // Flush(true) runs once per table, after all its pages, and only when
                            // the batched path was used.
                            dataOperate.Flush(true);
                        }

                        // A false firstdelete means clearing the table's existing data failed. The
                        // failure is logged with machineId, and the whole restore stops with null,
                        // leaving later tables untouched.
                        if (!firstdelete)
                        {
                            ETRIMP_Common.CommonFunctions.WriterLog(DateTime.Now.ToString() + " 清除是数据库中存在的" + restoreData.Tablename + "表数据出现异常！", machineId);
                            return null;
                        }
                        // Cloud restores report completion and advance i. Other restores add a
                        // result row whose name comes from FindXmlAttributeValue.
                        if (restoreCloud != "" && OSSParam.updState != null)
                        {
                            OSSParam.updState(i, CryptoHelpers.DecryptString(275284));
                            i = i + 1;
                        }
                        else
                        {
                            DataRow dr = dtResult.NewRow();
                            dr["Imptablecount"] = restoreData.Imptablecount;
                            dr["Tablename"] = FindXmlAttributeValue(restoreData.Tablename);
                            dtResult.Rows.Add(dr);
                        }
                    }
                }
                // Cloud restores with a progress callback end here with null and no result set.
                if (restoreCloud != "" && OSSParam.updState != null)
                {
                    return null;
                }
                // Every requested table that has no result row yet, such as one with zero source
                // rows, gets a row with count 0. It is matched by the display name that
                // FindXmlAttributeValue returns.
                foreach (var itemTableName in TableView)
                {
                    string name = FindXmlAttributeValue(itemTableName);
                    if (dtResult.Select("Tablename='" + name + "'").Count() == 0)
                    {
                        DataRow dr = dtResult.NewRow();
                        dr["Tablename"] = name;
                        dr["Imptablecount"] = 0;
                        dtResult.Rows.Add(dr);
                    }
                }
                ds.Tables.Add(dtResult);
            }
            catch (Exception ex)
            {
                // Any exception is logged with the current table name. ds is then returned without
                // dtResult, because that table is only added at the end of the try.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(275314) + tmpName);
            }
            return ds;
        }
    }
}
