/*
 * Checks the system status window, and assembles column lists and value lists for INSERT
 * statements from DataTable metadata. wzhqy_check calls Getsys_kz, which fills flag, start and end
 * strings through ref parameters, and then updates OD_SJZT depending on whether the current time
 * falls in that window. AddLink(DataTable) and AddValueLink apply the same column-skip rule, so
 * their outputs line up. The column list ends with ") values (" and the value list ends with ")",
 * so the caller joins them after its own opening insert text. BoolToStr, StrToBool and Replace
 * format single values for that text.
 */
using EvmeBex;
using System;
using System.Data;
using System.Text;

namespace TalviFen
{
	public partial class BizLogic
	{
        /// <summary>
        /// 判断系统是否在业务处理状态
        /// </summary>
        /// <returns></returns>
        public bool wzhqy_check()
        {
            // Returns false only when OD_KZZD has no WZH row; once past that check, it returns
            // true whichever update runs.
            bool flag = false;
            string kzlx = "WZH";

            //查找是否已存在记录
            if (Sel_TabCount("OD_KZZD", "kzlx='" + kzlx + "'") <= 0)
            {
                return flag;
            }

            string sjzt_flag = string.Empty;
            string sjzt_ksdate = string.Empty;
            string sjzt_jsdate = string.Empty;

            //先获取系统状态表信息
            Getsys_kz(kzlx, ref sjzt_flag, ref sjzt_ksdate, ref sjzt_jsdate);

            DateTime nowDate = DateTime.Now;

            //可处理且当前时间在处理时段内
            if (StrToBool(sjzt_flag) && nowDate >= DateTime.Parse(sjzt_ksdate) && nowDate <= DateTime.Parse(sjzt_jsdate))
            {
                // Inside the window, rows with flag '0' (excluding DATA) move to '-5' and get the
                // database time as their start.
                dataOperate.RunSqlNew("UPDATE OD_SJZT SET SJZT_FLAG='-5',SJZT_KSDATE=sysdate WHERE SJZT_FLAG='0' and sjzt_bsgs<>'DATA' ");
            }
            else
            {
                // Outside the window, the start of every non-DATA row is pushed forward by 1/24 of
                // a day in Oracle date arithmetic, so 08:00 becomes 09:00.
                dataOperate.RunSqlNew("UPDATE OD_SJZT SET SJZT_KSDATE=sjzt_ksdate+1/24 WHERE SJZT_BSGS<>'DATA'");
            }

            flag = true;
            return flag;
        }

        /// <summary>
        /// 系统标识控制信息波动
        /// </summary>
        /// <param name="kzlx">控制类型</param>
        /// <param name="flag">是否可处理，0可处理，1不可处理</param>
        /// <param name="st_date">开始时间</param>
        /// <param name="end_date">结束时间</param>
        public void Getsys_kz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            // Quotes in kzlx are doubled, and a null kzlx becomes an empty string.
            string strSql = "select sjzt_flag,sjzt_ksdate,sjzt_jsdate from od_kzzd where kzlx='" + (kzlx ?? string.Empty).Replace("'", "''") + "'";

            // For these two types the kzlx value is not used, and the first non-DATA row of
            // OD_SJZT supplies the values.
            if (kzlx == "WZH" || kzlx == "BUF")
            {
                strSql = "select sjzt_flag,sjzt_ksdate,sjzt_jsdate from OD_SJZT where sjzt_bsgs!='DATA'";
            }

            // For ALL, the start and end are both the moment of the call, written as a literal and
            // read back by to_date, so only sjzt_flag comes from the table.
            if (kzlx == "ALL")
            {
                DateTime nowTime = DateTime.Now;

                string nowTimeString = nowTime.ToString("yyyy-MM-dd HH:mm:ss");

                string[] s1 = new string[5];
                s1[0] = "select sjzt_flag,to_date('";
                s1[1] = nowTimeString;
                s1[2] = "','yyyy-mm-dd hh24:mi:ss') sjzt_ksdate,to_date('";
                s1[3] = nowTimeString;
                s1[4] = "','yyyy-mm-dd hh24:mi:ss') sjzt_jsdate from OD_SJZT where sjzt_bsgs='ALL'";
                strSql = string.Concat(s1);
            }

            DataSet myDataSet = Sel_DataSet("OD_KZZD", strSql);

            try
            {
                // Only the first row is read; any further rows are ignored.
                if (myDataSet != null && myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
                {
                    flag = myDataSet.Tables[0].Rows[0]["sjzt_flag"].ToString();

                    st_date = myDataSet.Tables[0].Rows[0]["sjzt_ksdate"].ToString();

                    end_date = myDataSet.Tables[0].Rows[0]["sjzt_jsdate"].ToString();
                }
                else
                {
                    // A missing row reports "1", which StrToBool treats as not processable.
                    flag = "1";

                    st_date = "";
                    end_date = "";
                }
            }
            finally
            {
                // The values are copied out as strings first, so disposing here does not affect
                // them.
                if (myDataSet != null)
                {
                    myDataSet.Dispose();
                }
            }
        }
        /// <summary>
        /// 将字符串“0”转化为bool型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool StrToBool(string str)
        {
            // Only the exact string "0" is true; null, "1" and everything else are false. This is
            // the reverse of BoolToStr's "TRUE" to "0".
            if (str == "0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 拼接表的字段列表
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="TabName"></param>
        /// <param name="usage"></param>
        /// <returns></returns>
        public string AddLink(DataTable dt, string TabName, string usage = "")
        {
            string strLink = "";

            //每一列进行循环
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string strName = dt.Columns[i].ColumnName;

                // Column names longer than ten characters are always left out, in every usage
                // mode.
                if (strName.Length > 10)
                {
                    continue;
                }

                // For usage "" these system columns are skipped everywhere. For "UPDATE", column 0
                // is kept even if it is named ID. Any other usage value keeps them all.
                if (usage == "" || (usage == "UPDATE" && i > 0))
                {
                    if (strName.IndexOf("$") > -1 || strName == "ID" || strName == "ROWID" || strName == "SORTNUM")
                    {
                        continue;
                    }
                }

                // A caption containing # excludes the column in every mode.
                if (dt.Columns[i].Caption.IndexOf("#") >= 0)
                {
                    continue;
                }

                if (strLink == "")
                {
                    strLink = strName;
                }
                else
                {
                    strLink = strLink + "," + strName;
                }
            }
            return strLink;
        }
        /// <summary>
        /// 拼接表的字段列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string AddLink(DataTable dt)
        {
            //拼接数据，将数据保留为普通格式
            StringBuilder myLinkString = new StringBuilder();

            //每一列进行循环
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                //下面的字段不拼接
                if (dt.Columns[i].ColumnName == "ID" || dt.Columns[i].AutoIncrement || dt.Columns[i].Caption.IndexOf("#") >= 0 || dt.Columns[i].Caption.IndexOf("<") != -1)
                {
                    // This skip test must stay identical to AddValueLink's, or names and values
                    // shift out of line.
                    continue;
                }

                if (myLinkString.Length != 0)
                {
                    myLinkString.Append("," + dt.Columns[i].ColumnName);
                }
                else
                {
                    myLinkString.Append(dt.Columns[i].ColumnName);
                }
            }
            // The returned text ends open, ready for AddValueLink's output to follow.
            myLinkString.Append(") values (");
            return myLinkString.ToString();
        }
        /// <summary>
        /// 拼接数据行的值列表
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public string AddValueLink(DataRow dr)
        {
            StringBuilder myString = new StringBuilder();

            DataTable dt = dr.Table;

            //每一列进行循环
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];

                if (dc.ColumnName == "ID" || dc.AutoIncrement || dc.Caption.IndexOf("#") >= 0 || dc.Caption.IndexOf("<") != -1)
                {
                    continue;
                }

                if (myString.Length > 0)
                {
                    myString.Append(",");
                }

                // Strings are trimmed, have quotes doubled and are then wrapped in quotes.
                if (dc.DataType == typeof(string))
                {
                    myString.Append("'" + Replace(dr[i].ToString().Trim()) + "'");
                }
                else if (dc.DataType == typeof(int) || dc.DataType == typeof(long) || dc.DataType == typeof(decimal))
                {
                    // An empty numeric value, such as DBNull, becomes null instead of an empty
                    // slot.
                    if (dr[i].ToString() == "")
                    {
                        myString.Append("null");
                    }
                    else
                    {
                        myString.Append(dr[i].ToString());
                    }
                }
                else if (dc.DataType == typeof(DateTime))
                {
                    // Empty, "NULL" and year-1899 dates become null; other dates are parsed with
                    // the current culture and rewritten as yyyy-MM-dd HH:mm:ss.
                    if (dr[i].ToString().Trim() == "" || dr[i].ToString().Trim() == "NULL")
                    {
                        myString.Append("null");
                    }
                    else
                    {
                        DateTime myTime = DateTime.Parse(dr[i].ToString().Trim());

                        //判断是否1899
                        if (myTime.Year == 1899)
                        {
                            myString.Append("null");
                        }
                        else
                        {
                            myString.Append("'" + DateTime.Parse(dr[i].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                        }
                    }
                }
                else if (dc.DataType == typeof(bool))
                {
                    // True becomes "0" and anything else becomes "1".
                    myString.Append(BoolToStr(dr[i].ToString()));
                }
                else
                {
                    // Any other type is written raw and unquoted.
                    myString.Append(dr[i].ToString());
                }
            }

            myString.Append(")");

            return myString.ToString();
        }
        /// <summary>
        /// 将true或false转化为字符串“0”或“1”
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string BoolToStr(string str)
        {
            // The comparison ignores case; a null str throws NullReferenceException.
            if (str.ToUpper().Equals("TRUE"))
            {
                return "0";
            }
            return "1";
        }

        /// <summary>
        /// 替换SQL语句中的单引号
        /// </summary>
        /// <param name="SqlStr"></param>
        /// <returns></returns>
        public string Replace(string SqlStr)
        {
            // A null SqlStr throws NullReferenceException.
            return SqlStr.Replace("'", "''");
        }
        /// <summary>
        /// 返回删除指定表的SQL语句
        /// </summary>
        /// <param name="tabname"></param>
        /// <returns></returns>
        public string Del_sql_tab(string tabname)
        {
            // Returns truncate text rather than a delete, and does not execute it.
            string sql = "truncate table " + tabname + "";
            return sql;
        }
        /// <summary>
        /// 获取bgd_shyc批量索引
        /// </summary>
        /// <returns></returns>
        public DataSet Sel_shyc_bgd()
        {
            // Selects the ID and SORTNUM of OD_BGD rows whose SORTNUM is 0.
            string strSql = "SELECT ID,SORTNUM FROM OD_BGD WHERE SORTNUM=0 ";
            return dataOperate.Sel_DataSet(strSql);
        }
    }
}
