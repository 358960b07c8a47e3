/*
 * Builds SQL that writes downloaded or imported invoice data back into t_sbck, and inserts
 * invoice, seller-invoice and duplicate-check records. The two t_sbck builders read a DataRow by
 * column name and join an object array with string.Concat, alternating literal SQL pieces with
 * values, so each value slot sits between the quote pieces around it. The insert builders take
 * their SQL heads and format templates from LookupString and fill them with string.Format from
 * entity accessor helpers, so the order of the value array must match the placeholders. Only
 * InsertfpczRecordSql runs its statement; the others return text to the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;

namespace SeldaLix
{
    /// <summary>
    /// 用来生成更新、插入发票语句
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// 创建发票回写更新语句
        /// </summary>
        /// <param name="dr">发票行对象</param>
        /// <param name="column">从那一列检索号码</param>
        /// <param name="xxjcFlag">发票说明Flag</param>
        /// <param name="isHaveSbyt">待回写的随行清单是否有明细</param>
        /// <returns>发票回写更新语sql</returns>
        public string Create_fp_UpdSql_forDownload(DataRow dr, string column, string xxjcFlag, bool isHaveSbyt)
        {
            //系统日期
            string XTRQ = DateTime.Now.Date.ToString("yyyy-MM-dd");
            //截取申报钥打印代码
            string small_8 = "";

            // Short values (under 6 characters) leave small_8 empty. Otherwise a LookupString text
            // is stripped out, and if at least 8 characters remain, the first 4, next 2 and next 2
            // are passed to a format string. For example, "12345678" yields "1234", "56" and "78".
            if (dr[column].ToString().Length >= 6)
            {
                string dateText = dr[column].ToString().Replace((string)LookupString(4108), "");
                if (dateText.Length >= 8)
                    small_8 = string.Format((string)LookupString(4114), dateText.Substring(0, 4), dateText.Substring(4, 2), dateText.Substring(6, 2));
            }
            // The two branches differ only by the extra XJE slot taken from ZJSJ; all other slots
            // are identical.
            if (isHaveSbyt)
            {
                // Even indexes hold literal SQL pieces and odd indexes hold values. HJJE and HJSE
                // must hold numeric text, because Convert.ToDecimal throws on empty or non-numeric
                // values.
                object[] values = {
                        //0
                        "update t_sbck set FPHM='",
                        //1
                        Convert.ToDecimal(dr["HJJE"].ToString()),
                        //2
                        "',FPBH='",
                        //3
                        TaxRatePercent(dr["HJSE"], dr["HJJE"]),
                        //4
                        "',FPDJRQ='",
                        //5
                        Convert.ToDecimal(dr["HJSE"].ToString()),
                        //6
                        "',FVMC='",
                        //7
                        EscapeSqlText(dr["XHFMC"].ToString()),
                        //8
                        "',FPSL='",
                        //9
                        EscapeSqlText(dr["ZJSL"].ToString()),
                        //10
                        "',FPDYDM='",
                        //11
                        small_8,
                        //12
                        "',YYSKH='",
                        //13
                        XTRQ,
                        //14
                        "',BZ='发票机打印导出到申报钥',SYBZ='1',HZPCID='",
                        //15
                        EscapeSqlText(dr["INV_NUM"].ToString()),
                        //16
                        "',SWFW='",
                        //17
                        EscapeSqlText(dr["SL"].ToString()),
                        //18
                        "',FPLX='",
                        //19
                        EscapeSqlText(xxjcFlag),
                        //20
                        "',XJE='",
                        //21
                        EscapeSqlText(dr["ZJSJ"].ToString()),
                        //22
                        "',WHR='AT',WHDW='AA00AT',WHSJ='",
                        //23
                        EscapeSqlText(dr[(string)LookupString(4488)].ToString()),
                        //24
                        "' where SBCKID='",
                        //25
                        EscapeSqlText(dr["PFP_OID"].ToString()),
                        //26
                        "'"};
                // string.Concat joins the slots in index order, so inserting a value means adding
                // both its literal and its value slot.
                return string.Concat(values);
            }
            else
            {
                // This is the same layout without the XJE pair, so from WHR onward the indexes are
                // two lower.
                object[] values =
                {
                    //0
                    "update t_sbck set FPHM='",
                    //1
                    Convert.ToDecimal(dr["HJJE"].ToString()),
                    //2
                    "',FPBH='",
                    //3
                    TaxRatePercent(dr["HJSE"], dr["HJJE"]),
                    //4
                    "',FPDJRQ='",
                    //5
                    Convert.ToDecimal(dr["HJSE"].ToString()),
                    //6
                    "',FVMC='",
                    //7
                    EscapeSqlText(dr["XHFMC"].ToString()),
                    //8
                    "',FPSL='",
                    //9
                    EscapeSqlText(dr["ZJSL"].ToString()),
                    //10
                    "',FPDYDM='",
                    //11
                    small_8,
                    //12
                    "',YYSKH='",
                    //13
                    XTRQ,
                    //14
                    "',BZ='发票机打印导出到申报钥',SYBZ='1',HZPCID='",
                    //15
                    EscapeSqlText(dr["INV_NUM"].ToString()),
                    //16
                    "',SWFW='",
                    //17
                    EscapeSqlText(dr["SL"].ToString()),
                    //18
                    "',FPLX='",
                    //19
                    EscapeSqlText(xxjcFlag),
                    //20
                    "',WHR='AT',WHDW='AA00AT',WHSJ='",
                    //21
                    EscapeSqlText(dr[(string)LookupString(4488)].ToString()),
                    //22
                    "' where SBCKID='",
                    //23
                    EscapeSqlText(dr["PFP_OID"].ToString()),
                    //24
                    "'"
                };

                // Returns the statement text without executing it.
                return string.Concat(values);
            }
        }

        /// <summary>
        /// 创建台账表导入回写语句
        /// </summary>
        /// <param name="dr">发票对象</param>
        public string Create_fpTmport_UpdSql(DataRow dr, string column)
        {
            string fphm = "";

            // Values shorter than 6 characters leave fphm empty. Longer values are parsed by
            // ConvertToDateTime and written as "yyyy-MM-dd".
            if (dr[column].ToString().Length >= 6)
            {
                DateTime kprq = ConvertToDateTime(dr[column].ToString());
                fphm = kprq.ToString("yyyy-MM-dd");//此列为待提取发票里的开票日期栏列 
            }

            //系统日期
            string XTRQ = DateTime.Now.Date.ToString("yyyy-MM-dd");

            // This uses the same alternating literal/value layout as the download builder, but
            // reads the imported row's own columns: FPID for the match and GHFMC for WHSJ.
            object[] values ={
                        //0
                        "update t_sbck set FPHM='",
                        //1
                        Convert.ToDecimal(dr["HJJE"].ToString()),
                        //2
                        "',FPBH='",
                        //3
                        EscapeSqlText(dr[(string)LookupString(2332)].ToString()),
                        //4
                        "',FPDJRQ='",
                        //5
                        Convert.ToDecimal(dr["HJSE"].ToString()),
                        //6
                        "',FVMC='",
                        //7
                        EscapeSqlText(dr[(string)LookupString(2412)].ToString()),
                        //8
                        "',FPDYDM='",
                        //9
                        fphm,
                        //10
                        "',YYSKH='",
                        //11
                        XTRQ,
                        //12
                        "',WHR='AT',WHDW='AA00AT',WHSJ='",
                        //13
                        EscapeSqlText(dr["GHFMC"].ToString()),
                        //14
                        "' where SBCKID='",
                        //15
                        EscapeSqlText(dr["FPID"].ToString()),
                        //16
                        "'"};
            // Returns the statement text without executing it.
            return string.Concat(values);
        }

        /// <summary>
        /// 申报发票插入语句
        /// </summary>
        /// <param name="inv">发票</param>
        /// <returns>sql</returns>
        public string InsertFpSql(VatInvoice inv)
        {
            System.Text.StringBuilder sbsql = null;
            sbsql = new System.Text.StringBuilder();
            // The statement head is built from three LookupString pieces, followed by " VALUES(".
            sbsql.Append(LookupString(4670));
            sbsql.Append(LookupString(4696));
            sbsql.Append(LookupString(4730));
            sbsql.Append(" VALUES(");

            // The sixteen values fill placeholders 0 to 15 of the template in this exact order.
            // Dates are pre-formatted as "yyyy-MM-dd".
            object[] values =
            {
                GetInvoiceFpcodeId(inv),
                GetInvoiceFpDm(inv),
                GetInvoiceFpNo(inv),
                GetInvoiceGfswsbh(inv),
                GetInvoiceXfswsbh(inv),
                GetInvoiceKprq(inv).ToString("yyyy-MM-dd"),
                GetInvoiceJe(inv),
                GetInvoiceSe(inv),
                GetInvoiceReadinDate(inv).ToString("yyyy-MM-dd"),
                GetInvoiceSl(inv),
                LookupString(5148),
                GetInvoiceSjly(inv),
                GetInvoiceRzrq(inv),
                GetInvoiceJhbz(inv),
                GetInvoiceXxjc(inv),
                GetInvoiceSbytDm(inv)
            };
            // The template comes from LookupString(4958), and string.Format fills it with the
            // values above. The closing parenthesis is appended afterwards.
            sbsql.Append(string.Format((string)LookupString(4958), values));
            sbsql.Append(")");

            return sbsql.ToString();
        }

        /// <summary>
        /// 电子发票插入语句
        /// </summary>
        /// <param name="inv">发票</param>
        public string InsertFpSql_Dz(VatInvoice inv)
        {
            System.Text.StringBuilder sbsql = null;
            sbsql = new System.Text.StringBuilder();
            sbsql.Append(LookupString(4670));
            sbsql.Append(LookupString(5242));
            sbsql.Append(LookupString(5272));
            sbsql.Append(" VALUES(");

            // Unlike InsertFpSql, the read-in date here is today's date. A null Rzrq and a Jhrq
            // that is not after the date parsed from LookupString(550) are both replaced by that
            // same LookupString(550) text.
            object[] values =
            {
                GetInvoiceFpcodeId(inv),
                GetInvoiceFpDm(inv),
                GetInvoiceFpNo(inv),
                GetInvoiceGfswsbh(inv),
                GetInvoiceXfswsbh(inv),
                GetInvoiceKprq(inv).ToString("yyyy-MM-dd"),
                GetInvoiceJe(inv),
                GetInvoiceSe(inv),
                DateTime.Now.Date.ToString("yyyy-MM-dd"),
                GetInvoiceSl(inv),
                LookupString(5148),
                GetInvoiceSjly(inv),
                GetInvoiceRzrq(inv) != null ? ParseCommonDateTime(GetInvoiceRzrq(inv)).ToString("yyyy-MM-dd") : LookupString(550),
                GetInvoiceJhbz(inv),
                GetInvoiceXxjc(inv),
                GetInvoiceSbytDm(inv),
                GetInvoiceHwmc(inv),
                GetInvoiceDw(inv),
                GetInvoiceQnt(inv),
                GetInvoiceDj(inv),
                IsDateAfter(GetInvoiceJhrq(inv), ParseCommonDateTime(LookupString(550))) ? GetInvoiceJhrq(inv).ToString("yyyy-MM-dd") : LookupString(550),
                GetInvoiceJhyf(inv),
                GetInvoiceSpxh(inv),
                GetInvoiceQdbz(inv)
            };
            // The twenty-four values must line up with the placeholders of the LookupString(5548)
            // template.
            sbsql.Append(string.Format((string)LookupString(5548), values));
            sbsql.Append(")");

            return sbsql.ToString();
        }

        /// <summary>
        /// 销方发票Sql
        /// </summary>
        /// <param name="inv">销方发票发票</param>
        public string InsertXfsFpSql_Dz(InvoiceItem inv)
        {
            System.Text.StringBuilder sbsql = null;
            sbsql = new System.Text.StringBuilder();
            sbsql.Append(LookupString(4670));
            sbsql.Append(LookupString(5850));
            sbsql.Append(LookupString(5882));
            sbsql.Append(" VALUES(");

            // GetItemJkshm fills two consecutive slots. Fifteen values feed the LookupString(6072)
            // template.
            object[] values =
            {
                GetItemXfsfpId(inv),
                GetItemJkshm(inv),
                GetItemJkshm(inv),
                GetItemTfrq(inv).ToString("yyyy-MM-dd"),
                GetItemGfswsbh(inv),
                GetItemXfswsbh(inv),
                GetItemGfsCpcode(inv),
                GetItemInvNo(inv),
                GetItemQnt(inv),
                GetItemDw(inv),
                GetItemDj(inv),
                LookupString(5148),
                GetItemJe(inv),
                GetItemFdsl(inv),
                GetItemSe(inv)
            };
            sbsql.Append(string.Format((string)LookupString(6072), values));
            sbsql.Append(")");

            return sbsql.ToString();
        }

        /// <summary>
        /// 发票查重记录插入语句
        /// </summary>
        public int InsertfpczRecordSql(t_fpcz_record fpcz)
        {
            System.Text.StringBuilder sbsql = null;
            sbsql = new System.Text.StringBuilder();
            // Here the column list is written inline, while the value layout comes from the
            // LookupString(6412) template filled with the seven values below.
            sbsql.Append("INSERT INTO t_fpcz_record (FPCZID,BBXZ,ORDERID,INTIMESTAMP,DZSZ,FPSL,JE,SE,HSBZ)");
            sbsql.Append(" VALUES(");

            object[] values =
            {
                GetRecordStartDate(fpcz),
                GetRecordEndDate(fpcz),
                GetRecordFpType(fpcz),
                GetRecordSjlyFlg(fpcz),
                GetRecordFlg(fpcz),
                GetRecordNum(fpcz),
                LookupString(5148)
            };
            sbsql.Append(string.Format((string)LookupString(6412), values));
            sbsql.Append(")");

            // This is the only builder in this file that runs its SQL. It returns the int produced
            // by ExecuteSqlCommand.
            return ExecuteSqlCommand(dataOperate, sbsql.ToString());
        }
    }
}
