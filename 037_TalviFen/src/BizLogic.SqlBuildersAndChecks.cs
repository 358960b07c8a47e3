/*
 * Turns dictionaries and parameters into SQL text and runs single-number checks against it.
 * InsertSql and UpdateSql build statements with each value passed through
 * dataOperate.FormatFieldContent; they return the text without executing it. The Check_ methods
 * and Get_jljk_jlck_num build COUNT(*) queries, pass them to dataOperate.ScalarValue and convert
 * the result to int. If ScalarValue returns null, the ToString call throws. GetDefultLjdate
 * produces a default date string from a month, and EditWMColumnName maps grid header text to
 * column names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using EvmeBex;
using ETRIMP_BusinessLogic;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">字符串值</param>
        /// <returns>转义后的值</returns>

        /// <summary>
        /// 按字段值列表查询记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="ListValue"></param>
        /// <returns></returns>
        public DataTable QueryWhereIn(string tableName, string fieldName, List<string> ListValue)
        {
            // A null or empty list sends no query; the caller gets a DataTable with no columns or
            // rows.
            if (ListValue == null || ListValue.Count == 0)
            {
                return new DataTable();
            }
            return dataOperate.QueryWhereIn(tableName, fieldName, ListValue);
        }


        /// <summary>
        /// 生成插入SQL语句（仅适用于篹报模块）
        /// </summary>
        /// <param name="tableName">插入的表名</param>
        /// <param name="data">要插入的数据</param>
        /// <returns>返回格式化的SQL语句</returns>
        public string InsertSql(string tableName, Dictionary<string, string> data)
        {
            // Returns an empty string instead of a statement with no columns.
            if (data == null || data.Count == 0)
                return "";

            // Names and values are appended in the same loop, so they stay in the same order; each
            // gets a leading comma that Remove(0,1) strips on the next step.
            StringBuilder columnNameString = new StringBuilder();
            StringBuilder columnContentString = new StringBuilder();
            foreach (KeyValuePair<string, string> strdata in data)
            {
                columnNameString.Append(string.Format(",{0}", strdata.Key));
                columnContentString.Append(string.Format(",{0}", dataOperate.FormatFieldContent(strdata.Value)));
            }
            // Uses "insert ... select" rather than VALUES; for example {a:"1", b:"x"} gives
            // "insert into t (a,b) select" followed by the two formatted values.
            string sql = string.Format("insert into {0} ({1}) select {2}", tableName, columnNameString.Remove(0,1), columnContentString.Remove(0,1));
            return sql;
        }


        /// <summary>
        /// 查询“新”表,获取表内所有数据 
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <returns>返回一个DataSet</returns>
        public DataSet QueryTable(string sql)
        {
            return dataOperate.QueryTable(sql); ;
        }

        /// <summary>
        /// 生成更新语句
        /// </summary>
        /// <param name="dicUpdateData">字段名和字段值</param>
        /// <param name="tabName">表名</param>
        /// <param name="keyName">关键字</param>
        /// <returns>返回更新语句</returns>
        public string UpdateSql(Dictionary<string, string> dicUpdateData, string tabName, string keyName)
        {
            // Every pair, including the key column itself, goes into the set list.
            List<string> l = new List<string>();
            StringBuilder sbsql = new StringBuilder("update ");
            sbsql.AppendFormat("{0} set ", tabName);
            foreach (KeyValuePair<string, string> dicdata in dicUpdateData)
            {
                sbsql.AppendFormat("{0}={1},", dicdata.Key, dataOperate.FormatFieldContent(dicdata.Value));
            }
            // Drops the comma after the last assignment.
            sbsql.Remove(sbsql.Length - 1, 1);
            // keyName must be a key in dicUpdateData, or the indexer throws KeyNotFoundException.
            // The key value is quoted as a literal here, unlike the set values, which go through
            // FormatFieldContent.
            sbsql.AppendFormat(" where {0}='{1}'", keyName, EscapeSqlValue(dicUpdateData[keyName]));
            return sbsql.ToString();
        }


        /// <summary>
        /// 通过报告单号查询进料检出情况
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="m_bgd_no">报告单号</param>
        /// <param name="sb_ym">申报月</param>
        /// <param name="keyName">报告单所属次序号字段名</param>
        /// <param name="keyValue">报告单位次序号</param>
        /// <returns>0：未检出；1：已检出</returns>
        public int Check_jljk_bgdno(string tabName, string m_bgd_no, string sb_ym, string keyName, string keyValue)
        {
            // Counts tabName rows matching keyValue, report number and month. The exists subquery
            // depends only on keyValue, not on row a, so it acts as a single gate: zero unless
            // some row with that key value has an xh in gszx_jc_jl. The count itself is returned,
            // so any value above zero means found.
            string sSqlString = string.Concat(
                "SELECT COUNT(*)  FROM ", tabName,
                " a WHERE a.", keyName, "='", EscapeSqlValue(keyValue),
                "'   AND exists (select 'haveResult' from gszx_jc_jl j, ", tabName,
                " b where j.xh=b.xh and b.", keyName, "='", EscapeSqlValue(keyValue),
                "')   AND a.hg_bgd_bh='", EscapeSqlValue(m_bgd_no),
                "'   AND a.sb_ym='", EscapeSqlValue(sb_ym), "'");

            return Convert.ToInt32(dataOperate.ScalarValue(sSqlString).ToString());

        }

        /// <summary>
        /// 通过报告单号查询来料检出情况
        /// </summary>
        /// <param name="m_bgd_no"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Check_ljjk_bgdno(string m_bgd_no, string sb_ym, string keyvlaue)
        {
            // keyvlaue is matched against the xh column.
            string sSqlString = "SELECT COUNT(*) FROM gszx_ljjk_jl WHERE sb_ym='" + EscapeSqlValue(sb_ym) + "'" +
                               " and hg_bgd_bh='" + EscapeSqlValue(m_bgd_no) + "'" +
                               " and xh='" + EscapeSqlValue(keyvlaue) + "'";
            return Convert.ToInt32(dataOperate.ScalarValue(sSqlString).ToString());
        }

        /// <summary>
        /// 查询进料检出数量
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="hgdjcno"></param>
        /// <returns></returns>
        public int Get_jljk_jlck_num(string sbym, string hgdjcno)
        {
            // Counts the month's gszx_jljk_jl rows whose xh also appears in gszx_jc_jl for the
            // same month.
            string jlTable = "gszx_jljk_jl";
            string jcTable = "gszx_jc_jl";
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("select count(*) from");
            sbsql.Append(" ");
            sbsql.Append("(");
            sbsql.Append("select * from");
            sbsql.Append(" ");
            sbsql.Append(jlTable);
            sbsql.Append(" ");
            sbsql.Append("where sb_ym=" + dataOperate.FormatSQL(sbym));
            sbsql.Append(") t where exists (");
            sbsql.Append("select * from");
            sbsql.Append(" ");
            sbsql.Append(jcTable);
            sbsql.Append(" ");
            sbsql.Append("where sb_ym=" + dataOperate.FormatSQL(sbym));
            sbsql.Append(" and xh=t.xh)");
            sbsql.Append(" ");
            // This condition is appended after the exists clause closes, so it filters the outer
            // rows t, not the gszx_jc_jl rows.
            sbsql.Append("and hg_djc_no =" + dataOperate.FormatSQL(hgdjcno));

            return Convert.ToInt32(dataOperate.ScalarValue(sbsql.ToString()).ToString());
        }



        /// <summary>
        /// Keeps ljdate unless it is empty or one of the two 9999-12-31 forms; otherwise derives a
        /// date from sbym.
        /// </summary>
        public string GetDefultLjdate(string ljdate, string sbym)
        {
            string retstr = "";
            if (!string.IsNullOrEmpty(ljdate) && ljdate != "9999-12-31" && ljdate != "9999/12/31")
                retstr = ljdate;
            else
            {
                DateTime time;
                // Succeeds only for exactly six digits forming a valid year and month, so the
                // Substring calls below cannot go out of range; a null sbym simply fails.
                if (DateTime.TryParseExact(sbym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out time))
                {
                    // December gives the last day of the year and any other month gives its first
                    // day, e.g. "202412" gives "2024-12-31" and "202403" gives "2024-03-01".
                    if (sbym.Substring(4, 2) == "12")
                        retstr = sbym.Substring(0, 4) + "-12-31";
                    else
                        retstr = sbym.Substring(0, 4) + "-" + sbym.Substring(4, 2) + "-01";
                }
                else
                {
                    // When sbym cannot be parsed, the first day of the current local month is
                    // used.
                    DateTime d1 = DateTime.Now;
                    retstr = d1.ToString("yyyy-MM") + "-01";
                }
            }
            return retstr;
        }


        /// <summary>
        /// 生成汇率插入SQL语句
        /// </summary>
        /// <param name="bicode">币种代码</param>
        /// <param name="biname">币种名称</param>
        /// <param name="sb_ym">申报月</param>
        /// <param name="hl">汇率</param>
        /// <returns>返回格式化的SQL语句</returns>
        public string InsertHLSql(string bicode, string biname, string sb_ym, decimal hl)
        {
            StringBuilder strBSql = new StringBuilder();
            // The delete runs first, so any existing row for that month and currency is replaced
            // rather than duplicated. Both statements go into one string separated by a semicolon.
            strBSql.Append("delete from ls_sl where sb_ym='" + EscapeSqlValue(sb_ym) + "' and biaoshi_1='" + EscapeSqlValue(bicode) + "';");
            strBSql.Append(" insert into ls_sl (");
            strBSql.Append("jyjlwwh,biaoshi_1,biaoshi_2,sb_ym,");
            strBSql.Append("fl,gh)");
            // jyjlwwh and hl are written unquoted. biname is quote-doubled inline, so a null
            // biname throws NullReferenceException. gh is always "system".
            strBSql.Append(string.Format(" values ({0},'{1}','{2}','{3}',{4},'{5}'",
                DateFuncManager.GetNumberFormatTime(),
                EscapeSqlValue(bicode),
                biname.Replace("'", "''"),
                EscapeSqlValue(sb_ym),
                hl,
                "system"));
            strBSql.Append(")");

            return strBSql.ToString();
        }

        /// <summary>
        /// 查询表中已申报的记录数
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public int Check_jlba_sbflag(string tabName)
        {
            // Counts across the whole table, with no month filter.
            string strSql = "select count(*) from " + tabName + " where sb_flag='1'";

            return Convert.ToInt32(dataOperate.ScalarValue(strSql).ToString());
        }


        /// <summary>
        /// 通过申报月份和指定列的值检索已有的重复记录数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sbym"></param>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        /// <returns></returns>
        public int Check_jlba_sbym_same(string tabName, string sbym, string colName, string colValue)
        {
            // colName is placed as an identifier, while sbym and colValue are quoted literals.
            string sSqlString = string.Concat(
                "SELECT COUNT(*)",
                "  FROM ", tabName, " a",
                " WHERE ", "sb_ym='", EscapeSqlValue(sbym), "'",
                "   AND ", colName, "='", EscapeSqlValue(colValue), "'");

            return Convert.ToInt32(dataOperate.ScalarValue(sSqlString).ToString());
        }
        /// <summary>
        /// 修改编辑列的名称
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="m_table_name"></param>
        /// <returns></returns>
        public string EditWMColumnName(string nodeName, string m_table_name)
        {
            // Rules are checked top to bottom and the first match wins. A header that no rule
            // matches, including "检测项目代码*" for other tables, falls through and is returned
            // unchanged at the end.
            if (nodeName == "检测项目代码*")
            {
                if (m_table_name == "yc_hg_jl")
                { return "detitemno"; }
                else if (m_table_name == "yc_mj_jl")
                { return "detitemno"; }
            }

            if (nodeName == "检验类别")
            {
                // Wrapping both sides in commas makes this an exact list membership test;
                // "gszx_jc" does not match, because ",gszx_jc," is not in the list.
                if (",gszx_jljk_jl,gszx_ljjk_jl,gszx_jc_jl,".Contains("," + m_table_name + ","))
                {
                    return "hg_jy_lb";
                }
            }

            if (m_table_name == "ls_sl")
            {
                if (nodeName == "报告金额/元")
                {
                    return "biaoshi_1";
                }
                else if (nodeName == "报告币种")
                {
                    return "biaoshi_2";
                }
                else if (nodeName == "折美元金额/元")
                {
                    return "binumur_yb";
                }
                else if (nodeName == "binumur_yb")
                {
                    return "binumur_rmb";
                }
            }

            if (m_table_name == "gszx_jljk_jl")
            {
                if (nodeName == "进料检出#")
                {
                    return "jljk_djcount";
                }
                else if (nodeName == "两限状态")
                {
                    return "binumur";
                }
                else if (nodeName == "检验类别P")
                {
                    return "hg_jy_lb";
                }
                else if (nodeName == "升降值(分)")
                {
                    return "升降率(分)";
                }
                else if (nodeName == "升降率(分)")
                {
                    return "升降值(分)";
                }
            }

            if (m_table_name == "gszx_ljjk_jl")
            {
                if (nodeName == "申报月(YYYYMM)")
                {
                    return "sb_ym";
                }
            }

            // Applies to every table not already returned above.
            if (nodeName == "报告单号")
            {
                return "hg_bgd_bh";
            }
            return nodeName;
        }
    


    }
}
