using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DradaZo;
using EvmeBex;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
namespace DradaZo
{
     public partial class IntelligentBussinessInformationCheckScore
     {
        /// <summary>
        /// 提报数据 检查 新起
        /// </summary>
        /// <param name="sb_ym">新起申报表的申报月</param>
        /// <param name="sbtab">申报表</param>
        /// <param name="sqtab">申请表</param>
        public DataSet Check_hwcksb_qqsq(string sb_ym, string sbtab, string sqtab)
        {
            string sql;
            // The seven slots are joined in order and slots 1 to 3 are empty. Slots 4 to 6 add a
            // second sb_ym filter in WHERE. This is needed because the condition in the ON clause
            // only limits which sq rows join and does not remove sb rows.
            string[] sqlHelper = new string[7];
            // An empty age becomes '0' and an empty inhosp_naty_name becomes '1'. Because of the
            // left join, the sq columns are null for declaration rows that have no matching
            // application.
            sqlHelper[0] = "Select "
                      + "sb.id sb_id,sb.insurdtl_no,sq.hho_dstg_no,sb.sb_ym,sb.hwfx_burden_type,"
                      + "sq.yend_stop_enjymnt_plc_no as sq_plc_no,"
                      + "sq.yend_stop_enjymnt_plc_name as sq_plc_name,"
                      + "sb.medinsur_orgid as sb_plc_no,sb.medinsur_orgname as sb_plc_name,"
                      + "sq.mtf_cert_num,sb.mtf_cert_num as  sb_mtf_cert_num,"
                      + "sb.parallel_medinsur_psn_flag,sq.parallel_medinsur_psn_flag as sq_parallel_medinsur_psn_flag,"
                      + "sb.auth_certno,sq.auth_certno as sq_auth_certno,"
                      + "sb.sq_medicare_time,sq.stutas_chclasfctn,"
                      + "sq.apply_no,sq.apstf_ressituform,sb.smoney," 
                      + "case when sb.age ='' then '0' else sb.age end as age,"
                      + "sq.stutas_chclasfctn idstype,"
                      + "sq.chcls_bgntime,sq.chcls_endtime,"
                      + "sb.start_time,sb.endtime,sb.dilnata_name,sb.disease_ccdate,"
                      + "case when sb.inhosp_naty_name = '' then '1' else sb.inhosp_naty_name end as inhosp_naty_name,"
                      + "sq.inhosp_naty_name as sq_inhosp_naty_name,"
                      + "sb.pay_time "
                      + "from " + sbtab + " sb "
                      + "left join  " + sqtab + " sq on sq.apply_psn_no = sb.psn_no and sb.medfee_sumamt !=0 "
                      + "and sb.inhosp_no = sq.medfee_cifno "
                      + "and sb.insurdtl_no = sq.mtf_cert_num "
                      + "and sb.sb_ym = '" + EscapeSqlLiteral(sb_ym) + "' and sb.medicare_type like '6%'"
                      + "and sb.medinsur_psn_flag = '1' and sq.flag = '0' and sq.flag_type = '1' "
                      + "where 1=1 and (sb.sqlx != '2' or sq.sqlx is null or sq.sqlx = '') and sb.business_type = '1'";

                 sqlHelper[1] = "";
                 sqlHelper[2] = "";
                 sqlHelper[3] = "";
                 sqlHelper[4] = " and sb.sb_ym = '";
                 sqlHelper[5] = sb_ym;
                 sqlHelper[6] = "'";
                 sql = string.Concat(sqlHelper);
            return dataOperate.Query(sql) as DataSet;
        }
        /// <summary>
        /// 记录入库
        /// </summary>
        /// <param name="sb_ym">新起申报表的申报月</param>
        public DataSet Sel_Rest_Num(string sb_ym)
        {
            string sql;
            string[] sqlHelper = new string[5];
            // Finds names that occur more than once in the month. The name is psn_no when
            // medinsur_setl_id is empty and the detail settlement id otherwise. The left join
            // gives one inner row per detail row. Example: P1 on three rows and P2 on one row
            // gives a single row with num 3.
            sqlHelper[0] = "select count(p.name) as num from "
              + "("
              + "SELECT "
              + "case when sb.medinsur_setl_id = '' then sb.psn_no else sbdl.medinsurfixmedins_setlid end as name";
              sqlHelper[1] = "";
              sqlHelper[2] = " from insurance_rjsb_info_summary sb "
                             + "left join INSURANCE_RJSB_DETAIL_INFO sbdl on sbdl.insurance_rjsb_info_summary_id = sb.id "
                             + "where sb.sb_ym = '";
              sqlHelper[3] = sb_ym;
              sqlHelper[4] = "') p "
              + "group by p.name "
              + "having count(name)>1";
            sql = string.Concat(sqlHelper);
            return dataOperate.Query(sql) as DataSet;
        }
        /// <summary>
        /// 获取核心表ID
        /// </summary>
        /// <param name="sb_ym">新起申报表的申报月</param>
        /// <param name="sbtab">申报表</param>
        /// <param name="hxtab">核心表</param>
        public DataSet Get_hxBysbym(string sb_ym, string sbtab, string hxtab)
        {
            string sql;
            string[] sqlHelper = new string[7];
            // All seven join columns must match. Testing hx.flag = '0' in WHERE drops declaration
            // rows with no match, so the left join acts as an inner join, and only hx columns are
            // returned.
            sqlHelper[0] = "select "
                      + "hx.* "
                      + "from "
                      + sbtab + " sb left join " + hxtab + " hx "
                      + "on sb.PSN_no = hx.PSN_NO "
                      + "and sb.SETL_ID=hx.SETL_ID "
                      + "and sb.mdtrt_id = hx.mdtrt_id "
                      + "and sb.insur_areaadmdiv_no = hx.insur_areaadmdiv_no "
                      + "and sb.medicare_type = hx.medicare_type "
                      + "and sb.burden_admdvs = hx.burden_admdvs "
                      + "and sb.insured_adm_div_no = hx.insured_adm_div_no "
                      + "where "
                      + "hx.flag = '0'";
            sqlHelper[1] = "";
            sqlHelper[2] = "";
            sqlHelper[3] = "";
            // The month filter applies to the declaration side only.
            sqlHelper[4] = " and sb.sb_ym ='";
            sqlHelper[5] = sb_ym;
            sqlHelper[6] = "'";
            sql = string.Concat(sqlHelper);
            return dataOperate.Query(sql) as DataSet;
        }
        /// <summary>
        /// 根据申报信息更新申报表
        /// </summary>
        /// <param name="dt">保存了申报信息的DataTable</param>
        /// <param name="xgmsb_modify">修改申报表的数量</param>
        /// <param name="sbtab">申报表</param>
        public int Upd_sbWithhx(DataTable dt ,int xgmsb_modify, string sbtab)
        {
            List<string> sqlList = new List<string>();
            // The three keys are looked up once per call and reused for every row.
            string firstKey = LookupLiteral(121474);
            string secondKey = LookupLiteral(187484);
            string thirdKey = LookupLiteral(28182);
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow row = dt.Rows[j];
                // unchanged stays true only when no key is stripped and no column is set. It
                // decides only the count; every row's UPDATE is added to the batch either way.
                bool unchanged = true;
                string sql = "update " + sbtab + LookupLiteral(187346);
                string oldMsg = row[LookupLiteral(187460)].ToString();
                string newMsg = oldMsg;
                string checkFlags = row[LookupLiteral(187472)].ToString();
                // A key is stripped from the message only when it appears both in the row's check
                // flags and in its current message; Replace removes every occurrence of it.
                if (checkFlags.Contains(firstKey) && oldMsg.Contains(firstKey))
                {
                    newMsg = newMsg.Replace(firstKey, "");
                    unchanged = false;
                }
                if (checkFlags.Contains(secondKey) && oldMsg.Contains(secondKey))
                {
                    newMsg = newMsg.Replace(secondKey, "");
                    unchanged = false;
                }
                if (checkFlags.Contains(thirdKey) && oldMsg.Contains(thirdKey))
                {
                    newMsg = newMsg.Replace(thirdKey, "");
                    unchanged = false;
                }
                // Each key also controls one column copy: when the flags contain the key and the
                // two compared columns differ as text, a SET clause takes the value of the second
                // column.
                if (checkFlags.Contains(firstKey)
                    && row[LookupLiteral(187490)].ToString() != row[LookupLiteral(187504)].ToString())
                {
                    sql = sql + LookupLiteral(187518) + row[LookupLiteral(187504)].ToString() + "'";
                    unchanged = false;
                }
                if (checkFlags.Contains(secondKey)
                    && row[LookupLiteral(187542)].ToString() != row[LookupLiteral(187556)].ToString())
                {
                    sql = sql + LookupLiteral(187570) + row[LookupLiteral(187556)].ToString() + "'";
                    unchanged = false;
                }
                if (checkFlags.Contains(thirdKey)
                    && row[LookupLiteral(187594)].ToString() != row[LookupLiteral(187610)].ToString())
                {
                    sql = sql + LookupLiteral(187626) + row[LookupLiteral(187610)].ToString() + "'";
                    unchanged = false;
                }
                // Every statement ends with the message assignment and a WHERE part built from two
                // values of the same row, so the statement is complete even when nothing changed.
                sql = string.Concat(sql, LookupLiteral(187652), newMsg, LookupLiteral(187682),
                    row[LookupLiteral(187716)], LookupLiteral(166510),
                    row[LookupLiteral(187732)], "'");
                sqlList.Add(sql);
                if (!unchanged)
                {
                    // xgmsb_modify arrives as the caller's running total and is raised by one for
                    // each changed row; 10 in, with 3 of 5 rows changed, returns 13.
                    xgmsb_modify++;
                }
            }
            //批量处理修改任务
            ExecuteSqlBatch(dataOperate, ConvertSqlList(sqlList));
            // The batch is sent once, after the loop; an empty table returns xgmsb_modify
            // unchanged.
            return xgmsb_modify;
        }

        /// <summary>
        /// 删除核心表
        /// </summary>
        /// <param name="sb_ym">新起申报表的申报月</param>
        /// <param name="sbtab">申报表</param>
        /// <param name="hxtab">核心表</param>
        public int Del_hx(string sb_ym, string sbtab, string hxtab)
        {
            string sql;
            string[] sqlHelper = new string[7];
            // Deletes, from the two tables listed, only the hx rows; sb rows stay. The method
            // returns whatever ExecuteSqlCommand reports.
            sqlHelper[0] = "delete hx "
                    + "from "
                    + sbtab + " sb,"
                    + hxtab + " hx "
                    + "where ";
            sqlHelper[1] = "";
            sqlHelper[2] = "";
            sqlHelper[3] = "";
            // These conditions match the join in Get_hxBysbym but without its hx.flag = '0' test,
            // so matching hx rows are deleted whatever their flag.
            sqlHelper[4] = " hx.PSN_NO = sb.PSN_NO "
            + "and hx.SETL_ID=sb.SETL_ID "
            + "and hx.mdtrt_id = sb.mdtrt_id "
            + "and hx.insur_areaadmdiv_no = sb.insur_areaadmdiv_no "
            + "and hx.medicare_type = sb.medicare_type "
            + "and hx.burden_admdvs = sb.burden_admdvs "
            + "and hx.insured_adm_div_no = sb.insured_adm_div_no"
            + " and sb.sb_ym = '";
            sqlHelper[5] = sb_ym;
            sqlHelper[6] = "'";
            sql = string.Concat(sqlHelper);
            return ExecuteSqlCommand(dataOperate, sql);
        }

        /// <summary>
        /// 更新flag=1劳（公）标志
        /// </summary>
        public void Upd_flag_fk()
        {
            // There is no month filter, so every row that meets the two conditions is set to '1'.
            string sql = "update inhosp_aditfrocord_in i set flag='1' where i.is_ref_sp='1' and i.if_medins_plc = '1'";
            ExecuteSqlCommand(dataOperate, sql);
        }

        /// <summary>
        /// 微重复审数据质检(2) 更新flag=1(如果flag='9'则更新为flag='10')且申报表为新起申报表
        /// </summary>
        public void WM_Upd_xxcx_xx_flag()
        {
            // Sets summary flag '1' where the inpatient number appears among inhosp_aditfrocord_in
            // rows with flag 1 and is_ref_sp 1 whose detail rows have flag 1 and a STATUS_TYPE
            // other than '1'. Only rows now at '0' or '10' change. The detail conditions in WHERE
            // make the left join act as an inner join.
            string sql = "UPDATE insurance_rjsb_info_summary t INNER JOIN"
                       	+ " (SELECT a.* from(SELECT"
                       	+ "	apsf.* "
                       	+ " FROM  inhosp_aditfrocord_in apsf"
                       	+ " 	LEFT JOIN INSURANCE_RJSB_DETAIL_INFO sd ON apsf.HSC_INSURED_INHOSP_NO = sd.hsc_insured_inhosp_no and sd.is_new_disease = '' "
                       	+ ""
                       	+ " WHERE "
                       	+ " 	 apsf.flag = 1 AND apsf.is_ref_sp = 1 "
                       	+ " 	AND sd.flag = 1 AND sd.STATUS_TYPE != '1'" 
                        + ""
                       	+ ") a GROUP BY hsc_insured_inhosp_no,is_ref_sp,medfee_sumamt"
                       	+ " ) s ON t.hsc_insured_inhosp_no = s.hsc_insured_inhosp_no "
                        + "SET t.flag = '1' WHERE t.flag IN ('0', '10')";
            ExecuteSqlCommand(dataOperate, sql);
        }

        /// <summary>
        ///微重复审数据质检(23) 更新flag=46 "无锡微重复审错误数据质检23：新起结算异地就诊中，主表返回新起起止时间段存在问题（主表新起起止时间段不在明细时间段范围）"
        /// </summary>
        public void WM_Upd_wuxx_err_flag()
        {
            // Sets flag '46' and a fixed message on summary rows whose inpatient number belongs to
            // a group in which the earliest detail start comes before the start of the admission
            // day, or the latest detail end comes after the end of the discharge day.
            // substr(…,1,10) keeps only the date part. Only rows with flag '0' and business_type
            // '1' change, and the is not null test keeps only matched rows.
            string sql =" UPDATE insurance_rjsb_info_summary AS rjsb left JOIN ( "
                       +"SELECT  rjsb.EXTERAL_SETL_SEQ_NO EXTERAL_SETL_SEQ_NO, "
                       +"smm.hsc_insured_inhosp_no hsc_insured_inhosp_no "
                       +"FROM ( SELECT rjsb.id id, "
                       + "rjsb.hsc_insured_inhosp_no hsc_insured_inhosp_no, "
                       + "min(rjsbd.start_time) start_time, "
                       + "max(rjsbd.endtime) endtime, "
                       + "concat(substr(rjsb.apply_rchhosp_time,1,10),' ','00:00:00') apply_rchhosp_time, "
                       + "concat(substr(rjsb.apply_dschg_time,1,10),' ','24:00:00') apply_dschg_time "
                       + "FROM insurance_rjsb_info_summary rjsb "
                       + "left JOIN insurance_rjsb_detail_info rjsbd ON rjsbd.insurance_rjsb_info_summary_id = rjsb.id "
                       + "left join cs_ioward_list c on c.id = rjsb.inhosp_naty_id "
                       + "WHERE rjsb.stas_time BETWEEN'2022-10-01' AND '2022-10-31' "
                       + "AND rjsb.flag = '1' "
                       + "AND rjsb.flag_type = '1' "
                       + "AND rjsbd.flag = '1' "
                       + "AND rjsb.vast_emptper = '1' "
                       + "AND rjsb.medins_know2='1' "
                       + "AND c.name != '808801' "
                       + "GROUP BY rjsb.hsc_insured_inhosp_no "
                       + "ORDER BY rjsb.hsc_insured_inhosp_no "
                       + ")smm "
                       + "left join insurance_rjsb_info_summary rjsb on rjsb.hsc_insured_inhosp_no=smm.hsc_insured_inhosp_no "
                       + "WHERE smm.start_time <  smm.apply_rchhosp_time "
                       + "OR smm.endtime >  smm.apply_dschg_time) a on a.hsc_insured_inhosp_no =rjsb.hsc_insured_inhosp_no "
                       + "SET flag ='46' ,msg ='无锡微重复审错误数据质检2：新起结算异地就诊中，主表返回新起起止时间段存在问题（主表新起起止时间段不在明细时间段范围）' "
                       + "where flag='0' and business_type ='1' and a.EXTERAL_SETL_SEQ_NO is not null";
            ExecuteSqlCommand(dataOperate, sql);
        }
        /// <summary>
        ///微重复审数据质检(23) 更新flag=46 "无锡微重复审错误数据质检23：新起结算异地就诊中，主表返回新起起止时间段存在问题（主表新起起止时间段不在明细时间段范围）"  删除无相关申报表的数据
        /// </summary>
        public void Upd_wuxx_err_flag()
        {
            // Deletes rows in the fixed period with jzbz '1', flag '0' and inhospnotype '1' that
            // have no summary row linked through EXTERAL_SETL_SEQ_NO = hid. A row is removed only
            // when its hid and rjsb_id both point to summary rows that meet the listed conditions.
            string sql =" DELETE  from HUDONG_HEXIAO_BAINIAN "
                        +" where id in ( SELECT b.id from ( "
                       + "SELECT "
                        + "id "
                        + "from "
                        + "HUDONG_HEXIAO_BAINIAN "
                        + "WHERE "
                        + "kssj >= '2022-10-01' "
                        + "AND jssj <= '2022-10-31' "
                        + "AND jzbz = '1' "
                        + "AND flag = '0' "
                        + "AND inhospnotype = '1' "
                        + " AND id not in ( "
                        + "SELECT a.* from ( "
                        + "SELECT "
                        + "hb.id "
                        + "from "
                        + "insurance_rjsb_info_summary rjsb "
                        + "INNER JOIN HUDONG_HEXIAO_BAINIAN hb ON rjsb.EXTERAL_SETL_SEQ_NO = hb.hid "
                        + "WHERE "
                        + "hb.kssj >= '2022-10-01' "
                        + "AND hb.jssj <= '2022-10-31' "
                        + "AND hb.jzbz = '1' "
                        + "AND hb.inhospnotype = '1' "
                        + "AND rjsb.flag_type = '1' "
                        + " )a ) ) b ) "
                        + "and hid in ( "
                        + "SELECT rjsb.EXTERAL_SETL_SEQ_NO from insurance_rjsb_info_summary rjsb  "
                        + "left JOIN insurance_rjsb_detail_info rjsbd "
                        + "on rjsbd.insurance_rjsb_info_summary_id =rjsb.id "
                        + "WHERE "
                        + "rjsb.stas_time BETWEEN '2022-10-01' and '2022-10-31' "
                        + "and rjsb.flag ='1' "
                        + "and rjsb.flag_type ='1' "
                        + "and (rjsb.sqlx !='2' or rjsb.sqlx is null or rjsb.sqlx ='' ) "
                        + "and rjsb.business_type in ('1','3') "
                        + "and rjsb.medins_know2='1' "
                        + "and rjsbd.flag ='1' "
                        + "GROUP BY rjsb.EXTERAL_SETL_SEQ_NO) "
                        + "and rjsb_id in (  "
                        + "SELECT rjsb.id from insurance_rjsb_info_summary rjsb "
                        + "WHERE rjsb.sb_ym ='2022-10-26' "
                        + "and rjsb.flag ='1' "
                        + "and rjsb.flag_type ='1' "
                        + "and (rjsb.sqlx !='2' or rjsb.sqlx is null or rjsb.sqlx ='' ) "
                        + "and rjsb.business_type in ('1','3') "
                        + "and rjsb.medins_know2='1' "
                        + ")";
            ExecuteSqlCommand(dataOperate, sql);
        }

        /// <summary>
        /// 微重复审数据质检(2) 更新flag=1(如果flag='9'则更新为flag='10')且申报表为新起申报表
        /// </summary>
        public void Upd_xxcx_xx_flag()
        {
            // Sends the same statement text as WM_Upd_xxcx_xx_flag.
            string sql = "UPDATE insurance_rjsb_info_summary t INNER JOIN"
                       	+ " (SELECT a.* from(SELECT"
                       	+ "	apsf.* "
                       	+ " FROM  inhosp_aditfrocord_in apsf"
                       	+ " 	LEFT JOIN INSURANCE_RJSB_DETAIL_INFO sd ON apsf.HSC_INSURED_INHOSP_NO = sd.hsc_insured_inhosp_no and sd.is_new_disease = '' "
                       	+ ""
                       	+ " WHERE "
                       	+ " 	 apsf.flag = 1 AND apsf.is_ref_sp = 1 "
                       	+ " 	AND sd.flag = 1 AND sd.STATUS_TYPE != '1'" 
                        + ""
                       	+ ") a GROUP BY hsc_insured_inhosp_no,is_ref_sp,medfee_sumamt"
                       	+ " ) s ON t.hsc_insured_inhosp_no = s.hsc_insured_inhosp_no "
                        + "SET t.flag = '1' WHERE t.flag IN ('0', '10')";
            ExecuteSqlCommand(dataOperate, sql);
        }
        /// <summary>
        /// 获取distinct ym
        /// </summary>
        public DataSet Get_distSbym()
        {
            // Returns one row for each distinct declaration month in the summary table.
            string sql = "select distinct sb_ym from insurance_rjsb_info_summary;";
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// 获取患者数量不匹配的数据
        /// </summary>
        public DataSet Sel_msck_fk_ymno()
        {
            // Grouping by ym with select * returns one row per ym among the rows with flag 1.
            string sql = "select * from medinsurance_msck_fk_no_ym where flag = 1 group by ym";
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// 入院登记检查 获取数据
        /// </summary>
        public DataSet Get_all_ds_by_ym(Dictionary<string,string> dic)
        {
            string ret;
            // Each dictionary entry adds key='value' joined by and. The key is used as a column
            // name as given, and only the value goes through EscapeSqlLiteral. Example: {sb_ym: X,
            // flag: 1} gives … sb.sb_status ='0' and sb_ym='X' and flag='1' ;.
            ret = "select * from insurance_rjsb_info_summary sb where sb.sb_status ='0'";
            if (dic != null && dic.Count > 0)
            {
                ret += " and";
                foreach (string key in dic.Keys)
                {
                    ret = ret + " " + key + "='" + EscapeSqlLiteral(dic[key]) + "' and";
                }
                // LastIndexOf finds the and added after the final pair, so an and inside a value
                // stays in place.
                ret = ret.Substring(0, ret.LastIndexOf("and"));
            }
            ret += ";";
            return dataOperate.Query(ret);
        }

        /// <summary>
        /// 计算序列号 YZBCTZ00000000
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
            // Increments a serial string and keeps its width where it can. A null sb_no throws at
            // Length.
            int length = sb_no.Length;
            if (sb_no == "")
            {
                // An empty serial starts the sequence at 1.
                return "1";
            }
            if (char.IsDigit(sb_no[0]))
            {
                // The whole string must be digits within Int32 range, so a digit-led serial with a
                // letter further on throws FormatException. Example: 0099 becomes 100 and is
                // padded back to 0100.
                int number = Convert.ToInt32(sb_no) + 1;
                if (number.ToString().Length <= length)
                {
                    return number.ToString().PadLeft(length, '0');
                }
                // When the digits run past the width, as 9999 does, the result is a fixed literal
                // padded with zeros to the same width.
                return LookupLiteral(99314).PadRight(length, '0');
            }
            char letter = sb_no[0];
            if (length == 1)
            {
                // A single letter steps to the next character, so A becomes B; Z instead returns a
                // fixed literal.
                if (letter == 'Z')
                {
                    return LookupLiteral(99306);
                }
                letter++;
                return letter.ToString();
            }
            string rest = sb_no.Substring(1);
            // The tail is handled by recursion. A result longer than the tail means a carry into
            // the leading letter.
            string next = Calculation_sbno(rest);
            if (next.Length <= rest.Length)
            {
                return letter + next.PadLeft(length - 1, '0');
            }
            if (letter == 'Z')
            {
                // A carry past Z gives a fixed literal padded with zeros to one character longer
                // than the input.
                return LookupLiteral(99306).PadRight(length + 1, '0');
            }
            letter++;
            // Substring(1) drops the carried digit. Example: for A99 the tail 99 becomes 100,
            // which is longer than two characters, so the result is B00.
            return letter + next.Substring(1);
        }

        /// <summary>
        /// 新起人次检查  更新对应的msg，sqlflag才有意义
        /// </summary>
        /// <param name="sb_no">对象(患者与住院起止日期)的序列号</param>
        /// <param name="tabID">核心表的ID</param>
        public string Upd_msck_fk_no(string sb_no,string tabID)
        {
            string sql;
            string[] sqlHelper = new string[5];
            // Builds the text but does not run it. The derived table, grouped by SBD_NO, keeps
            // sb_no values with more than one distinct DILNATA_NAME; the SET part starts a CASE on
            // SBD_NO equal to tabID.
            sqlHelper[0] ="UPDATE insurance_rjsb_info_summary sb"
                        + "    JOIN ("
                        + "SELECT sb_no,count(DISTINCT(sb.DILNATA_NAME)) n"
                        + "			FROM   insurance_rjsb_info_summary sb"
                        + "			WHERE "
                        + "			 sb_no = '";
            sqlHelper[1] = sb_no;
            sqlHelper[2] ="' GROUP BY sb.SBD_NO"
                            + "		HAVING n > 1) a ON a.sb_no = sb.sb_no"
                            + "   SET sb.MSG="
                            + "   	CASE WHEN sb.SBD_NO = '";
            sqlHelper[3] = tabID;
            sqlHelper[4] = "'";
            sql = string.Concat(sqlHelper);
            return sql;
        }
        /// <summary>
        /// 缓存控制
        /// </summary>
        public string Pragma_cache_size()
        {
            // GetCacheSize is called twice. A positive value such as 64 gives "64 MB", and zero or
            // a negative value gives an empty string.
            if (GetCacheSize() > 0)
            {
                return string.Concat("", GetCacheSize(), " MB");
            }
            return "";
        }
     }
}
