/*
 * Builds and runs the detail queries that link a declaration's two sides, named by the dz code and
 * the fk code, and fills their results into the DataSet passed in. When that DataSet's first table
 * has rows, it first queues delete or insert statements for the idle rows from Get_Idle_Fk_Dif
 * into SysInformation.listSql_Fk. It then fetches relation rows for each direction through
 * Get_dsdz_relation. Each fk relation row, then each dz relation row, becomes one SQL string: for
 * E90105 it is widened with UNION branches, and control rows with their XML files narrow it with
 * filters. Each string is filled into dsfkdif, with 0 as the last argument on the fk side and 1 on
 * the dz side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace TalviFen
{
    public partial class BizLogic
    { 
        #region private Method
       
        /// <summary>
        /// 细表关联查询
        /// </summary>
        /// <param name="dsfkdif"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Get_dz_fkdit(DataSet dsfkdif, string sb_ym, ETRIMP_BusinessLogic.Declare dec)
        {
            string gl_dcodez = string.Empty;
            string gl_dcodefk = string.Empty;

            string hbdz = string.Empty;
            string hbfk = string.Empty;

            string dz_iLsh = string.Empty;
            string fk_iLsh = string.Empty;
            
            // ds is reused: first for the idle rows, then for the control rows fetched in each
            // relation loop.
            DataSet ds = null;
            DataSet dsfk = null;
            DataSet dsdz = null;

            Dictionary<string, string> key = null;
            string sql = string.Empty;

            // dec supplies both page codes and the two table-name strings; hbdz and hbfk may hold
            // several names joined by '@', which the E90105 branches split.
            gl_dcodez = dec.Dz_Dcode;
            gl_dcodefk = dec.Fk_Dcode;
            hbdz = dec.tab_fz;
            hbfk = dec.tab_fk;

            // Column used to read the 0/1 flag of each idle row and the table name of each fk
            // relation row; both sides start as iLsh.
            dz_iLsh = "iLsh";
            fk_iLsh = "iLsh";

            //航运页面特殊处理， 页面主键列是：FVOYAGE_NO 
            if (gl_dcodez == "B_Ship_Plan")
            {
                dz_iLsh = "FVOYAGE_NO";
                fk_iLsh = "FVOYAGE_NO";
            }
            // Tested again for the fk code, so the ship plan page on either side switches both key
            // columns to FVOYAGE_NO; both ifs set the same values, so their order does not matter.
            if (gl_dcodefk == "B_Ship_Plan")
            {
                dz_iLsh = "FVOYAGE_NO";
                fk_iLsh = "FVOYAGE_NO";
            }
            //航运页面特殊处理， 页面主键列是：FVOYAGE_NO 结束处理 

            if (dsfkdif.Tables[0].Rows.Count > 0)
            {
                // Created only when dsfkdif's first table has rows; with no rows, dsdz and dsfk
                // stay null, both loops below are skipped and dsfkdif comes back as passed in.
                key = new Dictionary<string, string>();  //反查条件,界面参数

                key.Add("Sb_status", "Sb_status");

                // An idle row whose key column holds "0" queues a delete statement and one holding
                // "1" queues an insert, both built from the row's Sb_YM and Sb_Code; any other
                // value queues nothing. The statements are only collected in
                // SysInformation.listSql_Fk here, not run.
                ds = Get_Idle_Fk_Dif(gl_dcodez, sb_ym);
                sql = dsfkdif.Tables[0].Rows[0]["table_name"].ToString();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr[dz_iLsh].ToString() == "0")
                        {
                            SysInformation.listSql_Fk.Add(Get_Del_Sql_dzfkdif(gl_dcodez, gl_dcodefk, dr["Sb_YM"].ToString(), dr["Sb_Code"].ToString()));
                        }
                        else if (dr[dz_iLsh].ToString() == "1")
                        {
                            SysInformation.listSql_Fk.Add(Get_Ins_Sql_dzfkdif(gl_dcodez, gl_dcodefk, dr["Sb_YM"].ToString(), dr["Sb_Code"].ToString()));
                        }
                    }
                }

                // The same lookup is made twice with the dz and fk arguments swapped, once per
                // direction; dsfk feeds the first loop below and dsdz the second.
                dsdz = Get_dsdz_relation(gl_dcodez, gl_dcodefk, dz_iLsh, fk_iLsh);
                dsfk = Get_dsdz_relation(gl_dcodefk, gl_dcodez, fk_iLsh, dz_iLsh);
            }

            // Runs before the dz loop, so fk results are filled into dsfkdif first.
            if (dsfk != null && dsfk.Tables.Count > 0)
            {
                for (int i = 0, r = dsfk.Tables[0].Rows.Count; i < r; i++)
                {
                    // On the fk side the relation row's key column holds a table name, so each
                    // relation row starts a fresh query and the previous row's sql is dropped.
                    sql = "select * from " + dsfk.Tables[0].Rows[i][fk_iLsh].ToString();

                    if (gl_dcodefk == "E90105")//工艺考核信息 特殊处理
                    {
                        if (hbfk.Trim() != string.Empty)
                        {
                            // Example: hbfk "T1@T2" with table A gives "select * from A UNION
                            // select * from T1 where 1=1 UNION select * from T2 where 1=1". In
                            // SQL, a clause appended later belongs to the last branch, so it
                            // filters only that branch.
                            string[] tmp_hbfk = hbfk.Trim().Split('@');//数据报表名称
                            int temp_hbfk_length = tmp_hbfk.Length;
                            for (int j = 0; j < temp_hbfk_length; j++)
                            {
                                sql += (" UNION"); //获取LBM 不同，关联细表无法匹配
                                sql += (" select * from " + tmp_hbfk[j] + " where 1=1");
                            }
                        }
                    }

                    // Control rows for the fk code are fetched again for each relation row; each
                    // names an XML file and the filter settings applied to sql.
                    ds = Get_Control_By_Name(gl_dcodefk, "", "");
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            string Customerxml = dr["filePath_temp"].ToString().Trim();
                            string filePath = Customerxml;
                            // A blank or missing file path skips the control row, and the loop
                            // moves on to the next one.
                            if (!string.IsNullOrWhiteSpace(filePath) && System.IO.File.Exists(filePath))
                            {
                                DataSet Dataset_xml = new DataSet();
                                Dataset_xml.ReadXml(filePath);
                                string DTSQL = dr["DTSQL"].ToString().Trim();              //是否启用特殊逻辑 
                                // Only DTSQL exactly "1" turns on filtering, and only when the XML
                                // file yields at least one table.
                                if (!string.IsNullOrWhiteSpace(DTSQL) && DTSQL == "1")     //参数设置启用且此关联有要执行的SQL 
                                {
                                    //执行XmL配置文件语句
                                    if (Dataset_xml.Tables.Count > 0)
                                    {
                                        string DtXML_Filer = dr["DtXML_Filer"].ToString().Trim(); //此关联有附加条件
                                        string DtXML_CheckField = dr["DtXML_CheckField"].ToString().Trim(); //验证的指定表指定列
                                        string DTSQL_Fz_Filer = dr["DTSQL_Fz_Filer"].ToString().Trim();//附加条件指定表
                                        string DTSQL_FK_String = dr["DTSQL_FK_String"].ToString().Trim();//对应XmL配置文件语句

                                        // DTSQL_FK_String is both the key matched against the
                                        // Numbe column of the XML's first table and the SQL text
                                        // run below; its quotes are doubled for the
                                        // DataTable.Select expression.
                                        DataRow[] Rows = Dataset_xml.Tables[0].Select("Numbe = '" + DTSQL_FK_String.Replace("'", "''") + "'");  //XMl文件里有这个条件
                                        if (DTSQL_Fz_Filer == "1")   //附件SQL在子表执行  语 句：where 子表文件名 like '%XXX%' or 子表文件名 like '%XXX%'
                                        {
                                            // Each '@' in the stored text is replaced with a line
                                            // break before the query runs; the Select above used
                                            // the text unreplaced.
                                            DTSQL_FK_String = DTSQL_FK_String.Replace("@", Environment.NewLine);
                                            DataSet Wherefilter = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DTSQL_FK_String);
                                            if (Wherefilter.Tables.Count > 0)
                                            {
                                                // Example: result values "A" and "B" with check
                                                // field F build " AND ( F LIKE '%A%' OR F LIKE '%B%'
                                                // ) ". Each value is trimmed and has its quotes
                                                // doubled; the first row opens the group and later
                                                // rows add OR terms.
                                                StringBuilder T_FK_Between = new StringBuilder();
                                                foreach (DataRow DataR in Wherefilter.Tables[0].Rows)
                                                {
                                                    if (T_FK_Between.Length <= 0)
                                                    {
                                                        T_FK_Between.Append(" AND ( " + DtXML_CheckField + " LIKE '%" + DataR[0].ToString().Trim().Replace("'", "''") + "%'");
                                                    }
                                                    else
                                                    {
                                                        T_FK_Between.Append(" OR " + DtXML_CheckField + " LIKE '%" + DataR[0].ToString().Trim().Replace("'", "''") + "%'");
                                                    }
                                                }
                                                // The group is closed only when it was opened, so
                                                // zero result rows leave the builder empty and add
                                                // no filter.
                                                if (!string.IsNullOrWhiteSpace(T_FK_Between.ToString())) {
                                                    T_FK_Between.Append(" ) ");
                                                }
                                                // The check ignores case, so a lowercase "where"
                                                // from the UNION branches also counts and " WHERE
                                                // 1=1 " is not appended again. DtXML_Filer
                                                // is only added on the branch without a WHERE.
                                                if (sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0)
                                                {
                                                    sql = sql + T_FK_Between;
                                                }
                                                else
                                                {
                                                    // Without a WHERE, "1=1" gives the group's leading
                                                    // AND something to attach to, and DtXML_Filer is
                                                    // appended as it stands right after the group.
                                                    sql = sql + " WHERE 1=1  " + T_FK_Between + DtXML_Filer;
                                                }
                                            }
                                            // Leaves the control-row loop after the first row
                                            // handled in mode "1", whether or not the query
                                            // returned a table, so later control rows are not
                                            // applied.
                                            break;
                                        }
                                        // Mode "0" needs at least one XML row matching
                                        // DTSQL_FK_String; with no match, or a mode other than "0"
                                        // or "1", the loop goes on to the next control row.
                                        if (Rows.Length > 0 && DTSQL_Fz_Filer == "0")   //附件SQL在主表执行 且 XML文件中有这个条件
                                        {
                                            if (!string.IsNullOrWhiteSpace(DtXML_CheckField))
                                            {
                                                // Names are compared exactly as split,
                                                // case-sensitive and untrimmed, against the entries
                                                // of each matching XML row's comma-separated Field
                                                // list.
                                                string[] Array_Filed = DtXML_CheckField.Trim().Split(',');   //可能一个XML文件里有重名Filed
                                                if (Array_Filed.Length > 0)
                                                {
                                                    for (int j = 0; j < Array_Filed.Length; j++)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(Array_Filed[j]))
                                                        {
                                                            foreach (DataRow R in Rows)
                                                            {
                                                                // Every equal pair of names triggers the work below,
                                                                // so a name found in several matching rows, or twice
                                                                // in one Field list, appends its filter more than
                                                                // once.
                                                                string[] DTled = R["Field"].ToString().Trim().Split(',');  //输入Filed 可能对应多个表列名
                                                                foreach (String Str in DTled)
                                                                {
                                                                    if (Array_Filed[j] == Str)
                                                                    {
                                                                        // In this mode the configured text runs as stored,
                                                                        // without the '@' replacement.
                                                                        DataSet ds_DtSQL = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DTSQL_FK_String);
                                                                        if (ds_DtSQL.Tables.Count > 0)
                                                                        {
                                                                            // Example: values "x" and "y" for field F build "
                                                                            // 1=1 AND F <>'x' AND F <>'y' AND "; cutting the
                                                                            // last four characters drops the trailing "AND ".
                                                                            // With no rows only " 1=1 " remains.
                                                                            string DtXML_Filer_where = " 1=1 AND ";
                                                                            int ds_DtSQL_Rows = ds_DtSQL.Tables[0].Rows.Count;

                                                                            for (int k = 0; k < ds_DtSQL_Rows; k++)
                                                                            {
                                                                                DtXML_Filer_where = DtXML_Filer_where + Array_Filed[j] + " <>'" + ds_DtSQL.Tables[0].Rows[k][0].ToString().Trim().Replace("'", "''") + "' AND ";
                                                                            }
                                                                            DtXML_Filer_where = DtXML_Filer_where.Substring(0, DtXML_Filer_where.Length - 4);
                                                                            // The distinct values are read from hbdz, the
                                                                            // dz-side table, while sql queries the fk side;
                                                                            // WHERE and the condition join through the
                                                                            // condition's leading space.
                                                                            String DASQL = "SELECT  DISTINCT " + Array_Filed[j] + " FROM " + hbdz + " WHERE" + DtXML_Filer_where;
                                                                            DataSet ds_DASQL = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DASQL);
                                                                            if (ds_DASQL.Tables.Count > 0)
                                                                            {
                                                                                int ds_DASQL_Rows = ds_DASQL.Tables[0].Rows.Count;
                                                                                string dASL=string.Empty;
                                                                                for (int k = 0; k < ds_DASQL_Rows; k++)
                                                                                {
                                                                                    // Example: values a and b give "'a','b',"; the
                                                                                    // trailing comma is cut below, and an empty list
                                                                                    // adds no IN clause.
                                                                                    dASL = dASL + "'" + ds_DASQL.Tables[0].Rows[k][0].ToString().Trim().Replace("'", "''") + "',";
                                                                                }
                                                                                if (dASL.Length > 0)
                                                                                {
                                                                                    dASL = dASL.Substring(0, dASL.Length - 1);
                                                                                }
                                                                                if (!string.IsNullOrWhiteSpace(dASL))
                                                                                {
                                                                                    // AND or WHERE is chosen by a case-insensitive
                                                                                    // search of the whole sql string, which also finds
                                                                                    // the lowercase where of any UNION branch.
                                                                                    sql += ((sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0 ? " AND " : " WHERE ") + Array_Filed[j] + " IN (" + dASL + ")");
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // The configured text is placed inside NOT IN as a
                                                                            // subquery. An existing WHERE, in any case, decides
                                                                            // between AND and a new WHERE.
                                                                            if (sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0)
                                                                            {
                                                                                sql = sql + " AND " + Array_Filed[j] + " IN (SELECT " + Array_Filed[j]  + " FROM " + hbdz + " WHERE "+ hbdz + "." + Array_Filed[j] +" NOT IN (" + DTSQL_FK_String + "))";
                                                                            }
                                                                            else
                                                                            {
                                                                                // With no WHERE yet, the outer column is qualified
                                                                                // with hbfk and the subquery columns with hbdz.
                                                                                sql = sql + " WHERE "+ hbfk + "." +Array_Filed[j] + " IN (SELECT " + hbdz + "."+Array_Filed[j] + " FROM "+ hbdz + " WHERE " + hbdz + "." + Array_Filed[j] + " NOT IN (" + DTSQL_FK_String + ")) ";
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Leaves the control-row loop after the first row
                                            // handled in mode "0", even when no field name
                                            // matched.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Runs once per fk relation row, filling dsfkdif, passed by ref, with 0 as the
                    // last argument; the dz loop passes 1.
                    Sqlhelper.ExecuteFillDataset(dec.Sqlhelpers, CommandType.Text, sql, ref dsfkdif, 0);
                }
            }

            // Entered only when Get_dsdz_relation returned rows for the dz direction; mirrors the
            // fk loop with the two sides' codes and tables swapped.
            if (dsdz != null && dsdz.Tables[0].Rows.Count > 0)
            {
                // Added once per call; the value joins the two codes with '|', for example
                // "E90105|B_Ship_Plan".
                key.Add("dcode", gl_dcodez + "|" + gl_dcodefk);

                for (int i = 0, j = dsdz.Tables[0].Rows.Count; i < j; i++)
                {
                    // Here the second column of the relation row, read by position, is the query
                    // text as it stands, without the "select * from " prefix used on the fk side.
                    sql = dsdz.Tables[0].Rows[i][1].ToString();

                    if (gl_dcodez == "E90105")//工艺考核信息 特殊处理
                    {
                        if (hbdz.Trim() != string.Empty)
                        {
                            // Same UNION widening as the fk side, driven by the dz code and hbdz;
                            // here " UNION " carries its own trailing space.
                            string[] tmp_hbdz = hbdz.Trim().Split('@');//数据报表名称
                            int temp_hbdz_length = tmp_hbdz.Length;
                            for (int from = 0; from < temp_hbdz_length; from++)
                            {
                                sql += (" UNION ");
                                sql += (" select * from " + tmp_hbdz[from] + " where 1=1");
                            }
                        }
                    }

                    // Control rows are looked up by the dz code, again once per relation row.
                    ds = Get_Control_By_Name(gl_dcodez, "", "");
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            string filePath = dr["filePath_temp"].ToString().Trim();
                            if (!string.IsNullOrWhiteSpace(filePath) && System.IO.File.Exists(filePath))
                            {
                                DataSet Dataset_xml = new DataSet();
                                Dataset_xml.ReadXml(filePath);
                                string DTSQL = dr["DTSQL"].ToString().Trim();         //是否启用特殊逻辑 
                                if (!string.IsNullOrWhiteSpace(DTSQL) && DTSQL == "1")     //参数设置启用且此关联有要执行的SQL 
                                {
                                    //执行XmL配置文件语句
                                    if (Dataset_xml.Tables.Count > 0)
                                    {
                                        string DtXML_Filer = dr["DtXML_Filer"].ToString().Trim();
                                        string DtXML_CheckField = dr["DtXML_CheckField"].ToString().Trim();
                                        string DTSQL_Fz_Filer = dr["DTSQL_Fz_Filer"].ToString().Trim();
                                        string DTSQL_FK_String = dr["DTSQL_FK_String"].ToString().Trim();
                                        // Same XML lookup as on the fk side: the Numbe column is
                                        // matched against DTSQL_FK_String with its quotes doubled.
                                        DataRow[] Rows = Dataset_xml.Tables[0].Select("Numbe = '" + DTSQL_FK_String.Replace("'", "''") + "'");
                                        if (DTSQL_Fz_Filer == "1")   //附件SQL在子表执行  语 句：where 子表文件名 like '%XXX%' or 子表文件名 like '%XXX%'
                                        {
                                            // As on the fk side, '@' becomes a line break only in
                                            // this mode.
                                            DTSQL_FK_String = DTSQL_FK_String.Replace("@", Environment.NewLine);
                                            DataSet Wherefilter = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DTSQL_FK_String);
                                            if (Wherefilter.Tables.Count > 0)
                                            {
                                                // Builds the same LIKE group over DtXML_CheckField
                                                // as the fk side, one OR term per result row.
                                                StringBuilder T_DZ_Between = new StringBuilder();
                                                foreach (DataRow DataR in Wherefilter.Tables[0].Rows)
                                                {
                                                    if (T_DZ_Between.Length <= 0)
                                                    {
                                                        T_DZ_Between.Append(" AND ( " + DtXML_CheckField + " LIKE '%" + DataR[0].ToString().Trim().Replace("'", "''") + "%'");
                                                    }
                                                    else
                                                    {
                                                        T_DZ_Between.Append(" OR " + DtXML_CheckField + " LIKE '%" + DataR[0].ToString().Trim().Replace("'", "''") + "%'");
                                                    }
                                                }
                                                if (!string.IsNullOrWhiteSpace(T_DZ_Between.ToString())) {
                                                    T_DZ_Between.Append(" ) ");
                                                }
                                                if (sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0) {
                                                    sql = sql + T_DZ_Between;
                                                }
                                                else {
                                                    // Without a WHERE, "1=1" is added first and
                                                    // DtXML_Filer follows the group unchanged.
                                                    sql = sql + "  WHERE 1=1  " + T_DZ_Between + DtXML_Filer;
                                                }
                                            }
                                            // Stops at the first control row handled in mode "1",
                                            // even if the query returned no table.
                                            break;
                                        }
                                        if (Rows.Length > 0 && DTSQL_Fz_Filer == "0")   //附件SQL在主表执行  语 比:and (XXXX not in('XXXX', 'XXXXX'))
                                        {
                                            if (!string.IsNullOrWhiteSpace(DtXML_CheckField))
                                            {
                                                string[] Array_Filed = DtXML_CheckField.Trim().Split(',');   //可能一个XML文件里有重名Filed
                                                if (Array_Filed.Length > 0)
                                                {
                                                    for (int k = 0; k < Array_Filed.Length; k++)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(Array_Filed[k]))
                                                        {
                                                            foreach (DataRow R in Rows)
                                                            {
                                                                string[] DTled = R["Field"].ToString().Trim().Split(',');  //输入Filed 可能对应多个表列名
                                                                foreach (string Str in DTled)
                                                                {
                                                                    if (Array_Filed[k] == Str)
                                                                    {
                                                                        // Runs the configured text as stored, with no '@'
                                                                        // replacement.
                                                                        DataSet ds_DtSQL = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DTSQL_FK_String);
                                                                        if (ds_DtSQL.Tables.Count > 0)
                                                                        {
                                                                            string DtXML_Filer_where = " 1=1 AND ";
                                                                            int ds_DtSQL_Rows = ds_DtSQL.Tables[0].Rows.Count;
                                                                            for (int p = 0; p < ds_DtSQL_Rows; p++)
                                                                            {
                                                                                DtXML_Filer_where = DtXML_Filer_where + Array_Filed[k] + " <>'" + ds_DtSQL.Tables[0].Rows[p][0].ToString().Trim().Replace("'", "''") + "' AND ";
                                                                            }
                                                                            // Drops the trailing "AND "; with no rows the
                                                                            // condition is just " 1=1 ".
                                                                            DtXML_Filer_where = DtXML_Filer_where.Substring(0, DtXML_Filer_where.Length - 4);
                                                                            // Distinct values come from hbfk, the fk-side table,
                                                                            // mirroring the fk loop's read of hbdz.
                                                                            String DASQL = "SELECT  DISTINCT " + Array_Filed[k] + " FROM " + hbfk + " WHERE" + DtXML_Filer_where;
                                                                            DataSet ds_DASQL = Sqlhelper.ExecuteDataset(dec.Sqlhelpers, CommandType.Text, DASQL);
                                                                            if (ds_DASQL.Tables.Count > 0)
                                                                            {
                                                                                String dASL = string.Empty;
                                                                                int ds_DASQL_Rows = ds_DASQL.Tables[0].Rows.Count;
                                                                                for (int p = 0; p < ds_DASQL_Rows; p++)
                                                                                {
                                                                                    dASL = dASL + "'" + ds_DASQL.Tables[0].Rows[p][0].ToString().Trim().Replace("'", "''") + "',";
                                                                                }
                                                                                if (dASL.Length > 0)
                                                                                {
                                                                                    dASL = dASL.Substring(0, dASL.Length - 1);
                                                                                }
                                                                                if (!string.IsNullOrWhiteSpace(dASL))
                                                                                {
                                                                                    // An existing WHERE of any case, including one from
                                                                                    // the UNION branches, makes this an AND clause.
                                                                                    sql += ((sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0 ? " AND " : " WHERE ") + Array_Filed[k] + " IN (" + dASL + ")");
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // As on the fk side, a WHERE already in sql, in any
                                                                            // case, turns this into an AND clause.
                                                                            if (sql.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0)
                                                                            {
                                                                                sql = sql + " AND " + Array_Filed[k] + " IN (SELECT " + Array_Filed[k] + " FROM " + hbfk + " WHERE " + hbfk + "." + Array_Filed[k] + " NOT IN (" + DTSQL_FK_String + "))";
                                                                            }
                                                                            else
                                                                            {
                                                                                // Without a WHERE, the outer column is qualified
                                                                                // with hbdz and the subquery reads hbfk.
                                                                                sql = sql + " WHERE " + hbdz + "." + Array_Filed[k] + " IN (SELECT " + hbfk + "." + Array_Filed[k] + " FROM " + hbfk + " WHERE " + hbfk + "." + Array_Filed[k] + " NOT IN (" + DTSQL_FK_String + "))";
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Stops at the first control row handled in mode "0",
                                            // whatever the field matching found.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Fills the dz result into dsfkdif with 1 as the last argument, once per dz
                    // relation row.
                    Sqlhelper.ExecuteFillDataset(dec.Sqlhelpers, CommandType.Text, sql, ref dsfkdif, 1);
                }
            }
            // Returns dsfkdif as it stands after the fills; when its first table was empty,
            // nothing above touched it.
            return dsfkdif;
        }
        #endregion
    }
}
