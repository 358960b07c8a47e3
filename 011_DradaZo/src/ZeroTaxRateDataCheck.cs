/*
 * Runs a fixed set of SQL checks against tax tables whose names end in the filing period and
 * gathers every hit into one DataTable. SCZeroRaxRateCheck builds a six-column table and passes it
 * through eight merge steps in a fixed order. Each step runs one query builder, merges the first
 * result table into the shared table, sets the BZ and SJLX column defaults and disposes the
 * result. Every builder reduces the period to digits with KeepDigits before splicing it into table
 * names and comparisons, and all SQL goes through the one static DataOperate. IsHaveZeroRaxRate
 * and GetSbCount are separate scalar counts.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Text;
using System.Data;


namespace DradaZo
{
    /// <summary>
    /// Holds no instance fields, so any instance behaves the same. Callers create one and call
    /// SCZeroRaxRateCheck, IsHaveZeroRaxRate or GetSbCount, and each builder can also be called
    /// alone to get one check's raw DataSet.
    /// </summary>
    public class ZeroTaxRateDataCheck
    {
        /// <summary>
        /// One DataOperate shared by every instance and by the static builders BuildTlhyQuery and
        /// BuildHtskQuery. All queries in this class run through it, so whatever state it keeps
        /// between calls is shared by them all.
        /// </summary>
        private static readonly DataOperate dataOperate = new DataOperate();

        /// <summary>
        /// 是否存在零税率申请，存在返回True
        /// </summary>
        /// <returns></returns>
        public bool IsHaveZeroRaxRate()
        {
            // Counts filing rows with sshjly '00', a dlcode other than 'I' and 'E', and a CZLX
            // other than '22' and '23'. Rows whose dlcode or CZLX is NULL are not counted, because
            // NOT IN and != against NULL are unknown in SQL, not true.
            string sql = "select count(1) from RT_Sb_Onlinesbd_S where sshjly = '00' and dlcode not in ('I','E') and CZLX !='22' and CZLX !='23'";
            // The count arrives as an object, is turned to text and is passed to
            // CommonFunctions.StrToBool. The returned bool therefore depends on how that helper
            // reads a count such as "0" or "12", not on a comparison made here.
            return CommonFunctions.StrToBool(dataOperate.GetDataScalar(sql).ToString());
        }

        /// <summary>
        /// 将数据表中所有零税率检测的数据表列出来 
        /// </summary>
        /// <param name="sbym">当前申报年月</param>
        /// <returns>列出来的数据表</returns>
        public DataTable SCZeroRaxRateCheck(string sbym)
        {
            // Any exception from column setup or from any of the eight steps lands in the catch
            // below, so one failing query discards everything gathered so far instead of returning
            // partial results.
            try
            {
                // The table starts with only the six columns below. DataTable.Merge adds the
                // columns the target lacks by default, so each step's query columns are appended
                // when it first merges rows. The returned schema is the union of the column sets
                // of every step that found rows.
                DataTable dt = new DataTable();
                //字段
                DataColumn dcSbzl = new DataColumn("SBZL"); dcSbzl.MaxLength = 10;
                // A MaxLength of -1 is the DataColumn default and means no limit, unlike the
                // limits of 10, 4 and 80 on SBZL, SKSSQ and YZSPM_MC.
                DataColumn dcNsrmc = new DataColumn("NSRMC"); dcNsrmc.MaxLength = -1;
                DataColumn dcSkssq = new DataColumn("SKSSQ"); dcSkssq.MaxLength = 4;
                DataColumn dcYzspmMc = new DataColumn("YZSPM_MC"); dcYzspmMc.MaxLength = 80;
                // BZ and SJLX have no length limit, and each merge step reassigns their
                // DefaultValue just before it merges. The variable dcGylx holds the SJLX column.
                DataColumn dcBz = new DataColumn("BZ");
                DataColumn dcGylx = new DataColumn("SJLX");

                // The adding order fixes these six as the first column positions; columns brought
                // in by later merges follow them.
                dt.Columns.Add(dcSbzl);
                dt.Columns.Add(dcNsrmc);
                dt.Columns.Add(dcSkssq);
                dt.Columns.Add(dcYzspmMc);
                dt.Columns.Add(dcBz);
                dt.Columns.Add(dcGylx);

                // The steps run in this order, and each adds its rows after those already
                // collected. Each step that finds rows overwrites the SJLX default, so the default
                // left on the returned table comes from the last such step: '9990000000004', then
                // '...037', '...040', '...041', '...040', and '...041' for the last three. A step
                // whose query returns no rows leaves the previous default and the schema
                // unchanged.
                MergeGjysRows(ref dt, sbym);
                sjyz_chk_hkys(ref dt, sbym);
                MergeKyqdRows(ref dt, sbym);
                MergeTlhyRows(ref dt, sbym);
                sjyz_chk_htys(ref dt, sbym);
                MergeHtskRows(ref dt, sbym);
                MergeYfsjRows(ref dt, sbym);
                MergeSyykRows(ref dt, sbym);
                return dt;
            }
            catch (Exception ex)
            {
                // The tag passed to the log is the same fixed text whichever step failed; only ex
                // itself can show which query threw.
                CommonFunctions.WriteExceptionLog(ex, "GetRM_VATINV0005DSByYBZLC7");

                // Callers must test for null. Null signals that a step threw, while a run where no
                // query found anything returns the six-column table with zero rows.
                return null;
            }

        }

        /// <summary>
        /// Runs BuildGjysQuery for the period and merges its first result table into dt, which is
        /// changed in place. The ref parameter is never used to reassign dt here, so the caller
        /// keeps the same table object. The other seven merge methods follow this same pattern.
        /// </summary>
        public void MergeGjysRows(ref DataTable dt, string sbym)
        {
            // The query runs before the try block. If it throws, there is nothing to dispose and
            // the exception goes straight to SCZeroRaxRateCheck's catch.
            DataSet ds = BuildGjysQuery(sbym);
            try
            {
                // Only Tables[0] is read. A null DataSet, a set with no tables and an empty first
                // table all leave dt, its schema and its column defaults untouched.
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The defaults are set only when rows are about to be merged. They stay on
                        // dt afterwards and apply to rows later created from dt that leave BZ or
                        // SJLX unset.
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000004";
                        // Merge copies the source rows into dt, so disposing ds in the finally
                        // block does not take them away. Merged rows keep the SJLX value their
                        // query produced.
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                // Runs whether Merge succeeded or threw; ds is null here only when the query
                // returned no DataSet.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds and runs a two-branch UNION ALL query for the period. The second branch, labelled
        /// '0635003', inner-joins the same filing subquery, has no industry join q, excludes
        /// taxpayers through a NOT EXISTS test on HY_DM, and outputs the literal '101' as
        /// DJZCLX_DM. UNION ALL names columns after the first branch and keeps duplicates. ORDER BY
        /// SJLX desc compares labels as text, so every '9990000000004' row precedes every '0635003'
        /// row because '9' sorts after '0'.
        /// </summary>
        public DataSet BuildGjysQuery(string sbym)
        {
            // Strips the period to its digits before it is spliced into table names such as
            // SB_YBNSR_ followed by the period; for example, "12-34 56" becomes "123456". Input
            // with no digits yields an empty string, so each table name below would end at the
            // underscore.
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                // The whole statement goes in through one AppendLine. The verbatim @ strings keep
                // their line breaks, so each SQL '--' comment ends at its own line and does not
                // swallow later clauses. In both branches, df keeps one invoice per nsrid, the one
                // with the highest fphm: given fphm 0003 and 0007, 0007 gets row number 1 and is
                // kept. SE is YYSR*0.1, so a YYSR of 5000 gives 500.
                strSql = new StringBuilder();

                // First branch, labelled '9990000000004', selects SB_YBNSR taxpayers with sbzl_dm
                // '15' and DJZCLX_DM '110'. Although a, q and dza are outer joins, the WHERE tests
                // a.ybzlc9 is not null and q.HY_DM is not null make both a filing match and an
                // industry match required. The test dza.nsrxh is null keeps only taxpayers found
                // in neither the SFJG nor the GLS view. q keeps only industries whose highest
                // szslv equals none of the listed rate texts.
                strSql.AppendLine(@" select null as BZ,'9990000000004' as SJLX,b.NSRMC,b.NSRZT,ZCDZ as ZCDZ_DM,DJZCLX_DM as DJZCLX_DM,df.FPHM,B.YYSR*0.1 as SE,zcdz as ZCDZ,B.DJZCLX_DM ,null as ZCDZ
from SB_YBNSR_" + sbym + @" b
left outer join 
( select ybzlc9 from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('" + Enu_ETRIMP_IP_BZ.增值性.增值税 + @"') and ybzlc7 not like '6%'  and yjly='1' 
   group by ybzlc9
 ) a on a.ybzlc9 = b.nsrxh 
 left outer join ( 
select GL_HBDM as HY_DM ,max(DMSM1) as HY_MC from GL_HY_DM_2005 where GL_HBDM in (
  select GL_HY_DM from (
select HY_DM,max(szslv) as maxsl,fplx as GL_HY_DM from (
select szd.*,fp.fplx from YJ_YJSZD_DM_VATINV szd
 inner join (select fplx,hy_dm from GL_SM_HYGLFPLX q group by fplx,hy_dm) fp
 on szd.hy_dm = fp.hy_dm
) q
group by hy_dm,fplx
) where maxsl != '0.3' and maxsl != '0.13' and maxsl != '0.1' and maxsl != '0.09' and maxsl != '0.06' and maxsl != '0.05' and maxsl != '0.03' and maxsl != '0.0'
)
GROUP BY GL_HBDM			
) q 
on q.HY_DM = b.HY_DM
 left outer join (select * from (select nsrid,fphm,fpje,row_number()over(partition by nsrid order by fphm desc ) as row_number from EPR_DZFPKJ_ZZS_" + sbym + @" where  (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') where row_number='1') df on b.nsrxh = df.nsrid
 left outer join (select loai,zl as ZCDZ ,NSRXH from BUS_ZCDZ_QDEF where qybj='Y') zcdz on b.NSRXH = zcdz.NSRXH --// 增加注册地址

 left outer join (select NSRXH from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @")  dza on b.nsrxh = dza.nsrxh-- //抓取小规模免税用户(--是否转登记)

where dza.nsrxh is null and a.ybzlc9 is not null 
and b.sbzl_dm='15'				
and q.HY_DM is not null	and DJZCLX_DM='110'

union all 

select null as BZ,'0635003' as SJLX, b.nsrmc,b.NSRZT,ZCDZ as ZCDZ_DM, DJZCLX_DM as DJZCLX_DM,df.fphm,B.YYSR*0.1 as SE,zcdz as ZCDZ,'101' as DJZCLX_DM ,null as ZCDZ
from SB_YBNSR_" + sbym + @" b
inner join
( select ybzlc9 from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('" + Enu_ETRIMP_IP_BZ.增值性.增值税 + @"') and ybzlc7 not like '6%' and yjly='1' 
  group by ybzlc9
) a on a.ybzlc9 = b.nsrxh 
  left outer join (select * from (select nsrid,fphm,fpje,row_number()over(partition by nsrid order by fphm desc ) as row_number from EPR_DZFPKJ_ZZS_" + sbym + @" where  (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') where row_number='1') df on b.nsrxh = df.nsrid
   left outer join (select loai,zl as ZCDZ ,NSRXH from BUS_ZCDZ_QDEF where qybj='Y') zcdz on b.NSRXH = zcdz.NSRXH --// 增加注册地址
 left outer join (select NSRXH from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @") dza on b.nsrxh = dza.nsrxh-- //抓取小规模免税用户(--是否转登记)
where dza.nsrxh is null and a.ybzlc9 is not null 
and b.sbzl_dm='15' and DJZCLX_DM='110'
and not exists (select nsrxh from SB_YBNSR_" + sbym + @"  C, (select HY_DM  from (select szd.*,fp.fplx from YJ_YJSZD_DM_VATINV szd inner join (select fplx,hy_dm from GL_SM_HYGLFPLX q group by fplx,hy_dm) fp on szd.hy_dm = fp.hy_dm ) q
	 GROUP BY GL_HBDM	) E where b.HY_DM=e.HY_DM)
and DJZCLX_DM='110'
order by SJLX desc
");
                // The cast throws InvalidCastException if Query yields an object other than a
                // DataSet; a null passes through as null and is handled by the merge method.
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Second step, for chk_hkys, in the same shape as MergeGjysRows.
        /// </summary>
        public void sjyz_chk_hkys(ref DataTable dt, string sbym)
        {
            DataSet ds = chk_hkys(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        // '9990000000037' is only the first of the four labels chk_hkys emits;
                        // merged rows keep whichever label their branch produced.
                        dt.Columns["SJLX"].DefaultValue = "9990000000037";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds four branches joined with UNION, each summing HJJE per seller/buyer group and
        /// keeping only groups with a positive total. UNION, unlike UNION ALL, drops rows that are
        /// identical in every column. The SJLX label differs per branch, though, so rows from
        /// different branches never collapse together. All four branches share the seller-name
        /// join, the period window and the seller control-code test; they differ in how HJJE is
        /// chosen and which industries qualify.
        /// </summary>
        public DataSet chk_hkys(string sbym)
        {
            // The digits-only period is used both as a table suffix and, unquoted, as a number
            // compared against text prefixes of skssq_q and skssq_z.
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // First branch, labelled '9990000000037'. SE in the result is the group's summed
                // HJJE, and SBZL_XF becomes a dt column when these rows are merged.
                strSql.AppendLine(" select null as BZ,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,'9990000000037' as SJLX,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF,sum(HJJE)	as SE");
                strSql.AppendLine(" from ");
                strSql.AppendLine("(");
                // DISTINCT runs before the outer SUM, so identical candidate rows count once: two
                // invoices with the same party fields and a C1_SE of 100 add 100, not 200. The
                // CASE passes C1_SE only for industries in the GL_HBJC group it tests, and 0
                // otherwise. Invoices from the second group allowed by the WHERE clause therefore
                // add only zeros and cannot by themselves lift a group above zero.
                strSql.AppendLine("select distinct a.NSRMC_XF,a.NSRMC_GF,a.NSRZT_GF,a.NSRZT_XF,a.ZCDZ_GF,a.ZCDZ_XF,a.DJZCLX_XF,a.SBZL_XF,	case when a.GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where GL_HBJC='农业') then C1_SE else 0 end as HJJE");

                // Invoice table for the same period, named from the digits-only period, so each
                // period reads its own table.
                strSql.AppendLine("from EPR_DZFPKJ_ZZS_" + sbym + @" a ");
                // Keeps only invoices whose seller name NSRMC_XF equals the name of a taxpayer
                // with sbzl_dm '15', ZCDZ '2', nsrzt '10' and no GLS-view entry. The match is by
                // name, not by NSRXH. The same join text recurs in all four branches.
                strSql.AppendLine("  inner join (select distinct nsrmc QYNSRMC from SB_YBNSR_" + sbym + @" where sbzl_dm='15'  AND ZCDZ='2' and nsrzt = '10' and not exists (select nsrxh from V_YBZZS_GLS_" + sbym + @" K where K.nsrxh=SB_YBNSR_" + sbym + @" .nsrxh )) c on a.NSRMC_XF=c.QYNSRMC ");
                // Period window: the digits must lie between the first six characters of skssq_q
                // and of skssq_z, and those two values must differ. With period 100003, a row
                // spanning 100001 to 100006 passes, while a row starting at 100004 fails. The
                // EXISTS test also requires the seller's NSRSBH_XF in SB_YBNSR with nsrzt '20' and
                // STATUS '21', and its kzbsdlxfp_dm in the period's control table with ysxm_dm
                // '31' and kzfs_dm '2' or '9'.
                strSql.AppendLine("where " + sbym + @" >= substr(skssq_q,1,6) and " + sbym + @" <= substr(skssq_z,1,6)   and a.skssq_q != a.skssq_z	and a.kjrq != '' and (a.yfpdm is null or a.yfpdm = 1) 
	and fplx = '02' 
and exists (select nsrxh from SB_YBNSR_" + sbym + @" O , (select kzbsdlxfp_dm,kzfs_dm from BUS_CZFS_W2040101_" + sbym + @" where nsrxh != '10' and ysxm_dm='31') U where a.NSRSBH_XF=O.nsrxh and O.nsrzt = '20' and O.STATUS ='21' and O.kzbsdlxfp_dm = U.kzbsdlxfp_dm and U.kzfs_dm in ('2','9')
)
and replace(YBZLC9,'*','') in (select distinct replace(ybzlc9,'*','') from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('07') and replace(ybzlc7,'*','') not like '6%' and yjly='1')
and a.GL_HYDM in (select distinct GL_HBDM from GL_HY_DM_2005 where GL_HBJC in ('农业', '畜牧业'))
and DJZCLX_XF='110'
)
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF
HAVING  sum(HJJE)>0

union

select null as BZ,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,'9990000000036' as SJLX,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF,sum(HJJE)	as SE
from 
(
select distinct a.NSRMC_XF,a.NSRMC_GF,a.NSRZT_GF,a.NSRZT_XF,a.ZCDZ_GF,a.ZCDZ_XF,a.DJZCLX_XF,a.SBZL_XF,	case when a.gl_hydm in (select distinct gl_sm_hy.gl_hb_dm from GL_SM_HY left join gl_sm_hy_gl on GL_SM_HY.gddm=GL_SM_HY_GL.GL_BZ_DM left join gl_sm_cszdgl on GL_SM_HY.cpdm=gl_sm_cszdgl.cpdm collate DATABASE_DEFAULT where gl_hb_dm not in (select GL_HBDM from GL_HY_DM_2005 where GL_HBJC='农业') and (gl_sm_cszdgl.bz != '非经营' or gl_sm_cszdgl.bz is null)) and C1_SE != 0 and sslxdm2 = 'A09' and a.gl_hydm not in ('5111','5112') then C1_SE else 0 end as HJJE

from EPR_DZFPKJ_ZZS_" + sbym + @" a ");
                // Second branch, labelled '9990000000036', reuses this name join and WHERE shape.
                // Its CASE above passes C1_SE only for industries from GL_SM_HY that are outside
                // the first branch's group and not marked '非经营' in gl_sm_cszdgl. The row must also
                // have a non-zero C1_SE, sslxdm2 'A09' and a code other than 5111 and 5112.
                // COLLATE DATABASE_DEFAULT on the cpdm join makes both sides compare under the
                // database collation.
                strSql.AppendLine("  inner join (select distinct nsrmc QYNSRMC from SB_YBNSR_" + sbym + @" where sbzl_dm='15'  AND ZCDZ='2' and nsrzt = '10' and not exists (select nsrxh from V_YBZZS_GLS_" + sbym + @" K where K.nsrxh=SB_YBNSR_" + sbym + @" .nsrxh )) c on a.NSRMC_XF=c.QYNSRMC ");

                // Same filters as the first branch, except that no industry group restricts
                // GL_HYDM here. replace(...,'*','') removes asterisks on both sides of the filing
                // test, so a stored '12*34' matches a filing value '1234'.
                strSql.AppendLine(@"where " + sbym + @" >= substr(skssq_q,1,6) and " + sbym + @" <= substr(skssq_z,1,6)   and a.skssq_q != skssq_z	and a.kjrq != '' and (a.yfpdm is null or a.yfpdm = 1) 
	and fplx = '02' 
and exists (select nsrxh from SB_YBNSR_" + sbym + @" O , (select kzbsdlxfp_dm,kzfs_dm from BUS_CZFS_W2040101_" + sbym + @" where nsrxh != '10' and ysxm_dm='31') U where a.NSRSBH_XF=O.nsrxh and O.nsrzt = '20' and O.STATUS ='21' and O.kzbsdlxfp_dm = U.kzbsdlxfp_dm and U.kzfs_dm in ('2','9') 
)
and replace(YBZLC9,'*','') in (select distinct replace(ybzlc9,'*','') from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('07') and replace(ybzlc7,'*','') not like '6%' and yjly='1' )
and DJZCLX_XF='110'
) group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF
HAVING  sum(HJJE)>0
union
select null as BZ,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,'9990000000035' as SJLX,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF,sum(HJJE)	as SE
 from ( 
select distinct a.NSRMC_XF,a.NSRMC_GF,a.NSRZT_GF,a.NSRZT_XF,a.ZCDZ_GF,a.ZCDZ_XF,a.DJZCLX_XF,a.SBZL_XF,	(C1_SE +C2_SE +C3_SE +C4_SE +C5_SE ) as HJJE ");
                // Third branch, labelled '9990000000035'. HJJE is C1_SE through C5_SE added
                // together, so a NULL in any of the five makes that row's HJJE NULL and SUM skips
                // it: 10+20+NULL+0+0 contributes nothing, not 30.
                strSql.AppendLine(" from EPR_DZFPKJ_ZZS_" + sbym + @" a ");
                strSql.AppendLine("  inner join (select distinct nsrmc QYNSRMC from SB_YBNSR_" + sbym + @" where sbzl_dm='15'  AND ZCDZ='2' and nsrzt = '10' and not exists (select nsrxh from V_YBZZS_GLS_" + sbym + @" K where K.nsrxh=SB_YBNSR_" + sbym + @" .nsrxh )) c on a.NSRMC_XF=c.QYNSRMC ");

                // Unlike the first two branches, this one excludes swjgzzjg_dm '5313', picks
                // industries by exact GL_HBMC names, and has its filing-list test only as a SQL
                // comment with no effect. One listed name ends in two full-width spaces, so only a
                // stored name with that exact padding matches it.
                strSql.AppendLine(@" where " + sbym + @" >= substr(skssq_q,1,6) and " + sbym + @" <= substr(skssq_z,1,6)   and a.skssq_q != skssq_z	and a.kjrq != '' and (a.yfpdm is null or a.yfpdm = 1) 
	and fplx = '02' and swjgzzjg_dm != '5313' 
and exists (select nsrxh from SB_YBNSR_" + sbym + @" O , (select kzbsdlxfp_dm,kzfs_dm from BUS_CZFS_W2040101_" + sbym + @" where nsrxh != '10' and ysxm_dm='31') U where a.NSRSBH_XF=O.nsrxh and O.nsrzt = '20' and O.STATUS ='21' and O.kzbsdlxfp_dm = U.kzbsdlxfp_dm and U.kzfs_dm in ('2','9')
)
--and replace(YBZLC9,'*','') in (select distinct replace(ybzlc9,'*','') from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('05') and replace(ybzlc7,'*','') not like '6%' )
and a.DJZCLX_XF='110'

and a.GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where GL_HBMC in ('燃气生产和供应业',
'电力、热力生产和供应　　',
'自来水生产和供应业',
'邮政业',
'电力、热力的生产和供应业',
'油气开采业',
'石油加工、炼焦及核燃料加工业'))

) group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF
	HAVING  sum(HJJE)>0

union

select null as BZ,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,'9990000000038' as SJLX,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF,sum(HJJE) as SE
 from ( 

select distinct a.NSRMC_XF,a.NSRMC_GF,a.NSRZT_GF,a.NSRZT_XF,a.ZCDZ_GF,a.ZCDZ_XF,a.DJZCLX_XF,a.SBZL_XF,	(C1_SE +C2_SE +C3_SE +C4_SE +C5_SE) as HJJE ");
                // Fourth branch, labelled '9990000000038', uses the same HJJE sum as the third,
                // with industries given as fixed GL_HYDM codes. Codes 5111 and 5112, excluded in
                // the second branch, are included here.
                strSql.AppendLine(" from EPR_DZFPKJ_ZZS_" + sbym + @" a ");
                strSql.AppendLine("  inner join (select distinct nsrmc QYNSRMC from SB_YBNSR_" + sbym + @" where sbzl_dm='15'  AND ZCDZ='2' and nsrzt = '10' and not exists (select nsrxh from V_YBZZS_GLS_" + sbym + @" K where K.nsrxh=SB_YBNSR_" + sbym + @" .nsrxh )) c on a.NSRMC_XF=c.QYNSRMC ");

                // Same WHERE shape as the third branch but without the swjgzzjg_dm test. ORDER BY
                // SJLX desc sorts the labels as text, giving the '...038' rows first, then
                // '...037', '...036' and '...035'.
                strSql.AppendLine(@" where " + sbym + @" >= substr(skssq_q,1,6) and " + sbym + @" <= substr(skssq_z,1,6)   and a.skssq_q != skssq_z	and a.kjrq != '' and (a.yfpdm is null or a.yfpdm = 1) 
	and fplx = '02' 
and exists (select nsrxh from SB_YBNSR_" + sbym + @" O , (select kzbsdlxfp_dm,kzfs_dm from BUS_CZFS_W2040101_" + sbym + @" where nsrxh != '10' and ysxm_dm='31') U where a.NSRSBH_XF=O.nsrxh and O.nsrzt = '20' and O.STATUS ='21' and O.kzbsdlxfp_dm = U.kzbsdlxfp_dm and U.kzfs_dm in ('2','9')
)
--and replace(YBZLC9,'*','') in (select distinct replace(ybzlc9,'*','') from RT_SB_ONLINESBD_S  where czlx in ('10','20','30') and dlcode = '02' and sbzl in ('05') and replace(ybzlc7,'*','') not like '6%' )
and a.DJZCLX_XF='110'

and a.GL_HYDM in  ('9120' ,'9121' ,'9122' ,'4512','4511','5111','5112')

) group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,ZCDZ_GF,ZCDZ_XF,DJZCLX_XF,SBZL_XF
	HAVING  sum(HJJE)>0
order by SJLX desc
");
                // Each returned row's SE holds its group's positive total; a group whose invoices
                // net to zero or less is absent from the result.
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Third step, for BuildKyqdQuery, in the same shape as MergeGjysRows.
        /// </summary>
        public void MergeKyqdRows(ref DataTable dt, string sbym)
        {
            DataSet ds = BuildKyqdQuery(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        // sjyz_chk_htys sets this same default again two steps later, and
                        // MergeTlhyRows changes it to '9990000000041' in between.
                        dt.Columns["SJLX"].DefaultValue = "9990000000040";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Eight UNION ALL branches in four pairs. In each pair, the first branch is labelled
        /// '9990000000040' or '9990000000039' and needs czlx '11' and kztslx '11'. The second is
        /// labelled '0640000' and needs czlx '12' plus a fixed SKSSQ_Q prefix instead. The pairs
        /// differ in industry and exclusions: four GL_HBMC names; one name with the f exclusion;
        /// GL_HYDM starting with '80' with NSRSBH_XF null; and '80' again with the CY, SFJG and GLS
        /// exclusions.
        /// </summary>
        public DataSet BuildKyqdQuery(string sbym)
        {
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // DISTINCT applies within each branch only. UNION ALL keeps repeats across
                // branches, so a taxpayer meeting both the '11' and the '12' branch of a pair
                // appears twice, once per label.
                strSql.AppendLine(" select distinct null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF from EPR_DZFPKJ_ZZS_" + sbym + @"  EPR1 ");
                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                // EPR2 is the same invoice table restricted to yfpdm null or 1, a non-empty kjrq
                // and fplx '02'. EPR1 survives only when a row there has the same nsrid and an
                // fphm equal to EPR1.id.
                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                // c is RT_SB_ONLINESBD_S matched on YBZLC7 with asterisks removed. A taxpayer with
                // several matching rows there repeats EPR1 rows, which DISTINCT then collapses.
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                // d and e are joined only to be tested for NULL below. That test removes taxpayers
                // listed in the period's CY view or in either the SFJG or the GLS view.
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                strSql.AppendLine("where b.sbzl_dm='15' ");
                // Same period window as in chk_hkys: the digits must fall between the
                // six-character prefixes of SKSSQ_Q and SKSSQ_Z, and those prefixes must differ.
                strSql.AppendLine(" and " + sbym + @" >= substr( SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");
                strSql.AppendLine("and czlx = '11' ");
                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");
                strSql.AppendLine(" and fplx = '02' ");
                // EPR1 itself must have NULL YFPDM, cjYF and XFPDM, which is stricter than the
                // yfpdm null-or-1 test applied to EPR2.
                strSql.AppendLine("and kjrq != '' and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null ");
                // Industries are chosen by matching GL_HBMC against four fixed names in
                // GL_HY_DM_2005.
                strSql.AppendLine("and GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where gl_hbmc in ('制造业','批发业','零售业','住宿和餐饮业'))and DJZCLX_XF='110'  and kztslx = '11' ");

                // This is the '0640000' partner of the branch above, with czlx '12'.
                strSql.AppendLine("union all select distinct null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  ");
                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                strSql.AppendLine("where b.sbzl_dm='15' ");
                strSql.AppendLine(" and " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");
                strSql.AppendLine("and czlx='12' ");
                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");
                strSql.AppendLine(" and fplx = '02' ");
                strSql.AppendLine("and kjrq != '' and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null ");
                // The LIKE pins SKSSQ_Q to one fixed six-digit prefix, the same for every period
                // passed in, in place of the kztslx test.
                strSql.AppendLine("and GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where gl_hbmc  in ('制造业','批发业','零售业','住宿和餐饮业')) and DJZCLX_XF='110'  and SKSSQ_Q like '201908%' ");

                // Second pair: a single GL_HBMC name, plus the f exclusion below.
                strSql.AppendLine("union all select distinct null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF from EPR_DZFPKJ_ZZS_" + sbym + @"  EPR1 ");
                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                // f lists taxpayers from the period's BUS_YPDJJSRD table with fplxdm not '41' or
                // '81', clzt 'Y', cdjzk77 at most 0, skssq_q equal to the period, skssq_z greater
                // as text, and wszt outside two fixed states. The f.NSRXHC7 is null test below
                // removes every taxpayer it lists.
                strSql.AppendLine("left outer join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') f on b.NSRXH=f.nsrxhc7 ");
                // Unlike the first pair, these two branches have no SKSSQ window test, so invoice
                // rows of any tax period in the period's table can pass.
                strSql.AppendLine("where b.sbzl_dm='15' ");
                strSql.AppendLine("and czlx='11' ");
                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");
                strSql.AppendLine("and fplx = '02' ");
                strSql.AppendLine("and kjrq != '' and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null ");
                strSql.AppendLine("and GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where gl_hbmc in ('建筑业'))and DJZCLX_XF='110'  and kztslx = '11' ");
                strSql.AppendLine("and f.NSRXHC7 is null ");

                strSql.AppendLine("union all select distinct null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  ");
                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') f on b.NSRXH=f.nsrxhc7 ");
                strSql.AppendLine("where b.sbzl_dm='15' ");
                strSql.AppendLine("and czlx='12' ");
                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");
                strSql.AppendLine("and fplx = '02' ");
                strSql.AppendLine("and kjrq != '' and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null ");
                strSql.AppendLine("and GL_HYDM in (select GL_HBDM from GL_HY_DM_2005 where gl_hbmc in ('建筑业'))and DJZCLX_XF='110'  and SKSSQ_Q like '201908%' ");
                strSql.AppendLine("and f.NSRXHC7 is null ");

                // Third pair: GL_HYDM must start with '80' and NSRSBH_XF must be NULL. b is
                // outer-joined here, and no CY, SFJG or GLS exclusion applies.
                strSql.AppendLine("union all select distinct null as BZ,'9990000000039' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1   ");
                strSql.AppendLine("left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                strSql.AppendLine("where b.sbzl_dm='15' ");
                strSql.AppendLine(" and " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");
                strSql.AppendLine("and czlx = '11' ");
                strSql.AppendLine("and NSRSBH_XF is null ");
                strSql.AppendLine("and GL_HYDM like '80%' and DJZCLX_XF='110'  and kztslx = '11' ");

                strSql.AppendLine("union all select distinct null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  ");
                strSql.AppendLine("left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");

                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");
                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");
                strSql.AppendLine("where b.sbzl_dm='15' ");
                strSql.AppendLine(" and " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");
                strSql.AppendLine("and czlx='12' ");
                strSql.AppendLine("and NSRSBH_XF is null ");
                strSql.AppendLine("and GL_HYDM like '80%' and DJZCLX_XF='110'  and SKSSQ_Q like '201908%' ");

                // Fourth pair: GL_HYDM starts with '80' again, with b inner-joined, the CY, SFJG
                // and GLS exclusions applied, and no NSRSBH_XF test.
                strSql.AppendLine("union all select distinct null as BZ,'9990000000039' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  ");

                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");

                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");

                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");

                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");

                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");

                strSql.AppendLine("where b.sbzl_dm='15' ");

                strSql.AppendLine(" and " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");

                strSql.AppendLine("and czlx = '11' ");

                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");

                strSql.AppendLine("and GL_HYDM like '80%' and DJZCLX_XF='110'  and kztslx = '11' ");

                strSql.AppendLine("union all select distinct null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF, ZCDZ_GF,ZCDZ_XF  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  ");

                strSql.AppendLine("inner join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");

                strSql.AppendLine("inner join (select id,fphm,fplx,nsrid from EPR_DZFPKJ_ZZS_" + sbym + @" where (yfpdm is null or yfpdm = 1) and kjrq != '' and  fplx='02') EPR2 on EPR1.id=EPR2.fphm and EPR1.nsrid=EPR2.nsrid ");

                strSql.AppendLine("inner join RT_SB_ONLINESBD_S c on replace(c.YBZLC7,'*','') = b.nsrxh ");

                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) d on b.nsrxh = d.nsrxh ");

                strSql.AppendLine("left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) e on b.nsrxh = e.nsrxh ");

                strSql.AppendLine("where b.sbzl_dm='15' ");

                strSql.AppendLine(" and " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z ");

                strSql.AppendLine("and czlx='12' ");

                strSql.AppendLine("and d.nsrxh is null and e.nsrxh is null");

                strSql.AppendLine("and GL_HYDM like '80%' and DJZCLX_XF='110'  and SKSSQ_Q like '201908%' ");
                // Labels sort as text, descending: the '9990000000040' rows come first, then
                // '9990000000039', then '0640000'.
                strSql.AppendLine(@"order by SJLX desc ");
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Fourth step, for BuildTlhyQuery; its rows bring every invoice column into dt.
        /// </summary>
        public void MergeTlhyRows(ref DataTable dt, string sbym)
        {
            // BuildTlhyQuery already returns DataSet, so this cast changes nothing.
            DataSet ds = (DataSet)BuildTlhyQuery(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000041";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Static, so it needs no instance; it still runs through the shared static dataOperate.
        /// </summary>
        public static DataSet BuildTlhyQuery(string sbym)
        {
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // Selects all invoice columns with EPR1.* plus b.nsrxh and DJZCLX_XF, so merging
                // this result adds the invoice table's columns to dt. c is filtered in its ON
                // clause, but the WHERE tests on c.qzqrsk and c.fplxdm reject invoices with no c
                // match, so the outer join acts as an inner one. Beyond that, only the period
                // window, DJZCLX_XF '110' and a fixed SKSSQ_Q prefix limit the invoices.
                strSql.AppendLine(@"select distinct null as BZ,'9990000000041' as SJLX,EPR1.*,b.nsrxh,DJZCLX_XF from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1 
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF 
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF  and c.sbfsdm='20' and c.klbmc like '%0.01%' and kzzt = 'N' and clzt in ('N','Y')
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and  c.qzqrsk='Y'  and c.fplxdm in ('41','81','26')
and DJZCLX_XF='110'  and SKSSQ_Q like '202108%'
order by SJLX desc
");
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Fifth step, for chk_htys. With MergeHtskRows, it is one of two steps whose rows carry a
        /// zdtz column, which dt gains when those rows arrive.
        /// </summary>
        public void sjyz_chk_htys(ref DataTable dt, string sbym)
        {
            DataSet ds = chk_htys(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000040";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Six UNION ALL branches, grouped per seller/buyer and taxpayer. The first two (zdtz 1)
        /// need the taxpayer in d and skssq_q equal to the period. The middle two (zdtz 2) need a
        /// filing row in a with czlx '12', dlcode '01' or '02' and FPZL_DM 82. The last two (zdtz
        /// 2) need both a and d, and skssq_q equal to the period. In each pair, the first branch
        /// tests sum(c2_se) and the second tests sum(c1_se).
        /// </summary>
        public DataSet chk_htys(string sbym)
        {
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // HAVING keeps a group only when its sum is positive: c2_se values of 30 and -30
                // total 0 and drop the group, while 30 and -10 keep it. d is the same BUS_YPDJJSRD
                // selection used as f in BuildKyqdQuery, but here an inner join requires the
                // taxpayer to be in it.
                strSql.AppendLine(@"select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,1 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1 
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') d on b.nsrxh=d.nsrxhc7
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z 
and fplx = '02' 
and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null and DJZCLX_XF ='110'	and skssq_q ='" + sbym + @"'
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000039' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,1 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') d on b.nsrxh=d.nsrxhc7
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z 
and fplx = '02' 
and EPR1.YFPDM is null and EPR1.cjYF is null and EPR1.XFPDM is null and DJZCLX_XF ='110'	and skssq_q ='" + sbym + @"'
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0 

union all select null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                // a is RT_SB_ONLINESBD_S matched on YBZLC7 with asterisks removed; its czlx and
                // dlcode tests follow below.
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh ");
                // The third branch excludes taxpayers in the CY view or in the SFJG or GLS views
                // through the NULL tests on c and d.
                strSql.AppendLine(@"left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) c on b.nsrxh = c.nsrxh
left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) d on b.nsrxh = d.nsrxh
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' and FPZL_DM=82
and DJZCLX_XF ='110' and a.czlx in ('12') and a.dlcode in ('01','02') and c.nsrxh is null and d.nsrxh is null
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF ");
                // The fourth branch joins the same views but tests neither, so they do not limit
                // it. A taxpayer listed in both SFJG and GLS gets two d rows, doubling each
                // invoice in sum(c1_se). That changes only the size of the total, not the sign
                // that HAVING checks.
                strSql.AppendLine("inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh ");
                strSql.AppendLine(@"left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) c on b.nsrxh = c.nsrxh
left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) d on b.nsrxh = d.nsrxh
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' and FPZL_DM=82
and DJZCLX_XF ='110' and a.czlx in ('12') and a.dlcode in ('01','02')
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0 

union all select null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
inner join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') d on b.nsrxh=d.nsrxhc7
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF ='110' and a.czlx in ('12') and a.dlcode in ('01','02')	and skssq_q ='" + sbym + @"'
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
inner join (select nsrxhc7 from BUS_YPDJJSRD_ZZS_" + sbym + @" where fplxdm not in ('41', '81')	and clzt='Y'	and cdjzk77 <=0	and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	and wszt != '已代开通用机打发票已上传'	and wszt != '已免税事项备案') d on b.nsrxh=d.nsrxhc7
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF ='110' and a.czlx in ('12') and a.dlcode in ('01','02')	and skssq_q ='" + sbym + @"'
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0" );

                // Sorted by label text descending, then by zdtz descending, so within one label
                // the zdtz 2 rows come first.
                strSql.AppendLine(@" order by SJLX desc,zdtz desc ");
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Sixth step, for BuildHtskQuery.
        /// </summary>
        public void MergeHtskRows(ref DataTable dt, string sbym)
        {
            DataSet ds = (DataSet)BuildHtskQuery(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000041";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Eight UNION ALL branches, grouped per seller/buyer and taxpayer, all with DJZCLX_XF
        /// '110' and the period window. The first two need a c row with clzt 'Y' and fplxdm '41',
        /// '81' or '26'. The next two need a filing row in a with czlx '10', '20' or '30' and
        /// FPZL_DM 82. The last four need a, but no c row with clzt 'Y', plus invoice-amount tests
        /// against WTS_SE1 or wts_se2.
        /// </summary>
        public static DataSet BuildHtskQuery(string sbym)
        {
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // First branch, labelled '9990000000041' with zdtz 2; the second adds the filing
                // join a and sets zdtz 1. Although c is outer-joined, the WHERE test on c.fplxdm
                // rejects invoices without a c match. sum(c1_se+c2_se) adds per row first, so a
                // row with c1_se 5 and c2_se NULL yields NULL and adds nothing to the total.
                strSql.AppendLine(@"select null as BZ, '9990000000041' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1 
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y'  
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and c.fplxdm in ('41','81','26') and sbfsdm='20' and klbmc like '%0.01%'
and DJZCLX_XF='110'	
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se+c2_se) > 0 

union all select null as BZ,'9990000000041' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,1 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y'
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and c.fplxdm in ('41','81','26') and sbfsdm='20' and klbmc like '%0.01%'
and DJZCLX_XF='110' 
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se+c2_se) > 0 

union all select null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF 
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh ");
                // Third branch, '0640000': the NULL tests on c and d below remove taxpayers in the
                // CY, SFJG or GLS views. a's czlx list here differs from the '12' used in
                // chk_htys.
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) c on b.nsrxh = c.nsrxh ");
                strSql.AppendLine(@"left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) d on b.nsrxh = d.nsrxh
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' and FPZL_DM=82
and DJZCLX_XF = '110'  and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03') and c.nsrxh is null and d.nsrxh is null
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF 
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh ");
                // Fourth branch, '9990000000040', joins the same views without testing them, so
                // they do not limit it.
                strSql.AppendLine("left outer join (select distinct nsrxh from V_YBZZS_CY_" + sbym + @" ) c on b.nsrxh = c.nsrxh ");
                // The last four branches keep invoices whose taxpayer has no c row with clzt 'Y',
                // with skssq_q equal to the period and skssq_z above it as text. The '0640000'
                // branches need hjje+sl above isnull(wts_se2,0); the '...040' branches need it
                // above WTS_SE1 with no NULL guard. So hjje 100 plus sl 13 gives 113, which passes
                // against a NULL wts_se2 but fails against a NULL WTS_SE1. The seventh and eighth
                // branches repeat the fifth and sixth without the qzqrsk 'Y' test, so every group
                // of the fifth or sixth appears again under the same label.
                strSql.AppendLine(@"left outer join (select nsrxh from V_YBZZS_SFJG_" + sbym + @" union all select nsrxh from V_YBZZS_GLS_" + sbym + @" ) d on b.nsrxh = d.nsrxh
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' and FPZL_DM=82
and DJZCLX_XF = '110'  and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03')
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0 

union all select null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y' 
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF = '110' and c.nsrxhc7 is null 
    and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03') 
    and (hjje + sl) > isnull(wts_se2,0) 
and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"' and qzqrsk = 'Y')	
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF 
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y' 
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF = '110' and c.nsrxhc7 is null 
    and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03')	
    and (hjje + sl) > WTS_SE1 
and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"' and qzqrsk = 'Y')	
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0 

union all select null as BZ,'0640000' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y' 
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF = '110' and c.nsrxhc7 is null 
    and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03') 
    and (hjje + sl) > isnull(wts_se2,0) 
and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c2_se) > 0 

union all select null as BZ,'9990000000040' as SJLX,b.nsrxh,NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,2 as zdtz  from EPR_DZFPKJ_ZZS_" + sbym + @" EPR1  
left outer join SB_YBNSR_" + sbym + @"  b on b.nsrxh = EPR1.NSRSBH_XF
inner join RT_SB_ONLINESBD_S a on replace(a.YBZLC7,'*','') = b.nsrxh 
left outer join BUS_YPDJJSRD_ZZS_" + sbym + @" c on c.nsrxhc7 = EPR1.NSRSBH_XF and clzt='Y' 
where " + sbym + @" >= substr(SKSSQ_Q,1,6) and " + sbym + @" <= substr(SKSSQ_Z,1,6) and SKSSQ_Q != SKSSQ_Z
and fplx = '02' AND FPZL_DM=82
and DJZCLX_XF = '110' and c.nsrxhc7 is null 
    and a.czlx in ('10','20','30') and a.dlcode in ('01','02','03')	
    and (hjje + sl) > WTS_SE1 
and (skssq_q ='" + sbym + @"' and skssq_z >'" + sbym + @"')	
group by NSRMC_XF,NSRMC_GF,NSRZT_GF,NSRZT_XF,DJZCLX_XF,ZCDZ_GF,ZCDZ_XF,b.nsrxh
having sum(c1_se) > 0" );

                // Same ordering as chk_htys: label text descending, then zdtz descending.
                strSql.AppendLine(@" order by SJLX desc,zdtz desc ");
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Seventh step, for BuildYfsjQuery; all its rows carry the label '9990000000041'.
        /// </summary>
        public void MergeYfsjRows(ref DataTable dt, string sbym)
        {
            DataSet ds = BuildYfsjQuery(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000041";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds one statement. Its inner set 'one' sums amounts per taxpayer, filer and period
        /// from the period's RT_DK_WHETHER_FJS table, matched by JGDM and YWPCH to
        /// TB_ALRITEC_BUS_BOR_FAMILY_INCOME records. 'one' is then left-joined to filed SJSE totals
        /// from RT_SB_ONLINESBD_S and to SB_YBNSR. It is kept only for NSRXH values of 15 to 20
        /// characters that a subquery over the layer and application tables returns and that have
        /// no SB_YBNSR row for the period.
        /// </summary>
        public DataSet BuildYfsjQuery(string sbym)
        {
            // Besides serving as the table suffix, the digits are split with substr: characters
            // one to four are compared with sbnf and characters five to six with sbyf, so '123456'
            // gives '1234' and '56'.
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // 'one' unions three arms by FA.ZT and FA.CLLX: '22' with '12', '23' with '10'
                // (needing a YW or MX match), and '23' with '22'. Each arm's A takes the period's
                // rows with nsrzt outside '21', '22', '25' and '30' one by one, and adds nsrzt
                // '30' rows summed per batch and cast to text. ZWRQ plus three years, written in
                // style 112 as yyyymmdd text, must sort after today's date. DATEDIFF from the
                // month built from BABND and BSYS to SKSSQ_Q must be at most 36: 36 passes, 37
                // fails.
                strSql.AppendLine(@" select null as BZ,'9990000000041' as SJLX,one.NSRXH,nsrmc,sb.NSRZT,sb.DJZCLX_DM,sb.ZCDZ 
    from 
( SELECT NSRXH,BSRXM,SKSSQ_Q,sum(SE1) as se1,sum(b.SJSE) AS SJSE,max(sb.nsrmc) as nsrmc,max(sb.nsrzt) as nsrzt,max(sb.DJZCLX_DM) as DJZCLX_DM ,max(sb.ZCDZ) as ZCDZ
                FROM (SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
                        UNION ALL 
                        SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA
                        WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='22' and FA.CLLX = '12' and CONVERT(varchar,DATEADD(yy,3, ZWRQ),112) > convert(varchar,getdate(),112)
                        AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 				
			GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ
		UNION ALL 
			SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
                        UNION ALL 
			SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA
                         LEFT JOIN YWJKXX_99999999 YW ON A.NSRXH = YW.NSRXH AND FA.YWPCH = YW.YJEM AND YW.YJDM IN ('R1103','R1103100','R1104100')
			 LEFT JOIN MX_SJJK_" + sbym + @" MX ON A.NSRXH = MX.NSRXH AND FA.YWPCH = MX.MXYWH AND MX.SKLXDM IN ('030100100') 
                        WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='23' AND FA.CLLX = '10' AND CONVERT(VARCHAR,DATEADD(yy,3, ZWRQ),112) > CONVERT(VARCHAR,GETDATE(),112)
                        AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 AND(YW.YWPCH IS NOT NULL OR MX.YWPCH IS NOT NULL)	
			GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ
		UNION ALL 
			SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
			UNION ALL 
				SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA											   
			WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='23' and FA.CLLX = '22' and CONVERT(varchar,DATEADD(yy,3, ZWRQ),112) > convert(varchar,getdate(),112)  and FA.ZT = '23'
			AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 
                        GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ) one 
                        LEFT JOIN (select CAST (SUM(SJSE) AS VARCHAR(50)) AS SJSE ,ybzlc9 ,ywpch from RT_SB_ONLINESBD_S WHERE SBZL IN ('" + Enu_ETRIMP_IP_BZ.企业所得税 + @"','" + Enu_ETRIMP_IP_BZ.个人所得税 + @"')  and sbnf = substr('" + sbym + @"',1,4) and sbyf = substr('" + sbym + @"',5,2) GROUP BY ybzlc9,ywpch 
) b ON b.ywpch=one.YWPCH and b.ybzlc9= one.NSRXH
left outer join sb_ybnsr_" + sbym + @" sb on one.nsrxh=sb.nsrxh where nsrxh in (select table2.nsrxh from  (select  DMMC1 from BUS_DMB_DMBM_W20605 where lmbm='HZ13') table1
inner join (SELECT null as Column19,'' AS Column20,'' AS Column21,'' AS Column22,LAYER_ST_REQYEAR.CTRL_ID, max(LAYER_ST_REQYEAR.LOGIC_ID) as nsrxh,LYINFO.TS_YWPCH,
     max(LYINFO.TS_SHXYDM) AS TS_SHXYDM,

	 MAX(LYINFO.TS_USERMZ) AS TS_USERMZ,
	 MAX(LYINFO.CZFSDM) AS CZFSDM,
	 MAX(LYINFO.SPECIAL_FIELD) AS SPECIAL_FIELD,
	 MAX(LYINFO.NAME),
     LYINFO.TS_USERBM ,
     LYINFO.TS_NSQXDM,

	

     MAX(LYINFO.BBZLDM) AS TS_BBZLDM,
     MIN(LYINFO.SKSSQ_Q) AS TS_SKSSQ_Q,
     MAX(LYINFO.SKSSQ_Z) AS TS_SKSSQ_Z,

     MAX(CASE LAYER_ST_REQYEAR.LAY_ID WHEN '政府采购I' THEN LYINFO.TS_KC ELSE 0 END) AS TS_KC,

     convert(INT,sum(CASE LAYER_ST_REQYEAR.LAY_ID WHEN '公益慈善组织' THEN LYINFO.QYYHSE ELSE 0 END)) QYYHSE,
	 CONVERT(INT,sum(LAYER_ST_REQYEAR.AMT)) AS TS_AMT,
	 CONVERT(INT,sum(LAYER_ST_REQYEAR.AMT))- IsNull((SELECT SUM(AMT) FROM TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR TB1 WHERE TB1.IS_YN <> '0' 
		AND TB1.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LAYER_ST_REQYEAR.LAY_ID = TB1.LAY_ID),0) AS REAL_YF,
		
		sum(LAYER_ST_REQYEAR.AMT)- IsNull((SELECT SUM(AMT) FROM TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR TB1 WHERE TB1.IS_YN <> '0' 
		AND TB1.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LAYER_ST_REQYEAR.LAY_ID = TB1.LAY_ID),0) AS REAL_YF1,
     

	 '' AS Column55,
     '' AS 受理窗口,
     (CASE(CASE WHEN LEFT(NSRBB, 1) = 'Y' THEN 
     LEFT(NSRBB, 
         (CASE WHEN (CHARINDEX('Y', 
                               (NSRBB)) = 0 ) 
               THEN 1000 
               ELSE CHARINDEX('Y', 
                              (NSRBB)) 
         END)-1) ELSE CASE 
	 WHEN LEFT(SFLX, 2) = '01' THEN '个人独资企业' 
     WHEN LEFT(SFLX, 2) = '02' THEN '合伙企业' 
     WHEN LEFT(SFLX, 2) = '03' THEN '企业' 
     WHEN LEFT(SFLX, 2) = '04' THEN '事业单位' 
     WHEN SFLX = NSRZZLX THEN '' ELSE NSRZZLX END END) WHEN '一般企业法人'
              THEN 
     '企业' WHEN '非企业法人机关'
              THEN 
     '机关' WHEN '工会组织' THEN '其他单位' WHEN '外国(地区)企业'
              THEN 
     '企业' WHEN '外国驻华机构'
              THEN 
     '企业' WHEN '社会团体' THEN '其他单位' WHEN '事业单位'
              THEN 
     '事业单位' WHEN '个人独资企业'
              THEN 
     '个人独资企业' WHEN '合伙企业'
              THEN '合 伙 企 业' WHEN '民办非企业单位'
              THEN 
     '其他单位' WHEN '基金会' THEN '其他单位' ELSE CASE WHEN 
     LEFT(NSRBB, 1) = 'Y' THEN LEFT(NSRBB, 
                                    (CASE WHEN 
                                          (CHARINDEX('Y', 
                                                     (NSRBB)) = 0 )
                                          THEN 1000 
                                          ELSE CHARINDEX('Y', 
                                                         (NSRBB)) END)-1) 
     ELSE CASE 
	 WHEN LEFT(SFLX, 2) = '01' THEN '个人独资企业' 
     WHEN LEFT(SFLX, 2) = '02' THEN '合伙企业' 
     WHEN LEFT(SFLX, 2) = '03' THEN '企业' 
     WHEN LEFT(SFLX, 2) = '04' THEN '事业单位' 
     WHEN SFLX = NSRZZLX THEN '' ELSE NSRZZLX END END END) AS 主体类型名称,
     '' AS Column33,
	 '' AS Column28,
     '' AS Column52,
     '' AS Column39,
     '' AS TS_QYMC,
     '' AS Column58,
     '' AS 最小化文书名称,
     '' AS Column42,
     '' AS Column59,
     '' AS Column60,
	 '' AS 文书主流程,
     '' AS 文书子流程,
     '' AS 数据权限号,
	 '' AS 关联文书信息,
     '' AS 退税文书信息,
     '' AS Column53,
     '' AS Column38,
     '' AS Column40,
	 '' AS Column48,
     '' AS Column43,
     '' AS Column45,
     '' AS Column46,
     CASE WHEN MIN(LYINFO.RPT_BBZLDM)IS NULL THEN '' ELSE CASE WHEN SUBSTRING(MIN(LYINFO.RPT_BBZLDM),
                                                               4,3) 
     = '103'
              THEN 
     substring(MAX(LYINFO.LRRQ), 1,10) ELSE 
     LEAD(MIN(LYINFO.RPT_BBZLDM), 1, 0) OVER(
     ORDER BY MIN(LYINFO.RPT_BBZLDM)) END END AS Column14,
     '' Column30,
	 '' Column32,
	 '' SQNRRK,
	 '' YWLSH,
	 '' JSZT,
	 '' SHZT,

	 '' ZZXTCNLRXXKC,
	 '' CKXTCNLRXXGX,
	 '' GXJPTRKZT,
	 '' GXTJTRKZT,
	 '' ZZXTCNLRXXFH,
	 '' SFTJYZH,
	 '' SFTJYZN,
	 '' LPCSZTBZ,
	 '' LPCSTJZT,
	 '' CLGCBZ,
	 '' HJFHJE,
	 '' HJFHSE,
	 '' WSSBWZCFXX,
	 '' WSSBJG,
	 '' KDJGCLR,
	 '' KDJGCLRXM,
	 '' KDJGMC,
	 '' JGNZRKZT,
	 '' JGNZRKSFHGZT_V1,
	 '' JGNZRKSFHGZT_V2,
	 '' NZXTSFHGZT_V1,
	 '' NZXTSFHGZT_V2,
	 '' NZXTSFHGZT_V3,
	 '' NZXTSFHGZT_V4,
	 '' NZXTSFHGZT_V5,
	 '' NZXTSFHGZT_V6,
	 '' GXZTSHZT_V7,
	 '' GXZTSHZT_V8,
	 '' NSRZT,
	 '' FPXDBZTZJE,
	 '' FPDYYSQBZJ,
	 '' FPDYZYYTHTSBZ,
	 '' SSFPQRFSBZ,
	 '' SSXXRFSBZ,
	 '' JZFKRQ,
	 '' FXYHTDBZ,
	 '' FXYHQYTJZBZ,
	 '' SFKXSC,
	 '' FXYHXXCCHZT,
	 '' WJQRZT,
	 '' DJFSDM,
	 '' SQLYDM,
	 '' BZ,
	 '' CBZT,
	 '' CWFZR,
	 '' CWFZRBZT,
	 '' YPLX,
	 '' CYHZH,
	 '' SPZT,
	 '' CSSBRYXM,
	 '' CSSBRYBZ,
	 '' CSSM,
	 '' CSSBRQ,
	 '' SUM1,
	 '' SUM2 
FROM TB_ALRITEC_LOGIC_LAYER_LAY LAYER_LAY 
INNER JOIN TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR 
        LAYER_ST_REQYEAR ON LAYER_ST_REQYEAR.LAY_ID = LAYER_LAY.LAY_ID 
        AND LAYER_ST_REQYEAR.IS_YN = '0' 
INNER JOIN TB_ALRITEC_LOGIC_LAYER_GRINFO LYINFO ON LYINFO.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LYINFO.RPT_SKYF = LAYER_ST_REQYEAR.YF 
        AND LYINFO.RPT_BBZLDM = LAYER_ST_REQYEAR.BBZLBM 
        AND LYINFO.LOGIC_ID = LAYER_ST_REQYEAR.LOGIC_ID 
        AND LYINFO.NSQXDM = LAYER_ST_REQYEAR.MM 
        AND LAYER_ST_REQYEAR.LAY_FLG = '1' 
        WHERE LYINFO.LRRQ< '28-12-2022 00:00:00' AND LAYER_ST_REQYEAR.YF NOT LIKE '%Q%' 
 GROUP BY LAYER_ST_REQYEAR.BBZLBM,LAYER_ST_REQYEAR.YF,LAYER_ST_REQYEAR.CTRL_ID,LYINFO.QSRQ,LYINFO.ZZRQ,LYINFO.TS_USERBM ,LYINFO.TS_NSQXDM,LYINFO.TS_YWPCH 
 UNION ALL SELECT null,'','','','',max(CTI.NSRXH) AS TS_USERBM,CL.NSRQXDM,CTI.YWPCH AS TS_YWPCH,max(CTI.SHXYDM) AS TS_SHXYDM,max(CTI.DECUSERDEF5) AS TS_USERMZ,'','' ,CTI.NAME,CTI.DEPT  AS SHZT ,CL.NSRQXDM AS TS_NSQXDM,
SUBSTRING(max(CASE WHEN cu.NIANDU = '3' THEN NIANDU ELSE LEAD(CU.NIANDU,1,0) OVER (ORDER BY CU.NIANDU) END),2,6)  AS TS_BBZLDM ,

CONVERT(CHAR(10),CTI.STA_DATE,120) AS TS_SKSSQ_Q ,convert(char(10),dateadd(day,-1,CTI.DEADLINE),110) AS TS_SKSSQ_Z , 


'' AS TS_KC ,
CONVERT(INT,sum(Case WHEN AMT = '' then '0' ELSE AMT END)) AS TS_AMT,
CONVERT(INT,sum(Case WHEN AMT = '' then '0' ELSE AMT END)) AS REAL_YF,
sum(Case WHEN AMT = '' then '0' ELSE AMT END) AS REAL_YF1,

'' AS Column55,
 '' AS 受理窗口,
'' AS Column24,
'' AS Column25,
'' AS 主体类型名称,
'' AS Column33,
'' AS Column28,
'' AS QYYHSE,
'' AS Column52,
'' AS Column39,
'' AS TS_QYMC,
'' AS Column58,
'' AS 最小化文书名称,
'' AS Column42,
'' AS Column59,
'' AS Column60,
'' AS 文书主流程,
'' AS 文书子流程,
'' AS 数据权限号,
'' AS 关联文书信息,
'' AS 退税文书信息,
'' AS Column53,
'' AS Column38,
'' AS Column40,
'' AS Column48,
'' AS Column43,
'' AS Column45,
'' AS Column46,
'' AS Column14,
'' Column30,
'' Column32,
'' SQNRRK,
'' YWLSH,
'' JSZT,
'' SHZT,
'' ZZXTCNLRXXKC,
'' CKXTCNLRXXGX,
'' GXJPTRKZT,
'' GXTJTRKZT,
'' ZZXTCNLRXXFH,
'' SFTJYZH,
'' SFTJYZN,
'' LPCSZTBZ,
'' LPCSTJZT,
'' CLGCBZ,
'' HJFHJE,
'' HJFHSE,
'' WSSBWZCFXX,
'' WSSBJG,
'' KDJGCLR,
'' KDJGCLRXM,
'' KDJGMC,
'' JGNZRKZT,
'' JGNZRKSFHGZT_V1,
'' JGNZRKSFHGZT_V2,
'' NZXTSFHGZT_V1,
'' NZXTSFHGZT_V2,
'' NZXTSFHGZT_V3,
'' NZXTSFHGZT_V4,
'' NZXTSFHGZT_V5,
'' NZXTSFHGZT_V6,
'' GXZTSHZT_V7,
'' GXZTSHZT_V8,
'' NSRZT,
'' FPXDBZTZJE,
'' FPDYYSQBZJ,
'' FPDYZYYTHTSBZ,
'' SSFPQRFSBZ,
'' SSXXRFSBZ,
'' JZFKRQ,
'' FXYHTDBZ,
'' FXYHQYTJZBZ,
'' SFKXSC,
'' FXYHXXCCHZT,
'' WJQRZT,
'' DJFSDM,
'' SQLYDM,
'' BZ,
'' CBZT,
'' CWFZR,
'' CWFZRBZT,
'' YPLX,
'' CYHZH,
'' SPZT,
'' CSSBRYXM,
'' CSSBRYBZ,
'' CSSM,
'' CSSBRQ,
'' SUM1,
'' SUM2 
from TB_ALRITEC_BUS_CTI_HSQ_APPLICATION_XZJKXX CA
left outer join TB_ALRITEC_BUS_COMM_CTI CTI on CA.CTRL_ID = CTI.CTRL_ID
LEFT JOIN 	TB_ALRITEC_BUS_COMM_SPECIAL_CL CL ON CTI.CTRL_ID = CL.CTRL_ID
LEFT JOIN 	TB_ALRITEC_BUS_COMM_SPECIAL_CU CU ON CTI.CTRL_ID = CU.CTRL_ID
where  CLSJ > '28-12-2022 00:00:00' AND CA.STA_DATE != CA.DEADLINE
group by CTI.NSRXH,CTI.NAME,CTI.STA_DATE,CTI.DEADLINE,CTI.YWPCH,CTI.SHXYDM,CTI.DECUSERDEF5,CTI.DEPT ,CL.NSRQXDM,CL.SFDZSWJ_IDXH) S ON year(CONVERT(CHAR(10),TS_SKSSQ_Q,120)) = left(S.SDNY,4) AND TS_USERBM = xydm )
and LEN(nsrxh) >=15 and LEN(nsrxh)<=20 and sb.nsrxh is null  ");
                // In the statement run here, the NSRXH subquery's UNION ALL pairs the layer half
                // and the application half column by column, taking names from the layer half. The
                // halves split at one fixed timestamp literal: layer rows entered before it,
                // application rows processed after it. REAL_YF is the summed AMT minus the AMT of
                // rows with the same CTRL_ID and LAY_ID whose IS_YN is not '0'; ISNULL turns no
                // such rows into 0. So 1000 requested with 300 elsewhere gives 700.
                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// Last step, for BuildSyykQuery. When it finds rows, its '9990000000041' default is the
        /// one left on the returned table.
        /// </summary>
        public void MergeSyykRows(ref DataTable dt, string sbym)
        {
            DataSet ds = BuildSyykQuery(sbym);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Columns["BZ"].DefaultValue = "";
                        dt.Columns["SJLX"].DefaultValue = "9990000000041";
                        dt.Merge(ds.Tables[0]);
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Two UNION ALL branches. The first reads ygkcjk_99999999 rows with zjlx '11' and cjrq at
        /// or after a fixed literal, excluding batches found in the period's MX_SJJK table. The
        /// second, labelled '0640000', repeats BuildYfsjQuery's 'one' set with these differences:
        /// its first arm also tests FA.cllx in '11' or '12'; layer rows need a YF containing 'Q'
        /// and a LAY_TYPE other than 'N'; application rows have no STA_DATE versus DEADLINE test;
        /// and no test drops taxpayers that have an SB_YBNSR row.
        /// </summary>
        public DataSet BuildSyykQuery(string sbym)
        {
            sbym = KeepDigits(sbym);
            StringBuilder strSql;
            {
                strSql = new StringBuilder();

                // In the first branch, cjqrjkdzh must not be an MXYWH whose SZMXDM starts with a
                // listed six-digit prefix, unless that SZMXDM is a GL_YSHJKM_DM code of the prefix
                // with '1' or '2' in DMSM5. It also must not be a ywpch whose SZMXDM is a listed
                // righttypecode with a yjdm starting '101'. If either NOT IN subquery returns a
                // NULL, the test is unknown for every row and the branch returns nothing. a1 feeds
                // no active condition or output column, so it only repeats a2 rows, once per
                // matching a1 group.
                strSql.AppendLine(@" select ['BZ'] = null, '9990000000041' as SJLX,a2.nsrxh,a2.nsrmc,a2.nsrzt,a2.djzclx_dm,a2.zcdz from ygkcjk_99999999 a2
left outer join (select replace(ybzlc7,'*','') as ybzlc7,replace(ybzlc9,'*','') as ybzlc9,replace(ywpch,'*','') as ywpch,ZFBZ from RT_SB_ONLINESBD_S group by replace(ybzlc9,'*',''),replace(ywpch,'*',''),ZFBZ,replace(ybzlc7,'*','')) a1 on a2.cjqrjkdzh=a1.ywpch  
where a2.cjrq >='2019-09-01' 
 and a2.zjlx ='11'   
   -- and CONVERT(INT,sbyf) - CONVERT(INT,RIGHT(a2.skssqq,2)) > 0 
  -- and a2.yjfs='0' and a1.ybzlc7 is null and right(a2.wszt,3)='待打印'
and cjqrjkdzh not in (
select distinct MXYWH from MX_SJJK_" + sbym + @" where 
(substring(SZMXDM,1,6)='101169' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101169%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101170' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101170%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101171' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101171%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101172' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101172%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101173' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101173%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101174' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101174%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101175' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101175%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101270' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101270%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101272' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101272%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101274' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101274%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
or (substring(SZMXDM,1,6)='101367' and SZMXDM not in (select GL_YSHJKM_DM from GL_YSHJKM_DM_2014 where GL_YSHJKM_DM like '101367%' and (DMSM5 like '%1%' or DMSM5 like '%2%')))
) -- and a2.yjfs in ('0','1')
and cJqrJKDZH not in (select  ywpch from MX_SJJK_" + sbym + @" where SZMXDM in (select righttypecode from mr_bus_right_199901 where billtypecode in (select billtypecode from mr_bus_billtype)) and yjdm like '101%')
union all
select NULL as BZ,'0640000' as SJLX,b.nsrxh, NSRMC_XF, b.NSRZT, DJZCLX_DM, ZCDZ 
from 
( SELECT NSRXH,BSRXM,SKSSQ_Q,sum(SE1) as se1,sum(b.SJSE) AS SJSE,max(sb.nsrmc) as nsrmc,max(sb.nsrzt) as nsrzt,max(sb.DJZCLX_DM) as DJZCLX_DM ,max(sb.ZCDZ) as ZCDZ
                FROM (SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
                        UNION ALL 
                        SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA
                        WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='22' and FA.CLLX = '12' and CONVERT(varchar,DATEADD(yy,3, ZWRQ),112) > convert(varchar,getdate(),112) and FA.cllx in ('11','12')
                        AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 
			GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ
                UNION ALL 
                        SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
                        UNION ALL 
                        SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA
                         LEFT JOIN YWJKXX_99999999 YW ON A.NSRXH = YW.NSRXH AND FA.YWPCH = YW.YJEM AND YW.YJDM IN ('R1103','R1103100','R1104100')
			 LEFT JOIN MX_SJJK_" + sbym + @" MX ON A.NSRXH = MX.NSRXH AND FA.YWPCH = MX.MXYWH AND MX.SKLXDM IN ('030100100') 
                        WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='23' AND FA.CLLX = '10' AND CONVERT(VARCHAR,DATEADD(yy,3, ZWRQ),112) > CONVERT(VARCHAR,GETDATE(),112)
                        AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 AND(YW.YWPCH IS NOT NULL OR MX.YWPCH IS NOT NULL)	
			GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ
		UNION ALL 
			SELECT A.NSRXH,BSRXM,SKSSQ_Q,YWPCH,LRRQ,SUM (SE1) AS SE1
                        FROM (SELECT distinct nsrxh,nsrzt,BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,
                                                CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 + '-' 
								WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 + '-' 
								WHEN '2' THEN KCJE1+KCJE2+KCJE3 END AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt != '21' and nsrzt != '22' and nsrzt != '25' and nsrzt != '30' and nsrsbh != ''
                        UNION ALL 
				SELECT distinct nsrxh,nsrzt, BSR AS BSRXM,SKSSQ_Q,YWPCH,LRRQ,CAST(SUM (CASE LX WHEN '0' THEN XSMZJC1+XSMZJC2 WHEN '1' THEN JTFY1+JTFY2+JTFY3+JTFY4+JTFY5 WHEN '2' THEN KCJE1+KCJE2+KCJE3 END) AS VARCHAR(50)) AS SE1
                                FROM [RT_DK_WHETHER_FJS_" + sbym + @"_S]
                                WHERE SKSSQ_Q = '" + sbym + @"' and nsrzt = '30' and nsrsbh != '' GROUP BY NSRXH,BSR,SKSSQ_Q,YWPCH,LRRQ) A , 
                        TB_ALRITEC_BUS_BOR_FAMILY_INCOME FA											   
			WHERE A.NSRXH = FA.JGDM AND A.YWPCH = FA.YWPCH AND FA.ZT ='23' and FA.CLLX = '22' and CONVERT(varchar,DATEADD(yy,3, ZWRQ),112) > convert(varchar,getdate(),112)  and FA.ZT = '23'
			AND DATEDIFF(MONTH,FA.BABND+'-'+FA.BSYS, A.SKSSQ_Q) <= 36 
                        GROUP BY A.NSRXH,A.BSRXM,A.SKSSQ_Q,A.YWPCH,A.LRRQ) one 
                        LEFT JOIN (select CAST (SUM(SJSE) AS VARCHAR(50)) AS SJSE ,ybzlc9 ,ywpch from RT_SB_ONLINESBD_S WHERE SBZL IN ('" + Enu_ETRIMP_IP_BZ.企业所得税 + @"','" + Enu_ETRIMP_IP_BZ.个人所得税 + @"')  and sbnf = substr('" + sbym + @"',1,4) and sbyf = substr('" + sbym + @"',5,2) GROUP BY ybzlc9,ywpch 
) b ON b.ywpch=one.YWPCH and b.ybzlc9= one.NSRXH
left outer join sb_ybnsr_" + sbym + @" sb on one.nsrxh=sb.nsrxh where nsrxh in (select table2.nsrxh from  (select  DMMC1 from BUS_DMB_DMBM_W20605 where lmbm='HZ13') table1
inner join (SELECT null as Column19,'' AS Column20,'' AS Column21,'' AS Column22,LAYER_ST_REQYEAR.CTRL_ID, max(LAYER_ST_REQYEAR.LOGIC_ID) as nsrxh,LYINFO.TS_YWPCH,
     max(LYINFO.TS_SHXYDM) AS TS_SHXYDM,

	 MAX(LYINFO.TS_USERMZ) AS TS_USERMZ,
	 MAX(LYINFO.CZFSDM) AS CZFSDM,
	 MAX(LYINFO.SPECIAL_FIELD) AS SPECIAL_FIELD,
	 MAX(LYINFO.NAME),
     LYINFO.TS_USERBM ,
     LYINFO.TS_NSQXDM,

	-- CTI.NAME,

     MAX(LYINFO.BBZLDM) AS TS_BBZLDM,
     MIN(LYINFO.SKSSQ_Q) AS TS_SKSSQ_Q,
     MAX(LYINFO.SKSSQ_Z) AS TS_SKSSQ_Z,

     MAX(CASE LAYER_ST_REQYEAR.LAY_ID WHEN '政府采购I' THEN LYINFO.TS_KC ELSE 0 END) AS TS_KC,

     convert(INT,sum(CASE LAYER_ST_REQYEAR.LAY_ID WHEN '公益慈善组织' THEN LYINFO.QYYHSE ELSE 0 END)) QYYHSE,
	 CONVERT(INT,sum(LAYER_ST_REQYEAR.AMT)) AS TS_AMT,
	 CONVERT(INT,sum(LAYER_ST_REQYEAR.AMT))- IsNull((SELECT SUM(AMT) FROM TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR TB1 WHERE TB1.IS_YN <> '0' 
		AND TB1.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LAYER_ST_REQYEAR.LAY_ID = TB1.LAY_ID),0) AS REAL_YF,
		
		sum(LAYER_ST_REQYEAR.AMT)- IsNull((SELECT SUM(AMT) FROM TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR TB1 WHERE TB1.IS_YN <> '0' 
		AND TB1.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LAYER_ST_REQYEAR.LAY_ID = TB1.LAY_ID),0) AS REAL_YF1,
     

	 '' AS Column55,
     '' AS 受理窗口,
     (CASE(CASE WHEN LEFT(NSRBB, 1) = 'Y' THEN LEFT(NSRBB, 
         (CASE WHEN (CHARINDEX('Y', 
                               (NSRBB)) = 0 ) 
               THEN 1000 
               ELSE CHARINDEX('Y', 
                              (NSRBB)) 
         END)-1) ELSE CASE WHEN LEFT(SFLX, 2) = '01' THEN '个人独资企业' 
     WHEN LEFT(SFLX, 2) = '02' THEN '合伙企业' 
     WHEN LEFT(SFLX, 2) = '03' THEN '企业' 
     WHEN LEFT(SFLX, 2) = '04' THEN '事业单位' 
     WHEN SFLX = NSRZZLX THEN '' ELSE NSRZZLX END END) WHEN '一般企业法人'
              THEN 
     '企业' WHEN '非企业法人机关'
              THEN 
     '机关' WHEN '工会组织' THEN '其他单位' WHEN '外国(地区)企业'
              THEN 
     '企业' WHEN '外国驻华机构'
              THEN 
     '企业' WHEN '社会团体' THEN '其他单位' WHEN '事业单位'
              THEN 
     '事业单位' WHEN '个人独资企业'
              THEN 
     '个人独资企业' WHEN '合伙企业'
              THEN '合 伙 企 业' WHEN '民办非企业单位'
              THEN 
     '其他单位' WHEN '基金会' THEN '其他单位' ELSE CASE WHEN 
     LEFT(NSRBB, 1) = 'Y' THEN LEFT(NSRBB, 
                                    (CASE WHEN 
                                          (CHARINDEX('Y', 
                                                     (NSRBB)) = 0 )
                                          THEN 1000 
                                          ELSE CHARINDEX('Y', 
                                                         (NSRBB)) END)-1) 
     ELSE CASE 
WHEN LEFT(SFLX, 2) = '01' THEN '个人独资企业' 
     WHEN LEFT(SFLX, 2) = '02' THEN '合伙企业' 
     WHEN LEFT(SFLX, 2) = '03' THEN '企业' 
     WHEN LEFT(SFLX, 2) = '04' THEN '事业单位' 
     WHEN SFLX = NSRZZLX THEN '' ELSE NSRZZLX END END END) AS 主体类型名称,
     '' AS Column33,
	 '' AS Column28,
     '' AS Column52,
     '' AS Column39,
     '' AS TS_QYMC,
     '' AS Column58,
     '' AS 最小化文书名称,
     '' AS Column42,
     '' AS Column59,
     '' AS Column60,
	 '' AS 文书主流程,
     '' AS 文书子流程,
     '' AS 数据权限号,
	 '' AS 关联文书信息,
     '' AS 退税文书信息,
     '' AS Column53,
     '' AS Column38,
     '' AS Column40,
	 '' AS Column48,
     '' AS Column43,
     '' AS Column45,
     '' AS Column46,
     CASE WHEN MIN(LYINFO.RPT_BBZLDM)IS NULL THEN '' ELSE CASE WHEN SUBSTRING(MIN(LYINFO.RPT_BBZLDM),
                                                               4,3) 
     = '103'
              THEN 
     substring(MAX(LYINFO.LRRQ), 1,10) ELSE 
     LEAD(MIN(LYINFO.RPT_BBZLDM), 1, 0) OVER(
     ORDER BY MIN(LYINFO.RPT_BBZLDM)) END END AS Column14,
     '' Column30,
	 '' Column32,
	 '' SQNRRK,
	 '' YWLSH,
	 '' JSZT,
	 '' SHZT,

	 '' ZZXTCNLRXXKC,
	 '' CKXTCNLRXXGX,
	 '' GXJPTRKZT,
	 '' GXTJTRKZT,
	 '' ZZXTCNLRXXFH,
	 '' SFTJYZH,
	 '' SFTJYZN,
	 '' LPCSZTBZ,
	 '' LPCSTJZT,
	 '' CLGCBZ,
	 '' HJFHJE,
	 '' HJFHSE,
	 '' WSSBWZCFXX,
	 '' WSSBJG,
	 '' KDJGCLR,
	 '' KDJGCLRXM,
	 '' KDJGMC,
	 '' JGNZRKZT,
	 '' JGNZRKSFHGZT_V1,
	 '' JGNZRKSFHGZT_V2,
	 '' NZXTSFHGZT_V1,
	 '' NZXTSFHGZT_V2,
	 '' NZXTSFHGZT_V3,
	 '' NZXTSFHGZT_V4,
	 '' NZXTSFHGZT_V5,
	 '' NZXTSFHGZT_V6,
	 '' GXZTSHZT_V7,
	 '' GXZTSHZT_V8,
	 '' NSRZT,
	 '' FPXDBZTZJE,
	 '' FPDYYSQBZJ,
	 '' FPDYZYYTHTSBZ,
	 '' SSFPQRFSBZ,
	 '' SSXXRFSBZ,
	 '' JZFKRQ,
	 '' FXYHTDBZ,
	 '' FXYHQYTJZBZ,
	 '' SFKXSC,
	 '' FXYHXXCCHZT,
	 '' WJQRZT,
	 '' DJFSDM,
	 '' SQLYDM,
	 '' BZ,
	 '' CBZT,
	 '' CWFZR,
	 '' CWFZRBZT,
	 '' YPLX,
	 '' CYHZH,
	 '' SPZT,
	 '' CSSBRYXM,
	 '' CSSBRYBZ,
	 '' CSSM,
	 '' CSSBRQ,
	 '' SUM1,
	 '' SUM2 
FROM TB_ALRITEC_LOGIC_LAYER_LAY LAYER_LAY 
INNER JOIN TB_ALRITEC_LOGIC_LAYER_ST_REQYEAR 
        LAYER_ST_REQYEAR ON LAYER_ST_REQYEAR.LAY_ID = LAYER_LAY.LAY_ID 
        AND LAYER_ST_REQYEAR.IS_YN = '0' 
INNER JOIN TB_ALRITEC_LOGIC_LAYER_GRINFO LYINFO ON LYINFO.CTRL_ID = LAYER_ST_REQYEAR.CTRL_ID 
		AND LYINFO.RPT_SKYF = LAYER_ST_REQYEAR.YF 
        AND LYINFO.RPT_BBZLDM = LAYER_ST_REQYEAR.BBZLBM 
        AND LYINFO.LOGIC_ID = LAYER_ST_REQYEAR.LOGIC_ID 
        AND LYINFO.NSQXDM = LAYER_ST_REQYEAR.MM 
        AND LAYER_ST_REQYEAR.LAY_FLG = '1' 
        WHERE LYINFO.LRRQ< '28-12-2022 00:00:00' AND LAYER_ST_REQYEAR.YF  LIKE '%Q%' AND LAYER_LAY.LAY_TYPE != 'N'
 GROUP BY LAYER_ST_REQYEAR.BBZLBM,LAYER_ST_REQYEAR.YF,LAYER_ST_REQYEAR.CTRL_ID,LYINFO.QSRQ,LYINFO.ZZRQ,LYINFO.TS_USERBM ,LYINFO.TS_NSQXDM,LYINFO.TS_YWPCH 
 UNION ALL SELECT null,'','','','',max(CTI.NSRXH) AS TS_USERBM,CL.NSRQXDM,CTI.YWPCH AS TS_YWPCH,max(CTI.SHXYDM) AS TS_SHXYDM,max(CTI.DECUSERDEF5) AS TS_USERMZ,'','' ,CTI.NAME,CTI.DEPT  AS SHZT ,CL.NSRQXDM AS TS_NSQXDM,
SUBSTRING(max(CASE WHEN cu.NIANDU = '3' THEN NIANDU ELSE LEAD(CU.NIANDU,1,0) OVER (ORDER BY CU.NIANDU) END),2,6)  AS TS_BBZLDM ,

CONVERT(CHAR(10),CTI.STA_DATE,120) AS TS_SKSSQ_Q ,convert(char(10),dateadd(day,-1,CTI.DEADLINE),110) AS TS_SKSSQ_Z , 


'' AS TS_KC ,
CONVERT(INT,sum(Case WHEN AMT = '' then '0' ELSE AMT END)) AS TS_AMT,
CONVERT(INT,sum(Case WHEN AMT = '' then '0' ELSE AMT END)) AS REAL_YF,
sum(Case WHEN AMT = '' then '0' ELSE AMT END) AS REAL_YF1,

'' AS Column55,
 '' AS 受理窗口,
'' AS Column24,
'' AS Column25,
'' AS 主体类型名称,
'' AS Column33,
'' AS Column28,
'' AS QYYHSE,
'' AS Column52,
'' AS Column39,
'' AS TS_QYMC,
'' AS Column58,
'' AS 最小化文书名称,
'' AS Column42,
'' AS Column59,
'' AS Column60,
'' AS 文书主流程,
'' AS 文书子流程,
'' AS 数据权限号,
'' AS 关联文书信息,
'' AS 退税文书信息,
'' AS Column53,
'' AS Column38,
'' AS Column40,
'' AS Column48,
'' AS Column43,
'' AS Column45,
'' AS Column46,
'' AS Column14,
'' Column30,
'' Column32,
'' SQNRRK,
'' YWLSH,
'' JSZT,
'' SHZT,
'' ZZXTCNLRXXKC,
'' CKXTCNLRXXGX,
'' GXJPTRKZT,
'' GXTJTRKZT,
'' ZZXTCNLRXXFH,
'' SFTJYZH,
'' SFTJYZN,
'' LPCSZTBZ,
'' LPCSTJZT,
'' CLGCBZ,
'' HJFHJE,
'' HJFHSE,
'' WSSBWZCFXX,
'' WSSBJG,
'' KDJGCLR,
'' KDJGCLRXM,
'' KDJGMC,
'' JGNZRKZT,
'' JGNZRKSFHGZT_V1,
'' JGNZRKSFHGZT_V2,
'' NZXTSFHGZT_V1,
'' NZXTSFHGZT_V2,
'' NZXTSFHGZT_V3,
'' NZXTSFHGZT_V4,
'' NZXTSFHGZT_V5,
'' NZXTSFHGZT_V6,
'' GXZTSHZT_V7,
'' GXZTSHZT_V8,
'' NSRZT,
'' FPXDBZTZJE,
'' FPDYYSQBZJ,
'' FPDYZYYTHTSBZ,
'' SSFPQRFSBZ,
'' SSXXRFSBZ,
'' JZFKRQ,
'' FXYHTDBZ,
'' FXYHQYTJZBZ,
'' SFKXSC,
'' FXYHXXCCHZT,
'' WJQRZT,
'' DJFSDM,
'' SQLYDM,
'' BZ,
'' CBZT,
'' CWFZR,
'' CWFZRBZT,
'' YPLX,
'' CYHZH,
'' SPZT,
'' CSSBRYXM,
'' CSSBRYBZ,
'' CSSM,
'' CSSBRQ,
'' SUM1,
'' SUM2 
from TB_ALRITEC_BUS_CTI_HSQ_APPLICATION_XZJKXX CA
left outer join TB_ALRITEC_BUS_COMM_CTI CTI on CA.CTRL_ID = CTI.CTRL_ID
LEFT JOIN TB_ALRITEC_BUS_COMM_SPECIAL_CL CL ON CTI.CTRL_ID = CL.CTRL_ID
LEFT JOIN TB_ALRITEC_BUS_COMM_SPECIAL_CU CU ON CTI.CTRL_ID = CU.CTRL_ID
where  CLSJ > '28-12-2022 00:00:00'
group by CTI.NSRXH,CTI.NAME,CTI.STA_DATE,CTI.DEADLINE,CTI.YWPCH,CTI.SHXYDM,CTI.DECUSERDEF5,CTI.DEPT ,CL.NSRQXDM,CL.SFDZSWJ_IDXH) S ON year(CONVERT(CHAR(10),TS_SKSSQ_Q,120)) = left(S.SDNY,4) AND TS_USERBM = xydm )
and LEN(nsrxh) >=15 and LEN(nsrxh)<=20    ");

                return (DataSet)dataOperate.Query(strSql.ToString());
            }
        }

        /// <summary>
        /// 获取当前申报年月的税源明细数量
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sbym">申报年月</param>
        /// <param name="sbpc">申报批次</param>
        /// <returns>查询到的数量</returns>
        public int GetSbCount(string tabName, string sbym, string sbpc)
        {
            // tabName is inserted as given, so it must be a plain table name. Only sbym and sbpc
            // pass through EscapeSqlValue, which doubles single quotes, so 12'3 becomes 12''3 and
            // stays inside the literal.
            string sql = "select count(1) from " + tabName + " where sbym='" + EscapeSqlValue(sbym) + "' and sbpc='" + EscapeSqlValue(sbpc) + "'";
            // CommonFunctions.ToInt turns the count's text into the returned int.
            return CommonFunctions.ToInt(dataOperate.GetDataScalar(sql).ToString());
        }

        /// <summary>
        /// Keeps the digits of the value in their original order and drops everything else, so '
        /// 12a-34 ' becomes '1234', and input with no digits becomes an empty string.
        /// </summary>
        private static string KeepDigits(string value)
        {
            // A null period stays null, and the builders then concatenate it, which C# treats as
            // empty text.
            if (value == null)
            {
                return null;
            }
            // The capacity is the input length, since the result can never be longer than the
            // input.
            StringBuilder digits = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                // Compares char codes, so only ASCII '0' to '9' count; full-width or other Unicode
                // digits are dropped.
                if (ch >= '0' && ch <= '9')
                {
                    digits.Append(ch);
                }
            }
            return digits.ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a single-quoted SQL literal. Null
        /// stays null and concatenates as empty text, giving ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
