/*
 * Builds Oracle-style SQL text that inserts invoice rows into a table named by the caller, and
 * returns it without running it. GetInsertHzdNewData wraps a header insert, a line insert and an
 * optional third insert in one BEGIN ... END; block. Its values come from the enterprise record,
 * the buyer record and the buyer's first goods line. Gethzd_GlxxData builds a header insert and a
 * line insert from a kp_tzd_glxx record, with the line amounts negated. String values go through
 * EscapeSqlLiteral and dates are written as to_date literals. Each method turns an exception into
 * a fixed string result instead of throwing, so callers must test the returned text.
 */
using System;
using System.Linq;
using System.Text;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        /// <param name="fp_no">要插入的冲红发票号码</param>
        /// <param name="fp_dm">要插入的冲红发票代码</param>
        /// <param name="kprq">要插入的冲红发票开票日期</param>
        /// <param name="hzd_id">要插入的合作单Id</param>
        /// <param name="rdxx">企业基础信息</param>
        /// <param name="ghsData">购货方信息</param>
        /// <param name="kptzs">开票通知书</param>
        /// <param name="Sum_je">要插入的冲红发票总金额</param>
        /// <param name="Sum_se">要插入的冲红发票总税额</param>
        /// <returns>Sql</returns>
        public string GetInsertHzdNewData(string fp_no, string fp_dm, DateTime kprq, string hzd_id,
            EnterpriceRDXXEntity rdxx, GhsRecord ghsData, string kptzs, decimal Sum_je,
             decimal Sum_se, decimal jshjXx, String kp_hzd_no, String kp_tzd_id,string Tabname, string gxht_no)
        {
            StringBuilder SqlInsert = new StringBuilder();
            try
            {
                // Wrapping the inserts in BEGIN ... END; makes them one anonymous block, which is
                // why each statement inside ends with a semicolon.
                SqlInsert.Append("BEGIN ");
                //冲红发票信息_合作单表
                SqlInsert.Append(@"insert into " + Tabname + "(FP_NO,FP_DM,FP_KPRQ,");
                SqlInsert.Append("HZD_ID,");
                SqlInsert.Append("HZD_MC,HZD_DM,HZD_DZDH,HZD_KHHZH,HZD_SHH,");
                //企业登记时的经营地址和电话替换开票人和电话
                SqlInsert.Append(@"REQUEST_INVOICE_NSRSBH,REQUEST_INVOICE_PERSON,REQUEST_INVOICE_ADDRESS,REQUEST_INVOICE_BANKNAME,REQUEST_INVOICE_BANKACCOUNT,");
                SqlInsert.Append(@"GHF_MC,GHF_NSRSBH,GHF_DZDH,GHF_KHHZH,GHF_SHH,INVOICE_CODE,");
                SqlInsert.Append("INVOICE_ADDRESS,INVOICE_PERSON,INVOICE_BANKNAME,INVOICE_BANKACCOUNT,");
                SqlInsert.Append(@"INVOICE_NUMBER,PRICINGDOCUMENT_TYPE,PRICINGDOCUMENT_NUMBER,PRICINGDOCUMENT_SEQ,");
                SqlInsert.Append("PRICINGDOCUMENT_NSRSBH,PRICINGDOCUMENT_NAME, ");
                SqlInsert.Append("REMARK, INPUT_TIME,ORDER_NUM,");
                SqlInsert.Append(@"IS_PZ,HZXX_STATUS,IS_DEL,SFFTG, LASTUPDATETIME)values(");
                // Values are appended in the positional order of the column list above, so adding
                // or moving a column means moving its value here as well.
                SqlInsert.Append("'" + EscapeSqlLiteral(fp_no) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(fp_dm) + "',");
                // Dates are rendered as yyyy-MM-dd HH:mm:ss and parsed with the matching mask,
                // e.g. 3 pm renders as 15:00:00, which hh24 reads back.
                SqlInsert.Append("to_date('" + kprq.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')" + ",");
                SqlInsert.Append("'" + EscapeSqlLiteral(hzd_id) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.ghmc) + "',");//G企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.nsrsbh) + "',"); //G纳税人识别号                
                SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.fpDz) + "',");// G地址电话
                SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.fpKhyh) + "',");// G开户银行账号               
                SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.fpSh) + "',");//--开票人  S企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.nsrdj_no) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.KP_PERSON) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_ADDRESS) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_BANKNAME) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_BANKACCOUNT) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_NSRSBH) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_PERSON) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.name) + "',");//--企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.jy_address) + "',");//企业地址
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.acc_no) + "',");//企业开户银行账号                               
                SqlInsert.Append("'" + EscapeSqlLiteral(fp_no) + "',");
                // PRICINGDOCUMENT_TYPE is the fixed value A1 in both builders.
                SqlInsert.Append("'A1',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kp_hzd_no) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kp_tzd_id) + "',"); //-- kp_tzd_id 对应数据库的 PRICINGDOCUMENT_SEQ  常量或者变量 类型应该是String  
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.nsrdj_no) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.name) + "',");
                SqlInsert.Append("'开票通知书系统导入【冲红记录】',"); //--备注
                // DateTime.Now is read separately for INPUT_TIME and LASTUPDATETIME, so the two
                // can differ if a second boundary passes between the reads.
                SqlInsert.Append("to_date('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')" + ","); //--输入日期 
                // ORDER_NUM is the table's current maximum plus 1, or 1 for an empty table through
                // nvl, and is evaluated when the statement runs.
                SqlInsert.Append("(select nvl(max(ORDER_NUM),0)+1 from "+Tabname+"),");
                SqlInsert.Append("0,0,0,");
                SqlInsert.Append("0,to_date('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')"+");");
                SqlInsert.Append("insert into " + Tabname + " (FP_NO,FP_DM,FP_KPRQ,");
                SqlInsert.Append("HZD_ID,");
                SqlInsert.Append("SPXX_SL,SPXX_DJ,SPXX_JE,SPXX_SE)values(");
                SqlInsert.Append("'" + EscapeSqlLiteral(fp_no) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(fp_dm) + "',");
                SqlInsert.Append("to_date('" + kprq.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')" + ","); //--开票日期
                SqlInsert.Append("'" + EscapeSqlLiteral(hzd_id) + "',");
                // Only the first entry of ghsData.spxx is used, and an empty list throws, which
                // leads to the empty-string return. Quantity and price keep five decimals, amounts
                // two.
                SqlInsert.Append("" + ghsData.spxx[0].shul.ToString("0.00000") + ",");
                SqlInsert.Append("" + ghsData.spxx[0].dj.ToString("0.00000") + ",");
                SqlInsert.Append("" + ghsData.spxx[0].je.ToString("0.00") + ",");
                // The tax column takes the Sum_se argument rather than a value from the goods
                // line.
                SqlInsert.Append("" + Sum_se.ToString("0.00") + "");  
                SqlInsert.Append(");");
                // The amounts are compared as text after rounding to two decimals, e.g. 100.004
                // and 100.001 both give 100.00 and count as equal, which adds the third insert.
                if (jshjXx.ToString("0.00") == ghsData.jshj.ToString("0.00"))
                {
                    SqlInsert.Append("insert into " + Tabname + " (FP_NO,FP_DM,FP_KPRQ,HZD_ID,REQUEST_INVOICE_NSRSBH,GHF_NSRSBH,");
                    SqlInsert.Append(@"INVOICE_NUMBER,");
                    SqlInsert.Append("HZXX_STATUS, ");
                    SqlInsert.Append(@"INPUT_TIME,IS_JSANDMX,ORDER_NUM,GXHT_NO)values(");
                    SqlInsert.Append("'" + EscapeSqlLiteral(fp_no) + "',");
                    SqlInsert.Append("'" + EscapeSqlLiteral(fp_dm) + "',");
                    SqlInsert.Append("to_date('" + kprq.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')" + ","); //--开票日期
                    SqlInsert.Append("'" + EscapeSqlLiteral(hzd_id) + "',");
                    SqlInsert.Append("'" + EscapeSqlLiteral(rdxx.REQUEST_INVOICE_NSRSBH) + "',");
                    SqlInsert.Append("'" + EscapeSqlLiteral(ghsData.nsrsbh) + "',");
                    SqlInsert.Append("'" + EscapeSqlLiteral(kp_hzd_no) + "',");
                    SqlInsert.Append("'0',");
                    SqlInsert.Append("to_date('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss') ,");
                    // This row gets IS_JSANDMX 1 and a literal ORDER_NUM of 0, unlike the computed
                    // order number of the header row.
                    SqlInsert.Append("1,"); //--明细是否加载       
                    SqlInsert.Append("0,");
                    SqlInsert.Append("'" + EscapeSqlLiteral(gxht_no) + "'");
                    SqlInsert.Append(");");
                    // Both branches close the block with END; so a successful call always returns
                    // a complete block.
                    SqlInsert.Append("END;");
                    return SqlInsert.ToString();
                }
                else
                {
                    SqlInsert.Append("END;");
                    return SqlInsert.ToString();
                }
            }
            catch (Exception E)
            {
                // On any exception the message is logged and an empty string returned, which
                // callers must treat as failure.
                LogHelper.WriteError("Myerr:"+ E.Message);
                return "";

            }
        }

        /// <summary>
        /// 交叉汇总状态，存储开票通知书明细的信息
        /// </summary>
        public string Gethzd_GlxxData(
            string hzd_id, kp_tzd_glxx kpData,String TabName)
        {
            StringBuilder SqlInsert = new StringBuilder();
            try
            {
                //冲红发票信息_合作单表
                SqlInsert.Append(@"insert into "+TabName+"(FP_NO,FP_DM,FP_KPRQ,");
                SqlInsert.Append("HZD_ID,");
                SqlInsert.Append("HZD_MC,HZD_DM,HZD_DZDH,HZD_KHHZH,HZD_SHH,");
                //企业登记时的经营地址和电话替换开票人和电话
                SqlInsert.Append(@"REQUEST_INVOICE_NSRSBH,REQUEST_INVOICE_PERSON,REQUEST_INVOICE_ADDRESS,REQUEST_INVOICE_BANKNAME,REQUEST_INVOICE_BANKACCOUNT,");
                SqlInsert.Append(@"GHF_MC,GHF_NSRSBH,GHF_DZDH,GHF_KHHZH,GHF_SHH,INVOICE_CODE,");
                SqlInsert.Append("INVOICE_ADDRESS,INVOICE_PERSON,INVOICE_BANKNAME,INVOICE_BANKACCOUNT,");
                SqlInsert.Append(@"INVOICE_NUMBER,PRICINGDOCUMENT_TYPE,PRICINGDOCUMENT_NUMBER,PRICINGDOCUMENT_SEQ,");
                SqlInsert.Append("PRICINGDOCUMENT_NSRSBH,PRICINGDOCUMENT_NAME, ");
                SqlInsert.Append("REMARK, INPUT_TIME,ORDER_NUM,");
                SqlInsert.Append(@"IS_PZ,HZXX_STATUS,IS_DEL,SFFTG, LASTUPDATETIME)values(");
                // Unlike GetInsertHzdNewData there is no BEGIN ... END wrapper, and FP_KPRQ comes
                // from DateTime.Now rather than from an invoice date.
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpHm) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpDm) + "',");
                SqlInsert.Append("to_date('" + DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") + @"','yyyy-mm-dd hh24:mi:ss')" + ",");
                SqlInsert.Append("'" + EscapeSqlLiteral(hzd_id) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfmc) + "',");//G企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfsh) + "',"); //G纳税人识别号                
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfdzdh) + "',");// G地址电话
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfyhzh) + "',");// G开户银行账号               
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.kpr) + "',");//--开票人  S企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfsh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.kpr) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfdzdh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfyhzh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfyhzh) + "',");
                  
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gxhtWh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gxhtWh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfmc) + "',");//--企业名称
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfmc) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.xfyhzh) + "',");//企业开户银行账号                               
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpHm) + "',");
                SqlInsert.Append("'A1',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpHm) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpDm) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfsh) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.gfmc) + "',");
                SqlInsert.Append("'开票通知书系统导入【冲红记录】',"); //--备注
                SqlInsert.Append("to_date('" + DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") + @"','yyyy-mm-dd hh24:mi:ss')" + ","); //--输入日期 
                // Computes the order number the same way as GetInsertHzdNewData, when the
                // statement runs.
                SqlInsert.Append("(select nvl(max(ORDER_NUM),0)+1 from " + TabName + "),");
                SqlInsert.Append("0,0,0,");
                SqlInsert.Append("0,to_date('" +DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") + "','yyyy-mm-dd hh24:mi:ss')" + ")");
                SqlInsert.Append("insert into " + TabName + @" (FP_NO,FP_DM,FP_KPRQ,");
                SqlInsert.Append("HZD_ID,");
                SqlInsert.Append("SPXX_SL,SPXX_DJ,SPXX_JE,SPXX_SE)values(");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpHm) + "',");
                SqlInsert.Append("'" + EscapeSqlLiteral(kpData.fpDm) + "',");
                SqlInsert.Append("to_date('" + DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") + @"','yyyy-mm-dd hh24:mi:ss')" + ","); //--开票日期
                SqlInsert.Append("'" + EscapeSqlLiteral(hzd_id) + "',");
                // The line row is stored negated: quantity -spsl, unit price -(jshj / spsl) and
                // amount -jshj, e.g. spsl 4 and jshj 100 give -4, -25 and -100.00. Quantity and
                // unit price use default number formatting, while the amounts are fixed to two
                // decimals.
                SqlInsert.Append(@""+-(kpData.spsl * 1)+",");
                SqlInsert.Append("" + -(kpData.jshj/kpData.spsl * 1) + ",");
                SqlInsert.Append("" + (-(kpData.jshj * 1)).ToString("0.00") + ",");
                SqlInsert.Append("" + (-(kpData.spse * 1)).ToString("0.00") + ")"); 

                return SqlInsert.ToString();
            }
            catch (Exception E)
            {
                // Any exception, such as a null kpData, returns this fixed text rather than an
                // empty string, so callers must check for it specifically.
                return " Insert Error !";
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b. Null becomes an empty string, so a null field is written as '' and Oracle
        /// stores that as NULL.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
  
}
