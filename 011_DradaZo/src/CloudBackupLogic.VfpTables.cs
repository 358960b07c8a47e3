/*
 * Gathers column and table names and reads rows from data files for the backup logic, building all
 * query text from strings returned by CryptoHelpers.DecryptString. Table names come from the
 * config XML through GetTableName and can be wrapped by ConvertValue or ConvertAll. Queries run
 * either through QueryData or ExecuteCommand on the shared dataOperate field, or through a new
 * VFPDBHelper opened on a given path. QueryPage reads a table in pages of 10000 rows, and
 * FormatColumns rewrites values in place in the returned DataTable. The collectors only append to
 * a list the caller owns, so the caller decides when to clear it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using EvmeBex;
using CryptoUtilities;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region 私有方法
        /// <summary>
        /// 收集表中存在的列名
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="columns"></param>
        private static void CollectTableColumnNames(object dt, List<string> columns)
        {
            // The cast throws InvalidCastException when dt is not a DataTable, and a null dt stays
            // null here, so the Columns access below throws instead.
            DataTable table = (DataTable)dt;
            // Each of the four checks is independent, so the list gets zero to four names in this
            // fixed order. The name added differs from the name tested, and nothing is cleared
            // first, so calling twice on one list adds duplicates.
            if (table.Columns.Contains(CryptoHelpers.DecryptString(261488)))
            { columns.Add(CryptoHelpers.DecryptString(275336)); }
            if (table.Columns.Contains(CryptoHelpers.DecryptString(261512)))
            { columns.Add(CryptoHelpers.DecryptString(275404)); }
            if (table.Columns.Contains(CryptoHelpers.DecryptString(261536)))
            { columns.Add(CryptoHelpers.DecryptString(275470)); }
            if (table.Columns.Contains(CryptoHelpers.DecryptString(261558)))
            { columns.Add(CryptoHelpers.DecryptString(275516)); }
        }

        /// <summary>
        /// 收集导出列名
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="columns"></param>
        private void CollectExportColumns(DataTable dt, List<string> columns)
        {
            // A single marker column decides the whole set: if present, the 27 names below are
            // appended in this fixed order; if absent, the list is left unchanged.
            if (dt.Columns.Contains(CryptoHelpers.DecryptString(261612)))
            {
                columns.Add(CryptoHelpers.DecryptString(275582));
                columns.Add(CryptoHelpers.DecryptString(275630));
                columns.Add(CryptoHelpers.DecryptString(275678));
                columns.Add(CryptoHelpers.DecryptString(275726));
                columns.Add(CryptoHelpers.DecryptString(275774));
                columns.Add(CryptoHelpers.DecryptString(275822));
                columns.Add(CryptoHelpers.DecryptString(275870));
                columns.Add(CryptoHelpers.DecryptString(275918));
                columns.Add(CryptoHelpers.DecryptString(275966));
                columns.Add(CryptoHelpers.DecryptString(276014));
                columns.Add(CryptoHelpers.DecryptString(276062));
                columns.Add(CryptoHelpers.DecryptString(276120));
                columns.Add(CryptoHelpers.DecryptString(276172));
                columns.Add(CryptoHelpers.DecryptString(276218));
                columns.Add(CryptoHelpers.DecryptString(276264));
                columns.Add(CryptoHelpers.DecryptString(276312));
                columns.Add(CryptoHelpers.DecryptString(276360));
                columns.Add(CryptoHelpers.DecryptString(276408));
                columns.Add(CryptoHelpers.DecryptString(276450));
                columns.Add(CryptoHelpers.DecryptString(276492));
                columns.Add(CryptoHelpers.DecryptString(276536));
                columns.Add(CryptoHelpers.DecryptString(276576));
                columns.Add(CryptoHelpers.DecryptString(276620));
                columns.Add(CryptoHelpers.DecryptString(276668));
                columns.Add(CryptoHelpers.DecryptString(276716));
                columns.Add(CryptoHelpers.DecryptString(276760));
                columns.Add(CryptoHelpers.DecryptString(276800));
            }
        }

        /// <summary>
        /// 获取表名
        /// </summary>
        /// <returns></returns>
        private List<string> GetTableName()
        {
            List<string> tableStr = new List<string>();
            // Nodes are taken from the children of one named element under the document root. If
            // that element is missing, the indexer yields null and the ChildNodes access throws.
            XmlDocument doc = LoadConfigXml();
            Regex r = new Regex(CryptoHelpers.DecryptString(46002));
            foreach (XmlNode node in doc.DocumentElement[CryptoHelpers.DecryptString(276840)].ChildNodes)
            {
                // Any child whose full outer XML matches the pattern is skipped, and the inner
                // text of every other child is kept in document order.
                if (!r.IsMatch(node.OuterXml))
                {
                    tableStr.Add(node.InnerText);
                }
            }
            return tableStr;
        }

        /// <summary>
        /// 转换表名列表
        /// </summary>
        /// <param name="tableStr"></param>
        /// <returns></returns>
        private List<string> ConvertAll(List<string> tableStr)
        {
            List<string> table_ = new List<string>();
            foreach (string str in tableStr)
            {
                // The output keeps the input's order and count, one wrapped name per input, and an
                // empty input gives an empty list.
                table_.Add(ConvertValue(str));
            }
            return table_;
 
        }

        /// <summary>
        /// 转换表名
        /// </summary>
        /// <param name="tableStr"></param>
        /// <returns></returns>
        private string ConvertValue(string tableStr)
        {
            // The name is put between a fixed prefix and suffix, with no trimming or checks, so an
            // empty name gives just the prefix and suffix.
            string table_ = CryptoHelpers.DecryptString(123496) + tableStr + CryptoHelpers.DecryptString(157674);
            return table_;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="str"></param>
        private void RunCommand(string str)
        {
            string msg = CryptoHelpers.DecryptString(276856) + str;
            // Runs on the shared dataOperate field, so it uses whatever connection state that
            // field holds at the time of the call.
            ExecuteCommand(dataOperate, msg);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="table_name"></param>
        /// <param name="jgpath"></param>
        /// <param name="wherestr"></param>
        /// <returns></returns>
        private DataTable LoadTableFromVfp(string table_name, string jgpath, string wherestr)
        {
            // A new helper is created for every call on the given path, so no state carries over
            // between calls.
            VFPDBHelper dbHelper = new VFPDBHelper(jgpath);
            string sql;
            sql = CryptoHelpers.DecryptString(276884) + table_name + CryptoHelpers.DecryptString(276916);
            // The filter is passed to the helper separately from the SQL text, not joined into it
            // here.
            DataSet ds = dbHelper.ExecuteDataSet(sql, wherestr);
            // Only the first result table is returned; Tables[0] throws if the query produced no
            // tables.
            return ds.Tables[0];
        }
        #endregion

        #region UTD(model)
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="table_name"></param>
        /// <param name="importPath"></param>
        /// <returns></returns>
        public DataTable Get_table_data(string table_name, string importPath)
        {
            string sql = string.Empty;
            // Only an exact empty string takes this branch; a null importPath falls to the else
            // branch, where string.Concat treats null as empty.
            if (importPath == "")
            {
                sql = CryptoHelpers.DecryptString(45948) + table_name + CryptoHelpers.DecryptString(277042);
            }
            else
            {
                string[] sqlParams;
                sqlParams = new string[5];
                sqlParams[0] = CryptoHelpers.DecryptString(268042);
                sqlParams[1] = importPath;
                sqlParams[2] = CryptoHelpers.DecryptString(268080);
                sqlParams[3] = table_name;
                sqlParams[4] = CryptoHelpers.DecryptString(276970);
                // The path and table name are put in between three fixed pieces, so the query
                // reads from the given import path instead of the default source.
                sql = string.Concat(sqlParams);
            }
            DataSet ds = (DataSet)QueryData(dataOperate, sql);
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="columnsList"></param>
        /// <param name="table_name"></param>
        /// <param name="importpath"></param>
        /// <param name="wherestr"></param>
        /// <param name="pagenum"></param>
        /// <returns></returns>
        private DataTable QueryPage(List<string> columnsList, string table_name, string importpath, string wherestr, int pagenum)
        {
            // Page size is fixed at 10000 rows; for example pagenum 2 gives the bounds 20000 and
            // 30000, and pagenum 0 gives 0 and 10000.
            int num = 10000;
            string column = string.Empty;
            foreach (string str in columnsList)
            {
                // Names are joined with one separator and no leading one; an empty columnsList
                // leaves column empty in the query text.
                if (column == "")
                {
                    column = str;
                }
                else
                {
                    column = column + CryptoHelpers.DecryptString(55544) + str;
                }
            }
            VFPDBHelper vfp = new VFPDBHelper(importpath);
            string str_sql = CryptoHelpers.DecryptString(268370) + column + CryptoHelpers.DecryptString(250940) + table_name + CryptoHelpers.DecryptString(268248);
            // Bounds are computed in int, so without a checked context they wrap past int.MaxValue
            // once pagenum reaches 214748.
            str_sql += CryptoHelpers.DecryptString(277066) +
                       (pagenum * num).ToString() + CryptoHelpers.DecryptString(277096) +
                       ((pagenum + 1) * num).ToString();

            // One specific table name gets an extra clause appended after the range condition; all
            // other tables get only the range.
            if (CryptoHelpers.DecryptString(268286).Equals(table_name))
            {
                str_sql += CryptoHelpers.DecryptString(277128);
            }
            DataSet ds = vfp.ExecuteDataSet(str_sql, wherestr);
            return ds.Tables[0];
        }

        /// <summary>
        /// 处理码表数据
        /// </summary>
        /// <param name="dt"></param>
        private void FormatColumns(DataTable dt)
        {
            //码表信息编码对应表
            string[] codeTable = {  CryptoHelpers.DecryptString(68570),
                                    CryptoHelpers.DecryptString(68590),
                                    CryptoHelpers.DecryptString(277160),
                                    CryptoHelpers.DecryptString(277180),
                                    CryptoHelpers.DecryptString(277192)
                                 };
            // The first test below does not depend on currentList, so when both columns exist the
            // row pass runs once per code-table entry, each time handling only rows whose code
            // column matches that entry.
            foreach (string currentList in codeTable)
            {
                if (dt.Columns.Contains(CryptoHelpers.DecryptString(275204)) && dt.Columns.Contains(CryptoHelpers.DecryptString(123942)))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // The value is trimmed before comparing, so padded values still match
                        // their code.
                        if (!(row[CryptoHelpers.DecryptString(123942)].ToString().Trim() == currentList))
                            continue;
                        // Both target columns are trimmed and one fixed substring is replaced with
                        // the separator, changing the DataTable in place.
                        row[CryptoHelpers.DecryptString(258164)] = row[CryptoHelpers.DecryptString(258164)].ToString().Trim()
                            .Replace(CryptoHelpers.DecryptString(277212), CryptoHelpers.DecryptString(55544));
                        row[CryptoHelpers.DecryptString(123990)] = row[CryptoHelpers.DecryptString(123990)].ToString().Trim()
                            .Replace(CryptoHelpers.DecryptString(277212), CryptoHelpers.DecryptString(55544));
                    }
                }
                else if (dt.Columns.Contains(currentList))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        row[currentList] = row[currentList].ToString().Trim()
                            .Replace(CryptoHelpers.DecryptString(277212), CryptoHelpers.DecryptString(55544));
                    }
                }
            }
        }

        /// <summary>
        /// 处理码表数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cmcode"></param>
        private void CheckCodeColumn(DataTable dt, string cmcode = "cmcode")
        {
        }
        #endregion
    }
}
