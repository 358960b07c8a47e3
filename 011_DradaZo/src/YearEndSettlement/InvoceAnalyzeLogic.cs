/*
 * Imports a zipped XML invoice file into the year-end invoice tables and returns an
 * InterfaceResultEntity. FPAnalyze extracts the archive into the application base directory and
 * reads the extracted file into a DataSet. It then works out from the first table's columns which
 * of two layouts it has, checks the taxpayer identifier against YEARLOGININFO, and drops rows
 * listed in YEAR_INV_NULLIFY. The remaining rows become VatInvoice objects, which are inserted
 * into YEAR_FPINFO as one batch. A follow-up pass deletes and updates year_tsjh rows for the
 * imported keys, and it logs its own errors instead of failing the import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using EvmeBex;
using System.Data;
using System.IO;
using CaldaNia;
using Entities;
using Entities.InvoiceEntities;
using System.Collections;

namespace DradaZo.YearEndSettlement
{
    public class InvoceAnalyzeLogic
    {
        /// <summary>
        /// datacheck is used only for the YEARLOGININFO lookup, while dataOp runs every other query
        /// and statement; the constructor creates a fresh dataOp for each instance.
        /// </summary>
        IntelligentReportDataCheckLogic datacheck = new IntelligentReportDataCheckLogic();
        DataOperate dataOp = null;
        public InvoceAnalyzeLogic()
        {
            dataOp = new DataOperate();
        }

        /// <summary>
        /// Does not throw: any exception is caught at the end and turned into code "0" with a retry
        /// message. path must point to an archive, and only the first entry reported by
        /// FolderZip.unZipFile is read.
        /// </summary>
        public InterfaceResultEntity FPAnalyze(string path)
        {            
            InterfaceResultEntity interfaceResult = new InterfaceResultEntity();
            List<Entities.InvoiceEntities.VatInvoice> fpList = new List<Entities.InvoiceEntities.VatInvoice>();
            List<Entities.InvoiceEntities.VatInvoice> fpList2= new List<Entities.InvoiceEntities.VatInvoice>();
            int addCounts = 0;  //导入数据计数
            int skipCounts = 0; //跳过数据计数
            string attchPath = "";
            string attchFolder = "";
            // fp_nums counts the columns P18, P21, P24 and P08, and all_fpType counts P13, P14,
            // P22, P15, P18 and P19; P18 adds to both.
            int fp_nums = 0 ;
            int all_fpType = 0;
            string dk_tableName = string.Empty;
            FileStream tempfs = null;
            string ts = string.Empty;
            // Set when the deduction table has a P17 column; it decides whether P17 fills the
            // eleventh copied value and sbyt_dm, or an empty string does.
            bool sfys = false;
            DataSet ds = new DataSet();
            try
            {                
                try
                {
                    //获得基目录
                    string basePath = AppDomain.CurrentDomain.BaseDirectory;

                    attchFolder = basePath;
                    // The archive is extracted into the base directory. Indexing [0] on an empty
                    // extraction result throws, and the outer catch reports that as a failed
                    // import.
                    attchPath = FolderZip.unZipFile(path, attchFolder, false)[0];
                    // path is reassigned to the extracted file so that the XmlException handler
                    // below reads that file rather than the archive; GetPathInsideFolder throws if
                    // the entry resolves outside the folder.
                    path = GetPathInsideFolder(attchFolder, attchPath);                                 
                    using (tempfs = new FileStream(path, FileMode.Open))
                    {
                        ds.ReadXml(tempfs);
                    }
                }
                catch (System.Xml.XmlException exx)
                {
                    // When the file is not well-formed XML, its text is passed through
                    // CommonFunctions.SolveXml and parsed again from UTF-8 bytes; a second parse
                    // failure goes to the outer catch and the import fails.
                    string resultXML = CommonFunctions.SolveXml(path);

                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(resultXML);
                    using (MemoryStream stream = new MemoryStream(byteArray))
                    {
                        ds.ReadXml(stream);
                    }
                }                

                // Only the columns of the first table are examined. A table with P13, P14, P22,
                // P15, P18 and P19 gives all_fpType 6, and one with P18, P21, P24 and P08 gives
                // fp_nums 4.
                foreach (DataColumn c in ds.Tables[0].Columns)
                {
                    if (c.ColumnName == "P13")
                    {
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P14")
                    {
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P22")
                    {
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P15")
                    {
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P18")
                    {
                        fp_nums = fp_nums + 1;
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P19")
                    {
                        all_fpType++;
                    }
                    else if (c.ColumnName == "P21")
                    {
                        fp_nums = fp_nums + 1;
                    }
                    else if (c.ColumnName == "P24")
                    {
                        fp_nums = fp_nums + 1;
                    }
                    else if (c.ColumnName == "P08")
                    {
                        fp_nums = fp_nums + 1;
                    }
                }                

                // The empty branch lets either layout through, and every other column combination
                // returns a format error. If both counts match, the six-column branch below takes
                // precedence because it is tested first.
                if (all_fpType == 6 || fp_nums == 4)
                {
                }
                else
                {
                    interfaceResult.code = 0.ToString();
                    interfaceResult.msg = "导入文件格式错误";
                    return interfaceResult;
                }

                // sf_dm and sf_no keep their empty initial values when YEARLOGININFO returns no
                // rows; only its first row is read.
                string sf_dm = string.Empty;
                string sf_no = string.Empty;
                using (DataSet ds_pc = datacheck.QueryTableDataSet("select * from YEARLOGININFO ", ""))
                {
                    if (ds_pc != null && ds_pc.Tables.Count > 0 && ds_pc.Tables[0].Rows.Count > 0)
                    {
                        // A DBNull field turns into an empty string through ToString, so the field
                        // is assigned only when the column holds text.
                        if (ds_pc.Tables[0].Rows[0]["SF_DM"].ToString() != null && ds_pc.Tables[0].Rows[0]["SF_DM"].ToString() != "")
                        {
                            sf_dm = ds_pc.Tables[0].Rows[0]["SF_DM"].ToString();
                        }
                        if (ds_pc.Tables[0].Rows[0]["SF_NO"].ToString() != null && ds_pc.Tables[0].Rows[0]["SF_NO"].ToString() != "")
                        {
                            sf_no = ds_pc.Tables[0].Rows[0]["SF_NO"].ToString();
                        }
                    }
                }

                if (all_fpType == 6)
                {
                    // Only the first row of the first table is checked for the P22 identifier.
                    if (ds.Tables[0].Rows[0]["P22"] == null || ds.Tables[0].Rows[0]["P22"].ToString() == "")
                    {
                        interfaceResult.code = 0.ToString();
                        interfaceResult.msg = "导入失败,导入文件中客户纳税人识别号为空";
                        return interfaceResult;
                    }
                    // The file is rejected if the number differs from SF_DM and either SF_NO is
                    // empty or the number also differs from SF_NO.
                    if (ds.Tables[0].Rows[0]["P22"].ToString() != sf_dm && (String.IsNullOrEmpty(sf_no) || ds.Tables[0].Rows[0]["P22"].ToString() != sf_no))
                    {
                        interfaceResult.code = 0.ToString();
                        interfaceResult.msg = "导入文件中客户纳税人识别号与存量登记时的识别号不符，无法正常导入";
                        return interfaceResult;
                    }
                    // The six-column layout takes its invoice rows from a TSJH table inside the
                    // file; without that table the import fails.
                    dk_tableName = "TSJH";
                    if (!ds.Tables.Contains(dk_tableName))
                    {
                        interfaceResult.code = 0.ToString();
                        interfaceResult.msg = "导入失败";
                        return interfaceResult;
                    }
                }
                else if (fp_nums == 4)
                {
                    // The four-column layout takes its rows from a YEAR_DEDUCTION_INVOICE table
                    // inside the file.
                    dk_tableName = "YEAR_DEDUCTION_INVOICE";
                    if (!ds.Tables.Contains(dk_tableName))
                    {
                        interfaceResult.code = 0.ToString();
                        interfaceResult.msg = "导入失败";
                        return interfaceResult;
                    }
                    // The filter keeps rows whose S03 equals sf_dm, built as a DataTable
                    // expression by placing sf_dm between quotes.
                    DataRow[] nsrsbh_rows = ds.Tables[dk_tableName].Select("S03='" + sf_dm + "'");
                    if (Enumerable.Count(nsrsbh_rows) == 0)
                    {
                        interfaceResult.code = 0.ToString();
                        interfaceResult.msg = "导入文件中抵扣表客户纳税人识别号与发票表客户纳税人识别号不符，无法正常导入";
                        return interfaceResult;
                    }
                    else
                    {
                        // CopyToDataTable throws on an empty sequence, which the count check above
                        // prevents. Clearing the table and merging the copy back leaves only the
                        // matching rows in place, under the same table name and schema.
                        DataTable new_dataTable = nsrsbh_rows.CopyToDataTable();
                        ds.Tables[dk_tableName].Clear();
                        ds.Tables[dk_tableName].Merge(new_dataTable);
                    }
                }
                if (dk_tableName == "")
                {
                    interfaceResult.code = 0.ToString();
                    interfaceResult.msg = "导入文件中无客户纳税人识别号，无法导入";
                    return interfaceResult;
                }

                // P17 is optional in both layouts, so its presence is recorded once here for the
                // copy loop and the invoice loop.
                if (ds.Tables[dk_tableName].Columns.Contains("P17"))
                {
                    sfys = true;
                }
                // Loads the code and number pairs from YEAR_INV_NULLIFY, which decide the rows
                // that are skipped below.
                using (DataSet fpds = Get_fp_ds_dm_no())
                {
                    if (fpds != null && fpds.Tables.Count != 0 && fpds.Tables[0].Rows.Count > 0)
                    {
                        fpList2.Clear();
                        // Each stored pair is compared against the file's P05 (code) and P09
                        // (number). fpList2 only records whether any pair occurs in the file, and
                        // the rebuild below runs only in that case.
                        foreach (DataRow row in fpds.Tables[0].Rows)
                        {
                            IEnumerable<DataRow> rows2 = from d in ds.Tables[dk_tableName].AsEnumerable()
                                                         where (d.Field<string>("P05") == row["fp_dm"].ToString()) && (d.Field<string>("P09") == row["fp_no"].ToString())
                                                         select d;

                            if (Enumerable.Count(rows2) > 0)
                            {
                                VatInvoice inv2 = new Entities.InvoiceEntities.VatInvoice();
                                inv2.fp_dm = row["fp_dm"].ToString();
                                inv2.fp_no = row["fp_no"].ToString();
                                fpList2.Add(inv2);
                            }
                        }

                        if (fpList2.Count > 0)
                        {
                            // Clone copies the schema of every table but none of the rows. Only
                            // the deduction table gets rows back, so after the copy at 263 the
                            // other tables are empty.
                            DataSet ds_new = ds.Clone();
                            foreach (DataRow row in ds.Tables[dk_tableName].Rows)
                            {
                                // Later checks overwrite earlier ones, so P06 wins over P12 and
                                // P12 wins over P11. If none of the three columns exists, row[ts]
                                // throws and the import fails.
                                if (ds.Tables[dk_tableName].Columns.Contains("P11"))
                                {
                                    ts = "P11";
                                }
                                if (ds.Tables[dk_tableName].Columns.Contains("P12"))
                                {
                                    ts = "P12";
                                }
                                if (ds.Tables[dk_tableName].Columns.Contains("P06"))
                                {
                                    ts = "P06";
                                }
                                IEnumerable<DataRow> rows = from d in fpds.Tables[0].AsEnumerable()
                                                            where (d.Field<string>("fp_dm") == row["P05"].ToString()) && (d.Field<string>("fp_no") == row["P09"].ToString())
                                                            select d;
                                // Rows whose code and number appear in YEAR_INV_NULLIFY are
                                // counted as skipped. When no stored pair occurs in the file, this
                                // loop does not run at all and skipCounts stays 0.
                                if (Enumerable.Count(rows) != 0)
                                {
                                    skipCounts++;
                                    continue;
                                }
                                // Rows.Add with an array fills columns by position, not by name.
                                // The eleven values therefore go into the first eleven columns of
                                // the cloned table, and a table with fewer columns makes Add
                                // throw.
                                object[] rowValues = new object[11];
                                rowValues[0] = row["P05"];
                                rowValues[1] = row["P09"];
                                rowValues[2] = row["P20"];
                                rowValues[3] = row["P23"];
                                rowValues[4] = row[ts];
                                rowValues[5] = row["JE"];
                                rowValues[6] = row["P25"];
                                rowValues[7] = row["P26"];
                                rowValues[8] = row["P10"];
                                rowValues[9] = row["P16"];
                                if (sfys)
                                {
                                    rowValues[10] = row["P17"];
                                }
                                else
                                {
                                    rowValues[10] = string.Empty;
                                }
                                ds_new.Tables[dk_tableName].Rows.Add(rowValues);
                            }
                            ds = ds_new.Copy();
                        }
                    }
                }

                // Turns every remaining row of the deduction table into a VatInvoice, with a fresh
                // GUID as its key.
                for (int i = 0; i < ds.Tables[dk_tableName].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[dk_tableName].Rows[i];
                    // Uses the same precedence as ts above, P06 over P12 over P11, with P11 as the
                    // default.
                    string kprqColumn = "P11";
                    if (ds.Tables[dk_tableName].Columns.Contains("P12"))
                    {
                        kprqColumn = "P12";
                    }
                    if (ds.Tables[dk_tableName].Columns.Contains("P06"))
                    {
                        kprqColumn = "P06";
                    }
                    string kprq = string.Empty;
                    if (ds.Tables[dk_tableName].Columns.Contains(kprqColumn) && row[kprqColumn].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // Dashes are removed and dashes are put back after the fourth and
                            // sixth characters. A value shorter than eight characters makes
                            // Substring throw, and the empty catch then leaves kprq empty.
                            string kprq_code = row[kprqColumn].ToString().Replace("-", "");
                            kprq = string.Format("{0}-{1}-{2}", kprq_code.Substring(0, 4), kprq_code.Substring(4, 2), kprq_code.Substring(6, 2));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    VatInvoice inv = new VatInvoice();
                    inv.fpcode_ID = Guid.NewGuid().ToString("N");
                    inv.fp_dm = row["P05"].ToString().Trim();
                    inv.fp_no = row["P09"].ToString().Trim();
                    inv.gfswsbh = row["P20"].ToString().Trim();
                    inv.xfswsbh = row["P23"].ToString().Trim();
                    // An empty kprq makes DateTime.Parse throw, so one row without a usable date
                    // ends the whole import with the generic failure message.
                    inv.kprq = DateTime.Parse(kprq);
                    inv.je = ETRIMP_Common.CommonFunctions.ToDecimal(row["JE"].ToString());
                    inv.se = ETRIMP_Common.CommonFunctions.ToDecimal(row["P25"].ToString());
                    // The read-in date is today's date with the time part dropped.
                    inv.readin_da = DateTime.Now.Date;
                    inv.sjly = "00000000";
                    // Rate in percent, rounded away from zero: with se 13 and je 100 the result is
                    // 13. A je of 0 gives a rate of 0.
                    inv.sl = inv.je == 0m ? 0m : Math.Round((ETRIMP_Common.CommonFunctions.ToDecimal(row["P25"].ToString()) / ETRIMP_Common.CommonFunctions.ToDecimal(row["JE"].ToString())) * 100, 0, MidpointRounding.AwayFromZero);
                    inv.rzrq = row["P26"].ToString().Trim();
                    // Only an exact match of the trimmed P16 value keeps that code; every other
                    // value, including an empty one, maps to the alternative code.
                    if ("00000000".Equals(row["P16"].ToString().Trim()))
                    {
                        inv.jhbz = "00000000";
                    }
                    else
                    {
                        inv.jhbz = "80000000";
                    }
                    if (sfys)
                    {
                        inv.sbyt_dm = row["P17"].ToString().Trim();
                    }
                    else
                    {
                        inv.sbyt_dm = string.Empty;
                    }

                    // This is a substring test on the literal, not an equality test, so any
                    // FlglCode contained in it takes this branch. Here rzbz and xxjc depend on P10
                    // alone. Otherwise xxjc gets "40000" only when both P10 and P16 match, while
                    // rzbz still follows P10 alone.
                    if ("060000000000".Contains(ETRIMP_Common.GlobalSystemParam.FlglCode))
                    {
                        if ("00000000".Equals(row["P10"].ToString().Trim()))
                        {
                            inv.rzbz = "00000000";
                            inv.xxjc = "40000";
                        }
                        else
                        {
                            inv.rzbz = "80000000";
                            inv.xxjc = "20000";
                        }
                    }
                    else if ("00000000".Equals(row["P10"].ToString().Trim()) && "00000000".Equals(row["P16"].ToString().Trim()))
                    {
                        inv.rzbz = "00000000";
                        inv.xxjc = "40000";
                    }
                    else
                    {
                        inv.rzbz = "00000000".Equals(row["P10"].ToString().Trim()) ? "00000000" : "80000000";
                        inv.xxjc = "20000";
                    }

                    fpList.Add(inv);
                }
                // All INSERT statements are joined into one semicolon-separated string and run
                // with a single ExecuteSql call, and its return value becomes addCounts.
                StringBuilder sql = new StringBuilder();
                if (fpList.Count > 0)
                {
                    List<string> sqlList = new List<string>();
                    foreach (VatInvoice inv in fpList)
                    {
                        // Keys are the code and number concatenated, which matches the
                        // ''||FP_DM||FP_NO expression used by the queries below.
                        sqlList.Add(inv.fp_dm + inv.fp_no);
                        sql.Append(InsertFpSql(inv));
                    }

                    addCounts += dataOp.ExecuteSql(sql.ToString());

                    //发送到断开隔离机
                    try
                    {
                        // Everything in this block is best effort: an exception is logged by the
                        // catch below, and the import still reports success with the counts
                        // already gathered.
                        if (sqlList.Count > 0)
                        {
                            sqlList.Distinct();
                            List<string> fanKaiGeliSqlList = new List<string>();
                            StringBuilder sb_in = new StringBuilder();
                            foreach (var item in sqlList)
                            {
                                // Each key is quoted and escaped and ends with a comma, for
                                // example O'1 becomes 'O''1',.
                                sb_in.Append(string.Format("'{0}',", EscapeSql(item)));
                            }
                            if (sb_in.Length > 0)
                            {
                                DataTable fpTable = GetTableDataOfTsjh(sb_in.Remove(sb_in.Length - 1, 1).ToString());
                                DataTable fpTableofTsjh = GetTableDataOfFpcode(sb_in.ToString());
                                if (fpTable != null && fpTable.Rows.Count > 0)
                                {

                                    //为断开隔离机准备发票数据
                                    var queryFpList = (from tsjh in fpTable.AsEnumerable()
                                                   join n in fpTableofTsjh.AsEnumerable()
                                                   on new { dm = tsjh.Field<string>("FP_DM").Trim(), no = tsjh.Field<string>("FP_NO").Trim() } equals new { dm = n.Field<string>("FP_DM").Trim(), no = n.Field<string>("FP_NO").Trim() }
                                                   where Convert.ToDecimal(tsjh.Field<object>("SE").ToString()) >= n.Field<decimal>("JE")
                                                   select new
                                                   {
                                                       zyfp_no = tsjh.Field<string>("FP_DM").Trim() + tsjh.Field<string>("FP_NO").Trim()
                                                   }).Distinct().ToList();

                                    StringBuilder sb = new StringBuilder();
                                    if (queryFpList != null)
                                    {
                                        foreach (var item in queryFpList)
                                        {
                                            sb.Append(string.Format("'{0}',", EscapeSql(item.zyfp_no.ToString())));
                                        }
                                        if (sb.Length > 0)
                                        {
                                            // The selected keys are deleted from year_tsjh in one
                                            // statement that uses the same concatenated-key match.
                                            fanKaiGeliSqlList.Add("delete from year_tsjh where ''||FP_DM||FP_NO in (" + sb.Remove(sb.Length - 1, 1).ToString() + ")");
                                        }
                                    }
                                }

                                //为断开隔离机准备发票金额数据
                                DataTable fpAmtTemp = SelectFpcodeData(string.Format(GetAmtOfLsData(), sb_in.ToString()));

                                // Update statements are built only when the amount result has both
                                // an SE and an FP_DM column.
                                if (fpAmtTemp != null && fpAmtTemp.Rows.Count > 0 && fpAmtTemp.Columns.Contains("SE") && fpAmtTemp.Columns.Contains("FP_DM"))
                                {
                                    foreach (DataRow rowAmt in fpAmtTemp.Rows)
                                    {
                                        // Each result row sets JE on the year_tsjh rows that have
                                        // the same FP_DM to that row's SE value.
                                        fanKaiGeliSqlList.Add("update year_tsjh set JE=" + Convert.ToDecimal(rowAmt["SE"].ToString()) + " where FP_DM='" + EscapeSql(rowAmt["FP_DM"].ToString()) + "'");
                                    }
                                }
                            }

                            if (fanKaiGeliSqlList.Count > 0)
                            {
                                // The list holds the DELETE statement before all UPDATE
                                // statements. It is passed to the ExcuteSql list overload, not the
                                // single-string ExecuteSql used for the inserts.
                                dataOp.ExcuteSql(fanKaiGeliSqlList);
                            }
                        }
                    }
                    catch (Exception ex_fankai)
                    {
                        CommonFunctions.WriteExceptionLog(ex_fankai, "发送发票到断开隔离机时出错");
                    }
                   
                }


                // On success the added and skipped counts are returned as strings inside the
                // result body.
                DownloadCountEntity downloadCount = new DownloadCountEntity();
                downloadCount.addCount = addCounts.ToString();
                downloadCount.skipCount = skipCounts.ToString();
                interfaceResult.code = ((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString();
                interfaceResult.msg = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                interfaceResult.body = downloadCount;
            }
            catch (Exception ex)
            {
                // Reached for any error in the import path, such as a second XML parse failure, a
                // missing column or an unparsable date, and reported with one generic message
                // after logging.
                CommonFunctions.WriteExceptionLog(ex, "发票导入异常");
                interfaceResult.code = 0.ToString();
                interfaceResult.msg = "导入通道失败，请重试";
            }
            return interfaceResult;
        }
        /// <summary>
        /// Returns the distinct code and number pairs from YEAR_INV_NULLIFY; FPAnalyze expects them
        /// in columns fp_dm and fp_no of the first table.
        /// </summary>
        public DataSet Get_fp_ds_dm_no()
        {
            string sql = "select distinct fp_dm,fp_no from YEAR_INV_NULLIFY";
            return dataOp.Query(sql);
        }
        /// <summary>
        /// Builds one INSERT ending in a semicolon, so calls can be appended into a batch. Text
        /// fields go through EscapeSql, the dates are written as yyyy-MM-dd, je, se and sl are
        /// inserted without quotes, and sjse is always 0.
        /// </summary>
        public string InsertFpSql(VatInvoice inv)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("insert into YEAR_FPINFO(fpcode_ID,fp_dm,fp_no,");
            sql.Append("gfswsbh,xfswsbh,kprq,je,se,");
            sql.Append("readin_da,sl,sjse,sjly,rzrq,");
            sql.Append("jhbz,xxjc,sbyt_dm) ");
            sql.Append(string.Format("values('{0}','{1}','{2}','{3}','{4}','{5}',{6},{7},'{8}',{9},{10},'{11}','{12}','{13}','{14}','{15}')",
                EscapeSql(inv.fpcode_ID), EscapeSql(inv.fp_dm), EscapeSql(inv.fp_no), EscapeSql(inv.gfswsbh), EscapeSql(inv.xfswsbh),
                inv.kprq.ToString("yyyy-MM-dd"), inv.je, inv.se, inv.readin_da.ToString("yyyy-MM-dd"), inv.sl, "0",
                EscapeSql(inv.sjly), EscapeSql(inv.rzrq), EscapeSql(inv.jhbz), EscapeSql(inv.xxjc), EscapeSql(inv.sbyt_dm)));
            sql.Append(";");
            return sql.ToString();
        }
        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal, for example a'b
        /// becomes a''b. null is returned as null, which string.Format renders as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Appending a separator to the folder stops a sibling folder with the same prefix from
        /// passing the StartsWith check. The comparison ignores case, and an entry such as ..\x.xml
        /// resolves above the folder and throws IOException.
        /// </summary>
        private static string GetPathInsideFolder(string folder, string entryName)
        {
            string fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(folder + @"\" + entryName);
            if (!fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("导入文件路径无效: " + entryName);
            }
            return fullPath;
        }
        /// <summary>
        /// 得到抵扣表中相应的数据
        /// </summary>
        public DataTable GetTableDataOfTsjh(string where)
        {
            string s_tsjh_sql = "select * from year_tsjh where ''||FP_DM||FP_NO in ({0})";
            DataSet dsTsjh = dataOp.Query(string.Format(s_tsjh_sql, where));

            if (dsTsjh != null && dsTsjh.Tables.Count > 0)
            {
                return dsTsjh.Tables[0];
            }
            return null;
        }
        /// <summary>
        /// Takes the same kind of key list as GetTableDataOfTsjh but returns the first table
        /// directly, with no check for a missing result.
        /// </summary>
        public DataTable GetTableDataOfFpcode(string where)
        {
            string sql = "select * from year_fpinfo where ''||FP_DM||FP_NO in (" + where + ")";
            DataSet ds = dataOp.Query(sql);
            return ds.Tables[0];

        }
        /// <summary>
        /// 数据填充语句
        /// </summary>
        public string GetAmtOfLsData()
        {
            // For each 12-character fpcode in year_ygfp that has no year_bdgl match, part v takes
            // the smallest heji from qualifying year_INV_LSJL records. Part k sums hjje from
            // records with zl FPJESE and status '00', using nvl to make an empty sum 0. The two
            // parts are joined on fpcode into the columns fpcode, fpjshj and kce.
            string sql = "select distinct v.fpcode,v.fpjshj,k.kce from (select fpcode,min(fpjshj) fpjshj from (select distinct fpcode ||cc fpcode,fpcode fpdm,cc,fpjshj from (select c.fpcode from year_ygfp c left join year_bdgl b on c.fpcode=b.fpcode where  nvl(b.fpcode,'')=''  and length(c.fpcode)=12) m left join (SELECT HC FPDM,CC,heji FPJSHJ FROM year_INV_LSJL where zl like '%专用发票%' AND (HC||CC) IN ('810'" + DataCommon.SQL_ZFP_TYPE + ") and length(hc)=3) n  on m.fpcode=n.fpdm where FPJSHJ is not null) group by fpcode) v left join (select fpcode fpcode,nvl(sum(hjje),0) kce from (select m.fpcode fpcode,m.hc,m.cc,n.hjje,p.nsrmc from (select c.fpcode||cc fpcode,hc,cc from year_ygfp c left join year_bdgl b on c.fpcode=b.fpcode where nvl(b.fpcode,'')='' and length(c.fpcode)=12) m inner join (select * from year_INV_LSJL where zl like 'FPJESE' and status='00') n on m.hc=n.hc and m.cc=n.cc left join year_bfxx p on m.fpcode=p.fpcode) group by fpcode)  k on v.fpcode=k.fpcode";
            return sql;
        }
        /// <summary>
        /// Runs whatever SQL it is given and returns the first table of the result.
        /// </summary>
        public DataTable SelectFpcodeData(string sql)
        {
            DataSet ds = dataOp.Query(sql);
            return ds.Tables[0];
        }
    }
}
