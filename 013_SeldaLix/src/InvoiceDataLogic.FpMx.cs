/*
 * Creates the dataOperate instance used by every query method of the class, after reloading the
 * global parameters when the service parameters fail their check. Three methods turn DataTable
 * rows into SQL strings that are returned, not run. ProcessFpMxDt and
 * ProcessInvoiceRowsWithSequence also build a VatInvoice per row under the same new GUID, then
 * append the statements PlatformProcessing.GetDzfpDownLoadUpdate makes from those objects.
 * UpdateFpmx builds one otherinvoice update per row. Errors are logged or swallowed rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;
using Entities.InvoiceEntities;
using Newtonsoft.Json.Linq;
using ETRIMP_BusinessLogic;
using System.Globalization;
using EvmeBex;
using ETRIMP_Common;

namespace SeldaLix
{
    /// <summary>
    /// 用于处理有关数据方面的方法
    /// </summary>
    public partial class InvoiceDataLogic
    {
        public InvoiceDataLogic()
        {
            SystemInfo _systeminfo = new SystemInfo();
            // Global parameters are reset only when ServiceParam is set and CheckGlobleParamWpf
            // rejects it. This happens before DataOperate is created.
            if (GlobalSystemParam.ServiceParam != null && !_systeminfo.CheckGlobleParamWpf(GlobalSystemParam.ServiceParam))
            {
                GlobalSystemParam.SetGlobalParams(GlobalSystemParam.ServiceParam);
            }
            // This single dataOperate is the field that the query and count methods in all parts
            // of the class call.
            dataOperate = new DataOperate();
        }

        #region 电子发票明细执行SQL方法
        /// <summary>
        /// 处理发票明细数据
        /// </summary>
        /// <param name="dt">dt</param>
        /// <returns>List<string></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> ProcessFpMxDt(DataTable dt)
        {
            List<string> sqlList = new List<string>();
            List<Entities.InvoiceEntities.VatInvoice> invoiceList = new List<Entities.InvoiceEntities.VatInvoice>();
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    // The same GUID goes into the SQL fragment and into the VatInvoice, so both
                    // sets of statements point to one fpcode_ID.
                    string fpcode_ID = Guid.NewGuid().ToString();
                    StringBuilder strSql = new StringBuilder();
                    // The fragment is a run of values, each closed by a quote and a comma, ending
                    // in "')". No statement prefix is added in this method.
                    strSql.Append("");
                    strSql.Append(fpcode_ID + "',");
                    strSql.Append(row["fp_no"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["fp_dm"].ToString().Replace("'", "''") + "',");
                    // spxh is padded to two digits, so "3" becomes "03".
                    strSql.Append(row["spxh"].ToString().PadLeft(2, '0').Replace("'", "''") + "',");
                    strSql.Append(row["hwmc"].ToString().Replace("'", "''") + "',");
                    // kprq must be in yyyyMMddHHmmss form. A bad value throws before this row is
                    // added, and the outer catch returns only the rows built so far, without the
                    // platform statements.
                    strSql.Append(System.DateTime.ParseExact(row["kprq"].ToString(), "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture).ToString("yyyy-MM-dd HH:mm:ss") + "',");
                    strSql.Append(row["ggxh"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["dw"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["qnt"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["dj"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["je"].ToString().Replace("'", "''") + "',");
                    // A trailing percent sign is removed, so "13%" becomes "13".
                    strSql.Append(row["sl"].ToString().TrimEnd('%').Replace("'", "''") + "',");
                    strSql.Append(row["se"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["kce"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["fkhy"].ToString().Replace("'", "''") + "',");
                    strSql.Append(row["spbm"].ToString().Replace("'", "''") + "')");
                    sqlList.Add(strSql.ToString());

                    Entities.InvoiceEntities.VatInvoice vatInvoice = new Entities.InvoiceEntities.VatInvoice();
                    // A failure while filling the VatInvoice is logged and the object is skipped,
                    // but the row's SQL fragment is already in sqlList.
                    try
                    {

                        vatInvoice.fpcode_ID = fpcode_ID;
                        vatInvoice.fp_no = row["fp_no"].ToString();
                        vatInvoice.fp_dm = row["fp_dm"].ToString();
                        vatInvoice.spxh = row["spxh"].ToString();
                        vatInvoice.hwmc = row["hwmc"].ToString().Replace("'", "''");
                        vatInvoice.kprq = DateTime.ParseExact(row["kprq"].ToString(), "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                        vatInvoice.ggxh = row["ggxh"].ToString().Replace("'", "''");
                        vatInvoice.dw = row["dw"].ToString();
                        vatInvoice.qnt = row["qnt"].ToString();
                        vatInvoice.dj = row["dj"].ToString();
                        vatInvoice.je = CommonFunctions.ToDecimal(row["je"].ToString());
                        vatInvoice.sl = CommonFunctions.ToDecimal(row["sl"].ToString());
                        vatInvoice.se = CommonFunctions.ToDecimal(row["se"].ToString());
                       
                        invoiceList.Add(vatInvoice);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "获取电子底账明细信息出错！");
                    }
                }
                // The platform statements follow the row fragments and are appended only when the
                // list is non-null and non-empty.
                List<string> list = (new PlatformProcessing()).GetDzfpDownLoadUpdate(invoiceList);
                if (list != null && list.Count() > 0)
                {
                    sqlList.AddRange(list);
                }

                return sqlList;

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "处理电子底账信息出错");
                // On failure the partial list is returned, so the caller may receive fragments for
                // only the first rows.
                return sqlList;
            }
        }

        /// <summary>
        /// 处理发票明细数据，含%EM的条目跳过，按发票重新编号
        /// </summary>
        /// <param name="dt">dt</param>
        /// <returns>List<string></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> ProcessInvoiceRowsWithSequence(DataTable dt)
        {
            List<string> sqlList = new List<string>();
            List<Entities.InvoiceEntities.VatInvoice> invoiceList = new List<Entities.InvoiceEntities.VatInvoice>();
            List<string> fpNoList = new List<string>();

            // lineNo carries across rows. It resets to 1 when an fp_type+fp_no key is first seen
            // and otherwise increments, so rows must be grouped by invoice. The key order A,A,B,A
            // gives 01,02,01,02.
            int lineNo = 0;

            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Rows whose hwmc contains "%EM", or whose num_quota or unit is empty, are
                    // skipped and get no number.
                    if (!row["hwmc"].ToString().Contains("%EM") &&
                        !string.IsNullOrEmpty(row["num_quota"].ToString()) && !string.IsNullOrEmpty(row["unit"].ToString()))
                    {
                        string fpcode_ID = Guid.NewGuid().ToString();
                        if (!fpNoList.Contains( row["fp_type"].ToString() + row["fp_no"].ToString()))
                        {
                            lineNo = 1;
                            fpNoList.Add(row["fp_type"].ToString() + row["fp_no"].ToString());
                        }
                        else
                        {
                            lineNo++;
                        }

                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("");
                        strSql.Append(fpcode_ID + "',");
                        strSql.Append(row["fp_no"].ToString().Replace("'", "''") + "',");
                        strSql.Append(row["fp_type"].ToString().Replace("'", "''") + "',");
                        strSql.Append(lineNo.ToString().PadLeft(2, '0') + "',");
                        strSql.Append(row["hwmc"].ToString().Replace("'", "''") + "',");
                        // An empty value fills the slot where ProcessFpMxDt writes kprq.
                        strSql.Append("',");
                        strSql.Append(row["ggxh"].ToString().Replace("'", "''") + "',");
                        strSql.Append(row["unit"].ToString().Replace("'", "''") + "',");
                        strSql.Append(row["num_quota"].ToString().Replace("'", "''") + "',");
                        strSql.Append(row["up"].ToString().Replace("'", "''") + "',");
                        strSql.Append(row["total_exc_tax"].ToString().Replace("'", "''") + "',");
                        // tax_rate is turned into a percent: "0.13" becomes 13.00. A blank or
                        // non-numeric rate throws into the outer catch.
                        strSql.Append(Convert.ToDecimal(row["tax_rate"].ToString()) * 100 + "',");
                        strSql.Append(row["total_tax"].ToString().Replace("'", "''") + "',");
                        // Two empty values fill the kce and fkhy slots, and '0' fills the spbm
                        // slot.
                        strSql.Append("',");
                        strSql.Append("',");
                        strSql.Append("'0')");
                        sqlList.Add(strSql.ToString());

                        Entities.InvoiceEntities.VatInvoice vatInvoice = new Entities.InvoiceEntities.VatInvoice();

                        try
                        {

                            vatInvoice.fpcode_ID = fpcode_ID;
                            vatInvoice.fp_no = row["fp_no"].ToString();
                            vatInvoice.fp_dm = row["fp_type"].ToString();
                            vatInvoice.spxh = lineNo.ToString().PadLeft(2, '0');
                            vatInvoice.hwmc = row["hwmc"].ToString().Replace("'", "''");
                            vatInvoice.ggxh = row["ggxh"].ToString().Replace("'", "''");
                            vatInvoice.dw = row["unit"].ToString();
                            vatInvoice.qnt = row["num_quota"].ToString();
                            vatInvoice.dj = row["up"].ToString();
                            vatInvoice.je = CommonFunctions.ToDecimal(row["total_exc_tax"].ToString());
                            // The rate is converted again for the VatInvoice; a failure here falls
                            // into the inner catch and only skips the object.
                            vatInvoice.sl = Convert.ToDecimal(row["tax_rate"].ToString()) * 100;
                            vatInvoice.se = CommonFunctions.ToDecimal(row["total_tax"].ToString());
                           
                            invoiceList.Add(vatInvoice);
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "获取电子底账明细信息出错！");
                        }



                    }
                }

                List<string> list = (new PlatformProcessing()).GetDzfpDownLoadUpdate(invoiceList);
                if (list != null && list.Count() > 0)
                {
                    sqlList.AddRange(list);
                }


                StringBuilder _StrSql = new StringBuilder();
                foreach (string fp in fpNoList)
                {
                    _StrSql.Append(string.Format("'{0}',", fp.Replace("'", "''")));
                }
                if (_StrSql.Length > 0)
                {
                    // The delete goes in at index 0 so it runs before the new rows of the same
                    // invoices. It matches on fp_type and fp_no joined, so "01" and "123" give
                    // '01123'. It is added only when at least one row was kept.
                    sqlList.Insert(0, "delete from vatinvoice where fp_type+fp_no in (" + _StrSql.ToString().TrimEnd(',') + ");");
                }

                return sqlList;

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "处理电子底账信息出错");
                // Unlike ProcessFpMxDt, a failure here discards every statement and returns an
                // empty list.
                return new List<string>();
            }
        }

        /// <summary>
        ///处理发票明细数据
        /// </summary>
        /// <param name="dt">dt</param>
        /// <returns>List<string></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> UpdateFpmx(DataTable dt)
        {
            List<string> sqlList = new List<string>();
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Matches fks_no, compares fks_date with the fp_type column and fjh with
                    // fp_no, and sets fpcode_id, guid and qrypath. Every value has its quotes
                    // doubled.
                    string strSql =
                        "update otherinvoice set fpcode_id='" + row["fpcode_id"].ToString().Replace("'", "''") +
                        "',guid='" + row["guid"].ToString().Replace("'", "''") +
                        "' ,qrypath='" + row["qrypath"].ToString().Replace("'", "''") +
                        "' where fks_no='" + row["fks_no"].ToString().Replace("'", "''") +
                        "' and fks_date='" + row["fp_type"].ToString().Replace("'", "''") +
                        "' and fjh='" + row["fp_no"].ToString().Replace("'", "''") + "'";
                    sqlList.Add(strSql);
                }
            }
            catch (Exception)
            {

            }

            // Any exception, such as a missing column, is dropped silently and the statements
            // built so far are returned.
            return sqlList;
        }
        #endregion 电子发票明细执行SQL方法
    }
}
