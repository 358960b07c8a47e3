/*
 * Builds one parenthesized, comma-separated value tuple as text for a SQL insert of a transaction
 * record. Both overloads write the same layout: nine quoted text values, then three unquoted
 * decimal amounts, then a timestamp, a text value and a closing date. The text values come from
 * the passed entities through helper getters. Every text value passes through EscapeSqlText before
 * it is quoted.
 */
using System;
using System.Linq;
using System.Text;
using EvmeBex;
using Entities.WM.RiskControlEntities;
using Newtonsoft.Json;
using System.Web;
using Entities.PlatFormEntities;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using ThoughtWorks.QRCode.Codec;
using Newtonsoft.Json.Linq;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        #region 拼接添加交易单方法
        /// <summary>
        /// Values go in this order: tzd_id, one value from ghsData, one from gxhtData, six from
        /// rdxx, the three amounts, the current time, kptzs, and the current time again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInserttzdData(string tzd_id, EnterpriceRDXXEntity rdxx, GhsRecord ghsData, gxht gxhtData, string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx)
        {
            StringBuilder sbInsert = new StringBuilder();
            sbInsert.Append("");
            sbInsert.Append("");
            sbInsert.Append("");
            sbInsert.Append("(");
            // Escaping doubles embedded single quotes, so the text O'Neil is written as 'O''Neil'
            // and stays one SQL string literal.
            sbInsert.Append("'" + EscapeSqlText(tzd_id) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGhsValue(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGxhtValue(gxhtData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue1(rdxx)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue2(rdxx)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue3(rdxx)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue4(rdxx)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue5(rdxx)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetRdxxValue6(rdxx)) + "',");
            // The amounts are written without quotes, as numeric literals from decimal's ToString,
            // so Sum_je of 12.50 appends "12.50,".
            sbInsert.Append(Sum_je + ",");
            sbInsert.Append(Sum_se + ",");
            sbInsert.Append(jshjXx + ",");
            sbInsert.Append("");
            sbInsert.Append("");
            // The clock is formatted with a 24-hour pattern, so 3:05 pm gives 'yyyy-MM-dd
            // 15:05:00' in that layout.
            sbInsert.Append("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',");
            sbInsert.Append("'" + EscapeSqlText(kptzs) + "',");
            // Each DateTime.Now call reads the clock separately. This last value has no trailing
            // comma, and the closing parenthesis follows it.
            sbInsert.Append("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'");
            sbInsert.Append(")");
            return sbInsert.ToString();
        }
        /// <summary>
        /// 构造添加字符串
        /// </summary>
        /// <param name="Sum_je">该订单总金额</param>
        /// <param name="Sum_se">该订单总税额</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInserttzdData(string tzd_id, kp_tzd kp_tzd, gou_gxht gou_gxhtData, gou_ghs ghsData,
          decimal Sum_je, decimal Sum_se, decimal jshjXx)
        {
            // This overload keeps the same slot order as the first. It fills seven text slots from
            // ghsData and one from gou_gxhtData, and takes the last two values from kp_tzd.
            StringBuilder sbInsert = new StringBuilder();
            sbInsert.Append("");
            sbInsert.Append("");
            sbInsert.Append("");
            sbInsert.Append("(");
            sbInsert.Append("'" + EscapeSqlText(tzd_id) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue1(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGxhtValue(gou_gxhtData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue2(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue3(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue4(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue5(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue6(ghsData)) + "',");
            sbInsert.Append("'" + EscapeSqlText(GetGouGhsValue7(ghsData)) + "',");
            sbInsert.Append(Sum_je + ",");
            sbInsert.Append(Sum_se + ",");
            sbInsert.Append(jshjXx + ",");
            sbInsert.Append("");
            sbInsert.Append("");
            sbInsert.Append("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',");
            // The value from GetTzdValue passes through FormatTzdValue before it is escaped and
            // quoted.
            sbInsert.Append("'" + EscapeSqlText(FormatTzdValue(GetTzdValue(kp_tzd))) + "',");
            // The final date comes from kp_tzd.kptzdrq, converted and reformatted, instead of from
            // the clock as in the first overload.
            sbInsert.Append("'" + Convert.ToDateTime(kp_tzd.kptzdrq).ToString("yyyy-MM-dd HH:mm:ss") + "'");
            sbInsert.Append(")");
            return sbInsert.ToString();
        }

        /// <summary>
        /// A null value becomes an empty string, so it is written as ''. Any other value is turned
        /// to text with ToString, and its single quotes are doubled.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
        #endregion
    }
}
