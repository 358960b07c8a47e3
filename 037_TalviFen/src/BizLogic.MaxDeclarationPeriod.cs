/*
 * Builds SQL for monthly declaration batches. Two methods read the latest declared month from the
 * summary tables. GetMaxSb_no reads the highest batch number in any table, with an optional
 * filter. InsertCkbgdData and InsertJkbgdData turn one DataRow into an INSERT statement, and the
 * caller runs it. They use a month and batch number from the first three methods and amounts from
 * the exchange-rate helpers in the ModifyAndCalculate part.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Collections.ObjectModel;
using Entities.ExchangeRateEntities;

namespace TalviFen
{
    public partial class BizLogic
	{
        #region  当前国别最大申报_年月
        /// <summary>
        /// 当前国别最大申报_年月
        /// </summary>
        public string GetMaxSb_ym()
        {
            string sbym = "";
            object maxSbym = null;
            sbym = "select max(sb_ym) from ys_tj_im_ckbgd_js_mx_hz_jk";  //月度
            // A max over an empty table gives a null-valued scalar. The check below plus ToString
            // turn both null and DBNull into an empty string.
            maxSbym = dataOperate.ExecuteScalar(sbym);
            if (maxSbym != null)
            {
                return (maxSbym.ToString());
            }
            return "";
        }
        #endregion

        #region  当前国别最大申报_年月_经审表
        /// <summary>
        /// 当前国别最大申报_年月_经审表
        /// </summary>
        public string GetMaxSb_ymJlsb()
        {
            string sbym = "";
            object maxSbym = null;
            // This is the same lookup as GetMaxSb_ym, but against the _jssb summary table.
            sbym = "select max(sb_ym) from ys_tj_im_ckbgd_js_mx_hz_jk_jssb";  //月度
            maxSbym = dataOperate.ExecuteScalar(sbym);
            if (maxSbym != null)
            {
                return (maxSbym.ToString());
            }
            return "";
        }
        #endregion

        #region  计算出入库指定月份最大申报批次no
        /// <summary>
        ///计算出入库指定月份最大申报批次no
        /// </summary>
        public string GetMaxSb_no(string tabName,string where)
        {
            string sbno = "";
            object maxSbno = null;
            // tabName and where are concatenated as given. where must be a bare condition, because
            // " where " is added here.
            sbno = "select max(sb_pc_no) from "+ tabName; 
            if (!string.IsNullOrEmpty(where))
            {
                sbno = sbno + " where " + where;
            }

            maxSbno = dataOperate.ExecuteScalar(sbno); 
            if (maxSbno != null)
            {
                // An empty table yields an empty max, and that case is handled like a missing
                // result.
                if (string.IsNullOrEmpty(maxSbno.ToString()))
                {
                    // "AAAA" is the seed value that callers receive when no batch exists yet, such
                    // as on the first batch.
                    return "AAAA";
                }
                return (maxSbno.ToString());
            }
            else
                return "AAAA";        //第一次批量 
        }
        #endregion

        #region  出入库报关明细
        /// <summary>
        ///出入库报关明细
        /// </summary>
        public string InsertCkbgdData(DataRow item, string sb_ym, string sb_no, Dictionary<string,decimal> HlDic)
        {
            StringBuilder sb = new StringBuilder();
            // The values of re_cunit2 and revenue_name are used as column names in the column
            // list. Further down, the same two values are joined into one quoted literal.
            sb.Append("Insert into ys_tj_im_ckbgd_js_mx_hz_jk (report_no," + item["re_cunit2"] + "," + item["revenue_name"] + ",hg_sb_date,");
            sb.Append("sb_ym,sb_pc_no,yw_acc_no,bill_no,invt_amt,invt_total1,invt_total2,invt_date,czdm,trade_mode,other_trade_mode,trade_free,trade_char,r_amt_month,r_hg_amt,hgsl,hgsl_usq,clear_rate,clear_amt,clear_amt_gcny,qs_status,qsbhr,qsr,qsfs,qsrq,ck_date,lrsj,if_jy,belgcode)");
            // Each statement gets a fresh GUID as report_no, so running it twice inserts two rows.
            sb.Append("Values('" + Guid.NewGuid() + "',");
            sb.Append("'" + sb_ym + "',");
            sb.Append("'" + sb_no + "',");
            sb.Append("'" + item["yw_acc_no"] + "',");
            // Convert.ToDateTime throws on empty or unparsable text, which stops the whole
            // statement from being built.
            sb.Append("'" + Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd") + "',");
            sb.Append("'" + Convert.ToDateTime(item["clear_date"].ToString()).ToString("yyyyMMdd") + "',");
            sb.Append("'" + item["re_cunit2"] + "," + item["revenue_name"] + "',");
            sb.Append("'" + item["i_e_flag"] + "',");
            // A license_no longer than 20 characters is cut to 20 by GetSubstringCmname. Shorter
            // values are written as they are.
            if (item["license_no"] != null && item["license_no"].ToString().Length > 20)
            {
                sb.Append("'" + ETRIMP_Common.CommonFunctions.GetSubstringCmname(item["license_no"].ToString(), 20) + "',");
            }
            else
            {
                sb.Append("'" + item["license_no"] + "',");
            }
            sb.Append("'" + item["revenue_mode"] + "',");
            sb.Append("'" + item["revenue_mode_name"] + "',");
            sb.Append("'" + item["clear_curr"] + "',");
            // The amount comes from GetRmb_amt, which looks up the month's rate in HlDic and
            // returns 0 when that month is missing.
            sb.Append("'" + GetRmb_amt(Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd"), ETRIMP_Common.CommonFunctions.ToDecimal(item["clear_curr"].ToString()),HlDic) + "',");
            sb.Append("'" + item["hgsl"] + "',");
            sb.Append("'" + item["if_sev_name"] + "',");
            sb.Append("'" + item["if_line_doc_name"] + "',");
            sb.Append("'" + item["belgcode"] + "'");
            sb.Append(")");
            // Only the SQL text is returned; nothing is executed here.
            return sb.ToString();
        }
        #endregion

        #region 进口报关单明细表
        /// <summary>
        /// 进口报关明细表
        /// </summary>
        public string InsertJkbgdData(DataRow item,string sb_ym,string sb_no,
            ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            // hgsl must parse as a decimal, otherwise Convert.ToDecimal throws before any SQL is
            // built.
            decimal hgsl = Convert.ToDecimal(item["hgsl"].ToString());
            // rmbamt is the quantity times the per-unit amount from GetAmt, rounded to two places.
            // For example, hgsl 3 with a unit amount of 10.00 gives 30.00.
            decimal rmbamt = Math.Round(hgsl * GetAmt(Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd"), item["qty1_unit"].ToString(), HlJkbgd, "人民币", Convert.ToDecimal(item["rate"].ToString())), 2);
            
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert into ys_tj_im_jkbgdb_js_mx_hz_jk (report_no," + item["re_cunit2"] + "," + item["revenue_name"] + ",hg_sb_date,");
            sb.Append("sb_ym,sb_pc_no,yw_acc_no,bill_no,invt_amt,invt_total1,invt_total2,invt_date,czdm,trade_mode,other_trade_mode,trade_free,trade_char,r_amt_month,r_hg_amt,hgsl,hgsl_usq,clear_rate,clear_amt,clear_amt_gcny,qs_status,qsbhr,qsr,qsfs,qsrq,ck_date,lrsj,if_jy,belgcode)");
            sb.Append("Values('" + Guid.NewGuid() + "',");
            sb.Append("'" + sb_ym + "',");
            sb.Append("'" + sb_no + "',");
            sb.Append("'" + item["yw_acc_no"] + "',");
            sb.Append("'" + Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd") + "',");
            sb.Append("'" + Convert.ToDateTime(item["clear_date"].ToString()).ToString("yyyyMMdd") + "',");
            sb.Append("'" + item["re_cunit2"] + "," + item["revenue_name"] + "',");
            sb.Append("'" + item["i_e_flag"] + "',");
            if (item["license_no"] != null && item["license_no"].ToString().Length > 20)
            {
                sb.Append("'" + ETRIMP_Common.CommonFunctions.GetSubstringCmname(item["license_no"].ToString(),20) + "',");
            }
            else
            {
                sb.Append("'" + item["license_no"] + "',");
            }
            
            sb.Append("'" + item["if_fault_name"] + "',");
            sb.Append("'" + item["revenue_mode_name"] + "',");
            sb.Append("'" + GetAmt(Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd"), item["qty1_unit"].ToString(), HlJkbgd, "USD", Convert.ToDecimal(item["rate"].ToString())) + "',");
            sb.Append("'" + GetAmt(Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd"), item["qty1_unit"].ToString(), HlJkbgd, "人民币", Convert.ToDecimal(item["rate"].ToString())) + "',");
            sb.Append("'" + rmbamt + "',");
            // This value is rmbamt plus the unit amount again. With the numbers above it is 30.00
            // + 10.00 = 40.00.
            sb.Append("'" + (rmbamt + GetAmt(Convert.ToDateTime(item["invt_date"].ToString()).ToString("yyyyMMdd"), item["qty1_unit"].ToString(), HlJkbgd, "人民币", Convert.ToDecimal(item["rate"].ToString()))) + "',");
            sb.Append("'" + item["if_line_doc_name"] + "',");
            sb.Append("'" + item["belgcode"] + "'");
            sb.Append(")");
            return sb.ToString();
        }
        #endregion
    }
}
