/*
 * Business-logic helpers that compose SQL text and run it through the shared dataOperate instance.
 * Most methods splice caller values into quoted literals via EscapeSqlLiteral, pass the statement
 * to one of dataOperate's query calls, and return a DataSet, a typed list or a scalar count. Table
 * and column names are inserted unescaped. CheckjlsbData combines Check_jlsb_sby, Sel_TabCount and
 * the two sbcheckub counters into one yes/no answer for a reporting period.
 */
namespace TalviFen
{
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using EvmeBex;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    public partial class BizLogic
    {
        /// <summary>
        /// Every query in this part of the class goes through this instance, so it must be set
        /// before any method here is called.
        /// </summary>
        private readonly DataOperate dataOperate;

        private readonly PageQuery pageQuery;

        public List<string> jhOldField;

        public Dictionary<string, string> jhSbFieldDic;

        public Dictionary<string, string> jhFkFieldDic;

        public List<string> hzOldField;

        public Dictionary<string, string> hzSbFieldDic;

        public Dictionary<string, string> hzFkFieldDic;

        /// <summary>
        /// Doubling each single quote lets a value sit inside a '...' literal, e.g. a'b becomes
        /// a''b. Null comes back as null, which C# concatenation then turns into an empty string.
        /// LIKE wildcards such as % are left unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }

        public string IsManufacturingOrForeignTrade(string path = "")
        {
            object result;
            string sql = "select top 1 * from InterfaceConfig";
            // An empty path queries the default connection. Otherwise path and
            // GlobalSystemParam.LocalBaseName pick the database.
            if (string.IsNullOrEmpty(path))
            {
                result = this.dataOperate.OnceQueryAllData(sql);
            }
            else
            {
                result = this.dataOperate.OnceQueryAllData(path, GlobalSystemParam.LocalBaseName, sql);
            }
            if (result != null)
            {
                // The mapping works on the text of the result: empty text gives "", exactly "1"
                // gives the first label, and any other text gives the second label. A null result
                // also gives "".
                if (result.ToString().Length == 0)
                {
                    return "";
                }
                if (result.ToString() == "1")
                {
                    return "生产加工使用";
                }
                return "对外贸易加工使用";
            }
            return "";
        }

        public bool CheckGlobleParam(string[] strs)
        {
            // A null or empty array returns false before GlobalSystemParam is touched. Otherwise
            // the globals are set first and stay set even if CheckGlobleParamWpf then returns
            // false.
            if (strs == null || strs.Length == 0)
            {
                return false;
            }
            GlobalSystemParam.SetGlobalParams(strs);
            SystemInfo systemInfo = new SystemInfo();
            return systemInfo.CheckGlobleParamWpf(strs);
        }

        public int ExecuteData(string sql)
        {
            return this.dataOperate.ExecuteData(sql);
        }

        public IList<T> GetDeclareData<T>(string tableName, string Tag = "")
        {
            string str = "";
            // string.Contains tests whether tableName is a substring of the literal file name, so
            // an empty tableName also takes this branch. If neither test matches, str stays empty
            // and QueryData receives an empty statement.
            if ("DeclareTableConfig.xml".Contains(tableName))
            {
                str = "select * from dbo." + tableName + " where 1=1 ";
            }
            else if ("DeclareDeclareTableConfigConfig.xml".Contains(tableName))
            {
                if (string.IsNullOrEmpty(Tag))
                {
                    // The @sb_ym@ placeholder is passed as is to QueryData. A non-empty Tag of any
                    // value switches the filter to declare_type 'HZ'.
                    str = "select * from dbo." + tableName + " where sb_ym = @sb_ym@";
                }
                else
                {
                    str = "select * from dbo." + tableName + " where declare_type = 'HZ'";
                }
            }
            return this.dataOperate.QueryData<T>(str);
        }

        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // Arguments are forwarded in a different order: orderby moves ahead of pageSize and
            // currentIndex.
            return this.dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        public DataSet SelectSCData(string year)
        {
            string text = "select * from AS099DevicePurchaseApplyDeclare where  declaredate like '" + EscapeSqlLiteral(year) + "%'";
            // The cast requires OnceQueryAllData to return a DataSet here. A non-null object of
            // another type throws InvalidCastException.
            return (DataSet)this.dataOperate.OnceQueryAllData(text);
        }

        public DataSet SelectZcData(string year)
        {
            string text = "select * from dbo.RSD_KXYZC_xx where year = '" + EscapeSqlLiteral(year) + "'";
            return (DataSet)this.dataOperate.OnceQueryAllData(text);
        }

        public DataSet SelectFplData(string sb_ym)
        {
            string text = "select * from dbo.HD_FPL_RATE where  sb_ym like '" + EscapeSqlLiteral(sb_ym) + "%'";
            return (DataSet)this.dataOperate.OnceQueryAllData(text);
        }

        public DataSet SelectFplDataMax(string sb_ym)
        {
            // An aggregate over zero matching rows still yields one row, whose value is NULL.
            string text = "select max(sb_ym)   FROM [FTZWebUserDB].[dbo].[HD_FPL_RATE] where  sb_ym like '" + EscapeSqlLiteral(sb_ym) + "%'";
            return (DataSet)this.dataOperate.OnceQueryAllData(text);
        }

        public string SelectMaxSb_no(string tableName, string sb_ym, string hgdjc_no)
        {
            string[] strs = new string[7];
            // SQL SUBSTRING is 1-based, so this reads the five characters at positions 8 to 12 of
            // sb_no. Rows must start with sb_ym and contain hgdjc_no anywhere.
            strs[0] = "SELECT  MAX(SUBSTRING(sb_no,8,5))  as Max FROM  dbo.";
            strs[1] = tableName;
            strs[2] = " WITH(NOLOCK) where 1=1  and sb_no like '";
            strs[3] = EscapeSqlLiteral(sb_ym);
            strs[4] = "%'  and sb_no like '%";
            strs[5] = EscapeSqlLiteral(hgdjc_no);
            strs[6] = "' group by  SUBSTRING(sb_no,8,5) order by  SUBSTRING(sb_no,8,5) desc ";
            DataSet ds = (DataSet)this.dataOperate.OnceQueryAllData(string.Concat(strs));
            // After the descending order, the first row holds the largest suffix. If sb_no values
            // give suffixes 00007 and 00042, the method returns "00042" unchanged, with no
            // increment.
            string text = (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) ? ds.Tables[0].Rows[0][0].ToString() : "";
            string result;
            // When there are no rows, or the value is empty, the method starts the sequence at
            // "00001".
            if (string.IsNullOrEmpty(text))
            {
                result = "00001";
            }
            else
            {
                result = text;
            }
            return result;
        }

        public int checkSbInfoCount(string tabName, string sb_ym, bool isSH, string sb_pc = "", string filedName = "", string KeyValue = "")
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("select count(1)");
            stringBuilder.Append(" from " + tabName);
            // isSH restricts the count to rows with Check_State '1'. Otherwise "where 1=1" lets
            // later clauses always begin with "and".
            if (isSH)
            {
                stringBuilder.Append(" where Check_State ='1'");
            }
            else
            {
                stringBuilder.Append(" where 1=1");
            }
            string text = stringBuilder.ToString();
            text = text + " and  sb_ym = '" + EscapeSqlLiteral(sb_ym) + "'";
            if (!string.IsNullOrEmpty(sb_pc))
            {
                text = text + " and check_pc = '" + EscapeSqlLiteral(sb_pc) + "'";
            }
            // The IN list is whatever dataOperate.ConvertIntList produces from KeyValue. filedName
            // is inserted as a raw column name.
            if (!string.IsNullOrWhiteSpace(filedName))
            {
                text += string.Format(" and {0} in ({1})", filedName, this.dataOperate.ConvertIntList<string>(KeyValue));
            }
            return this.dataOperate.queryforint(tabName, text);
        }

        public int SelSbInfoCountWSH(string sb_ym)
        {
            string text = "select count(1) from sbcheckub where declare_type='SB' and check_state='0'";
            text = text + " and sb_ym = '" + EscapeSqlLiteral(sb_ym) + "'";
            return Convert.ToInt32(this.dataOperate.queryforsca(text).ToString());
        }

        public bool IsExitHgdlc_no(string tableName, string hgdlc_no_value)
        {
            // Here queryforint gets only a condition fragment, not a full statement as in
            // checkSbInfoCount.
            if (this.dataOperate.queryforint(tableName, " hgdjc_no = '" + EscapeSqlLiteral(hgdlc_no_value) + "' ") <= 0)
            {
                return false;
            }
            return true;
        }

        public List<string> GetTableColNames(string tableName)
        {
            return this.dataOperate.GetTableColNames(tableName);
        }

        public bool UserDefineExecute(List<string> list)
        {
            return this.dataOperate.UserDefineExecute(list);
        }

        public DataSet QuerySysInfo()
        {
            return (DataSet)this.dataOperate.OnceQueryAllData("select * from sysinfo");
        }

        public IList<T> GetPrintData<T>(string tableName, string sbym)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("SELECT [id]");
            stringBuilder.AppendLine("      ,[admpcd_Text]");
            stringBuilder.AppendLine("      ,[qyr_name]");
            // The tableName argument is used as a fourth column name of RDCheckPrint, wrapped in
            // brackets.
            stringBuilder.AppendLine(string.Concat(new string[]
                {
                    "      ,[",
                    tableName,
                    "]"
                }));
            stringBuilder.AppendLine("  FROM RDCheckPrint");
            stringBuilder.AppendLine(" where sb_ym = '" + EscapeSqlLiteral(sbym) + "'");
            return this.dataOperate.QueryData<T>(stringBuilder.ToString());
        }

        /// <summary>
        /// jlba_info is a generic type parameter here, not a concrete type. The fourth column is
        /// fixed to mos_Text.
        /// </summary>
        public IList<jlba_info> GetPrintJLBAData<jlba_info>(string sbym)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("SELECT [id]");
            stringBuilder.AppendLine("      ,[admpcd_Text]");
            stringBuilder.AppendLine("      ,[qyr_name]");
            stringBuilder.AppendLine("      ,[mos_Text]");
            stringBuilder.AppendLine("  FROM RDCheckPrint");
            stringBuilder.AppendLine(" where sb_ym = '" + EscapeSqlLiteral(sbym) + "'");
            return this.dataOperate.QueryData<jlba_info>(stringBuilder.ToString());
        }

        public bool CheckjlsbData(string sbym)
        {
            // sbym must have at least four characters; a shorter value throws
            // ArgumentOutOfRangeException and null throws NullReferenceException. The first four
            // characters act as the year for the sysInfo and sbcheckub checks.
            string sby = sbym.Substring(0, 4);
            int num = this.Check_jlsb_sby(sby);
            // Both flags are computed before num is examined, so all their queries run even when
            // num alone decides the result.
            bool flag = this.Sel_TabCount("Rd_jlsb_shb", " sb_ym like '" + EscapeSqlLiteral(sbym) + "%' ") > 0 && this.Check_jlsbrdbg_sby(sby) == 0;
            bool flag2 = this.Sel_TabCount("ED_ZDCU_CS_APPLY_IN_SYSN", " sb_ym like '" + EscapeSqlLiteral(sbym) + "%' ") > 0 && this.Check_jlsbrdzx_sby(sby) == 0;
            // With no sysInfo row covering the year, the result is true. With more than one such
            // row, it is false. With exactly one, either flag suffices. Example: num is 1,
            // Rd_jlsb_shb has 3 rows for sbym, and no unchecked JLBA/HH rows exist for Rd_jlsb_shb
            // in that year, so flag is true and the method returns true.
            if (num <= 0)
            {
                return true;
            }
            if (num != 1)
            {
                return false;
            }
            if (flag2)
            {
                return true;
            }
            return flag;
        }

        public int Check_jlsb_sby(string sby)
        {
            // Counts sysInfo rows whose yearFrom..yearTo range contains sby, with both bounds
            // inclusive.
            string text = "select count(1) from sysInfo where 1=1 and yearTo >= '" + EscapeSqlLiteral(sby) + "'";
            text += " and yearFrom <= '" + EscapeSqlLiteral(sby) + "'";
            return Convert.ToInt32(this.dataOperate.queryforsca(text).ToString());
        }

        /// <summary>
        /// Counts unchecked (check_state '0') JLBA or HH declarations for Rd_jlsb_shb whose sb_ym
        /// starts with sby. Check_jlsbrdzx_sby differs only in the table name, Rd_jlsb_cfh.
        /// </summary>
        public int Check_jlsbrdbg_sby(string sby)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("select count(*) from sbcheckub where declare_type in ('JLBA','HH') ");
            stringBuilder.Append("and sb_ym like '" + EscapeSqlLiteral(sby) + "%' ");
            stringBuilder.Append("and check_state = '0' ");
            stringBuilder.Append("and tabname = 'Rd_jlsb_shb'");
            return Convert.ToInt32(this.dataOperate.queryforsca(stringBuilder.ToString()).ToString());
        }

        public int Check_jlsbrdzx_sby(string sby)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("select count(*) from sbcheckub where declare_type in ('JLBA','HH') ");
            stringBuilder.Append("and sb_ym like '" + EscapeSqlLiteral(sby) + "%' ");
            stringBuilder.Append("and check_state = '0' ");
            stringBuilder.Append("and tabname = 'Rd_jlsb_cfh'");
            return Convert.ToInt32(this.dataOperate.queryforsca(stringBuilder.ToString()).ToString());
        }

        /// <summary>
        /// The count requires sb_ym to be no greater than hgdjc_no, equal to sbym, and colName to
        /// equal ID. Check_jlba_hgdjcno applies the same filter without the sbym equality.
        /// </summary>
        public int Check_jlsb_hgdjcno(string tabName, string hgdjc_no, string sbym, string colName, string ID)
        {
            string[] strs = new string[11];
            strs[0] = "select count(1) from ";
            strs[1] = tabName;
            strs[2] = " where 1=1 and sb_ym <='";
            strs[3] = EscapeSqlLiteral(hgdjc_no);
            strs[4] = "' and sb_ym ='";
            strs[5] = EscapeSqlLiteral(sbym);
            strs[6] = "' and ";
            strs[7] = colName;
            strs[8] = " ='";
            strs[9] = EscapeSqlLiteral(ID);
            strs[10] = "'";
            string text = string.Concat(strs);
            return Convert.ToInt32(this.dataOperate.queryforsca(text).ToString());
        }

        public int Check_jlba_hgdjcno(string tabName, string hgdjc_no, string colName, string ID)
        {
            string[] strs = new string[9];
            strs[0] = "select count(1) from ";
            strs[1] = tabName;
            strs[2] = " where 1=1 and sb_ym <='";
            strs[3] = EscapeSqlLiteral(hgdjc_no);
            strs[4] = "' and ";
            strs[5] = colName;
            strs[6] = " ='";
            strs[7] = EscapeSqlLiteral(ID);
            strs[8] = "' ";
            string text = string.Concat(strs);
            return Convert.ToInt32(this.dataOperate.queryforsca(text).ToString());
        }

        public decimal Get_rmb_amt_sc(string m_hgdjc_no)
        {
            // ISNULL makes the first column 0 rather than NULL when no rows match sb_ym, so
            // Convert.ToDecimal gets a number. The second column holds the same sum divided by
            // 10000.
            string text = "SELECT  ISNULL(sum(rmb_amt),0) as rmb_amt, Convert(decimal(18,5),sum(rmb_amt)/10000)  FROM VW_Rmb_amt_sc WITH ( NOLock)  where sb_ym ='" + EscapeSqlLiteral(m_hgdjc_no) + "' ";
            return Convert.ToDecimal(this.dataOperate.queryforsca(text).ToString());
        }

        public DataSet Sel_jlsb_jhfpl(string fpl_year)
        {
            // No wildcard is appended, so LIKE matches only sb_ym values equal to fpl_year unless
            // the caller includes its own % or _.
            string text = "select * from jlsb where sb_ym like '" + EscapeSqlLiteral(fpl_year) + "'";
            return (DataSet)this.dataOperate.OnceQueryAllData(text);
        }
    }
}
