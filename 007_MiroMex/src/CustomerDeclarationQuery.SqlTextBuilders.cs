/*
 * Builds SQL text for the declaration pre-review table (tb_CD_SBYSP) and the status tables
 * (TB_CD_SBZT, TB_CD_SBPCQD). Some methods return the text and others run it through GetTableInfo.
 * The insert and update builders return StringBuilders that end in ';' so a caller can append
 * several of them into one batch. Values go in as literals with single quotes doubled, while table
 * and column names are concatenated as given. The AMCOS declare system type adds the sb_pc column
 * to the insert and picks the wm query variants in SelectDuplicateData.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;

using EvmeBex;


namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// Each call gets a new Guid as id. The AMCOS check runs twice, once for the column list
        /// and once for the value list. If one of them is changed without the other, every later
        /// value lands in the wrong column.
        /// </summary>
        public StringBuilder GerInsertCmdySql(string sb_ym, string sb_pc, string sb_no, string bgd_no, string sb_date,
            string lj_date, string cmcode, string cmname, decimal tsl, string tz_cmcode, string tz_cmname, decimal tz_tsl)
        {
            StringBuilder cmdsql = new StringBuilder();

            cmdsql.Append("insert into tb_CD_SBYSP(id,sb_ym,");
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.AMCOS)
            {
                cmdsql.Append("sb_pc,");
            }
            cmdsql.Append("sb_no,bgd_no,sb_date,lj_date,cmcode,cmname,tsl,tz_cmcode,tz_cmname,tz_tsl");
            cmdsql.Append(")values(");
            cmdsql.Append("'" + Guid.NewGuid() + "',");
            cmdsql.Append("'" + SqlLiteralText(sb_ym) + "',");

            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.AMCOS)
            {
                cmdsql.Append("'" + SqlLiteralText(sb_pc) + "',");
            }

            cmdsql.Append("'" + SqlLiteralText(sb_no) + "',");
            cmdsql.Append("'" + SqlLiteralText(bgd_no) + "',");
            cmdsql.Append("'" + SqlLiteralText(sb_date) + "',");
            cmdsql.Append("'" + SqlLiteralText(lj_date) + "',");
            cmdsql.Append("'" + SqlLiteralText(cmcode) + "',");
            // cmname and tz_cmname use Replace directly rather than SqlLiteralText, so a null name
            // throws NullReferenceException instead of becoming ''.
            cmdsql.Append("'" + cmname.Replace("'", "''") + "',");

            // A zero quantity is written as 0. Any other value uses decimal's text form, so 12.50m
            // appends "12.50,".
            if (tsl == 0)
            {
                cmdsql.Append("0,");
            }
            else
            {
                cmdsql.Append("" + tsl + ",");
            }

            cmdsql.Append("'" + SqlLiteralText(tz_cmcode) + "',");
            cmdsql.Append("'" + tz_cmname.Replace("'", "''") + "',");

            // Unlike tsl, a zero tz_tsl is written as the empty literal '' and not as 0. No comma
            // follows because this is the last value before the closing parenthesis.
            if (tz_tsl == 0)
            {
                cmdsql.Append("''");
            }
            else
            {
                cmdsql.Append(tz_tsl);
            }

            cmdsql.Append(");");

            return cmdsql;
        }

        /// <summary>
        /// Builds a one-column update. For example, ("tz_tsl", "5", "bgd_no", "A'1") gives update
        /// tb_CD_SBYSP set tz_tsl='5' where bgd_no='A''1'; the column and where-field names go in
        /// as given. A null value or whereValue throws.
        /// </summary>
        public StringBuilder GetUpdateCol(string col, string colValue, string whereFile, string whereValue)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update tb_CD_SBYSP set ");
            cmdsql.Append(col + "='" + colValue.Replace("'", "''") + "'");
            cmdsql.Append(" where ");
            cmdsql.Append(whereFile);
            cmdsql.Append("='" + whereValue.Replace("'", "''") + "'");
            cmdsql.Append(";");

            return cmdsql;
        }

        /// <summary>
        /// Produces exactly the same text as GetUpdateCol for the same arguments.
        /// </summary>
        public StringBuilder GetUpdateDlzmCol(string col, string colValue, string whereFile, string whereValue)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update tb_CD_SBYSP set ");
            cmdsql.Append(col + "='" + colValue.Replace("'", "''") + "'");
            cmdsql.Append(" where ");
            cmdsql.Append(whereFile);
            cmdsql.Append("='" + whereValue.Replace("'", "''") + "'");
            cmdsql.Append(";");

            return cmdsql;
        }

        /// <summary>
        /// 获取SQL脚本
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public string GetSql(string tabName, string strWhere = "")
        {
            string sql = "";
            // A null or empty strWhere gives a bare select with no where clause. Any other text is
            // appended after "where" as given.
            if (string.IsNullOrEmpty(strWhere))
            {
                sql = "select * from " + tabName + "";
            }
            else
            {
                sql = "select * from " + tabName + " where " + strWhere + "";
            }

            return sql;
        }

        /// <summary>
        /// 完税报验时先查询生成出的申报预审数据是年月
        /// </summary>
        /// <returns></returns>
        public string Sbym_sc()
        {
            // Only returns the text; grouping by SBYM yields each year-month once.
            return " Select SBYM From TB_CD_SBZT Group By SBYM ";
        }

        /// <summary>
        /// 查询最大可用的年月
        /// </summary>
        /// <returns></returns>
        public DataSet Get_maxysbym()
        {
            string sql = "";
            // The aggregate always returns one row, and its SBYM is null when TB_CD_SBZT is empty.
            sql = "Select max(SBYM) As SBYM From TB_CD_SBZT";
            return this.GetTableInfo(sql);
        }

        /// <summary>
        /// 判断是否已报验是UN，未报验是已报验是YSUN
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public DataSet Checksb_sb_ym(string sb_ym, string sb_pc)
        {
            string sql = "";
            // Only rows with YSSTATUS 0 or below are summed. Statuses 0,0 sum to 0 and give 'UN',
            // while 0,-1 sum to -1 and give 'YSUN'. With no matching rows the sum is null and YSYS
            // is null. The ServerName subquery must return at most one row for the year-month and
            // batch.
            sql = string.Concat("Select Case When Sum(YSSTATUS) = 0 Then 'UN' When Sum(YSSTATUS) < 0 Then 'YSUN' End As YSYS ",
                                "From TB_CD_SBZT Where SBYM = '", SqlLiteralText(sb_ym), "' And ServerName =(Select ServerName From TB_CD_SBPCQD ",
                                "Where SBYM = '", SqlLiteralText(sb_ym), "' And PCS = '", SqlLiteralText(sb_pc), "') And (YSSTATUS = 0 Or YSSTATUS < 0)");

            return GetTableInfo(sql);
        }

        /// <summary>
        /// 查询重复数据
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <param name="sb_ymValue"></param>
        public DataSet SelectDuplicateData(string tabName, string sb_ym, string sb_ymValue, string ID)
        {
            string sql = string.Empty;

            // AMCOS selects the wm builders and any other system type selects the sc builders.
            // When sb_ym equals the fixed label text, the tssb/hwck variant is used, which reads
            // Yssbno/Ysbgdh from TB_CD_SBZT instead of joining tabName as a table.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.AMCOS)
            {
                if (sb_ym == "广州关区查询年月")
                {
                    sql = Get_tmp_tssb_wm(ID, sb_ymValue, tabName);
                }
                else
                {
                    sql = Get_tmp_table_wm(ID, sb_ymValue, tabName);
                }
            }
            else
            {
                if (sb_ym == "广州关区查询年月")
                {
                    sql = Get_tmp_hwck_sc(ID, sb_ymValue, tabName);
                }
                else
                {
                    sql = Get_tmp_table_sc(ID, sb_ymValue, tabName);
                }
            }

            return GetTableInfo(sql);
        }

        /// <summary>
        /// 完税报验临时表（ERP时）
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string Get_tmp_tssb_wm(string ID, string sb_ym, string tabName)
        {
            string sql = "";
            // s and k have no join condition between them, so each matching TB_CD_SBZT row pairs
            // with each TMP_DB_CONNECT row whose DLTM equals tabName. The outer filter keeps rows
            // where SBNO_1 or BGDH_1 is set.
            sql = "Select * From (Select s.SBNO,s.BGDH,s.ServerName,k.DBNAME,Yssbno As SBNO_1,Ysbgdh As BGDH_1 ";
            string strSql1 = "From TB_CD_SBZT s, TMP_DB_CONNECT k Where s.SBNO = '" + SqlLiteralText(ID) + "' And s.SBYM = '" + SqlLiteralText(sb_ym) + "'";
            sql += strSql1;
            strSql1 = " And k.DLTM = '" + SqlLiteralText(tabName.ToString()) + "') Where SBNO_1 is Not null Or BGDH_1 is Not null";
            sql += strSql1;

            return sql;
        }

        /// <summary>
        /// 完税报验临时表（BEAS时）
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string Get_tmp_table_wm(string ID, string sb_ym, string tablename)
        {
            string sql = "";
            sql = "Select * From (Select s.SBNO,s.BGDH,s.ServerName,k.DBNAME,r.SBNL As SBNO_1,r.BGDH As BGDH_1 ";
            // tablename serves twice, as the joined table r and as the DLTM value. Because r has
            // no condition, every r row multiplies the s and k pairs.
            string strSql1 = "From TB_CD_SBZT s, TMP_DB_CONNECT k, " + tablename + " r Where s.SBNO = '" + SqlLiteralText(ID) + "' And s.SBYM = '" + SqlLiteralText(sb_ym) + "'";
            sql += (strSql1);
            strSql1 = " And k.DLTM = '" + SqlLiteralText(tablename) + "') Where SBNO_1 is Not null Or BGDH_1 is Not null";
            sql += (strSql1);

            return sql;
        }

        /// <summary>
        /// 申报预审临时
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string Get_tmp_hwck_sc(string ID, string sb_ym, string tabname)
        {
            //只筛选有报关单的数据
            string sql = "";
            // The constant '-1' DLBS column gives this result the same DLBS column as
            // Get_tmp_table_sc, which reads r.DLBS. This variant also drops rows whose BGDH is
            // null or empty.
            sql = "Select * From (Select s.SBNO,s.BGDH,s.ServerName,'-1'DLBS,k.DBNAME,Yssbno As SBNO_1,Ysbgdh As BGDH_1 ";
            string strSql1 = "From TB_CD_SBZT s, TMP_DB_CONNECT k Where SBNO = '" + SqlLiteralText(ID) + "' And SBYM = '" + SqlLiteralText(sb_ym) + "'";
            sql += (strSql1);
            strSql1 = "And k.DLTM='" + SqlLiteralText(tabname.ToString()) + "') Where BGDH Is Not null And BGDH <> '' And (SBNO_1 is Not null Or BGDH_1 is Not null)";
            sql += (strSql1);

            return sql;
        }

        /// <summary>
        /// 申报预审临时表（BEAS时）
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string Get_tmp_table_sc(string ID, string sb_ym, string tabName)
        {
            string sql = "";
            sql = "Select * From (Select s.SBNO,s.BGDH,s.ServerName,r.DLBS,k.DBNAME,r.SBNL As SBNO_1,r.BGDH As BGDH_1 ";
            string strSql1 = "From TB_CD_SBZT s, TMP_DB_CONNECT k, " + tabName + " r Where SBNO = '" + SqlLiteralText(ID) + "' And SBYM = '" + SqlLiteralText(sb_ym) + "'";
            sql += (strSql1);
            strSql1 = "And k.DLTM = '" + SqlLiteralText(tabName) + "') Where SBNO_1 is Not null Or BGDH_1 is Not null";
            sql += (strSql1);

            return sql;
        }

        /// <summary>
        /// 获取表中字段最大的值
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="sb_ym"></param>
        /// <param name="tablename"></param>
        public DataSet Get_maxsbno(string colname, string sb_ym, string tablename)
        {
            string sql = "";
            // Only the empty string skips the filter. A null sb_ym passes this test, becomes null
            // in SqlLiteralText, and yields SBYM = ''.
            if (sb_ym != "")
            {
                sql = "select max(" + colname + ") from " + tablename + " where SBYM = '" + SqlLiteralText(sb_ym) + "'";
            }
            else
            {
                sql = "select max(" + colname + ")  from " + tablename + "";
            }
            return this.GetTableInfo(sql);
        }

        /// <summary>
        /// "O'Neil" becomes "O''Neil". Null stays null, and string concatenation then turns it into
        /// nothing, so the quoted literal reads ''.
        /// </summary>
        private static string SqlLiteralText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
