/*
 * Builds SQL text by joining fixed fragments from StringResources.StringTable with values from the
 * caller, then runs it through one shared DataOperate for data sets, typed lists, scalars, single
 * statements and statement batches. Some methods only return text (the two AddLink overloads,
 * AddValueLink, Del_sql_tab, Update_sql_tab_wm, UpdateLinkedRecord), so callers can assemble
 * column lists, value lists or whole statements and later hand them to batch runners such as
 * Get_Sql_Query, UpdateNsbData or InsertQkshHhcbData. wzhqy_check chains Sel_TabCount, Getsys_kz
 * and StrToBool to choose one of two fixed statements from a flag and a date window. Sb_ymAddMonth
 * does month arithmetic on six-character year-month text. The only state kept between calls is
 * dao.
 */
using System;
using System.Data;
using System.Linq;
using EvmeBex;
namespace OnlineDeclarationAppAppBizLogic
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Created with the instance, so every call on one object goes through this same
        /// DataOperate.
        /// </summary>
        DataOperate dao = new DataOperate();
        public void UpdateKeyValue(string keyname,string keyValue) 
        {
// The statement comes from SimplifyMergeTax.Upd_tshz_lj and is cast to string, so a non-string
// result throws InvalidCastException; the count returned by ExecuteSql is dropped.
dao.ExecuteSql((string)ETRIMP_BusinessLogic.SimplifyMergeTax.Upd_tshz_lj(keyname,keyValue));
        }
        public DataSet Get_DbtsCount_Ym(string tabName) 
        {
// tabName goes between two fixed fragments unchanged, so it must already be usable as a table name
// there.
string strsql = StringResources.StringTable.Get(0) + tabName + StringResources.StringTable.Get(62);
return (DataSet)dao.Query(strsql);

        }
        public System.Collections.ObjectModel.ObservableCollection<T> ReadAuditingFeedbackWMQksmDataList<T>()
        {
            // The query is fixed text with no inputs; the list is copied into an
            // ObservableCollection so bound views see later additions and removals.
            string strSql = StringResources.StringTable.Get(76);
            System.Collections.Generic.IList<T> list = dao.QueryData<T>(strSql);
            return new System.Collections.ObjectModel.ObservableCollection<T>(list);
        }
        public DataSet SelectTssbYsbSbym()
        {
            string strsql = StringResources.StringTable.Get(366);
            // dao.Query returns object; the cast throws InvalidCastException if it is not a
            // DataSet, as in every Query call here.
            return (DataSet)dao.Query(strsql);
        }
        public System.Collections.Generic.IList<T> SelectYsbExportCollection<T>()
        {
            string strSql = StringResources.StringTable.Get(456);
            return dao.QueryData<T>(strSql);
        }
        public System.Collections.ObjectModel.ObservableCollection<T> ReadYcsbList<T>(string glId)
        {
            // The rows of this fixed query are wrapped the same way as in
            // ReadAuditingFeedbackWMQksmDataList.
            string strSql = StringResources.StringTable.Get(1362);
            System.Collections.Generic.IList<T> list = dao.QueryData<T>(strSql);
            return new System.Collections.ObjectModel.ObservableCollection<T>(list);
        }
        public System.Collections.ObjectModel.ObservableCollection<T> ReadYcsbItems<T>( string glId)
        {

            string strSql = StringResources.StringTable.Get(1672);

            System.Collections.Generic.IList<T> list = dao.QueryData<T>(strSql);
            return new System.Collections.ObjectModel.ObservableCollection<T>(list);
        }
        public bool Get_Sql_Query(System.Collections.Generic.List<string> strlist)
        {
            // The whole list goes to UserDefineExecute in one call, and its bool result is
            // returned as is.
            return dao.UserDefineExecute(strlist);
        }
        public DataSet Get_ControlTable_ds(string strsql)
        {
            // The caller's text is executed exactly as given.
            return (DataSet)dao.Query(strsql);
        }
        public DataSet Sel_DataSet(string tabName, string args = "")
        {
            string strsql = StringResources.StringTable.Get(2030) + tabName;
            // Both null and empty args leave the statement without a condition; otherwise args
            // follows entry 2062, the same fragment Sel_TabCount, Sel_col_min and Check_sb_Max_Col
            // put before their conditions.
            if (args != null && args.Length > 0)
                strsql += StringResources.StringTable.Get(2062) + args;
            return (DataSet)dao.Query(strsql);
        }
      
        public int UpdateFplRecord(decimal sjfpl,string sb_ym) 
        {

// string.Concat calls ToString on each element, so sjfpl is written in the current culture's
// number format; under a culture with a comma separator 0.5 becomes "0,5".
object[] obj = new object[] 
                    {
                        StringResources.StringTable.Get(2080),
sjfpl,
StringResources.StringTable.Get(2138),
sb_ym,
StringResources.StringTable.Get(2194)
                    };
            string strSql = string.Concat(obj);
            int rdg = dao.ExecuteSql(strSql);
            // The row count is turned into text and back through ToInt, giving the same number.
            return ETRIMP_Common.CommonFunctions.ToInt(rdg.ToString());

        }
        public int InsertRecord(decimal sjfpl,string sb_ym)
        {
            object[] obj = new object[] 
                    {
                        StringResources.StringTable.Get(2200),
Guid.NewGuid(),
StringResources.StringTable.Get(2310),
sb_ym,
StringResources.StringTable.Get(2310),
sjfpl,
StringResources.StringTable.Get(2320)
                    };
            string strSql = string.Concat(obj);
            int rdg = dao.ExecuteSql(strSql);
            return ETRIMP_Common.CommonFunctions.ToInt(rdg.ToString());
        }
        public void Upd_fk_path(string path) 
        {
            string strSql = StringResources.StringTable.Get(2328) + path + StringResources.StringTable.Get(2400);
            dao.ExecuteSql(strSql);
        }
        public DataSet ReadSystemMessageData()
        {
            string strSql = StringResources.StringTable.Get(2508);
            return (DataSet)dao.Query(strSql);
        }
        public void Upd_sysinf_mdtFlag(string m_dzbq_mdt, string m_xxbq_mdt)
        {
            string strsql = StringResources.StringTable.Get(2566) +
                m_dzbq_mdt + StringResources.StringTable.Get(2640) + m_xxbq_mdt + StringResources.StringTable.Get(2668);
            dao.ExecuteSql(strsql);
        }
        public int Sel_TabCount(string tabName, string args = "")
        {
            string strsql = StringResources.StringTable.Get(2778) + tabName;
            // Only "" counts as no condition here, unlike Sel_DataSet, which also tests for null.
            if (args != "")
                strsql += StringResources.StringTable.Get(2062) + args;
            // int.Parse throws FormatException if the scalar's text is not a whole number.
            return int.Parse(dao.UserDefineExecuteScalar(strsql).ToString());
        }
        public int InsertTypedRecord(decimal sjfpl,string sb_ym,string type = "")
        { 
            object[] obj = new object[] 
                    {
                        StringResources.StringTable.Get(2200),
Guid.NewGuid(),
StringResources.StringTable.Get(2310),
sb_ym,
StringResources.StringTable.Get(2310),
sjfpl,
StringResources.StringTable.Get(2320)
                    };
            string strSql = string.Concat(obj);
            // The statement is the same as InsertRecord's; only when type equals entry 2824 is
            // entry 2832 put in front of it.
            if (type == StringResources.StringTable.Get(2824))
            strSql = StringResources.StringTable.Get(2832) + strSql;
            int rdg = dao.ExecuteSql(strSql);
            // Unlike InsertRecord, the count goes through int.Parse rather than ToInt.
            return int.Parse(rdg.ToString());
        }
        public void GetRdxxValue(string colName, ref string colValue)
        {
            // The data comes from Sel_DataSet with a fixed table name and a fixed condition.
            System.Data.DataSet ds = Sel_DataSet(StringResources.StringTable.Get(2882), StringResources.StringTable.Get(2908));
            
            try
            {
            if (ds != null && ds.Tables.Count != 0)
            {
                // colValue changes only when the first table has a row and the column exists, so
                // otherwise the caller's value stays as passed in.
                if (ds.Tables[0].Rows.Count != 0 && ds.Tables[0].Columns.Contains(colName))
                {
                        colValue =
                         ds.Tables[0].Rows[0][colName].ToString();
                }
            }
         }
            finally
            {
                // The data set is disposed in finally, so it is released even if reading the cell
                // throws.
                if (ds != null) ds.Dispose();
            }
            
        }
        public void UpdateTaxpayerInfo(string cpcode, string nsrdj_no, string shxy_no) 
        {
            string sql = StringResources.StringTable.Get(2934) + cpcode + StringResources.StringTable.Get(3004)
+ nsrdj_no + StringResources.StringTable.Get(3032) + shxy_no + StringResources.StringTable.Get(2400);
            dao.ExecuteSql(sql);
        }
        public string Sel_col_min(string tabName, string colName, string args = "")
        {
            string strSql = StringResources.StringTable.Get(3058) + colName + StringResources.StringTable.Get(3084) + tabName;
            if (args.Length > 0)
                strSql += StringResources.StringTable.Get(2062) + args;
            return dao.UserDefineExecuteScalar(strSql).ToString();
        }
        public void Set_fklx_fkym(string fklx, string fkym)
        {
            string strSql = StringResources.StringTable.Get(3102) + fklx + StringResources.StringTable.Get(3168) + fkym + StringResources.StringTable.Get(2400);

            dao.ExecuteSql(strSql);
        }
        public void Fk_UpdateShxy_No(string shxy_no)
        {
            string strSql = StringResources.StringTable.Get(3188) + shxy_no + StringResources.StringTable.Get(2194);
            dao.ExecuteSql(strSql);
        }
        public bool wzhqy_check()
        {
            bool retflag = false;
            string kzlx = StringResources.StringTable.Get(3264);
            // The method returns true whenever at least one row in table 3278 matches the kzlx
            // condition, whichever of the two statements then runs; with no match nothing runs and
            // it returns false.
            if (Sel_TabCount(StringResources.StringTable.Get(3278),
                StringResources.StringTable.Get(3304) + kzlx + StringResources.StringTable.Get(2194)) > 0)
            {
                string flag = string.Empty, st_date = string.Empty, end_date = string.Empty;
                Getsys_kz(kzlx, ref flag, ref st_date, ref end_date);
                DateTime now = DateTime.Now;
                // && short-circuits, so the dates are parsed only after the flag passes StrToBool;
                // the window is inclusive on both ends, and Convert.ToDateTime throws
                // FormatException on text that is not a date.
                if (StrToBool(flag) &&
                    now >= Convert.ToDateTime(st_date) &&
                    now <= Convert.ToDateTime(end_date))
                {
                    dao.ExecuteSql(StringResources.StringTable.Get(3326));
                }
                else dao.ExecuteSql(StringResources.StringTable.Get(3404));
                retflag = true;
            }

            return retflag;
        }
        public void Getsys_kz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            // By default the condition is built around kzlx; two special kzlx values swap it for
            // fixed text 3592, and kzlx equal to entry 3710 swaps it for a condition holding the
            // current time twice.
            string strSql = StringResources.StringTable.Get(3482) + kzlx + StringResources.StringTable.Get(3498);
            if (kzlx == StringResources.StringTable.Get(3552) || kzlx == StringResources.StringTable.Get(3572))
            {
                strSql = StringResources.StringTable.Get(3592);
            }
            if (kzlx == StringResources.StringTable.Get(3710))
            {
                // The current time is formatted with entry 3726, the same format AddValueLink uses
                // for DateTime values.
                string sysdate = DateTime.Now.ToString(StringResources.StringTable.Get(3726));
                strSql = StringResources.StringTable.Get(3750) + sysdate + StringResources.StringTable.Get(3796) + sysdate + StringResources.StringTable.Get(3838);
            }
            // The text built above is passed as the condition for table 3278, the table
            // wzhqy_check counts before calling here.
            DataSet ds = Sel_DataSet(StringResources.StringTable.Get(3278), strSql);
            try
            {
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    // Only the first row is read; more matching rows are ignored.
                    flag = ds.Tables[0].Rows[0][StringResources.StringTable.Get(3870)].ToString();
                    st_date = ds.Tables[0].Rows[0][StringResources.StringTable.Get(3882)].ToString();
                    end_date = ds.Tables[0].Rows[0][StringResources.StringTable.Get(3900)].ToString();
                }
                else
                {
                    // With no row, flag gets entry 3920 and both dates become empty, so a caller
                    // that parses them must first check the flag.
                    flag = StringResources.StringTable.Get(3920);
                    st_date = "";
                    end_date = "";
                }
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }
        }
        public bool StrToBool(string str)
        {
            // The match is an exact, case-sensitive string comparison; any other text, including
            // null, gives false.
            if (str == StringResources.StringTable.Get(3926))
                return true;
            return false;
        }

        public string AddLink(DataTable dt, string TabName, string usage = "")
        {
            string strSql = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Names longer than ten characters are always skipped, whatever usage is.
                if (dt.Columns[i].ColumnName.Length > 10) continue;
                // The four name filters apply when usage is empty, or when usage equals entry 3932
                // for every column but the first; any other usage skips them, so column 0 is never
                // filtered by name under 3932.
                if (usage == "" || (usage == StringResources.StringTable.Get(3932) && i > 0))
                {
                    if (dt.Columns[i].ColumnName.IndexOf(StringResources.StringTable.Get(3944)) > -1) continue;
                    if (dt.Columns[i].ColumnName == StringResources.StringTable.Get(3952)) continue;
                    if (dt.Columns[i].ColumnName == StringResources.StringTable.Get(3970)) continue;
                    if (dt.Columns[i].ColumnName == StringResources.StringTable.Get(3994)) continue;
                }
                // Columns whose caption contains entry 4012 are left out in every mode.
                if (dt.Columns[i].Caption.IndexOf(StringResources.StringTable.Get(4012)) >= 0) continue;
                // The first kept name goes in without a separator; each later one gets entry 4018
                // in front, so kept columns A, B, C give A, 4018, B, 4018, C.
                if (strSql == "")
                {
                    strSql = dt.Columns[i].ColumnName;
                    continue;
                }
                strSql = strSql + StringResources.StringTable.Get(4018) + dt.Columns[i].ColumnName;
            }
            return strSql;
        }

        public string AddLink(DataTable dt)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The filters here and in AddValueLink are the same and in the same order, so the
                // name list and the value list built from one table line up one to one.
                if (dt.Columns[i].ColumnName == StringResources.StringTable.Get(4024))
                {
                    continue;
                }
                if (dt.Columns[i].ReadOnly)
                {
                    continue;
                }
                if (dt.Columns[i].Caption.IndexOf(StringResources.StringTable.Get(4012)) >= 0) continue;
                if (dt.Columns[i].Caption.IndexOf(StringResources.StringTable.Get(4042)) != -1) continue;
                if (sbSql.Length != 0)
                {
                    sbSql.Append(StringResources.StringTable.Get(4018) + dt.Columns[i].ColumnName);
                    continue;
                }
                sbSql.Append(dt.Columns[i].ColumnName);
            }
            // Entry 4048 is always appended, even when no column was kept.
            sbSql.Append(StringResources.StringTable.Get(4048));
            return sbSql.ToString();
        }

        public string AddValueLink(DataRow dr)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            DataTable dt = dr.Table;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName == StringResources.StringTable.Get(4024))
                {
                    continue;
                }
                if (dt.Columns[i].ReadOnly)
                {
                    continue;
                }
                if (dt.Columns[i].Caption.IndexOf(StringResources.StringTable.Get(4012)) >= 0) continue;//不添加标题
                if (dt.Columns[i].Caption.IndexOf(StringResources.StringTable.Get(4042)) != -1) continue;
                // The separator is added before the value, so the continue branches below still
                // leave exactly one separator between values.
                if (sbSql.Length > 0) { sbSql.Append(StringResources.StringTable.Get(4018)); }
                Type colType = dt.Columns[i].DataType;
                if (colType == typeof(string))
                {
                    // String values are trimmed, passed through Replace, and wrapped in entry 2194
                    // on both sides.
                    sbSql.Append(StringResources.StringTable.Get(2194) + Replace(dr[i].ToString().Trim()) + StringResources.StringTable.Get(2194));
                }
                else if (colType == typeof(int) || colType == typeof(long) || colType == typeof(decimal))
                {
                    // A DBNull value gives empty text, so null numeric cells are written as entry
                    // 3920.
                    if (dr[i].ToString() == "")
                    {
                        sbSql.Append(StringResources.StringTable.Get(3920));
                        continue;
                    }
                    sbSql.Append(dr[i].ToString());
                }
                else if (colType == typeof(DateTime))
                {
                    // Empty text or text equal to entry 4072 is written as entry 4114.
                    if (dr[i].ToString().Trim() == "" || dr[i].ToString().Trim() == StringResources.StringTable.Get(4072))
                    {
                        sbSql.Append(StringResources.StringTable.Get(4114));
                        continue;
                    }
                    DateTime dtval = Convert.ToDateTime(dr[i].ToString().Trim());
                    // A value that parses to year 1899 is written as entry 4114, like an empty
                    // one.
                    if (dtval.Year == 1899)
                    {
                        sbSql.Append(StringResources.StringTable.Get(4114));
                        continue;
                    }
                    // The value is converted again from its untrimmed text and formatted with
                    // entry 3726, then wrapped in entry 2194.
                    sbSql.Append(StringResources.StringTable.Get(2194) + Convert.ToDateTime(dr[i].ToString()).ToString(StringResources.StringTable.Get(3726)) + StringResources.StringTable.Get(2194));
                }
                else if (colType == typeof(bool))//布尔型转化
                {
                    // Boolean cells go through BoolToStr, so they come out as entry 3926 or 3920.
                    sbSql.Append(BoolToStr(dr[i].ToString()));
                }
                else
                {
                    sbSql.Append(dr[i].ToString());
                }
            }
            // Entry 4126 closes the value list, just as entry 4048 closes the name list in
            // AddLink.
            sbSql.Append(StringResources.StringTable.Get(4126));
            return sbSql.ToString();
        }

        /// <summary>
        /// bool类型转化为int
        /// </summary>
        /// <param name="str">"true"或者"false"</param>
        /// <returns></returns>
        public string BoolToStr(string str)
        {
            // The input is upper-cased before the compare, so case does not matter; a null str
            // throws NullReferenceException.
            if (str.ToUpper() == StringResources.StringTable.Get(4136))
                return StringResources.StringTable.Get(3926);
            return StringResources.StringTable.Get(3920);
        }
        /// <summary>
        /// 替换SQL语句中的引号
        /// </summary>
        /// <param name="SqlStr"></param>
        /// <returns></returns>
        public string Replace(string SqlStr)
        {
            // Every occurrence of entry 2194, the fragment AddValueLink wraps string values in, is
            // replaced with entry 4148.
            return SqlStr.Replace(StringResources.StringTable.Get(2194), StringResources.StringTable.Get(4148));
        }

        /// <summary>
        /// 删除申报决策表
        /// </summary>
        /// <param name="tabname"></param>
        /// <returns></returns>
        public string Del_sql_tab(string tabname)
        {
            // Only the text is returned; the caller has to run it.
            return StringResources.StringTable.Get(4156) + tabname;
        }
        /// <summary>
        /// 更新申报决策表，外贸专用
        /// </summary>
        /// <param name="tabname">申报决策表</param>
        /// <param name="sb_ym">申报书年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="wazdbts">申表是否完成</param>
        /// <returns>sql语句</returns>
        public string Update_sql_tab_wm(string tabname, string sb_ym, string sb_pc, bool wazdbts)
        {
            string strsql = "";
            // A null or empty sb_ym gives an empty string, so callers must skip that result rather
            // than run it.
            if (!string.IsNullOrEmpty(sb_ym))
            {
                if (wazdbts)
                {
                    // The two branches differ only in the fragment after sb_pc (4360 if wazdbts,
                    // else 4254); tabname appears twice in each.
                    strsql = StringResources.StringTable.Get(4156)
                        + tabname + StringResources.StringTable.Get(4184)
                        + sb_ym + StringResources.StringTable.Get(4220)
                        + sb_pc + StringResources.StringTable.Get(4360)
                        + tabname + StringResources.StringTable.Get(4312);
                }
                else
                {
                    strsql = StringResources.StringTable.Get(4156)
                        + tabname + StringResources.StringTable.Get(4184)
                        + sb_ym + StringResources.StringTable.Get(4220)
                        + sb_pc + StringResources.StringTable.Get(4254)
                        + tabname + StringResources.StringTable.Get(4312);
                }
                return strsql;
            }
            return "";
        }
        /// <summary>
        /// 获取税控信息
        /// </summary>
        /// <returns></returns>
        public DataSet Sel_shyc_bgd()
        {
            // Fixed query with no inputs; the caller gets the whole data set.
            string strSql = StringResources.StringTable.Get(4416);

            return (DataSet)dao.Query(strSql);
        }
        /// <summary>
        /// 插入获取的税控异常数据
        /// </summary>
        /// <param name="dt"></param>
        public void Ins_shyc_bgd(DataTable dt)
        {
            string[] strsqllist;

            // One statement per row; an empty table gives an empty list, which is still passed on.
            strsqllist = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row gets a new Guid formatted with entry 4684 and the trimmed value of
                // column 4690.
                strsqllist[i] = StringResources.StringTable.Get(4582)
                    + Guid.NewGuid().ToString(StringResources.StringTable.Get(4684))
                    + StringResources.StringTable.Get(2310)
                    + dt.Rows[i][StringResources.StringTable.Get(4690)].ToString().Trim()
                    + StringResources.StringTable.Get(2320);
            }
            // All statements go to UserDefineExecute in one call, and its result is dropped.
            dao.UserDefineExecute(strsqllist.ToList<string>());
        }
        public void UpdateCbJcRange(string max, string min)
        {
            // max is placed between fragments 4706 and 4784, and min is followed by entry 2194.
            string strsql = StringResources.StringTable.Get(4706) + max + StringResources.StringTable.Get(4784) + min + StringResources.StringTable.Get(2194);

            dao.ExecuteSql(strsql);
        }
        /// <summary>
        /// 进度条滚动条目数
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int GetDifferentRows(string sql)
        {
            // This calls UserDefinedExecute, not UserDefineExecute, and returns its int directly.
            return dao.UserDefinedExecute(sql);
        }

        public string Sb_ymAddMonth(string sb_ym, int num)
        {
            // Text that is not six characters long is returned unchanged, and so is text whose
            // first four or last two characters do not parse as integers.
            if (sb_ym.Length != 6)
                return sb_ym;
            string strYear = string.Empty;
            string strMonth = string.Empty;
            int iMonth = 0;
            try
            {
                int iMonthSum, iYearSum;
                int iValue = 0;
                strYear = sb_ym.Substring(0, 4);
                if (!int.TryParse(strYear, out iValue))
                    return sb_ym;
                strMonth = sb_ym.Substring(4, 2);
                if (!int.TryParse(strMonth, out iValue))
                    return sb_ym;
                iMonth = Convert.ToInt32(strMonth) + num; //加的月份数
                // Month sum 0 counts as December of the year before: month 01 with num −1 gives
                // iMonth 0, so month 12 and year −1.
                if (iMonth >= 0)
                {
                    iMonthSum = iMonth % 12;
                    iYearSum = iMonth / 12;
                    if (iMonthSum == 0)
                    {
                        iMonthSum += 12;
                        iYearSum--;
                    }
                }
                else
                {
                    // For a negative sum, −1 gives −1 % 12 + 12 = 11 and −1 / 12 − 1 = −1, so
                    // month 11 of the year before; −12 gives month 12 two years back.
                    iMonthSum = iMonth % 12 + 12;
                    iYearSum = iMonth / 12 - 1;
                }
                // Worked example: "001011" with num 3 gives iMonth 14, so month 2 and year 10 + 1,
                // padded to "001102"; month "13" with num 0 gives month 01 of the next year.
                strYear = (Convert.ToInt32(strYear) + iYearSum).ToString().PadLeft(4, '0');
                strMonth = iMonthSum.ToString().PadLeft(2, '0');
                sb_ym = strYear + strMonth;
                return sb_ym;
            }
            catch
            {
                // The catch only rethrows, so any exception reaches the caller with its stack
                // trace intact.
                throw;
            }
        }
        /// <summary>
        /// 按纳税人编号查询最大的申报月份的指定字段的值
        /// </summary>
        /// <param name="colname">指定字段</param>
        /// <param name="tabname">表名</param>
        /// <param name="qual">查询条件为空时代表查询全部</param>
        /// <returns></returns>
        public string Check_sb_Max_Col(string colname, string tabname, params string[] qual)
        {
            // Only qual[0] is used; the condition is left out when no qual is given or the first
            // is null.
            string sql = StringResources.StringTable.Get(4818) + colname + StringResources.StringTable.Get(3084) + tabname + (qual.Length == 0 || qual[0] == null ? "" : StringResources.StringTable.Get(2062) + qual[0]);
            return dao.GetDataScalar(sql).ToString();
        }

        /// <summary>
        /// 使用年月作了主键
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报月份年月</param>
        /// <param name="keyValue">键值</param>
        /// <param name="keyName">键名</param>
        /// <returns></returns>
        public string UpdateLinkedRecord(string tabName, string sb_ym, string keyValue, string keyName = "tshz_fk_ID")
        {
            // sb_ym must have at least four characters or Substring throws
            // ArgumentOutOfRangeException; its first four become an integer year written twice,
            // while tabName appears five times and sb_ym twice.
            string sql = StringResources.StringTable.Get(4844) + tabName + StringResources.StringTable.Get(4862)
            + tabName + StringResources.StringTable.Get(5030)
            + tabName + StringResources.StringTable.Get(5110) + sb_ym + StringResources.StringTable.Get(5142)
      + ETRIMP_Common.CommonFunctions.ToInt(sb_ym.Substring(0, 4)).ToString() + StringResources.StringTable.Get(5174)
      + tabName + StringResources.StringTable.Get(5030)
      + tabName + StringResources.StringTable.Get(5110) + sb_ym + StringResources.StringTable.Get(5142)
      + ETRIMP_Common.CommonFunctions.ToInt(sb_ym.Substring(0, 4)).ToString() + StringResources.StringTable.Get(5390)
      + keyName + StringResources.StringTable.Get(5462) + keyValue + StringResources.StringTable.Get(2194);
            // The text is returned, not executed, so a caller can gather several into the list
            // taken by UpdateNsbData.
            return sql;
        }/// <summary>
         /// 主键更新的申报成分修改
         /// </summary>
         /// <param name="list"></param>
        public void UpdateNsbData(System.Collections.Generic.List<string> list)
        {
            dao.UserDefineExecute(list);//更新申报成分
        }
        /// <summary>
        /// 设置防路径
        /// </summary>
        /// <param name="fklx">防路径</param>
        public void Set_dzcode(string fklx)
        {
            // Ends with entry 2400, the same closing fragment as Upd_fk_path, UpdateTaxpayerInfo
            // and Set_fklx_fkym.
            string strSql = StringResources.StringTable.Get(5474) + fklx + StringResources.StringTable.Get(2400);

            dao.ExecuteSql(strSql);
        }
        /// <summary>
        /// 单个执行SQL。
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public object Get_First_Column(string sql)
        {
            // The caller's text runs as is, and the first value of the result is returned untyped.
            return dao.GetDataScalar(sql);
        }

        /// <summary>
        /// 根据两列值查询申报批次信息表wcksbsb_pc
        /// </summary>
        /// <param name="ldlp_no"></param>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        public DataSet SelectHwcksbSb_pcData(string ldlp_no, string sb_no)
        {
            // ldlp_no and sb_no fill placeholders 0 and 1 of entry 5544 through string.Format.
            string strSql = string.Format(StringResources.StringTable.Get(5544), ldlp_no, sb_no);
            return (DataSet)dao.Query(strSql);
        }
        /// <summary>
        /// 根据消息包指定label 查询指定字段 TSSB_KEYS
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="ldlp_no"></param>
        /// <returns></returns>
        public DataSet SelectTssb_Keys(string keys, string ldlp_no)
        {
            // keys goes between fragments 6064 and 6158, and ldlp_no is closed with entry 2194.
            string strSql = StringResources.StringTable.Get(6064) + keys + StringResources.StringTable.Get(6158) + ldlp_no + StringResources.StringTable.Get(2194);
            return (DataSet)dao.Query(strSql);
        }
        /// <summary>
        /// 插入qkshHhcb表，含清空和插入
        /// </summary>
        /// <param name="list"></param>
        public void InsertQkshHhcbData(System.Collections.Generic.List<string> list)
        {

            // The whole list runs in one UserDefineExecute call, so clearing and inserting
            // statements run in the order the caller put them in.
            dao.UserDefineExecute(list);
        }
    }
}
