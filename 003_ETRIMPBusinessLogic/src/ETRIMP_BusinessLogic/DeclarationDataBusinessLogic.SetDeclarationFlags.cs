/*
 * Builds SQL text for declaration and ledger selections and runs update statements that set
 * declaration flags in ds_brel. Get_ds_sb only returns a select chosen by ledger type and options,
 * and its variants depend on whether the caller's ds already has a qyjcxxb table. Set_Flag_Fp_amt
 * dispatches by DataTable name to the flag updaters. Those updaters share one ds_brel pattern:
 * they touch only each credit code's latest ssny with ds_sb_flag '0'. Upd_tab_zgrd returns an
 * update string for the caller to run, and Get_Control_By_Name turns a column-control DataSet into
 * a name-to-remark map plus a list of disabled columns.
 */
namespace ETRIMP_BusinessLogic
{
    using System;
    using System.Data;
    using System.Collections.Generic;

    using ETRIMP_Common;
    using EvmeBex;

    using System.Data.SqlClient;
    using System.Web;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    /// <summary>
    /// 申报数据业务类, 对数据DataSet进行相应的处理
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 获得最大申报数量的数据集
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_ds_sb(string dbfName, string tabName, string sb_ym, string sb_pc, string nsrlb, string YSB_DZYSB, ref DataSet ds)
        {
            // The text is returned without being run. For 申报汇总表hzb with tabName ds_ymbb_jhb the
            // result is an empty string.
            string dataQuerySql = "";

            switch (dbfName)
            {
                case "申报核扣账表":
                    // The next line overwrites this string, so only what the call does through ref
                    // ds carries over.
                    dataQuerySql = dataQuery.CreateSql("", "申报核扣账表", ref ds);
                    // The period bound is sb_ym with a day appended: 31 when nsrlb contains 10,
                    // else 30. For sb_ym 'YYYYMM' and nsrlb '10', rows with SSNY <= 'YYYYMM31'
                    // qualify. The outer where keeps only the row whose CPCFDXH equals the maximum
                    // over the same filter.
                    dataQuerySql = "select  芯片编号,申报核扣账表名,统一社会信用代码 from (select case when isnull(a.芯片编号,'0')='0' then '0' else a.芯片编号 end as 芯片编号,申报核扣账表名,统一社会信用代码,to_number(b.CPCFDXH) as CPCFDXH from QYJCXXB a,cpcfdb b where a.统一社会信用代码=b.CPH and substr(b.cpcfdxh,2,2)='28' and b.SSM<'" + sb_pc + "' and b.SSNY<='" + sb_ym + (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and nvl(b.scbz,'0')='0') where CPCFDXH=(select max(b.CPCFDXH) from QYJCXXB a,cpcfdb b where a.统一社会信用代码=b.CPH and substr(b.cpcfdxh,2,2)='28' and b.SSM<'" + sb_pc + "' and b.SSNY<='" + sb_ym + (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and nvl(b.scbz,'0')='0')";

                    // When the caller's ds already holds a qyjcxxb table, the lower-case table
                    // name is used and the YSB_DZYSB options apply. A null YSB_DZYSB keeps this
                    // text.
                    if (ds.Tables.Contains("qyjcxxb")) 
                    {
                        dataQuerySql = @"select  芯片编号,申报核扣账表名,统一社会信用代码 from (select case when isnull(a.芯片编号,'0')='0' then '0' else a.芯片编号 end as 芯片编号,申报核扣账表名,统一社会信用代码,to_number(b.CPCFDXH) as CPCFDXH from qyjcxxb a,cpcfdb b where a.统一社会信用代码=b.CPH and substr(b.cpcfdxh,2,2)='28' and b.SSM<'" + sb_pc+ "' and b.SSNY<='"+ sb_ym + (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and nvl(b.scbz,'0')='0') where CPCFDXH=(select max(b.CPCFDXH) from qyjcxxb a,cpcfdb b where a.统一社会信用代码=b.CPH and substr(b.cpcfdxh,2,2)='28' and b.SSM<'" + sb_pc+ "' and b.SSNY<='"+ sb_ym+ (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and nvl(b.scbz,'0')='0')";

                        if (YSB_DZYSB != null)
                        {
                            switch (YSB_DZYSB)
                            {
                                case "DCB":
                                    // DCB switches the source to hkzdbxx, keyed on hkzdqrbah and
                                    // limited to 申报核扣 ledger types with scbz still N.
                                    dataQuerySql = @"select  芯片编号,申报核扣账表名,统一社会信用代码 from (select case when isnull(a.芯片编号,'0')='0' then '0' else a.芯片编号 end as 芯片编号,申报核扣账表名,统一社会信用代码,to_number(b.hkzdqrbah) as hkzdqrbah from qyjcxxb a,hkzdbxx b where a.统一社会信用代码=b.hkzdqrbah and charindex('申报核扣',b.hkzdlx)>0 and substr(b.hkzdqrbah,2,2)='28' and b.SSM<'" + sb_pc+ "' and b.zdssnydt<='"+ sb_ym+ (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and isnull(b.scbz,'N')='N') where hkzdqrbah=(select max(b.hkzdqrbah) from qyjcxxb a,hkzdbxx b where a.统一社会信用代码=b.hkzdqrbah and charindex('申报核扣',b.hkzdlx)>0 and substr(b.hkzdqrbah,2,2)='28' and b.SSM<'" + sb_pc+ "' and b.zdssnydt<='"+ sb_ym+ (nsrlb.IndexOf("10") > -1 ? "31" : "30") + "' and isnull(b.scbz,'N')='N')";
                                    break;
                                case "JXC":
                                    // JXC appends an exists clause with @PAR1 and @PAR2 markers.
                                    // Get_ReplacePar then rewrites them using the '@' and quote
                                    // characters with sb_ym and sb_pc.
                                    dataQuerySql = dataQuerySql + " and exists (select distinct hkzdqrbah from hkzdbxx where hkzdqrbah='@PAR1' and charindex('进销存',亲属关系)>0 and substr(hkzdqrbah,2,2)='28' and SSM<'@PAR2' and nvl(亲属关系,'HZ') not like '%HZ%' and isnull(scbz,'N')='N')";
                                    dataQuerySql = Get_ReplacePar(dataQuerySql, '@', '\'', sb_ym, sb_pc);
                                    break;
                            }
                        }
                    }

                    // This branch runs only while the literal '@PAR1' is still in the text, and it
                    // replaces everything built above.
                    if (dataQuerySql.IndexOf("'@PAR1'") > -1)
                    {
                        // The two variants use sjcjzt differently. This one excludes enterprises
                        // with any status other than 555 for period @PAR2, and with statuses
                        // outside 999 and 555 for other periods. The else branch joins sjcjzt and
                        // requires status 555 for @PAR2.
                        if (Validator.IsLessThan(nsrlb, "跨区")) 
                        {
                            //申报核扣账表 555-B-采集
                            dataQuerySql = @"select a.xpbh 芯片编号,b.申报核扣账表名,a.统一社会信用代码 
                                            from qyjcxxb a,ds_ymbb_jhb b,ds_sbb c
                                            where  a.qyxh=b.企业序号  and b.id=c.jhbh and c.sbyy like '@PAR1@PAR2%' 
                                            and  not exists
                                            (select 1 from sjcjzt where zt not in ('555') and default_nsrdm=a.qyxh and sbrqq='@PAR2')  
                                            and not exists(select 1 from sjcjzt where zt not in ('999','555') and default_nsrdm = a.qyxh and sbrqq <> '@PAR2')";

                            dataQuerySql = Get_ReplacePar(dataQuerySql, '@', '\'', sb_ym, sb_pc);
                        } else  
                        {
                            dataQuerySql = @"select a.xpbh 芯片编号,b.申报核扣账表名,a.统一社会信用代码 
                                            from qyjcxxb a,ds_ymbb_jhb b,ds_sbb c ,sjcjzt z 
                                            where  a.qyxh = b.企业序号  and z.DEFAULT_NSRDM = a.qyxh and  z.SBRQQ = '@PAR2'  
                                            and z.zt  = '555' and  b.id=c.jhbh and c.sbyy like '@PAR1@PAR2%' 
                                            ";

                            dataQuerySql = Get_ReplacePar(dataQuerySql, '@', '\'', sb_ym, sb_pc);
                        }

                        // BS, GDS and ZHSEHP narrow the result to 识别码 prefixes 301, 302 and 303.
                        // Any other value adds nothing.
                        if (YSB_DZYSB != null )
                        {
                            switch (YSB_DZYSB)
                            {
                                case "BS":
                                    dataQuerySql =dataQuerySql + @" and   b.识别码 like '301%'";
                                    break;
                                case "GDS":
                                    dataQuerySql = dataQuerySql + @" and  b.识别码 like '302%'";
                                    break;
                                case "ZHSEHP":
                                    dataQuerySql = dataQuerySql + @" and b.识别码  like '303%'";
                                    break;
                            }
                        }
                    }
                    break;
                case "申报汇总表hzb":
                    switch (tabName)
                    {
                        case "ds_ymbb_jhb":
                            break;
                        default:
                            dataQuerySql = dataQuery.CreateSql("", tabName , ref ds);
                            break;
                    }
                    break;
                default:
                    // The default select reads sb_SLSJ and sb_zdfwq from instance fields, so both
                    // must be set before this call. sb_zdfwq is pasted in as extra where text
                    // after the yzcbz test.
                    dataQuerySql = @" select * from  (select a.企业序号 as 纳税人代码,申报核扣账表名,统一社会信用代码 from (select case when isnull(a.芯片编号,'0')='0' then '0' else a.芯片编号 end as 芯片编号,
a.申报核扣账表名,统一社会信用代码,B.企业序号 from (select CPH,CPLX,SSNY,CPCFDXH,LSH  from (select cph,cpcfdxh,cplx,ssny,dqbz,nvl(scbz,'N') scbz,dzqd,dzqdlx,lsh,zbzt from cpcfdb where DZQD is not null and ssny <= '" + sb_ym+ @"' 
and substr(ssm,0,6) = '" + sb_pc + @"' AND SLSJ < '" + sb_SLSJ+ @"' 
AND  DZQD IN  (SELECT PZH FROM DOCUMENT1 WHERE PZLX = 'Z'  and  pzdm= 'etax.djlx.sb' AND PZH NOT IN ('06','09') )
UNION SELECT CPH,CPCFDXH,CPLX,SSNY,dqbz,NVL(SCBZ,'N') SCBZ,nvl(DZQD,' '),NVL(DZQDLX,' ') DZQDLX,LSH,zbzt FROM CPCFDB 
WHERE SSNY = '" + sb_ym + @"' AND SSM = '" + sb_pc+ @"' AND SLSJ < '" + sb_SLSJ+ @"' AND substr(CPCFDXH,2,2) = '28' AND '" + sb_SLSJ + @"' >= RQQDQDJ) where dqbz<>'N' and zbzt<>'02') a left join qyjcxxb t on  a.cph=t.统一社会信用代码 left join DS_YMBB_CPCFDB b 
on a.CPH = b.CPH AND a.cplx = b.cpcflx AND a.ssny = b.ssny where nvl(b.yzcbz,' ') <> 'Y' " + sb_zdfwq+ @" ) a,qyjcxxb b where (a.cph=b.统一社会信用代码(+) or a.lsh='0') and b.统一社会信用代码 is not null";

                    if (ds.Tables.Contains("qyjcxxb"))
                    {
                        // The qyjcxxb variant leaves @NY, @YM, @SBQQQ and @SLSJ as named markers
                        // for the caller to bind, instead of inlining sb_ym, sb_pc and sb_SLSJ. It
                        // also has no zbzt filter.
                        dataQuerySql = @" select * from (select a.企业序号 as 纳税人代码,申报核扣账表名,统一社会信用代码 from (select case when isnull(a.芯片编号,'0')='0' then '0' else a.芯片编号 end as 芯片编号,
        a.申报核扣账表名,统一社会信用代码,B.企业序号 from (select CPH,CPLX,SSNY,CPCFDXH,LSH  from (select cph,cpcfdxh,cplx,ssny,dqbz,nvl(scbz,'N') scbz,dzqd,dzqdlx,lsh
        from cpcfdb where DZQD is not null and ssny <= @NY and substr(ssm,0,6) = @YM AND SLSJ < @SLSJ 
        AND DZQD IN (SELECT PZH FROM DOCUMENT1 WHERE PZLX = 'Z' AND PZDM = 'etax.djlx.sb' AND PZH NOT IN ('06','09') ) 
        UNION SELECT CPH,CPCFDXH,CPLX,SSNY,DQBZ,NVL(SCBZ,'N') SCBZ,nvl(DZQD,' '),NVL(DZQDLX,' ') DZQDLX,LSH FROM CPCFDB 
        WHERE SSNY = @NY  AND SSM = @SBQQQ AND  SLSJ < @SLSJ AND substr(CPCFDXH,2,2) = '28' AND @SLSJ >= RQQDQDJ) where dqbz<>'N') a 
        left join qyjcxxb t  on  a.cph=t.统一社会信用代码 left join DS_YMBB_CPCFDB b 
        on a.CPH = b.CPH AND a.cplx = b.cpcflx AND a.ssny = b.ssny where nvl(b.yzcbz,' ') <> 'Y'  " + sb_zdfwq+ @"  ) a,qyjcxxb b where (a.cph=b.统一社会信用代码(+) or a.lsh='0')   and   b.统一社会信用代码 is not null";
                    }
                    break;
            }

            return dataQuerySql;
        }


        /// <summary>
        /// 设置标累变量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set_Flag_Fp_amt(DataTable dt,string sb_ym,string YSB_DZYSB ="HZ")
        {
            // The three tests are independent, so one table name can trigger more than one
            // updater. dzsb flags are set only in HZ mode and never for SBFXBB.
            if (YSB_DZYSB == "HZ")
            {
                if (dt.TableName != HKZDLB.SBFXBB)
                {
                    // set_dzsb_sb_flag pastes its argument into an IN list, so the name is wrapped
                    // in quotes with inner quotes doubled. For example, a'b becomes 'a''b'.
                    set_dzsb_sb_flag("'" + dt.TableName.Replace("'", "''") + "'", sb_ym);
                }
            }

            if (dt.TableName == HKZDLB.ZCGLFX)
            {
                set_hwckbb_sb_flag();
            }

            if (dt.TableName == HKZDLB.SBLB_SBQS)
            {
                // The htba flag update on its own table runs first, then the date stamp on 申报表主表
                // rows.
                set_htba_flag();
                set_htba_date();
            }
        }



        /// <summary>
        /// 调查表申报标志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set_dzsb_sb_flag(string tabname,string ss_ym)
        {
            // For each socialcreditcode, the inner select finds the latest ssny at or before ss_ym
            // among rows still flagged 0 in the listed tables. Only those rows get flag 1 and the
            // current time, and older unflagged periods stay 0. tabname must already be a quoted,
            // comma-separated list.
            string sql = @"update  a set a.ds_sb_flag='1' ,a.ds_sbr_dsrq = sysdate
 from (select socialcreditcode, max(ssny) ssny  from ds_brel where tabname in (" + tabname + @") and
 ssny<='" + ss_ym + @"' and ds_sb_flag='0' group by socialcreditcode) b join ds_brel a on b.socialcreditcode=a.socialcreditcode 
and b.ssny=a.ssny and a.tabname in (" + tabname + @") and a.ds_sb_flag='0'";
            declarationDataOperate.ExecuteSql(sql);
        }


        /// <summary>
        /// 核减表申报标志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_hwckbb_sb_flag()
        {
            // This uses the same latest-period pattern, fixed to 货物出口免退税核减表 and bounded by the
            // instance value tj_ss_ym. limit 10000 caps one call at 10000 credit codes. The value
            // from ExecuteSql is returned.
            string sql = @"update  a set a.ds_sb_flag='1' ,a.ds_sbr_dsrq = sysdate
 from (select socialcreditcode, max(ssny) ssny  from ds_brel where tabname ='货物出口免退税核减表' and ssny<='" + tj_ss_ym + "' and ds_sb_flag='0' group by socialcreditcode limit 10000) b join ds_brel a on b.socialcreditcode=a.socialcreditcode and b.ssny=a.ssny and a.tabname ='货物出口免退税核减表' and a.ds_sb_flag='0'";
            return declarationDataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// HTBA申报标志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_htba_flag()
        {
            // Same pattern for ETAX_HTBA_DZSWJ_CWBBBZTB, with the same tj_ss_ym bound and
            // 10000-code limit.
            string sql = @"update  a set a.ds_sb_flag='1' ,a.ds_sbr_dsrq = sysdate
 from (select socialcreditcode, max(ssny) ssny  from ds_brel where tabname ='ETAX_HTBA_DZSWJ_CWBBBZTB' and ssny<='" + tj_ss_ym + "' and ds_sb_flag='0' group by socialcreditcode limit 10000) b join ds_brel a on b.socialcreditcode=a.socialcreditcode  and b.ssny=a.ssny and a.tabname ='ETAX_HTBA_DZSWJ_CWBBBZTB' and a.ds_sb_flag='0'";
            return declarationDataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// htba日期设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_htba_date()
        {
            // Only DS_SBR_DSRQ is stamped, and ds_sb_flag stays 0. Rows qualify when nssny exceeds
            // the min_ssny setting in system_tab_conf. The credit code must also have no htba_cwzb
            // record linked to an htba_sxpresult with zt 00 or 10 and shuilu 1 to 3.
            string sql = @"update  a set DS_SBR_DSRQ = sysdate  from (select socialcreditcode, max(ssny) ssny  from ds_brel a where tabname ='申报表主表' and nssny > (SELECT sign from system_tab_conf where name = 'min_ssny') and ds_sb_flag='0'
and not exists (select 1 from htba_cwzb b,htba_sxpresult c where c.sfyyyfb = b.modulenquanid and b.socialcreditcode = a.socialcreditcode and c.zt in ('00','10') and c.shuilu in ('1','2','3')) group by socialcreditcode limit 10000) b join ds_brel a on b.socialcreditcode=a.socialcreditcode and b.ssny=a.ssny and a.tabname ='申报表主表' and a.ds_sb_flag='0'";
            return declarationDataOperate.ExecuteSql(sql);
        }
        /// <summary>
        /// 重写表字段
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="colName">字段名</param>
        /// <param name="colValue">表中字段值</param>
        /// <param name="args">数组[字段值，期数月份]</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_tab_zgrd(string tabName, string colName, string colValue, string args = "")
        {
            // Only colValue has quotes doubled; tabName, colName and args go in unchanged. Table
            // t, column c, value a'b and args id=1 give update t set c='a''b' where id=1. Empty
            // args leaves no where clause, covering every row. The string is returned, not run.
            string sql = " update " + tabName + " set " + colName + "='" + colValue.Replace("'", "''") + "'";
            if (!args.Equals(""))
            {
                sql += " where " + args;
            }
            return sql;
        }

        /// <summary>
        /// 设置字段不可用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> Get_Control_By_Name(ref List<string> listCol, string tabName, string type = "new", string zcbType = "")
        {
            Dictionary<string, string> hanCol = new Dictionary<string, string>();
            List<string> listdisable = new List<string>();

            DataSet ds = Get_Control_ds(tabName, type, zcbType);

            if ((ds != null) && (ds.Tables.Count > 0) && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows with both COLUMN_NAME and COLUMN_REMARKS empty are skipped. Otherwise
                    // an empty side is filled from the other, and the filled value is written back
                    // into the row itself.
                    if (dr["COLUMN_NAME"].ToString() != "" || dr["COLUMN_REMARKS"].ToString() != "")
                    {
                        if (dr["COLUMN_NAME"].ToString() == "" && dr["COLUMN_REMARKS"].ToString() != "")
                        {
                            dr["COLUMN_NAME"] = dr["COLUMN_REMARKS"].ToString();
                        }
                        if (dr["COLUMN_REMARKS"].ToString() == "" && dr["COLUMN_NAME"].ToString() != "")
                        {
                            dr["COLUMN_REMARKS"] = dr["COLUMN_NAME"].ToString();
                        }
                        if (dr["COLUMN_NAME"].ToString() != "")
                        {
                            // On duplicate names the first row's remark is kept.
                            if (!hanCol.ContainsKey(dr["COLUMN_NAME"].ToString()))
                            {
                                hanCol.Add(dr["COLUMN_NAME"].ToString(), dr["COLUMN_REMARKS"].ToString());
                            }
                        }
                        else
                        {
                            if (!hanCol.ContainsKey(dr["COLUMN_REMARKS"].ToString()))
                            {
                                hanCol.Add(dr["COLUMN_REMARKS"].ToString(), dr["COLUMN_REMARKS"].ToString());
                            }
                        }
                        // DISABLE is cast straight to bool, so a DBNull or non-boolean value
                        // throws InvalidCastException. Disabled columns are listed by remark, not
                        // by name.
                        if ((bool)dr["DISABLE"])
                        {
                            listdisable.Add(dr["COLUMN_REMARKS"].ToString());
                        }
                    }
                }
            }

            // The caller's original list is emptied, then the ref parameter is pointed at the new
            // list of disabled remarks.
            listCol.Clear();
            listCol = listdisable;
            return hanCol;
        }
    }
}
