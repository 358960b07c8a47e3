/*
 * Builds Oracle SQL text and runs it through the one static dataOperate that every method shares;
 * no method here opens connections or holds other state. Get_Count_Ym reads per-month record
 * counts and Get_HZ_sbym reads the database's current month. ExecuteNonQueryData hands a batch of
 * statements straight through. Del_Ins_schx rebuilds a month's summary rows from yactyjsxhzb. The
 * *_sb_add pairs refresh local tables from tables reached over the ybbwdyhzrzk database link, and
 * they must clear the target before copying into it.
 */
namespace OnlineDeclarationAppAppBizLogic
{
    using DDIT.OnlineDeclare;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using EvmeBex;
    using ETRIMP_InterfaceClassLibraryLogic;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;

    public partial class FeedBackClassLibrary
    {
        #region 成员变量


        /// <summary>
        /// Static, so every instance of this partial class sends its SQL through the same object.
        /// </summary>
        private static readonly EvmeBex.DataOperate dataOperate = null;

        /*惠征接口需要转换的农合Ｊ码*/
        public List<string> jhOldField;
        /*惠征接口需要转换的社保Ｊ码*/
        public Dictionary<string, string> jhSbFieldDic;
        /*惠征接口需要转换的表外键*/
        public Dictionary<string, string> jhFkFieldDic;

        /*惠征接口需要转换的农合编码*/
        public List<string> hzOldField;

        /*惠征接口需要转换的社保编码*/
        public Dictionary<string, string> HzSbFieldMap;
        /*惠征接口需要转换的表外键*/
        public Dictionary<string, string> HzFkFieldMap;

        #endregion

        
        #region 申报批次统计相关

        /// <summary>
        /// 获取指定表的 申报月数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_Count_Ym(string tabName, string sb_ym, string col_sb_ym)
        {
            //record_num 除了批次总数，还有健康扶贫记录数、必免资助记录数
            string sql = "";
            // Three counts over rows whose col_sb_ym column equals sb_ym: all rows, rows with
            // ybcxlb='202', and rows with dm_jblzlb='02'. Each branch carries its own dmtype
            // literal ('11', '22', '33'), so UNION never merges two branches even when their
            // counts match. The outer select returns only record_num and drops zero counts. For
            // example, 10 rows with 3 of them at ybcxlb='202' and none at dm_jblzlb='02' give two
            // rows, 10 and 3. There is no ORDER BY, so row order is not fixed. col_sb_ym is
            // spliced in as a column name, and sb_ym is unquoted in the WHERE clause but quoted in
            // the select list.
            sql = "select record_num from ("
                + $@"select '11' as dmtype,count(1) as record_num,'{tabName}' as tab_name,'{sb_ym}' as sb_ym,{col_sb_ym} as sb_ym_sj from {tabName} where {col_sb_ym}={sb_ym}"
                + $@" union select '22' as dmtype,count(1) as record_num,'{tabName}' as tab_name,'{sb_ym}' as sb_ym,{col_sb_ym} as sb_ym_sj from {tabName} where {col_sb_ym}={sb_ym} and ybcxlb='202'"
                + $@" union select '33' as dmtype,count(1) as record_num,'{tabName}' as tab_name,'{sb_ym}' as sb_ym,{col_sb_ym} as sb_ym_sj from {tabName} where {col_sb_ym}={sb_ym} and dm_jblzlb='02' "
            + ") where record_num>0";
            // The caller gets an empty result when the month has no rows at all, because every
            // count is then zero and filtered out.
            return dataOperate.QueryData(sql);
        }
        #endregion
        #region 回执更新相关
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_HZ_sbym()
        {
            // Uses the database server's clock, not the client's. The result is six digits: a
            // four-digit year followed by a two-digit month, the same shape the sb_ym arguments
            // take elsewhere.
            string strSQL = @"select to_char(sysdate,'yyyyMM') from dual";
            return dataOperate.GetScalarData(strSQL).ToString();
        }
        #endregion
        #region 数据批量操作相关
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExecuteNonQueryData(string[] list) //批量处理
        {
            // Passes the whole array in one call and returns that call's bool unchanged.
            return dataOperate.ExecuteNonQuery(list);
        }
        #endregion
        #region 删除申报月数的数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Del_Ins_schx(string sb_ym, bool m_single = true)
        {
            // The delete and the insert are built as one string and sent together, so the delete
            // comes first in the text.
            string sqlStr = string.Empty;
            // 是否单次删除
            if (!m_single)
            {
                // With m_single false, the delete ends in a semicolon before the insert text is
                // appended; with the default true it does not.
                sqlStr = "delete from yactyjslschx where sb_ym=" + sb_ym + ";";
            }
            else
            {
                sqlStr = "delete from yactyjslschx where sb_ym=" + sb_ym + "";
            }
            // Every source count and amount is wrapped in NVL, so nulls become 0 before any
            // addition, such as abjbnum+abejbnum. Only yactyjsxhzb rows for the month whose bberr
            // is null or 0 are copied. The two dates come from the month's last day. Minus 14
            // lands in the same month (day 16 of a 30-day month), and trunc 'mm' brings that to
            // its day 1. Plus 14 lands on day 14 of the next month, which truncates to that
            // month's day 1. Both dates are formatted yyyy-mm-dd.
            sqlStr = sqlStr + "insert into yactyjslschx(successnum,failnum,totalnum,totalmoney,selfnum,selfmoeny,coordinatenum,coordinatemoeny,realpaynum,realpaymoney,overnum,overmoney,turncure,innernum,innermoney,nomnum,nommoney,outnum,outmoney,rollovernum,rollovermoney,turnpolicy,sb_ym,begindate,enddate) (select NVL(yssnum,0) yssnum,NVL(ysfnum,0) ysfnum,NVL(slznum,0) slznum,NVL(slzmoney,0) slzmoney,NVL(abjbnum,0)+NVL(abejbnum,0) abjbnum,NVL(abjbmoney,0)+NVL(abejbmoney,0) abjbmoney,NVL(tylwlbfnum,0) tylwlbfnum,NVL(tylwlbfmoney,0) tylwlbfmoney,NVL(dfzfjejgfnum,0)+NVL(dfzfjewfufynum,0) dfzfjejgfnum,NVL(dfzfjejgfmoney,0)+NVL(dfzfjewfufymoney,0) dfzfjejgfmoney,NVL(yjcs,0) yjcs,NVL(nynum,0) nynum,NVL(nymoney,0) nymoney,NVL(nmnum,0) nmnum,NVL(nmmoney,0) nmmoney,NVL(wsbrynum,0) wsbrynum,NVL(wsbrymoney,0) wsbrymoney,NVL(yjczjlbnum,0) yjczjlbnum,NVL(yjczjlbmoney,0) yjczjlbmoney,NVL(dkzlbnum,0) dkzlbnum,NVL(tiqszy,0) tiqszy,sb_ym,to_char(TrunC(last_day(to_date(sb_ym,'yyyymm'))-14,'mm'),'yyyy-mm-dd') kssj,to_char(TrunC(last_day(to_date(sb_ym,'yyyymm'))+14,'mm'),'yyyy-mm-dd') jssj from yactyjsxhzb where sb_ym=" + sb_ym + "" + "and(nvl(bberr,0) = 0));";
            // Both statements go to ExecuteSql in a single call.
            dataOperate.ExecuteSql(sqlStr);
        }
        #endregion

        #region 更新计划发送量
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_jhfpl_All()
        {
            string sql = "select count(1) from yactyjsgxjh where jhsbzt='50' and ncmysbztms='申报完成';";
            dataOperate.ExecuteSql(sql);
        }
        #endregion

        #region 更新单证申请基础信息表数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_dzsqInfo()
        {
            string strSQLTemplate = @"SELECT t.*, t.rowid FROM awmzdzsqzqqksydwryxxk t where  rownum <=1000  ";
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        #endregion
        #region 更新回执表数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_hzInfo(string sb_ym = "")
        {
            string strSQLTemplate = string.Empty;
            // The default "" takes the first branch. Null is not equal to "", so null takes the
            // else branch.
            if (sb_ym == "")
            {
                // rownum<1001 caps the result at 1000 rows, with no filter on month.
                strSQLTemplate = @"select t.*, t.rowid from yactyqqgxdyhzk t where rownum <1001";
            }
            else
            {
                strSQLTemplate = @"from yactyqqgxdyhzk t where t.sb_ym=" + sb_ym + "";
            }
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_hz_fbInfo(string sb_ym = "")
        {
            string strSQLTemplate = string.Empty;
            if (sb_ym == "")
            {
                // Every join key has its spaces stripped on both sides, so codes padded with
                // blanks still match. The LEFT JOINs keep each d row even when no t, bwljj or ns
                // row exists. ns is a second alias of the same GRJBXX table as d, matched on
                // foreign_id rather than LIST_ID, so its ACTION_CODE and LIST_ID are renamed with
                // _NS. DISTINCT removes the repeats that the multiple joins can produce.
                // rownum<1000 allows at most 999 rows, and Oracle applies it before ORDER BY, so
                // only those rows are sorted.
                strSQLTemplate = @"SELECT distinct REPLACE(d.ACTION_CODE,' ','') ACTION_CODE,REPLACE(d.LIST_ID,' ','') LIST_ID,REPLACE(d.foreign_id,' ','') foreign_id,replace(t.AA221,' ','') AA221,replace(t.AAZ011,' ','') AAZ011,t.PERSON_NAME,replace(t.CZRY,' ','') CZRY,replace(sbjlzt,' ','') sbjlzt,replace(bwljj.KH,' ','') bwljj_kh,replace(bwljj.KH_S,' ','') bwljj_kh_s,replace(ns.ACTION_CODE,' ','') ACTION_CODE_NS,replace(ns.LIST_ID,' ','') LIST_ID_NS FROM ybbwdyhz.TB_BWBHZXX_GRJBXX@ybbwdyhzrzk d LEFT JOIN ybbwdyhz.TB_DATA_TBBC_DJCZXX@ybbwdyhzrzk t ON REPLACE(d.LIST_ID,' ','') = REPLACE(t.AAZ011,' ','') LEFT JOIN ybbwdyhz.tb_bwbhzxx_bwljjdxx@ybbwdyhzrzk bwljj ON REPLACE(bwljj.part_list_id,' ','')  = REPLACE(t.AAZ011,' ','') LEFT JOIN ybbwdyhz.TB_BWBHZXX_GRJBXX@ybbwdyhzrzk ns on replace(ns.foreign_id,' ','')  = replace(t.AAZ011,' ','') WHERE rownum< 1000 ORDER BY foreign_id";
            }
            else
            {
                strSQLTemplate = @"from ybbwdyhz.tb_bwbhzxx_grjbxx@ybbwdyhzrzk t where t.sb_ym=" + sb_ym + "";
            }
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        #endregion
        #region 导入前清空表数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void qqsq_sb_add()
        {
            // The empty sb_ym deletes every row of yactyqqsqgrxx. Running this before Ins_qqsq
            // keeps the unfiltered copy from stacking onto earlier rows.
            this.Del_by_sb_ym("yactyqqsqgrxx", "");
            this.Ins_qqsq();
        }
        /// <summary>
        /// 按批次月删除所有跟SB_YM有关的相关表的内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Del_by_sb_ym(string tabName, string sb_ym)
        {
            // tabName is spliced in as a table name. An empty sb_ym leaves the statement with no
            // WHERE clause, which deletes every row in the table.
            string strSQLTemplate = "DELETE FROM " + tabName;
            if (sb_ym != "")
            {
                // sb_ym is appended unquoted, so it is compared as a number literal, for example
                // WHERE sb_ym=202401-style six-digit values.
                strSQLTemplate = strSQLTemplate + " WHERE sb_ym=" + sb_ym;
            }
            strSQLTemplate = strSQLTemplate + "";
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Ins_qqsq()
        {
            // Copies every row of the remote table over the ybbwdyhzrzk link, with no month
            // filter, into the same-named columns listed in the same order on both sides.
            string strSQLTemplate = @"insert into yactyqqsqgrxx(SB_YM, PERSON_NO, CARD_NO, PERSON_NAME, ORG_NO, FILE_STATE, C_TIME, G_TIME, D_TIME, T_TIMES, TYPE_IN, TYPE_DB, JOIN_TIME, JOIN_STATE, JOIN_REASON, JOIN_BACK, GJ_STATE, GJ_BACK, NY_STATE, NY_BACK, NEW_OLD, IS_PNCJB, IS_HT, IS_JRXD, YJFD_BKS_RKQY_STATE, YJFD_BKS_RKQY_BACK, YJFD_JB_STATE, YJFD_JB_BACK, YJFD_JB_BACK_MX, YJFD_JB_GD_STATE, YJFD_JB_GD_BACK, YJFD_JB_GD_BACK_MX, YJFD_JB_XWY_STATE, YJFD_JB_XWY_BACK, YJFD_JB_XWY_BACK_MX, YJFD_ZL_SZB_STATE, YJFD_ZL_SZB_BACK, YJFD_ZL_JBQ_STATE, YJFD_ZL_JBQ_BACK, YJFD_ZL_JBQ_BACK_MX, YJFD_ZL_GD_STATE, YJFD_ZL_GD_BACK, YJFD_ZL_JDB_STATE, YJFD_ZL_JDB_BACK, YJFD_ZL_FLB_STATE, YJFD_ZL_FLB_BACK, YJZYBYYZ_STATE, YJZYBYYZ_BACK, YJZYBYYZ_BACK_MX, YJZYQT_STATE, YJZYQT_BACK, YJZYQT_BACK_MX, YJZYTN_STATE, YJZYTN_BACK, YJZYGXY_STATE, YJZYGXY_BACK, YJZYAIDS_STATE, YJZYAIDS_BACK, YJZYAIDS_BACK_MX, YJZYGX_STATE, YJZYGX_BACK, YJZYGX_BACK_MX, YJZYTXB_STATE, YJZYTXB_BACK, YJZYTXB_BACK_MX, YJZYMJJB_STATE, YJZYMJJB_BACK, YJZYTXZB_STATE, YJZYTXZB_BACK, YJZYXB_STATE, YJZYXB_BACK, YJZYXB_BACK_MX, YJZY5YBC_STATE, YJZY5YBC_BACK, YJZ_ABJGRJB_STATE, YJZ_ABJGRJB_BACK, YJZ_YZJZ_STATE, YJZ_YZJZ_BACK, YJZ_DDGSXBSC_STATE, YJZ_DDGSXBSC_BACK, YJZ_GYJBZGSHS_STATE, YJZ_GYJBZGSHS_BACK, YJZ_JNBL_STATE, YJZ_JNBL_BACK, YJZ_JBZDDTFBZ_STATE, YJZ_JBZDDTFBZ_BACK, YJZ_XLQXT_STATE, YJZ_XLQXT_BACK, YJZ_XRCRQTCZ_STATE, YJZ_XRCRQTCZ_BACK) (select SB_YM, PERSON_NO, CARD_NO, PERSON_NAME, ORG_NO, FILE_STATE, C_TIME, G_TIME, D_TIME, T_TIMES, TYPE_IN, TYPE_DB, JOIN_TIME, JOIN_STATE, JOIN_REASON, JOIN_BACK, GJ_STATE, GJ_BACK, NY_STATE, NY_BACK, NEW_OLD, IS_PNCJB, IS_HT, IS_JRXD, YJFD_BKS_RKQY_STATE, YJFD_BKS_RKQY_BACK, YJFD_JB_STATE, YJFD_JB_BACK, YJFD_JB_BACK_MX, YJFD_JB_GD_STATE, YJFD_JB_GD_BACK, YJFD_JB_GD_BACK_MX, YJFD_JB_XWY_STATE, YJFD_JB_XWY_BACK, YJFD_JB_XWY_BACK_MX, YJFD_ZL_SZB_STATE, YJFD_ZL_SZB_BACK, YJFD_ZL_JBQ_STATE, YJFD_ZL_JBQ_BACK, YJFD_ZL_JBQ_BACK_MX, YJFD_ZL_GD_STATE, YJFD_ZL_GD_BACK, YJFD_ZL_JDB_STATE, YJFD_ZL_JDB_BACK, YJFD_ZL_FLB_STATE, YJFD_ZL_FLB_BACK, YJZYBYYZ_STATE, YJZYBYYZ_BACK, YJZYBYYZ_BACK_MX, YJZYQT_STATE, YJZYQT_BACK, YJZYQT_BACK_MX, YJZYTN_STATE, YJZYTN_BACK, YJZYGXY_STATE, YJZYGXY_BACK, YJZYAIDS_STATE, YJZYAIDS_BACK, YJZYAIDS_BACK_MX, YJZYGX_STATE, YJZYGX_BACK, YJZYGX_BACK_MX, YJZYTXB_STATE, YJZYTXB_BACK, YJZYTXB_BACK_MX, YJZYMJJB_STATE, YJZYMJJB_BACK, YJZYTXZB_STATE, YJZYTXZB_BACK, YJZYXB_STATE, YJZYXB_BACK, YJZYXB_BACK_MX, YJZY5YBC_STATE, YJZY5YBC_BACK, YJZ_ABJGRJB_STATE, YJZ_ABJGRJB_BACK, YJZ_YZJZ_STATE, YJZ_YZJZ_BACK, YJZ_DDGSXBSC_STATE, YJZ_DDGSXBSC_BACK, YJZ_GYJBZGSHS_STATE, YJZ_GYJBZGSHS_BACK, YJZ_JNBL_STATE, YJZ_JNBL_BACK, YJZ_JBZDDTFBZ_STATE, YJZ_JBZDDTFBZ_BACK, YJZ_XLQXT_STATE, YJZ_XLQXT_BACK, YJZ_XRCRQTCZ_STATE, YJZ_XRCRQTCZ_BACK from ybbwdyhz.tb_bwbhzxx_qqsqgrxx@ybbwdyhzrzk)";
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sqms_sb_add()
        {
            // Same clear-then-copy order as qqsq_sb_add: the whole of yactyqqsqfwms is emptied
            // before Ins_sqms refills it.
            this.Del_by_sb_ym("yactyqqsqfwms", "");
            this.Ins_sqms();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Ins_sqms()
        {
            // Like Ins_qqsq, this is an unfiltered full copy from the linked tb_bwbhzxx_qqsqfwxx
            // table, with matching column lists on both sides.
            string strSQLTemplate = @"insert into yactyqqsqfwms(SB_YM, ACTION_CODE, CARD_NO, PERSON_NO, PERSON_NAME, S_YM, ZHF, Z_SY, Z_CUN, Z_XIANG, XZQD, YYDJ, JJLX, KSBM, KSMC, YYBM, YYMC, FEES, IC_ZF, CLINIC_NO, IN_HIS_NO, LZ_DATE, DJRQ, JZLSH, Z_DATE, Z_DATE_BX, SSJB, DM_SJJB, Z_DATE_NATURE, SJJB, Z_UNIT_NAME, Z_UNIT_NATURE, Z_STATE, DM_SJCXLB) (select SB_YM, ACTION_CODE, CARD_NO, PERSON_NO, PERSON_NAME, S_YM, ZHF, Z_SY, Z_CUN, Z_XIANG, XZQD, YYDJ, JJLX, KSBM, KSMC, YYBM, YYMC, FEES, IC_ZF, CLINIC_NO, IN_HIS_NO, LZ_DATE, DJRQ, JZLSH, Z_DATE, Z_DATE_BX, SSJB, DM_SJJB, Z_DATE_NATURE, SJJB, Z_UNIT_NAME, Z_UNIT_NATURE, Z_STATE, DM_SJCXLB from ybbwdyhz.tb_bwbhzxx_qqsqfwxx@ybbwdyhzrzk)";
            dataOperate.ExecuteSql(strSQLTemplate);
        }
        #endregion
    }
}
