/*
 * Reads and writes invoice data: the export-path parameters stored as rows '13' and '14' of
 * t_s_param, invoice lines looked up by ywlsh in several tables, and insert or update text for
 * ckbgd_fp. EscapeSql doubles single quotes in values placed inside literals. Table names, column
 * names and where fragments are inserted without escaping. The lookup methods return an empty
 * DataTable instead of null when nothing matches. Methods that only build SQL hand their pieces to
 * Util.DataFormatString and return the text for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EvmeBex;
using ETRIMP_Common;

namespace SeldaLix
{
    /// <summary>
    /// Title: 开票及发票管理的数据库处理类，该类包含所有的数据操作方法
    /// Remark: 只要涉及数据处理的方法，都定义在本类中，以便以后统一修改
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Null stays null, and "O'Neil" becomes "O''Neil". A null pasted into a concatenated
            // string adds nothing, so the literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询Table
        /// </summary>
        public DataTable QueryTable(string tabName, string sql)
        {
            string strSql;
            if (sql != null)
                strSql = sql;
            else
                strSql = string.Empty;

            // A null or empty sql reads the t_b_jcsj rows with XTBS '9' whose JCBH equals tabName,
            // escaped as a value. Otherwise tabName is used as the table and sql as the condition.
            // For example, ("T","a=1") gives SELECT * FROM T where 1=1 and a=1.
            if (strSql == string.Empty)
                strSql = "SELECT * FROM t_b_jcsj where XTBS='9' and JCBH='" + EscapeSql(tabName) + "'";
            else
                strSql = "SELECT * FROM " + tabName + " where 1=1 and " + strSql;

            // Only the first table of the result set is returned.
            DataTable dt = dataOperate.GetDataSet(strSql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 查询发票管理基础信息
        /// </summary>
        public String SelectFpExportPath()
        {
            // Reads parameter row '13'; a missing row gives "".
            string sqlStr = "SELECT VALUE FROM t_s_param WHERE param_id = '13'";
            object obj = dataOperate.GetSingle(sqlStr);
            if (obj == null)
            {
                return "";
            }
            else
            {
                return obj.ToString();
            }
            
        }

        //更新发票管理基础信息
        public int UpdateFpExportPath(string path)
        {
            // Returns the number of rows changed, which is 0 when row '13' does not exist, because
            // the update never inserts it.
            string sqlStr = "Update T_s_param set VALUE='" + EscapeSql(path) + "' where PARAM_ID = '13' ";
            return dataOperate.ExecuteSql(sqlStr);
        }


        //更新开票单查询基础信息
        public int UpdateFpSpbmbbhPath(string path)
        {
            // Writes parameter row '14' in the same way as UpdateFpExportPath writes row '13'.
            string sqlStr = "Update t_s_param set value='" + EscapeSql(path) + "' where param_id = '14' ";
            return dataOperate.ExecuteSql(sqlStr);
        }

        /// <summary>
        /// 查开具电子发票信息
        /// </summary>
        public DataTable SelectInBgdFpzz(string bgd)
        {
            DataSet ds = dataOperate.ExecuteDataset("select  zyspmc,jshj from DLCKBGD_FP where ywlsh ='" + EscapeSql(bgd) + "'");
            // When nothing is found the new DataTable has no columns either, so callers can test
            // Rows.Count but cannot read column names from it.
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }


        /// <summary>
        /// 查开具发票信息
        /// </summary>
        public DataTable SelectInCmcodeFpzz(string bgd)
        {
            // Only lines whose zyspsm equals the fixed value in the query are returned.
            DataSet ds = dataOperate.ExecuteDataset("select jmspmc,jshj,jmbbh from CKBGD_FP_CMCODE where ywlsh ='" + EscapeSql(bgd) + "' and zyspsm='222222222222'");
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// 查固定税种乱码
        /// </summary>
        public DataTable SelectInCmcodeFp(string bgd, bool  ist)
        {
            string strSql = string.Empty;
            // When ist is true, every line for the ywlsh is returned. When false, lines whose
            // ZYSPSL is '0', '0%' or '免税' are left out.
            if (ist)
            {
                strSql = "select jmspmc,jshj,jmbbh from CKBGD_FP_CMCODE where ywlsh ='" + EscapeSql(bgd) + "'";
            }
            else
            {
                strSql = "select jmspmc,jshj,jmbbh from CKBGD_FP_CMCODE where ywlsh ='" + EscapeSql(bgd) + "' and ZYSPSL not in('0','0%','免税')";
         }
            DataSet ds = dataOperate.ExecuteDataset(strSql);
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// 查开具非固定税种乱码信息表信息
        /// </summary>
        public DataTable SelectInKhFpzz(string bgd)
        {
            // Same shape as SelectInKhFp, but reads DLCKBGD_FP_CYCLEZZ instead of CKBGD_FP_CYCLE.
            DataSet ds = dataOperate.ExecuteDataset("select jmspmc,jshj,jmbbh from DLCKBGD_FP_CYCLEZZ where ywlsh ='" + EscapeSql(bgd) + "'");
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// 查开具非固定税种乱码
        /// </summary>
        public DataTable SelectInKhFp(string bgd)
        {
            DataSet ds = dataOperate.ExecuteDataset("select jmspmc,jshj,jmbbh from CKBGD_FP_CYCLE where ywlsh ='" + EscapeSql(bgd) + "'");
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }


        /// <summary>
        /// 查开具电子发票信息
        /// </summary>
        public DataTable SelectInBgdFpzz()
        {
            // This overload has no filter and returns every CKBGD_FP_CMCODE row.
            DataSet ds = dataOperate.ExecuteDataset("select jmspmc,jshj,jmbbh from CKBGD_FP_CMCODE");
            if (ds == null || ds.Tables[0].Rows.Count <= 0)
            {
                return new DataTable();
            }
            else
            {
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// 获取临时单证中非红冲非作废的发票表中数据
        /// </summary>
        public DataTable GetTempDeclarationInvoices()
        {
            // The inner query takes distinct frame_no and line values from cmcode rows with
            // cf_type 2 that match on ywlsh and cf_no. The outer join maps them back to base rows
            // by frame_no. zfhchsbz is '8' when zfbz is '2' and bbljbz otherwise. A frame_no with
            // several base rows repeats each line once per base row.
            string strSql = ("SELECT d.zyspmc,d.jshj,d.jmbbh,(case b.zfbz when '2' then '8' else b.bbljbz end) as zfhchsbz,b.ghf_mc FROM T_i_kp_base b JOIN (SELECT DISTINCT a.frame_no,b.zyspmc,b.jshj,b.jmbbh FROM t_i_kp_base a INNER JOIN dlckbgd_fp_cmcode b ON a.ywlsh=b.ywlsh AND a.cf_no=b.cf_no WHERE cf_type=2) d ON b.frame_no=d.frame_no");
            return dataOperate.GetDataSet(strSql).Tables[0];
        }

        /// <summary>
        /// 获取发票信息
        /// </summary>
        /// <typeparam name="T">要返回的集合类型</typeparam>
        /// <param name="bgd">订单号</param>
        /// <returns>返回集合</returns>
        public IList<T> GetBgdInfo<T>(string _col, string bgd)
        {
            // With _col "bbh" the condition reads bgd_no=*1='value'; with any other _col it reads
            // bgd_no=<_col>='value'. Only bgd is escaped.
            string strSql = string.Format(@"select * FROM dlckbgd_fp WHERE bgd_no={0}{1}='{2}'",
                _col == "bbh" ? "" : _col, _col == "bbh" ? "*1" : "", EscapeSql(bgd));
            
            return dataOperate.QueryData<T>(strSql);
        }

        /// <summary>
        /// 获取发票信息
        /// </summary>
        /// <typeparam name="T">要返回的集合类型</typeparam>
        /// <param name="bgd">订单号</param>
        /// <returns>返回集合</returns>
        public IList<T> GetDlzmInfo<T>(string _col, string bgd)
        {
            // Uses the same bgd_no condition as GetBgdInfo inside the subquery. Under the E2000
            // system type the table becomes "DLZM f". Only frame_no values containing BB are kept,
            // newest cfzmid first.
            string strSql = string.Format(@"select * FROM DLZM{3} WHERE frame_no in(SELECT distinct frame_no FROM DLCKBGD_FP WHERE bgd_no={0}{1}='{2}') and frame_no LIKE  '%BB%' order by cfzmid DESC",
                _col == "bbh" ? "" : _col,
                _col == "bbh" ? "*1" : "", EscapeSql(bgd),
                GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.E2000 ? " f" : "");

            return dataOperate.QueryData<T>(strSql);
        }

        /// <summary>
        /// 拼接出更新字段的sql语句
        /// </summary>
        public string SetValus(string col, string value, string bgdnxcf)
        {
            string sql = string.Empty;
            string[] where = new string[]{
                string.Empty, col, " = ", value, " where ", bgdnxcf
            };

            // The pieces go to Util.DataFormatString in this order. Neither value nor bgdnxcf is
            // quoted or escaped here, so the caller supplies any quotes and the full condition.
            sql = Util.DataFormatString(where);            

            return sql;
        }

        /// <summary>
        /// 查询单据和发票
        /// </summary>
        public IList<T> SelectDkfpYkOrYdcCollection<T>()
        {
            // Keeps cmcode lines with no kpr, zfbz other than '2' and cf_no other than 3 or 6.
            // Each must have a DLCKBGD_FP row with the same bgd_no whose pl_flh, counting null as
            // '1', is not '2'. Grouping by every selected column folds duplicate lines into one.
            string strSql = 
                @"SELECT 
                        BGD_NO,
                        BGD_NX_NO,
                        BGD_CF_NO,
                        GHF_NSRSBH,
                        GHF_SWYYYH,
                        GHF_SWYYZH,
                        GHF_DZ,
                        GHF_DH,
                        JSHJ,
                        NSRZT,
                        TKLX,
                        ZSFS,
                        NSRQLX,
                        FPZL_DM,
                        KH_SWJG_DM,
                        XF_DM,
                        FPLSH,
                        FP_DM,
                        FP_NO
                    FROM 
                        CKBGD_FP_CMCODE d 
                    WHERE 
                        d.kpr is null and d.zfbz<>'2' AND 
                        exists (
                            SELECT bgd_no FROM DLCKBGD_FP WHERE BGD_NO=d.ywlsh and nvl(pl_flh,'1')<>'2'
                        ) AND d.CF_NO not in('3','6')
                    GROUP BY  
                        BGD_NO,BGD_NX_NO, BGD_CF_NO, GHF_NSRSBH,GHF_SWYYYH,GHF_SWYYZH,GHF_DZ,GHF_DH, 
                        TKLX, ZSFS,NSRQLX,FPZL_DM,KH_SWJG_DM,XF_DM,NSRZT,FPLSH,FP_DM,FP_NO, JSHJ";

            return dataOperate.QueryData<T>(strSql);
        }

        /// <summary>
        /// 拼接出发票信息的sql语句
        /// </summary>
        /// <param name="dr">要录入的发票信息</param>
        public string GetUpdSql(DataRow dr, string bgd_no, string nx_no, string cf_no)
        {
            string strSql = string.Empty;

            // Thirty columns take thirty values in the same order; the "\n" pieces only break
            // lines. The source columns NSRSBH, SWYYZH and SWYYYH fill the GHF_ columns. JSHJ is
            // HJJE plus HJSE, so "100" and "13" give '113'. BBH and bbzh both come from BB_BH
            // through Util.strToLen(…,2,'0'). dbr is a bare 0, and cf_no fills BGD_ZF_NO.
            string[] sql = new string[]{
                "insert into ckbgd_fp(fplsh,FP_DM,FP_NO,kprq,fp_mw,JYM,FPLX,KPR,FHR,SKR, GHF_NSRSBH,GHF_SWYYZH,GHF_SWYYYH,GHF_DZ,GHF_DH, XF_NSRSBH,XF_KHYH,XF_ZH,XF_DZ,XF_DH, JSHJ,SE,HJJE,BBH,dbr,BGD_NO, BGD_NX_NO, BGD_ZF_NO,FW, bbzh)values(",
                "'", EscapeSql(dr["FPLSH"].ToString()), "',","\n",
                "'", EscapeSql(dr["FP_DM"].ToString()), "',","\n",
                "'", EscapeSql(dr["FP_NO"].ToString()), "',","\n",
                "'", EscapeSql(dr["KPRQ"].ToString()), "',","\n",
                "'", EscapeSql(dr["FP_MW"].ToString()), "',","\n",
                "'", EscapeSql(dr["JYM"].ToString()), "',","\n",
                "'", EscapeSql(dr["FPLX"].ToString()), "', ",
                "'", EscapeSql(dr["KPR"].ToString()), "',",
                "'", EscapeSql(dr["FHR"].ToString()), "',",
                "'", EscapeSql(dr["SKR"].ToString()), "',","\n",

                "'", EscapeSql(dr["NSRSBH"].ToString()), "',",
                "'", EscapeSql(dr["SWYYZH"].ToString()), "',",
                "'", EscapeSql(dr["SWYYYH"].ToString()), "',",
                "'", EscapeSql(dr["GHF_DZ"].ToString()), "',",
                "'", EscapeSql(dr["GHF_DH"].ToString()), "',","\n",

                "'", EscapeSql(dr["XF_NSRSBH"].ToString()), "',",
                "'", EscapeSql(dr["XF_KHYH"].ToString()), "',",
                "'", EscapeSql(dr["XF_ZH"].ToString()), "',",
                "'", EscapeSql(dr["XF_DZ"].ToString()), "',",
                "'", EscapeSql(dr["XF_DH"].ToString()), "',","\n",  
                        
                "'", EscapeSql((dr["HJJE"].ToString().ToDecimal() + dr["HJSE"].ToString().ToDecimal()).ToString()), "',",
                "'", EscapeSql(dr["HJSE"].ToString()), "',",
                "'", EscapeSql(dr["HJJE"].ToString()), "',",
                "'", EscapeSql(Util.strToLen(dr["BB_BH"].ToString(),2,'0')), "',",
                 " 0,","'", EscapeSql(bgd_no), "',","'", EscapeSql(nx_no), "',","'", EscapeSql(cf_no), "',",

                "'", EscapeSql(dr["FW"].ToString()), "',",
                "'", EscapeSql(Util.strToLen(dr["BB_BH"].ToString(),2,'0')), "')",

            };
            strSql = Util.DataFormatString(sql);//考虑StringBuilder，由于动态替换需要不断拆卸字符串，故取消
            return strSql;
        }

        /// <summary>
        /// 判断票据能否不比对发票信息，直接更新到开票表中
        /// </summary>
        public string UpdateDeclarationInvoice(string fplsh, string fp_dm, string fp_no, string kprq, string fp_mw, string jym)
        {
            string sql = string.Empty;

            // fplsh is used twice: as the new fplsh value and as the ywlsh the update matches. The
            // statement is returned, not run.
            string[] where = new string[]{
                "update ckbgd_fp set fplsh='",
                EscapeSql(fplsh), "'," ,
                "fp_dm ='" , EscapeSql(fp_dm) , "'",
                ",fp_no ='" , EscapeSql(fp_no) , "'",
                ",kprq ='" , EscapeSql(kprq) , "'",
                ",fp_mw ='" , EscapeSql(fp_mw) , "'",
                ",jym ='" , EscapeSql(jym) , "' where ywlsh='" , EscapeSql(fplsh) , "'",
                };

            sql = Util.DataFormatString(where);            

            return sql;
        }

        #region ====发票查询公共查询方法===

        /// <summary>
        /// 查报关单中发票集合 获取集合
        /// </summary>
        /// <param name="swhere">条件串，不含where</param>
        public IList<Entities.InvoiceEntities.ckbgd_fp> GetCkbgdFpBgdInFplsh(string swhere)
        {
            // swhere is a bare condition without "where"; rows come back ordered by cf_no.
            string strSql = " select * from dlckbgd_fp where " + swhere + " order by cf_no ";
            return dataOperate.QueryData<Entities.InvoiceEntities.ckbgd_fp>(strSql);
        }

        /// <summary>
        /// 查对应结果
        /// </summary>
        public IList<T> QueryAllData<T>(List<string> condition, string tabName)
        {
            string strSql = "";
            StringBuilder sbd = new StringBuilder();
            string dwhere = "";//最外面的条件
            if (condition != null && condition.Count > 0)
            {
                foreach (string str in condition)
                {
                    // Each condition is wrapped as " and X ", and the trailing space of the last
                    // one is then removed. ["a=1","b=2"] becomes " and a=1  and b=2".
                    sbd.Append(string.Format(@" and {0} ", str));
                }
            }
            if (sbd.Length > 0) dwhere = sbd.Remove(sbd.Length - 1, 1).ToString();

            // Only "CKBGD_FP" builds a query: it self-joins on FPLSH to add FP_ZFBZ. Any other
            // tabName leaves strSql empty when it reaches QueryData.
            if (tabName == "CKBGD_FP")
            {
                strSql = @"select n.*,fp.FP_ZFBZ  from CKBGD_FP n left  join CKBGD_FP fp on n.FPLSH=fp.fplsh where 1=1 " + dwhere + @"";
            }
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

    }
}
