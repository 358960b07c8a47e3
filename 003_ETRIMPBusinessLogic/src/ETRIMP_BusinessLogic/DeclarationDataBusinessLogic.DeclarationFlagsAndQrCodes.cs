/*
 * Builds and runs SQL for declaration data, most of it against TB_BGD and related tables: it
 * resets a month's detail flags, records upload status, and stores or reads a per-business-number
 * code in TB_BGD and Sys_Info. Statements are assembled as strings. Caller values placed inside
 * quotes go through EscapeSqlValue or BuildSqlInList, while table and column name parts (tabName,
 * dbfName, tabMean, columnName) are inserted verbatim. Execution goes through
 * declarationDataOperate.ExecuteSql or ExecuteScalar, except Get_Count_YsbMx, which only returns
 * the text of a four-statement batch. GetEncryptEwmcode reads the trailing-digit form that
 * ReturnEwmcode produces, and UpdSysinfEwmcode stores its output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using EvmeBex;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 报关单 额度申报
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 更新核注清单明细申报信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_hz_sbflag(string sb_ym)
        {
            // Moves Imp_Hz_Detail rows for one month from SBFLAG 'S' back to 'N', leaving out rows
            // whose BGDZT equals the literal status text, so those keep 'S'.
            StringBuilder sb_Sql = new StringBuilder();
            sb_Sql.Append(" UPDATE ");
            sb_Sql.Append(" Imp_Hz_Detail ");
            sb_Sql.Append(" SET ");
            sb_Sql.Append("  SBFLAG = 'N' ");
            // The constant true condition lets every real filter below start with AND.
            sb_Sql.Append(" WHERE 1=1  ");
            // Single quotes in sb_ym are doubled. A null sb_ym concatenates as empty text, so the
            // filter becomes SB_YM = '' rather than failing.
            sb_Sql.Append("  AND SB_YM = " + "'" + EscapeSqlValue(sb_ym) + "'" + " ");
            sb_Sql.Append("  AND BGDZT <> '审结'  ");
            sb_Sql.Append("  AND SBFLAG = 'S'  ");
            declarationDataOperate.ExecuteSql(sb_Sql.ToString());
        }


        /// <summary>
        /// 创建申报信息数据集
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable Creat_sb_ds()
        {
            // The returned table is named "Table", has a string Msg column and an int successcount
            // column, and has no rows. Because it is attached to dsSb, its DataSet property is
            // set. Adding it to another DataSet throws unless it is removed from this one first.
            DataSet dsSb = new DataSet();
            DataTable m_tblSb = new DataTable("Table");
            m_tblSb.Columns.Add("Msg", typeof(string));
            m_tblSb.Columns.Add("successcount", typeof(int));
            dsSb.Tables.Add(m_tblSb);
            return m_tblSb;
        }


        /// <summary>
        /// 获取进口明文件数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_Count_YsbMx(string tabMean, string dbfName, string tabName, string sb_ym)
        {
            // sb_ym is escaped once here and then placed raw between quote fragments in every
            // query array below. tabName, dbfName and tabMean are used unchanged as table-name
            // prefixes, and tabMean also as a quoted MAIL_TYPE value.
            sb_ym = EscapeSqlValue(sb_ym);
            string sSql = string.Empty;
            // Shared WHERE fragments. Each one opens or closes a quoted literal, so the arrays
            // below splice them around the literal flag Y and the escaped sb_ym.
            string[] G_WHERE = { " WHERE  A.BGDSTATUS IN ('99') AND A.SBFLAG ='",
                             "'  AND A.SB_YM ='",
                             "' AND A.IS_FD =''  AND A.IS_BM = ''   AND A.IS_LD = '' AND A.DATA_SOURCE = '0'  AND A.SB_YM = '" ,
                             "' " };

            // Each query array is flattened with string.Concat. A is BASE_CUSTFILE grouped into
            // code and name columns. B reads IE_FLAG = 'I' rows of {tabName}TB_BGD joined to
            // {dbfName}{tabMean} on IS_BM = CUSMAIL_CODE, then per CUST_MNAME counts rows as
            // YS_COUNT and sums ALL_AMT as FLOAT into JZ_COUNT. This variant drops names that have
            // a MAIL_TYPE '2' entry and keeps names whose MAIL_TYPE equals tabMean.
            string[] GS_WHERE = { "SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME," ,
                             " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM " +
                             " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ,",
                             " (SELECT  VE.BGDSTATUS, VE.IS_BM,VE.SBFLAG,VE.CUST_MNAME, COUNT (1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" ,
                             " FROM" ,
                             " " ,
                             " (",
                              "  SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
                             "  ( ",
                              $"  SELECT BGDSTATUS,IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM { tabName }TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I'" ,
                              "  ) A , ",
                             "  (  ",
                              $"  SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK)  ",
                              "  ) B  " +
                             "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>'' "+
                             "  ) VE ",G_WHERE[1] + " " ,
                             "   " + G_WHERE[0] + "Y","'" ,G_WHERE[2] ,sb_ym,"'" ,
                             "   AND VE.CUST_MNAME NOT IN (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE MAIL_TYPE = '2') ",
                             " GROUP BY VE.CUST_MNAME ) B ",
                             " WHERE ",
                             " A.GS_MNAME = B.CUST_MNAME ",
                             " AND A.GS_MNAME IN ",
                             " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "')  ORDER BY BM_CODE "
                             };

            // Same shape as GS_WHERE, but the outer join and the final IN test use A.BM_NAME
            // instead of A.GS_MNAME.
            string[] BM_WHERE =
            {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME," ,
               " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM" +
               " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ," +
               " (SELECT   VE.BGDSTATUS, VE.IS_BM,VE.SBFLAG,VE.CUST_MNAME, COUNT (1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" +
               " FROM" ,
               " " ,
               " (",
               "  SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
               "  ( ",
               $"  SELECT BGDSTATUS,IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM { tabName }TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' " ,
               "  ) A , ",
               "  (  ",
               $"  SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
               "  ) B  " +
               "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>'' "+
               "  ) VE " + G_WHERE[1] + " ",
               " " + G_WHERE[0] + "Y" , "'" , G_WHERE[2] ,sb_ym,"'" ,
               "   AND VE.CUST_MNAME NOT IN (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE MAIL_TYPE = '2') ",
               " GROUP BY VE.CUST_MNAME ) B " ,
               " WHERE" ,
               "  A.BM_NAME = B.CUST_MNAME" ,
               "  AND A.BM_NAME IN ",
               " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "') ORDER BY BM_CODE "
             };

            // Same as GS_WHERE without the MAIL_TYPE '2' exclusion, and with rows limited to
            // ALL_AMT * 10000 <= 20000. For example, ALL_AMT 1.5 gives 15000 and is counted, while
            // 2.5 gives 25000 and is not.
            string[] GS_WHERE2 = {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME," ,
                             " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM " +
                             " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE," +
                             " CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ,",
                             "( SELECT   VE.BGDSTATUS, VE.IS_BM,VE.SBFLAG, VE.CUST_MNAME,COUNT(1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" ,
                             " FROM" ,
                             " " ,
                             " (",
                              "  SELECT A.*,B.IS_BM,B.CUST_MNAME FROM  " +
                             "  ( ",
                              $"  SELECT BGDSTATUS,IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM { tabName }TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' " ,
                              "  ) A , ",
                             "  (  ",
                              $"  SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK)  ",
                              "  ) B  " +
                             "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>'' "+
                             "  ) VE " +G_WHERE[1] + " " ,
                             "    " + G_WHERE[0]  + "Y'" ,"'" ,G_WHERE[2],sb_ym ,"'",
                             "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
                             " GROUP BY VE.CUST_MNAME ) B ",
                             " WHERE ",
                             " A.GS_MNAME = B.CUST_MNAME ",
                             " AND A.GS_MNAME IN ",
                             " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "')  ORDER BY BM_CODE "
                         };

            // The BM_NAME counterpart of GS_WHERE2, with the same ALL_AMT * 10000 <= 20000 limit.
            string[] BM_WHERE2 =
                {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME,",
               " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM" +
               " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ," +
               " (SELECT   VE.BGDSTATUS, VE.IS_BM,VE.SBFLAG,VE.CUST_MNAME, COUNT (1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" +
               " FROM" ,
               " " ,
               " (",
               " SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
               "  ( ",
               $"  SELECT BGDSTATUS,IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM { tabName }TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I'",
               "  ) A , ",
               "  ( ",
               $"  SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
               "  ) B ",
               "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>'' "+
               "  ) VE " + G_WHERE[1] + " ",
               " " + G_WHERE[0] + "Y", "'", G_WHERE[2], sb_ym ,"'",
               "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
               " GROUP BY VE.CUST_MNAME ) B " ,
               " WHERE" ,
               " A.BM_NAME = B.CUST_MNAME" ,
               " AND A.BM_NAME IN ",
               " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "') ORDER BY BM_CODE "
             };

            // For the "YCSB_" prefix no table is read. A single constant row with empty codes and
            // zero counts is returned, with seven columns like the other queries.
            if (tabName == "YCSB_")
            {
                // The fifth column is named a1 here, while in the other queries it is the unnamed
                // literal '1'.
                sSql = "SELECT '' as BM_CODE,'' as BM_NAME,'' as GS_CODE,'' as GS_MNAME,0 as a1,0 as YS_COUNT,0 as JZ_COUNT ";
            }
            else
            {
                // For these two exact dbfName values the queries use G_WHERE2, which has no
                // BGDSTATUS test and no A. prefixes. They also limit BASE_CUSTFILE names to
                // PSENDER = '1', and their B subqueries leave out BGDSTATUS.
                if (dbfName.Equals("申报！！函领") || dbfName.Equals("申报！！发债"))
                {
                    // Fragments used in place of G_WHERE: [0] opens the SBFLAG literal, [1] adds
                    // the empty IS_FD/IS_BM/IS_LD and DATA_SOURCE = '0' tests and opens the SB_YM
                    // literal, and [2] closes it.
                    string[] G_WHERE2 = { " WHERE SBFLAG ='",
                            "'  AND IS_FD =''  AND IS_BM = ''  AND IS_LD = '' AND DATA_SOURCE = '0'  AND SB_YM = '" ,
                            "' " };

                    // GS_MNAME query for the two special dbfName values, with the ALL_AMT limit
                    // and PSENDER = '1' inside the IN subquery.
                    string[] GS_WHERE22 = {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME," ,
                             " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM " +
                             " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ,",
                             "( SELECT   VE.IS_BM,VE.SBFLAG, VE.CUST_MNAME,COUNT(1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" ,
                             " FROM" ,
                             " " ,
                             " (",
                              $@" SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
                             " ( ",
                              $@" SELECT IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM {tabName}TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' " ,
                              " ) A , ",
                             " ( ",
                              $@" SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
                              " ) B  " +
                             "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>''  " +
                             " ) VE " + G_WHERE2[0] + "Y'" ,"'" ,G_WHERE2[1]  , sb_ym ,"'",
                             "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
                             " GROUP BY VE.CUST_MNAME ) B ",
                             " WHERE ",
                             " A.GS_MNAME = B.CUST_MNAME ",
                             " AND A.GS_MNAME IN ",
                             " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "' AND PSENDER = '1')  ORDER BY BM_CODE "
                         };

                    // BM_NAME counterpart of GS_WHERE22, with the same ALL_AMT limit and PSENDER =
                    // '1' inside the IN subquery.
                    string[] BM_WHERE22 =
                        {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME,",
               " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM" +
               " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ," +
               " (SELECT   VE.IS_BM,VE.SBFLAG,VE.CUST_MNAME, COUNT (1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" +
               " FROM" ,
               " " ,
               " (",
               " SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
               "  ( ",
               $@" SELECT IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM {tabName}TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' ",
               "  ) A , ",
               "  ( ",
               $@" SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
               "  ) B ",
               "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>''  " +
               "  ) VE " + G_WHERE2[0] + "Y" , "'" , G_WHERE2[1] ,sb_ym,"'",
               "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
               " GROUP BY VE.CUST_MNAME ) B " ,
               " WHERE" ,
               "  A.BM_NAME = B.CUST_MNAME" ,
               "  AND A.BM_NAME IN ",
               " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "' AND PSENDER = '1') ORDER BY BM_CODE "
             };


                    // Differs from GS_WHERE22 in where PSENDER = '1' sits: it follows the closing
                    // parenthesis, so it is a condition of the outer WHERE rather than of the IN
                    // subquery.
                    string[] GS_WHERE222 = {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME," ,
                             " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM " +
                             " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ,",
                             "( SELECT   VE.IS_BM,VE.SBFLAG, VE.CUST_MNAME,COUNT(1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" ,
                             " FROM" ,
                             " " ,
                             " (",
                              $@" SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
                             " ( ",
                              $@" SELECT IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM {tabName}TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' ",
                              " ) A , ",
                             " ( ",
                              $@" SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
                              " ) B  " +
                             "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>''  " +
                             " ) VE " + G_WHERE2[0] + "Y'" ,"'" ,G_WHERE2[1]  , sb_ym ,"'",
                             "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
                             " GROUP BY VE.CUST_MNAME ) B ",
                             " WHERE ",
                             " A.GS_MNAME = B.CUST_MNAME ",
                             " AND A.GS_MNAME IN ",
                             " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "') AND PSENDER = '1' ORDER BY BM_CODE "
                         };

                    // Apart from spacing this produces the same text as BM_WHERE22, and both are
                    // emitted into the batch.
                    string[] BM_WHERE222 =
                        {"SELECT  A.BM_CODE, A.BM_NAME, A.GS_CODE, A.GS_MNAME,",
               " '1'  ,B.YS_COUNT,B.JZ_COUNT FROM" +
               " (SELECT CUSMAIL_CODE AS BM_CODE,CUST_NAME AS BM_NAME,CUST_MNAME AS GS_CODE,CUST_NAME AS GS_MNAME,MAIL_TYPE FROM BASE_CUSTFILE GROUP BY  CUSMAIL_CODE,CUST_NAME, CUST_MNAME,CUST_NAME,MAIL_TYPE   ) A ," +
               " (SELECT   VE.IS_BM,VE.SBFLAG,VE.CUST_MNAME, COUNT (1) AS YS_COUNT,SUM  (CONVERT   (FLOAT,  VE.ALL_AMT)) AS JZ_COUNT" +
               " FROM" ,
               " " ,
               " (",
               " SELECT A.*,B.IS_BM,B.CUST_MNAME FROM " +
               "  ( ",
               $@" SELECT IS_FD,IS_BM,IS_LD,ALL_AMT,SBEWM,SBFLAG,DATA_SOURCE,SB_YM FROM {tabName}TB_BGD WITH (NOLOCK) WHERE IE_FLAG = 'I' ",
               "  ) A , ",
               "  ( ",
               $@" SELECT CUSMAIL_CODE, CUST_MNAME,IS_BM FROM {dbfName}{tabMean} WITH (NOLOCK) ",
               "  ) B ",
               "  WHERE A.IS_BM = B.CUSMAIL_CODE AND B.IS_BM <>'' " +
               "  ) VE " + G_WHERE2[0] + "Y" , "'" , G_WHERE2[1],sb_ym,"'",
               "   AND CONVERT(FLOAT,VE.ALL_AMT) * 10000 <= 20000 ",
               " GROUP BY VE.CUST_MNAME ) B " ,
               " WHERE" ,
               "  A.BM_NAME = B.CUST_MNAME" ,
               "  AND A.BM_NAME IN ",
               " (SELECT CUST_MNAME FROM BASE_CUSTFILE WHERE  MAIL_TYPE ='" + tabMean + "' AND PSENDER = '1')  ORDER BY BM_CODE "
             };

                    // The result is four SELECT statements separated by newlines. Run as one
                    // batch, they return four result sets in the order GS, BM, second GS, second
                    // BM.
                    sSql += "\n";
                    // Each array is joined whole, in element order.
                    sSql += string.Concat(GS_WHERE22);
                    sSql += "\n";

                    sSql += string.Concat(BM_WHERE22);
                    sSql += "\n";

                    sSql += string.Concat(GS_WHERE222);
                    sSql += "\n";

                    sSql += string.Concat(BM_WHERE222);
                }
                else
                {
                    // Non-special path: again four statements, in the order GS_WHERE, BM_WHERE,
                    // GS_WHERE2, BM_WHERE2.
                    sSql += "\n";
                    // Each array is joined whole, in element order.
                    sSql += string.Concat(GS_WHERE);
                    sSql += "\n";

                    sSql += string.Concat(BM_WHERE);
                    sSql += "\n";

                    sSql += string.Concat(GS_WHERE2);
                    sSql += "\n";

                    sSql += string.Concat(BM_WHERE2);
                }
            }

            return sSql;
        }
        /// <summary>
        /// 申报上传状态更新成功
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdBgdSbzt(string sbzt, string tabName, string sbflag, string columnName, string sbYm)
        {
            // {1} (tabName) and {3} (columnName) are identifiers and go in unchanged. {0}, {2} and
            // {4} are quoted values with single quotes doubled. SB_TIME comes from the server
            // clock. For example, tabName TB_BGD, sbflag Y, columnName YWLC and sbYm X1 give
            // UPDATE TB_BGD SET SBFLAG ='Y',SBMESSAGE ='...',SB_TIME = getdate() WHERE YWLC =
            // 'X1'.
            string sSql = "UPDATE {1} SET SBFLAG ='{2}',SBMESSAGE ='{0}',SB_TIME = getdate() WHERE {3} = '{4}' ";
            declarationDataOperate.ExecuteSql(string.Format(sSql, EscapeSqlValue(sbzt), tabName, EscapeSqlValue(sbflag), columnName, EscapeSqlValue(sbYm)));
        }

        /// <summary>
        /// 向业务表中更新二维码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdEwmcode(string ywlc, string ewmcode)
        {
            string update_ewm = string.Empty;
            // Every TB_BGD row whose YWLC is in the comma-separated ywlc list gets the same
            // EWMCODE. For example, ywlc "A1, 'B2'" becomes IN ('A1','B2').
            string[] Tmp_Update =
                       {"UPDATE ",
                         "TB_BGD SET ",
                            "EWMCODE='",
                            EscapeSqlValue(ewmcode),
                            "' where YWLC IN (",
                            BuildSqlInList(ywlc),
                            ")"
                    };

            update_ewm = string.Concat(Tmp_Update);
            declarationDataOperate.ExecuteSql(update_ewm);
        }

        /// <summary>
        /// 获取条码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetEwmcode(string ywlc)
        {
            string strSql = string.Empty;
            object ewmcode = null;

            // TOP 1 has no ORDER BY, so when several rows share a YWLC the query does not fix
            // which row's EWMCODE is returned.
            strSql = "SELECT TOP 1 EWMCODE FROM TB_BGD WHERE YWLC = '" + EscapeSqlValue(ywlc) + "' ";
            ewmcode = declarationDataOperate.ExecuteScalar(strSql);

            // A null scalar becomes an empty string. Any other result is returned through
            // ToString.
            if (ewmcode == null)
            {
                return "";
            }

            return ewmcode.ToString();
        }

        /// <summary>
        /// When ewm is non-empty, its decoded form from GetEncryptEwmcode is written to Sys_Info; a
        /// null or empty ewm changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdSysinfEwmcode(string ewm)
        {
            string sSql = string.Empty;

            if (!string.IsNullOrEmpty(ewm))
            {
                ewm = GetEncryptEwmcode(ewm);
                // The statement has no WHERE, so every Sys_Info row receives the same EWMCODE.
                sSql = "update Sys_Info set EWMCODE = '" + EscapeSqlValue(ewm) + "' ";
                declarationDataOperate.ExecuteSql(sSql);
            }
        }

        /// <summary>
        /// 获取加密二维码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetEncryptEwmcode(string ewm)
        {
            string temp = string.Empty;
            int split = 0;
            if (string.IsNullOrEmpty(ewm))
            {
                // Null and empty input both return an empty string.
                ewm = string.Empty;
            }
            else
            {
                // The last character gives how many leading characters to drop. Convert.ToInt32
                // throws a FormatException when it is not a digit. For example, "ABCDEF3" gives
                // split 3 and returns "DEF3"; the trailing digit is kept.
                temp = ewm.Substring(ewm.Length - 1, 1).ToString();
                split = Convert.ToInt32(temp);
                // Input no longer than split gives an empty result. For example, "7" is padded to
                // "0000007", and Substring(7, 0) returns "".
                if (ewm.Length < split)
                {
                    ewm = ewm.PadLeft(split, '0');
                }

                ewm = ewm.Substring(split, ewm.Length - split);
            }

            return ewm;
        }

        /// <summary>
        /// 生成二维码: the stored form GetEncryptEwmcode reads back, the source text followed by the
        /// count of leading characters to drop (none).
        /// </summary>
        public string ReturnEwmcode(string source)
        {
            // Null source is treated as empty and returns "0". ReturnEwmcode("AB") gives "AB0",
            // and GetEncryptEwmcode reads a 0 there, drops nothing and returns "AB0" unchanged.
            return (source ?? string.Empty) + "0";
        }

        /// <summary>
        /// 替换参数: each mark+"PAR"+n in the SQL becomes the n-th value, with the quote character
        /// doubled inside it.
        /// </summary>
        private string Get_ReplacePar(string sql, char mark, char quote, params string[] values)
        {
            // Placeholders are replaced from the highest index down, so mark+"PAR12" is handled
            // before mark+"PAR1". Going upward would turn "PAR12" into the first value followed by
            // "2".
            for (int i = values.Length; i >= 1; i--)
            {
                // A null value is inserted as empty text. With quote ' the value O'K is inserted
                // as O''K.
                string value = values[i - 1] ?? string.Empty;
                sql = sql.Replace(mark + "PAR" + i, value.Replace(quote.ToString(), new string(quote, 2)));
            }
            return sql;
        }

        /// <summary>
        /// 根据文件名称获取申报信息
        /// </summary>
        /// <param name="listDec">报关单</param>
        /// <param name="YSB_DZYSB">预申报单证小类</param>
        /// <param name="pArg">报关单业务系统编号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet SC_TssbInfoNew(List<Declare> listDec, string YSB_DZYSB, params string[] pArg)
        {
            try
            {
                // The base and YCSB DBF path members are passed to Get_SB_DS together with the
                // caller's arguments. The returned DataSet is handed back unchanged.
                DataSet ds_Ty_Gzzl = Get_SB_DS(BaseFileDbfPath, YcsbFileDbfPath, listDec, YSB_DZYSB, pArg);

                return ds_Ty_Gzzl;
            }
            catch (Exception e)
            {

                // Any exception is logged and turned into null, so callers must check the result
                // for null.
                CommonFunctions.WriteExceptionLog(e, "获取电子底账实体失败，报文异常：");
                return null;
            }
        }

        /// <summary>
        /// SQL 字符串值转义
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote, so O'Brien becomes O''Brien. Null stays null, which later
            // string concatenation treats as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 逗号分隔的值列表转为 SQL IN 列表
        /// </summary>
        private static string BuildSqlInList(string values)
        {
            if (values == null)
            {
                return null;
            }

            // Splits on every comma, including commas inside quoted items. Each item is trimmed,
            // and one surrounding pair of single quotes is removed, with its inner doubled quotes
            // undone, so quoted and bare items come out alike. Each item is then escaped and
            // wrapped in quotes again. For example, " a ,'b''c'" gives 'a','b''c', and an empty
            // string gives ''.
            IEnumerable<string> items = values.Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'")
                    ? v.Substring(1, v.Length - 2).Replace("''", "'")
                    : v)
                .Select(v => "'" + EscapeSqlValue(v) + "'");

            // Items are joined with bare commas. A null input has already returned null above.
            return string.Join(",", items);
        }

    }

}
