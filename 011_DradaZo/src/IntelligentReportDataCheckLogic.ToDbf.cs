/*
 * Prepares DataTables for export to DBF tables: it fills a code column from a lookup table, works
 * out a DBF field type for each column, creates the DBF table and inserts the rows. ToDBF turns a
 * DataTable's columns into DBFColumn name/type pairs, and CreateToDBF turns those pairs into a
 * CREATE TABLE statement. Update_vfp then sends one INSERT per row, with column names from
 * BuildColumnList. ToDBF changes the DataTable itself by renaming one column and resetting a
 * MaxLength. Run it before Update_vfp on the same table so the inserted column names match the
 * created table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;

using EvmeBex;
using CylaVio;

namespace DradaZo
{
    /// <summary>
    /// 自动报表数据检查逻辑
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 增加Code
        /// </summary>
        /// <param name="dt"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCodeByID(DataTable dt)
        {
            // When both columns exist, the old code column is dropped and _id takes its name, so
            // later steps read the _id values as code.
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Columns.Contains("code") && dt.Columns.Contains("_id"))
                {
                    dt.Columns.Remove("code");
                    dt.Columns["_id"].ColumnName = "code";
                }
            }

            // Maps a key column to the target column at index 0 and the lookup table name at index
            // 2. Index 1 is not read below.
            Dictionary<string, string[]> dicBusinessInfo = new Dictionary<string, string[]>();
            dicBusinessInfo.Add("native_place_standard_code", new[] { "code", "stdpopulationbase", "HomeInfo" });

            // These checks come after the rename block because dt is read again below.
            if (dt == null)
                return;
            if (dt.Rows.Count == 0)
                return;

            foreach (string key in dicBusinessInfo.Keys)
            {
                if (dt.Columns.Contains(key))
                {
                    string businessCol = dicBusinessInfo[key][0];
                    string businessName = dicBusinessInfo[key][2];

                    if (!dt.Columns.Contains(businessCol))
                        dt.Columns.Add(businessCol, typeof(string));

                    // Loads the whole lookup table, HomeInfo here, through QueryTableDataSet. The
                    // using block disposes the DataTable once the matches are written.
                    using (DataTable dtNewBusiness = ((DataTable)(this.QueryTableDataSet(businessName, "").Tables[0])))
                    {
                        // Skips the join when dt is the lookup table itself.
                        if (dt.TableName != dtNewBusiness.TableName)
                        {
                            EnumerableRowCollection<DataRow> sourceRows = dt.AsEnumerable();
                            EnumerableRowCollection<DataRow> businessRows = dtNewBusiness.AsEnumerable();

                            // Inner join on the string value of the key column in both tables.
                            // Rows of dt with no match keep their current code, and rows whose key
                            // is null are not matched.
                            var matches = sourceRows.Join(businessRows,
                                row => row.Field<string>(key),
                                row => row.Field<string>(key),
                                (row, businessRow) => new
                                {
                                    row,
                                    code = businessRow.Field<string>(businessCol)
                                });

                            // If several lookup rows share a key, each match is written in turn
                            // and the last one wins.
                            foreach (var match in matches)
                            {
                                match.row.SetField(businessCol, match.code);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DataTable转换为DBF
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="strpath">DBF文件路径</param>
        /// <param name="isWm">上报方式【TRUE：网络上报；False：离线上报】</param>
        /// <param name="usage">数据上报的用途：属性用途(PointReport)、状态用途(StatusReport)</param>
        /// <returns>DBF数据表结构集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DBFColumn> ToDBF(DataTable dt, string strpath, bool isWm, string usage = "")
        {
            List<DBFColumn> Ldbf;
            try
            {
                Ldbf = new List<DBFColumn>();
                int intChg = 1;
                foreach (DataColumn d in dt.Columns)
                {
                    if (usage == string.Empty)
                    {
                        // In the default usage these columns get no DBF field. CON matches
                        // anywhere in the name, so CONTACT and ICON are both skipped.
                        if (d.ColumnName.IndexOf("CON") > -1 || d.ColumnName == "KEYID" || d.ColumnName == "SOCIALIDENTITYCODE" || d.ColumnName == "ESTATECODE")
                            continue;
                        if (d.Caption.IndexOf("FIELDLONG") != -1)
                            continue;
                    }
                    else if (usage == "PointReport")
                    {
                        // The first PointReport column is forced to MaxLength -1, so a string
                        // column there becomes Memo. This changes the DataTable's column.
                        if (intChg == 1)
                            d.MaxLength = -1;
                        // intChg counts only columns that pass this filter. Only whether it is 1
                        // matters, so this check spares the first column alone.
                        if (intChg > 1 && (d.ColumnName.IndexOf("CON") > -1 || d.ColumnName == "ESTATECODE" || d.Caption.IndexOf("FIELDLONG") != -1))
                            continue;
                        intChg++;
                        // This check also applies to the first column, unlike the one above.
                        if (d.ColumnName.IndexOf("CRFLOWREPORTID") > -1 && dt.TableName == "CRAYMASTER")
                            continue;
                    }

                    string fildType = string.Empty;
                    if (d.DataType == typeof(string))
                    {
                        // A MaxLength of -1 means unbounded and maps to Memo below. Any other
                        // value becomes a fixed-width Character field.
                        if (d.MaxLength != -1)
                        {
                            // An ID column with a declared length of 200 or less is cut to 18
                            // characters. A longer one keeps its own length.
                            if (d.ColumnName == "ID" && d.MaxLength <= 200)//身份证号固定字段长度18位
                                fildType = "Character(18)";
                            else
                                fildType = "Character(" + d.MaxLength + ")";

                            //网络上报
                            if (isWm)
                            {
                                //身份主键为20位
                                if (d.ColumnName == "SOCIALIDENTITY")
                                {
                                    // For network reports, SOCIALIDENTITY is widened to 20 only in
                                    // these tables. Elsewhere it keeps Character(MaxLength).
                                    if (dt.TableName == "standuserinfo" || dt.TableName == "communitypersonruninfo" || dt.TableName == "standestateko" || dt.TableName == "communityindkochg" || dt.TableName == "communityindkochgbak" || dt.TableName == "estateintrudeind" || dt.TableName == "communityindkocurrent")
                                    {
                                        fildType = "Character(20)";
                                    }
                                }
                                //SpecialHousehold主键为18位
                                if (d.ColumnName == "BID" && dt.TableName == "HomeInfo")
                                {
                                    fildType = "Character(18)";
                                }
                            }
                            //离线上报
                            else
                            {
                                // Offline reports use a different set of tables for the
                                // 20-character SOCIALIDENTITY field.
                                if (d.ColumnName == "SOCIALIDENTITY")
                                {
                                    if (dt.TableName == "CHILDMASTER" || dt.TableName == "standcommunityinfo" || dt.TableName == "IMMIGRANTS" || dt.TableName == "standestatebaseinfo")
                                    {
                                        fildType = "Character(20)";
                                    }
                                }
                            }

                            //身份主键为50位
                            if (d.ColumnName == "SOCIALIDENTITYCODE")
                            {
                                // This overrides any earlier choice. It is reachable only when
                                // usage is not empty, because the default usage skips this column.
                                fildType = "Character(50)";
                            }
                        }
                        else
                        {
                            fildType = "Memo";
                        }
                    }
                    else if (d.DataType == typeof(decimal))
                    {
                        // The marker must appear after the first character. A caption that starts
                        // with FIELDLENGTH gets the default type.
                        if (d.Caption.IndexOf("FIELDLENGTH") > 0 && d.Caption.IndexOf(")") > 0)
                        {
                            // Takes the rest of the caption after the marker and trims the
                            // parentheses. For "xFIELDLENGTH(12,3)" that gives "12,3" and
                            // Numeric(12,3).
                            string strLength = d.Caption.Substring(d.Caption.IndexOf("FIELDLENGTH") + "FIELDLENGTH".Length).Trim('(', ')');
                            fildType = "Numeric(" + strLength + ")";
                        }
                        else
                        {
                            fildType = "Numeric(10,2)";
                        }
                    }
                    else if (d.DataType == typeof(DateTime))
                    {
                        fildType = "Datetime";
                    }
                    else if (d.DataType == typeof(int))
                    {
                        // Int columns use the same caption rule as decimals. Without the marker
                        // they become Integer, not Numeric(10,2).
                        if (d.Caption.IndexOf("FIELDLENGTH") > 0 && d.Caption.IndexOf(")") > 0)
                        {
                            string strLength = d.Caption.Substring(d.Caption.IndexOf("FIELDLENGTH") + "FIELDLENGTH".Length).Trim('(', ')');
                            fildType = "Numeric(" + strLength + ")";
                        }
                        else
                        {
                            fildType = "Integer";
                        }
                    }
                    else if (d.DataType == typeof(bool))
                    {
                        fildType = "Logical";
                    }
                    // DEFROST_NUM has 11 characters and DEFROSTNUM has 10. Without the rename,
                    // CreateToDBF and BuildColumnList would drop the column for being over 10
                    // characters. The DataTable column is renamed too.
                    if (usage == "PointReport" && dt.TableName == "KINDANALYSIS" && d.ColumnName == "DEFROST_NUM")
                    {
                        d.ColumnName = "DEFROSTNUM";
                    }
                    // A column of any other data type is added with an empty type string.
                    Ldbf.Add(new DBFColumn(d.ColumnName, fildType));
                }
            }
            catch (Exception throwE)
            {
                // On any exception the caller gets null, not a partial list.
                Ldbf = null;
            }
            return Ldbf;
        }

        /// <summary>
        /// Dbf建表
        /// </summary>
        /// <param name="listcol">DBF建表结构集合（字段名称、类型）</param>
        /// <param name="tabname">建立的DBF文件表名</param>
        /// <param name="strpath">Dbf保存路径</param>
        /// <returns>0、创建失败；1、创建成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CreateToDBF(List<DBFColumn> listcol, string tabname, string strpath)
        {
            VFPDBHelper vfph;
            System.Text.StringBuilder strb;
            int result;
            try
            {
                vfph = new VFPDBHelper(strpath);
                // For NAME Character(20) and AGE Integer this builds "CREATE TABLE t(NAME
                // Character(20),AGE Integer)".
                strb = new System.Text.StringBuilder("CREATE TABLE " + tabname + "(");
                foreach (DBFColumn dbf in listcol)
                {
                    // Names longer than 10 characters are left out, matching the same limit in
                    // BuildColumnList.
                    if (dbf.ColName.Length <= 10)
                    {
                        strb.Append(dbf.ColName + " " + dbf.DateType + ",");
                    }
                }
                // Removes the trailing comma left by the last column added.
                strb.Remove(strb.Length - 1, 1);
                strb.Append(")");
                // Returns whatever ExecuteNonQuery reports. Any exception, including a failed
                // statement, yields 0.
                result = vfph.ExecuteNonQuery(strb.ToString());
            }
            catch (Exception e)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 更新到DBF
        /// </summary>
        /// <param name="dt">更新到指定DBF的结果集</param>
        /// <param name="TabName">dbf的表名</param>
        /// <param name="path">指定DBF路径</param>
        /// <param name="usage">数据上报的用途：属性用途(PointReport)、状态用途(StatusReport)</param>
        /// <returns>更新成功条数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, int> Update_vfp(DataTable dt, string TabName, string path, string usage = "")
        {
            int upCount = 0;
            List<string> sqllist = new List<string>();
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            string strSql;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Commits any pending edit on the row before FormatRow reads its values.
                dr.EndEdit();
                // The column list is rebuilt for each row from the same inputs, so every INSERT
                // names the same columns in table order.
                strSql = "insert into " + TabName + " (" + BuildColumnList(dt, TabName, usage) + ") values (" + FormatRow(dr, TabName, usage) + ")";
                sqllist.Add(strSql);
            }
            VFPDBHelper vfp = new VFPDBHelper(path);
            // All INSERT statements go to VFPDBHelper in a single call, and its count is returned
            // as is.
            upCount = vfp.ExecuteNonQuery(sqllist.ToArray());
            // The key is dt.TableName, not TabName, so a caller must look the count up by the
            // DataTable's name.
            dictionary.Add(dt.TableName, upCount);
            return dictionary;
        }

        /// <summary>
        /// With update_vfp（的子方法 更新列表）
        /// </summary>
        /// <param name="dt">DataTab</param>
        /// <param name="tabname">dbf的表名</param>
        /// <param name="usage">数据上报的用途：属性用途(PointReport)、状态用途(StatusReport)</param>
        /// <returns>以逗号拼接的列名</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildColumnList(DataTable dt, string tabname, string usage = "")
        {
            string strBque = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The 10-character name limit is checked first and applies to every usage.
                if (dt.Columns[i].ColumnName.Length > 10)
                    continue;

                //排除特殊列
                if (usage == "" || (usage == "PointReport" && i > 0))
                {
                    // This filter is close to ToDBF's but not the same. It does not skip KEYID or
                    // SOCIALIDENTITYCODE, and for PointReport it spares only column index 0 from
                    // the CRFLOWREPORTID rule.
                    if (dt.Columns[i].ColumnName.IndexOf("CON") > -1)
                        continue;
                    if (dt.Columns[i].ColumnName == "ESTATECODE")
                        continue;
                    if (dt.Columns[i].ColumnName.IndexOf("CRFLOWREPORTID") > -1 && dt.TableName == "CRAYMASTER")
                        continue;
                }
                // FIELDLONG captions are skipped for every usage here. ToDBF skips them only for
                // the empty usage and PointReport.
                if (dt.Columns[i].Caption.IndexOf("FIELDLONG") >= 0)
                    continue;

                if (strBque == "")
                    strBque = dt.Columns[i].ColumnName;
                else
                    strBque = strBque + "," + dt.Columns[i].ColumnName;
            }
            // Names are comma-joined in DataTable order. The result is empty if no column passes.
            return strBque;
        }
    }
}
