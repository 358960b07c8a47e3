/*
 * Renders DataRow values as SQL literal lists, builds maintenance SQL for comparison tables, and
 * reads and writes a few fixed tables through the shared dataOperate object. Value rendering
 * chooses a literal form from each column's DataType and relies on the quote-doubling and boolean
 * helpers, which the insert and update code also uses for its quoted values. The truncate and
 * comparison-delete builders only return SQL text for the caller to run, while the query and write
 * methods execute at once. The month arithmetic works purely on six-character year-month strings
 * and touches no database.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        #region 方法
        /// <summary>
        /// 组conn中的字段值
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public string AddValueLink(DataRow dr)
        {
            // Columns are written in table order, so the list lines up with a column list built in
            // the same order. A row (5, O'Neil, DBNull) with int, string and string columns gives
            // 5,'O''Neil',null.
            StringBuilder strValue = new StringBuilder();
            DataTable dt = dr.Table;
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                //是否为NULL
                if (dr[j] == DBNull.Value)
                {

                    // DBNull is tested before the type checks, so a null always becomes the bare
                    // keyword null, whatever the column type.
                    strValue.Append("null");
                }
                //1、判断是否为数字
                else if (dt.Columns[j].DataType.Equals(typeof(int)))
                {
                    // int, decimal and long values go out unquoted, as their ToString text.
                    strValue.Append(dr[j].ToString());
                }
                else if (dt.Columns[j].DataType.Equals(typeof(decimal)))
                {
                    strValue.Append(dr[j].ToString());
                }
                else if (dt.Columns[j].DataType.Equals(typeof(long)))
                {
                    strValue.Append(dr[j].ToString());
                }
                //2、判断是否为字符型及日期型，若为字符型及日期型，则需转换替换下特殊字符
                else if (dt.Columns[j].DataType.Equals(typeof(string)))
                {
                    // Strings are quoted, with single quotes doubled by Replace.
                    strValue.Append("'" + Replace(dr[j].ToString()) + "'");
                }
                //3、判断是否为日期类型
                else if (dt.Columns[j].DataType.Equals(typeof(DateTime)))
                {
                    DateTime dt1 = Convert.ToDateTime(dr[j]);
                    // Any date in the year 1899 is written as null instead of a quoted value.
                    if (dt1.Year == 1899)//时间为空
                    {
                        strValue.Append("null");
                    }
                    else
                    {
                        // The fixed pattern gives text such as '2024-03-05 14:07:00'.
                        strValue.Append("'" + Convert.ToDateTime(dr[j]).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                    }

                }
                //4、判断是否为布尔类型
                else if (dt.Columns[j].DataType.Equals(typeof(Boolean)))
                {
                    // Booleans become 1 or 0 so they fit a SQL Server bit column.
                    strValue.Append(BoolToStr(dr[j].ToString()));
                }
                //5、判断是否未知类型，以上条件都不符合，则当做字符型对待
                else
                {
                    // Any other type, such as Guid, is quoted as its ToString text with quotes
                    // doubled.
                    strValue.Append("'" + Replace(dr[j].ToString()) + "'");
                }

                // A comma follows every column except the last, so no trailing separator appears.
                if ((dr.Table.Columns.Count) > (j + 1))
                {
                    strValue.Append(",");
                }
            }
            return strValue.ToString();
        }

        /// <summary>
        /// 将true 和false 换为1和0，以适应sqlserver 类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string BoolToStr(string str)
        {
            // Only text that reads true after trimming and lowercasing gives 1. Everything else,
            // including empty text, gives 0, and a null str throws.
            if (str.Trim().ToLower() == "true")
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
        public string Replace(string SqlStr)
        {
            // Doubles single quotes only, and a null SqlStr throws NullReferenceException.
            return SqlStr.Replace("'", "''");
        }
        /// <summary>
        /// 删除比对表
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="fklx"></param>
        /// <returns></returns>
        public string Del_sql_tab(string tabname, string fklx)
        {
            // Returns a TRUNCATE TABLE statement for the caller to run, which empties the whole
            // table with no filter.
            string sql = "truncate table " + tabname + " ";
            return sql;
        }
        /// <summary>
        /// 更新核查比对表的数据
        /// </summary>
        /// <param name="sb_ym">上报月份</param>
        /// <param name="sb_pc">所报批次</param>
        /// <returns></returns>
        public string Update_sql_tab_wm(string tabname, string sb_ym, string sb_pc, bool wzfDbts)
        {
            string sql = "";
            // With no month there is no statement, and the empty result tells the caller there is
            // nothing to run.
            if (string.IsNullOrEmpty(sb_ym))
            {
                return "";
            }
            if (wzfDbts)
            {
                // Deletes the rows of tabname that have no match in table <sb_pc>_db of schema
                // <sb_ym>_djjch with fkzt '001', fkjbsj equal to the table name, and the same
                // djlsh. For tabname t_x, sb_ym 202403 and sb_pc 01, the subquery reads
                // 202403_djjch.01_db.
                string[] hc_conn = new string[9];
                hc_conn[0] = "delete from ";
                hc_conn[1] = tabname;
                hc_conn[2] = " where not exists (select * from ";
                hc_conn[3] = sb_ym;
                hc_conn[4] = "_djjch.";
                hc_conn[5] = sb_pc;
                hc_conn[6] = "_db m where fkzt = '001' and fkjbsj = '";
                hc_conn[7] = tabname;
                hc_conn[8] = "' and m.djlsh = " + tabname + ".djlsh)  ";
                sql = string.Concat(hc_conn);
            }
            else
            {
                // Runs the same delete on the companion table named tabname plus _slm, while
                // fkjbsj is still matched against the plain tabname.
                string[] hc_conn = new string[9];
                hc_conn[0] = "delete from ";
                hc_conn[1] = tabname;
                hc_conn[2] = "_slm where not exists (select * from ";
                hc_conn[3] = sb_ym;
                hc_conn[4] = "_djjch.";
                hc_conn[5] = sb_pc;
                hc_conn[6] = "_db m where fkzt = '001' and fkjbsj = '";
                hc_conn[7] = tabname;
                hc_conn[8] = "' and m.djlsh = " + tabname + "_slm.djlsh)  ";
                sql = string.Concat(hc_conn);
            }

            return sql;

        }
        /// <summary>
        /// 查询上海异常数据 
        /// </summary> 
        /// <returns></returns>
        public DataSet Sel_shyc_bgd()
        {
            // distinct drops rows that repeat in every column.
            string sql = "select distinct * from t_011_001";
            return dataOperate.GetDataSet(sql);
        }
        /// <summary>
        /// 将核查比对表的数据插入
        /// </summary>
        /// <param name="dt"></param>
        public void Ins_shyc_bgd(DataTable dt)
        {
            // The method builds one INSERT per row, so an empty table gives an empty list.
            string[] strSql = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // bgbh is the current time to the second, so rows inserted within the same second
                // share it, while each bbh gets a new GUID. Only badwxx and bgdz come from the
                // row, with quotes doubled, and bgr and bgzt are fixed values.
                strSql[i] = "insert into t_011_001 (bgbh,bbh,bgrq,badwxx,bgdz,bgr,bgzt)" +
                    "values('" + DateTime.Now.ToString("yyyyMMddHHmmss") + "','" + System.Guid.NewGuid() + "','" +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + Replace(dt.Rows[i]["badwxx"].ToString()) + "','" + Replace(dt.Rows[i]["bgdz"].ToString()) + "','admin','001')";
            }
            // The statements are handed over together, as one list, to UserDefineExecute.
            dataOperate.UserDefineExecute(strSql.ToList());
        }
        /// <summary>
        /// 更新基础数据表jclx的批次
        /// </summary>
        /// <param name="max"></param>
        /// <param name="min"></param>
        public  void UpdateMaxMin(string max, string min)
        {
            // With no WHERE clause, every row of t_001_002 gets the new hjsj_min.
            string sql = "update t_001_002 set hjsj_min='" + Replace(min) + "'";
            dataOperate.Execute(sql);
        }
        /// <summary>
        /// 获取差异行数
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int GetDifferentRows(string sql)
        {
            // The caller's SQL runs as given, and its integer result is returned.
            return dataOperate.QueryResultInt(sql);
        }
        /// <summary>
        /// 按年月增加或者减少指定月份，构成的时间类型前年月串
        /// </summary>
        /// <param name="sb_ym">上报月份</param>
        /// <param name="num">增加或者减少（maxMonth表示，获取上次上报的月份）</param>
        /// <returns></returns>
        public string Sb_ymAddMonth(string sb_ym, int num)
        {
            // Works on a month count: year*12+month, plus num, then split back into year and
            // month. For 202401 with num -1 the count is 24288, which divides by 12 exactly, so
            // the month becomes 12 of the year before and the result is 202312.
            string strNewSbym = string.Empty;
            try
            {
                //1.检验sb_ym的长度，异常直接返回
                if (sb_ym.Length != 6)
                {
                    // Input that is not exactly six characters comes back unchanged, and a null
                    // sb_ym throws here.
                    return sb_ym;
                }

                int mon = 0;
                string strYear = string.Empty;
                int intYear = 0;
                int mod = 0;
                string month = string.Empty; ;
                string strMonth = string.Empty;
                int iMonth = 0;
                //2.分离年，月
                strYear = sb_ym.Substring(0, 4);
                // If the year or month part does not parse, the input comes back unchanged. The
                // month is not range-checked, so 202413 with num 0 gives 24301, which is 202501.
                if (int.TryParse(strYear, out intYear))
                {
                    //3.分离月
                    strMonth = sb_ym.Substring(4, 2);
                    if (int.TryParse(strMonth, out iMonth))
                    {
                        //4.一切正常计算出新的年月值
                        mon = (Convert.ToInt32(strYear) * 12 + Convert.ToInt32(strMonth)) + num;
                        //5.转为年
                        strYear = (mon / 12).ToString();
                        //6.转为月
                        mod = mon % 12;
                        //7.检验月是否为0
                        if (mod == 0)
                        {
                            // C# integer division truncates, so an exact multiple of 12 means
                            // December of the year before the quotient.
                            mod = 12;
                            strYear = (mon / 12 - 1).ToString();
                        }
                        else if (mod < 0)
                        {
                            // A negative total, reached only when num outweighs year*12+month,
                            // borrows a year to bring the month back into 1 to 12.
                            strYear = (mon / 12 - 1).ToString();
                            mod = mod + 12;
                        }
                        month = mod.ToString().PadLeft(2, '0');
                        // Years below 1000 are padded to four digits, so the result stays six
                        // characters long.
                        strYear = strYear.PadLeft(4, '0');
                        strNewSbym = strYear + month;
                    }
                    else
                    {
                        strNewSbym = sb_ym;
                    }
                }
                else
                {
                    strNewSbym = sb_ym;
                }
            }
            catch 
            {
                // Any exception is rethrown unchanged to the caller.
                throw;
            }
            return strNewSbym;
        }

        /// <summary>
        /// 根据sql语句获取字段最大值，（走索引，要求colname上有索引）
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="tabname"></param>
        /// <param name="qual"></param>
        /// <returns>字符，null（不命中）</returns>
        public string Check_sb_Max_Col(string colname, string tabname, params string[] qual)
        {
            // Only qual[0] is used, as raw WHERE text. With no qualifier, or a null one, the
            // maximum covers the whole table.
            string sql = "select max(" + colname + ") from " + tabname + " " + (qual.Length == 0 || qual[0] == null ? "" : "where " + qual[0]);

            return dataOperate.ExecuteScalar(sql).ToString();
        }
        #endregion



    }
}
