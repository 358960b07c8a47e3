/*
 * Builds insert statements for a combined-invoice summary row, a notice row in Yt_Tzd, and
 * per-item detail rows, and returns the SQL text without executing it. Each statement is written
 * positionally as "insert into ... values(...)" with no column list, so the order of the Append
 * calls must match the target table's column order. Seller fields come from the
 * EnterpriceRDXXEntity and buyer fields from the ghs record, both read through accessor helpers.
 * Text is quoted through EscapeSqlValue, and LookupString results are appended verbatim with no
 * comma added here.
 */
using System;
using System.Linq;
using System.Text;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using System.Runtime.CompilerServices;

namespace SeldaLix
{
    #region 发票相关业务逻辑处理类
    /// <summary>
    /// 发票相关操作的业务逻辑处理类
    /// </summary>
    public partial class InvoiceDataLogic
    {

        #region 合计单相关发票数据

        /// <summary>
        /// 格式化合计单相关发票数据
        /// </summary>
        /// <param name="gxht_no">供销合同编号（20160628）</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInsertHzdData(string fp_no, string fp_dm, DateTime kprq, string hzd_id, EnterpriceRDXXEntity rdxx, ghs ghsData,
             string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx, string kp_hzd_no, string kp_tzd_id, string Tabname, string gxht_no)
        {


            // Tabname is a parameter, so the same column layout can be written into whichever
            // table the caller names.
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append("insert into " + Tabname + " values(");
            strbuilder.Append("'" + EscapeSqlValue(hzd_id) + "',");
            strbuilder.Append("'" + EscapeSqlValue(kp_hzd_no) + "',");
            strbuilder.Append("'" + EscapeSqlValue(kptzs) + "',");
            strbuilder.Append("'" + EscapeSqlValue(kp_tzd_id) + "',");
            strbuilder.Append("'" + EscapeSqlValue(fp_no) + "',");
            strbuilder.Append("'" + EscapeSqlValue(fp_dm) + "',");
            // Dates are written as "yyyy-MM-dd HH:mm:ss" text inside quotes.
            strbuilder.Append("'" + kprq.ToString("yyyy-MM-dd HH:mm:ss") + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetTaxpayerNsrdjNo(ghsData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseNsrdjNo(rdxx)) + "',");
            strbuilder.Append("'" + GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss") + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseName(rdxx)) + "',");
            // Address and phone are joined with a space into a single value. The two lines after
            // this do the same for bank and account, and for the buyer's fields.
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseAddress(rdxx)) + " " + EscapeSqlValue(GetEnterpriseQyfrTel(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseBkname(rdxx)) + " " + EscapeSqlValue(GetEnterpriseAccNo(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetTaxpayerNsrmc(ghsData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetTaxpayerScjydz(ghsData)) + " " + EscapeSqlValue(SelectLxdh(ghsData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectKhh(ghsData)) + " " + EscapeSqlValue(SelectAccNo(ghsData)) + "',");
            // Five values come straight from LookupString with no separator added between them or
            // after them.
            strbuilder.Append(LookupString(55092));
            strbuilder.Append(LookupString(55092));
            strbuilder.Append(LookupString(55092));
            strbuilder.Append(LookupString(55102));
            strbuilder.Append(LookupString(55102));
            // GetCurrentTime is called separately here and at the earlier timestamp column, so
            // each column gets the value of its own call.
            strbuilder.Append("'" + GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss") + "',");
            // The amounts are written as quoted text here, whereas GetInserttzdData writes the
            // same amounts unquoted.
            strbuilder.Append("'" + Sum_je + "',");
            strbuilder.Append("'" + Sum_se + "',");
            strbuilder.Append("'" + jshjXx + "',");
            // This is the last value, so no trailing comma is added before the closing
            // parenthesis.
            strbuilder.Append("'" + EscapeSqlValue(gxht_no) + "'");
            strbuilder.Append(")");
            return strbuilder.ToString();
        }
        #endregion

        #region 通知单相关发票数据
        /// <summary>
        /// 格式化通知单相关发票数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInserttzdData(string tzd_id, EnterpriceRDXXEntity rdxx, ghs ghsData, string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx)
        {

            StringBuilder strbuilder = new StringBuilder();
            // The target table is fixed here, unlike the combined-invoice builder, which takes the
            // table name as an argument.
            strbuilder.Append("insert into Yt_Tzd values(");
            //通知单内码
            strbuilder.Append("'" + EscapeSqlValue(tzd_id) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectGhsId(ghsData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseName(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseNsrdjNo(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseAddress(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseQyfrTel(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseBkname(rdxx)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(GetEnterpriseAccNo(rdxx)) + "',");
            // The decimal amounts are written unquoted, using the decimal's own ToString text.
            strbuilder.Append(Sum_je + ",");
            strbuilder.Append(Sum_se + ",");
            strbuilder.Append(jshjXx + ",");
            // Two LookupString values are appended directly, with no comma added here.
            strbuilder.Append(LookupString(55542));
            strbuilder.Append(LookupString(55542));
            strbuilder.Append("'" + GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss") + "',");
            strbuilder.Append("'" + EscapeSqlValue(kptzs) + "',");
            // This is the second timestamp, taken from a separate GetCurrentTime call, and it
            // closes the value list without a comma.
            strbuilder.Append("'" + GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss") + "'");
            strbuilder.Append(")");
            return strbuilder.ToString();
        }
        #endregion

        #region 危化品通知单信息数据插入语句

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Gethzd_GlxxData(string hzd_id, kp_tzd_glxx kpData, string TabName)
        {

            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append("insert into " + TabName + " values(");
            // Each row gets a fresh id from NewGuid, formatted with a format string that
            // LookupString supplies.
            strbuilder.Append("'" + NewGuid().ToString(LookupString(1694).ToString()) + "',");
            //合并单内码
            strbuilder.Append("'" + EscapeSqlValue(hzd_id) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectCmname(kpData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectGgxh(kpData)) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectUnit(kpData)) + "',");
            // The numeric quantity, price, amount, rate and tax values are quoted as text. Only
            // the uuid below goes through EscapeSqlValue.
            strbuilder.Append("'" + SelectDqQnt(kpData) + "',");
            strbuilder.Append("'" + SelectPri(kpData) + "',");
            strbuilder.Append("'" + SelectJe(kpData) + "',");
            strbuilder.Append("'" + SelectSl(kpData) + "',");
            strbuilder.Append("'" + SelectSe(kpData) + "',");
            strbuilder.Append("'" + SelectJghj(kpData) + "',");
            strbuilder.Append("'" + SelectTsl(kpData) + "',");
            strbuilder.Append("'" + EscapeSqlValue(SelectUuid(kpData)) + "',");
            strbuilder.Append("'" + SelectTse(kpData) + "'");
            strbuilder.Append(")");
            return strbuilder.ToString();
        }
        #endregion

    }
    #endregion

}
