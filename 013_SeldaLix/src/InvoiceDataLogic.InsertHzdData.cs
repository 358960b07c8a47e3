/*
 * Builds SQL text for InvoiceDataLogic's supplier, transport-company, ticket and summary lookups
 * and passes the SELECT statements to dataOperate.QueryData, which maps the rows to the caller's
 * type T. Each ID-list query wraps every ID in quotes, doubles any quote inside it through
 * EscapeSqlLiteral and joins the IDs into an IN list. The SC variants run the same queries against
 * the WM_CK_SC_ tables. GetInserthzdData only returns statement text: fixed LookupString fragments
 * and quoted values, in order, read through accessors such as GetTaxpayerNsrdjNo. Calculation_sbno
 * stands apart and computes the next serial number by carrying from the right.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using System.Collections;
using Entities.ExamineModel;
using CaldaNia;
using System;

namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// 计算sbno连续增加方法
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
            int length = sb_no.Length;
            // One reserved input returns a fixed reply at once and never reaches the increment
            // logic below; length fixes the width of every non-overflow result.
            if (sb_no == (string)LookupString(53540))
            {
                return (string)LookupString(53552);
            }

            //首位是数字，按数字加一，超出位数时转为字母开头
            if (IsNumericChar(sb_no[0]))
            {
                // The whole string is parsed, not just its first character; if ToInt32Value yields
                // 99 for "0099", number is 100, which fits in 4 digits and is padded back to
                // "0100".
                int number = ToInt32Value(sb_no) + 1;
                if (number.ToString().Length <= length)
                {
                    return number.ToString().PadLeft(length, '0');
                }
                // On overflow, e.g. "9999" becoming 10000 with 5 digits, the LookupString(53572)
                // text is right-padded with '0' to the original width; PadRight never shortens, so
                // a longer text comes back unchanged.
                return ((string)LookupString(53572)).PadRight(length, '0');
            }

            // From here the first character is taken as a letter and advanced by its char code.
            char chr = sb_no[0];
            // A single character ends the recursion: "B" becomes "C", while 'Z', which has no next
            // letter, returns the LookupString(53564) text.
            if (length == 1)
            {
                if (chr != 'Z')
                {
                    chr++;
                    return chr.ToString();
                }
                return (string)LookupString(53564);
            }

            //先计算后面部分，若后面部分进位则首位加一
            string strsbno = sb_no.Substring(1);
            // The tail is incremented recursively, so "A09" asks for the successor of "09", gets
            // "10" and returns "A10".
            string nextsbno = Calculation_sbno(strsbno);
            // A result no longer than the tail means nothing carried out of it; PadLeft restores
            // leading zeros the tail may have lost.
            if (nextsbno.Length <= strsbno.Length)
            {
                return chr + nextsbno.PadLeft(length - 1, '0');
            }
            // The tail came back longer, meaning it carried: its first character is dropped and
            // the lead letter advances.
            if (chr != 'Z')
            {
                chr++;
                return chr + nextsbno.Substring(1);
            }
            // A carry out of a leading 'Z' gives the LookupString(53564) text right-padded to one
            // more than the input width, so the result grows by a character.
            return ((string)LookupString(53564)).PadRight(length + 1, '0');
        }

        /// <summary>
        /// Returns every column of tableName whose fieldID value is in ListID. Each ID is quoted
        /// and followed by a comma, and TrimEnd removes the last comma, so ["a","b"] gives in
        /// ('a','b'). tableName and fieldID are inserted verbatim as identifiers.
        /// </summary>
        public IList<T> QueryDataByWhereIn<T>(string tableName, string fieldID, List<string> ListID)
        {
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            sql = string.Format("select  * from {0} where {1} in ({2})", tableName, fieldID, builder.ToString().TrimEnd(','));
            return dataOperate.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据综合征订单明细集合ID查询供货商集合
        /// </summary>
        public IList<T> QueryGhsDataByTzdIdList<T>(List<string> ListID)
        {
            // Walks from detail IDs back to suppliers: suppliers (g) join orders (z) on ghs_id and
            // orders join details (zm) on tzd_id. distinct collapses a supplier reached through
            // several detail rows into one row.
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            
                //供货商企业信息表
                sql = string.Format("SELECT distinct g.* FROM dbo.WM_CK_ghs g  left join WM_CK_zhzdd z on g.ghs_id=z.ghs_id left join WM_CK_zhzdmx zm on z.tzd_id=zm.tzd_id where zm.tzdmx_id in ({0})", builder.ToString().TrimEnd(','));
            
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 查询运输企业
        /// </summary>
        public IList<T> QueryYxDataList<T>(List<string> ListID)
        {
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            // An empty ID list switches to rows whose y_complete_id is NULL or empty, since isnull
            // maps NULL to '' before len is taken.
            if (builder.Length > 0)
            {
                sql = string.Format("SELECT * FROM dbo.WM_CK_yxqy WHERE y_complete_id in ({0})", builder.ToString().TrimEnd(','));
            }
            else
            {
                sql = "SELECT * FROM dbo.WM_CK_yxqy WHERE len(isnull(y_complete_id,'')) = 0";
            }

            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 筛查车票信息表
        /// </summary>
        public IList<T> QueryCpxxDataByHzdIdListSC<T>(List<string> ListID)
        {
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            // Version type 0 reads WM_CK_SC_cpxx; any other value reads WM_CK_SC_DD_cpxx with the
            // same hzd_id filter.
            if (GlobalSystemParam.CurrentSBVersionType == 0)
            {
                sql = string.Format("SELECT * FROM dbo.WM_CK_SC_cpxx WHERE hzd_id in ({0})", builder.ToString().TrimEnd(','));
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.WM_CK_SC_DD_cpxx WHERE hzd_id in ({0})", builder.ToString().TrimEnd(','));
            }
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 筛查 汇总单运输企业信息
        /// </summary>
        public IList<T> QueryHzdYxDataList<T>(List<string> ListID)
        {
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            // Same empty-list rule as QueryYxDataList, applied to WM_CK_SC_yxqy.
            if (builder.Length > 0)
            {
                sql = string.Format("SELECT * FROM dbo.WM_CK_SC_yxqy WHERE y_complete_id in ({0})", builder.ToString().TrimEnd(','));
            }
            else
            {
                sql = "SELECT * FROM dbo.WM_CK_SC_yxqy WHERE len(isnull(y_complete_id,'')) = 0";
            }

            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 筛查表 供货商集合ID
        /// </summary>
        public IList<T> QuerySCGhsDataByTzdIdList<T>(List<string> ListID)
        {
            // Mirrors QueryGhsDataByTzdIdList over the WM_CK_SC_ supplier, order and detail
            // tables.
            string sql = string.Empty;
            StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                builder.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            //筛查供货商企业信息表
            sql = string.Format("SELECT distinct g.* FROM dbo.WM_CK_SC_ghs g  left join WM_CK_SC_zhzdd z on g.ghs_id=z.ghs_id left join WM_CK_SC_zhzdmx zm on z.tzd_id=zm.tzd_id where zm.tzdmx_id in ({0})", builder.ToString().TrimEnd(','));

            return dataOperate.QueryData<T>(sql);
        }


        /// <summary>
        /// 组织申请表单预汇总单数据
        /// </summary>
        public string GetInserthzdData(RiskInvoice Data, string hzd_id, EnterpriceRDXXEntity rdxx, ghs ghsData, string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx, string kp_hzd_no, string kp_tzd_id, string Tabname, string gxht_no)
        {
            // Only builds the statement text; nothing runs here. Values are appended in order,
            // each as a quoted literal followed by a comma, so moving a line shifts every later
            // value into another position.
            StringBuilder builder = new StringBuilder();
            builder.Append(LookupString(54692));
            // Tabname goes between two copies of the LookupString(54722) fragment and is not
            // escaped.
            builder.AppendFormat("{0}{1}{0}", LookupString(54722), Tabname);
            builder.Append(LookupString(54728));
            builder.Append(LookupString(55066));

            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(hzd_id));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(kp_hzd_no));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(kptzs));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(kp_tzd_id));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetRiskFpNo(Data)));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetRiskFpDm(Data)));
            // The invoice date is formatted to milliseconds and left unescaped, since that format
            // contains no quote.
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), GetRiskKprq(Data).ToString("yyyy-MM-dd HH:mm:ss.fff"));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetTaxpayerNsrdjNo(ghsData)));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetEnterpriseNsrdjNo(rdxx)));
            // DateTime.Now is read here and again further down, so the two timestamps can differ
            // by the time spent between the calls.
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetEnterpriseName(rdxx)));
            // Address and phone share one quoted value, joined by the LookupString(54722)
            // fragment; the bank and account pairs below follow the same pattern.
            builder.AppendFormat("{0}{1}{2}{3}{0},", ('\'').ToString(), EscapeSqlLiteral(GetEnterpriseAddress(rdxx)), LookupString(54722), EscapeSqlLiteral(GetEnterpriseQyfrTel(rdxx)));
            builder.AppendFormat("{0}{1}{2}{3}{0},", ('\'').ToString(), EscapeSqlLiteral(GetEnterpriseBkname(rdxx)), LookupString(54722), EscapeSqlLiteral(GetEnterpriseAccNo(rdxx)));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), EscapeSqlLiteral(GetTaxpayerNsrmc(ghsData)));
            builder.AppendFormat("{0}{1}{2}{3}{0},", ('\'').ToString(), EscapeSqlLiteral(GetTaxpayerScjydz(ghsData)), LookupString(54722), EscapeSqlLiteral(SelectLxdh(ghsData)));
            builder.AppendFormat("{0}{1}{2}{3}{0},", ('\'').ToString(), EscapeSqlLiteral(SelectKhh(ghsData)), LookupString(54722), EscapeSqlLiteral(SelectAccNo(ghsData)));
            // These five fixed fragments hold places in the value sequence, so their number and
            // position must stay as they are.
            builder.Append(LookupString(55092));
            builder.Append(LookupString(55092));
            builder.Append(LookupString(55092));
            builder.Append(LookupString(55102));
            builder.Append(LookupString(55102));
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            // Decimals are written inside quotes with decimal's default formatting under the
            // current culture.
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), Sum_je);
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), Sum_se);
            builder.AppendFormat("{0}{1}{0},", ('\'').ToString(), jshjXx);
            // The last value has no trailing comma; LookupString(40460) then closes the statement.
            builder.AppendFormat("{0}{1}{0}", ('\'').ToString(), EscapeSqlLiteral(gxht_no));
            builder.Append(LookupString(40460));

            return builder.ToString();
        }

        /// <summary>
        /// Overload resolution binds string arguments to the string overload in the SjTq part,
        /// which keeps null as null. This overload takes other types, and Convert.ToString turns
        /// null into an empty string. Each single quote is doubled, so "it's" becomes "it''s" and
        /// stays inside its literal.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
