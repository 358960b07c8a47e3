/*
 * Reads a feedback XML file from a folder and takes the first row of its T_CDDZMNB table. It
 * merges that row into the first row of a table loaded through LICSzjNSqt for
 * New_rdgzhz_szxx_CCA_XML, then saves the row through Update and returns whether the save
 * succeeded. Column names are first passed through ChangeText; DataColumn_Replace then escapes
 * apostrophes in a fixed set of columns, and DataColumn_Trim trims string cells. RDYZSJ and PL are
 * only filled where the stored row has them empty, and they fall back to configured or derived
 * values when the XML gives none. Any exception goes to the shared handler and gives a false
 * result.
 */
using Entities;
using System;
using System.Linq;
using System.Data;
using DradaZo;
using System.IO;
using System.Xml;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using System.Windows.Threading;
    using System.Data.OleDb;

    using ETRIMP_BusinessLogic;
    using ElraDor.Helper;

    using System.Data.SqlClient;


    /// <summary>
    /// 这个ViewModel主要负责对成批稽核系统提交的数据的存储
    /// 对页面数据的初步处理由页面容器范围内的viewmodel负责
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 更新稽核回执文件内容
        /// </summary>
        /// <param name="xmlPath">稽核回执文件(XML)地址</param>
        /// <param name="rdxx_flag">入境货物通关单确定标识</param>
        /// <returns></returns>
        public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
        {
            // Fallback values for RDYZSJ (识别标志) and PL (有效期), used only when the XML value is
            // unusable.
            string 识别标志 = "", 有效期 = "";
            DateTime nowTime;
            DataSet ds_xml;
            DataTable dt_rdxx;
            DataSet ds;
            bool succ;
            try
            {
                ds_xml = new DataSet();
                dt_rdxx = new DataTable();
                ds = new DataSet();
                // succ only becomes true through the ref argument of Update; every path that skips
                // the save returns this false.
                succ = false;

                // The file name is appended to xmlPath with no separator, so xmlPath must already
                // end with one. FileMode.Open throws if the file is absent, and the catch below
                // then returns false.
                using (FileStream fs = new FileStream(xmlPath + "RDGZHZXX_IN.XML", FileMode.Open))
                {
                    // DTD declarations are ignored and, with no resolver, no external resources
                    // are fetched while reading.
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Ignore;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(fs, settings))
                    {
                        // Without a schema, ReadXml infers one table per repeating element and
                        // string-typed columns from the element layout.
                        ds_xml.ReadXml(reader);
                    }
                }

                using (ds = new DataSet())
                {
                    // Merging copies the XML table into a fresh DataSet under the same table name,
                    // so Tables[0] below is that copy.
                    ds.Merge(ds_xml.Tables["T_CDDZMNB"]);
                    // An empty or missing table skips all work, and the method returns false.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        //替换列名称
                        foreach (DataColumn col in ds.Tables[0].Columns)
                        {
                            col.ColumnName = ChangeText(col.ColumnName);
                        }
                        //整理字段
                        DataColumn_Replace(ds.Tables[0]);

                        // Only the first XML row is used; any further rows are ignored.
                        DataRow dr = ds.Tables[0].Rows[0];
                        // The row is saved only if at least one of these columns exists and holds
                        // non-blank text; otherwise nothing is written.
                        if ((dr.Table.Columns.Contains("CED_YZSj") && dr["CED_YZSj"].ToString().Trim() != "")
                            || (dr.Table.Columns.Contains("CED_YZEJSj") && dr["CED_YZEJSj"].ToString().Trim() != "")
                            || (dr.Table.Columns.Contains("CED_YZSj") && dr["CED_YZSj"].ToString().Trim() != ""))
                        {
                            // These renames expect CCA_ChkFlag and CCA_ChkInfo to exist after
                            // ChangeText. If either is absent, the null column access throws and
                            // the catch returns false.
                            dr.Table.Columns["CCA_ChkFlag"].ColumnName = "FLAG_ZC";

                            dr.Table.Columns["CCA_ChkInfo"].ColumnName = "单证放行";
                            if (!dr.Table.Columns.Contains("RDYZSJ"))
                            {
                                // RDYZSJ and PL are added so that the merge loop below always
                                // visits them, even when the XML lacks them. Their empty values
                                // then trigger the fallbacks.
                                dr.Table.Columns.Add(new DataColumn("RDYZSJ"));
                            }
                            if (!dr.Table.Columns.Contains("PL"))
                            {
                                dr.Table.Columns.Add(new DataColumn("PL",typeof(DateTime)));
                            }
                            // Runs after the columns are added, so the new string column RDYZSJ is
                            // trimmed too. PL is DateTime and is skipped.
                            DataColumn_Trim(ds.Tables[0]);

                            // dt_rdxx points into dsTmp, so the save must happen inside this using
                            // block, before dsTmp is disposed.
                            using (DataSet dsTmp = LICSzjNSqt.Select_fk_szxx_sXML("New_rdgzhz_szxx_CCA_XML", ""))
                            {
                                if (dsTmp != null && dsTmp.Tables.Count != 0)
                                {
                                    if (dsTmp.Tables[0].Rows.Count > 0)
                                    {
                                        dt_rdxx = dsTmp.Tables[0];
                                    }
                                    else
                                    {
                                        // With no stored row, a new row is created whose
                                        // RDGZHZXX_IN_IP_Result holds today's date as an
                                        // eight-digit year-month-day string. Every later write
                                        // then goes to Rows[0] either way.
                                        dt_rdxx = dsTmp.Tables[0];
                                        DataRow dtNew = dt_rdxx.NewRow();
                                        dtNew["RDGZHZXX_IN_IP_Result"] = DateTime.Now.ToString("yyyyMMdd");
                                        dt_rdxx.Rows.Add(dtNew);
                                    }

                                    foreach (DataColumn dc in ds.Tables[0].Columns)
                                    {
                                        if (dc.ColumnName == "RDYZSJ")
                                        {
                                            // An existing stored RDYZSJ is never overwritten. For
                                            // example, a six-character trimmed XML value is
                                            // copied, while a four-character one falls through to
                                            // the configured value.
                                            if (dt_rdxx.Rows[0][dc.ColumnName].ToString() == "")
                                            {
                                                if (dr[dc.ColumnName].ToString().Trim().Length == 6)
                                                {
                                                    dt_rdxx.Rows[0][dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    识别标志 = "";
                                                    // The configuration key depends on the declare
                                                    // system type. If the configured value is not six
                                                    // characters either, Get_month_value is asked with
                                                    // today's date and -1.
                                                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DJ)
                                                    {
                                                        识别标志 = (string)LICSzjNSqt.Get_szzd_value("rdxx_szzd_dj_xml", "RDYZSJ", "");
                                                    }
                                                    else
                                                    {
                                                        识别标志 = (string)LICSzjNSqt.Get_szzd_value("rdxx_szzd_xml", "RDYZSJ", "");
                                                    }
                                                    if (识别标志.Length != 6)
                                                    {
                                                        识别标志 = (string)LICSzjNSqt.Get_month_value(DateTime.Now.ToString("yyyy-MM-dd"), -1);
                                                    }
                                                    dt_rdxx.Rows[0][dc.ColumnName] = 识别标志;
                                                }
                                            }
                                        }
                                        else if (dc.ColumnName == "PL")
                                        {
                                            // An existing PL is kept. Otherwise the XML value is
                                            // used, then the largest stored PL, then the current
                                            // time as text.
                                            if (dt_rdxx.Rows[0][dc.ColumnName].ToString() == "")
                                            {
                                                if (dr[dc.ColumnName].ToString().Trim().Length > 0)
                                                {
                                                    dt_rdxx.Rows[0][dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    有效期 = (string)LICSzjNSqt.Get_max_value("PL", "New_rdgzhz_szxx_CCA_XML", new string[] { "ID" });
                                                    if (有效期.Length <= 0)
                                                    {
                                                        nowTime = DateTime.Now;
                                                        有效期 = nowTime.ToString("yyyy-MM-dd hh:mm:ss");
                                                    }
                                                    dt_rdxx.Rows[0][dc.ColumnName] = 有效期;
                                                }
                                            }
                                        }
                                        else if (dr[dc.ColumnName].ToString() != "")
                                        {
                                            if (dt_rdxx.Columns.Contains(dc.ColumnName))
                                            {
                                                if (dt_rdxx.Columns[dc.ColumnName].DataType == typeof(string))
                                                {
                                                    dt_rdxx.Rows[0][dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    dt_rdxx.Rows[0][dc.ColumnName] = dr[dc.ColumnName];
                                                }
                                            }
                                        }
                                        else if (dt_rdxx.Columns.Contains(dc.ColumnName))
                                        {
                                            if (dt_rdxx.Columns[dc.ColumnName].DataType == typeof(DateTime))
                                            {
                                                dt_rdxx.Rows[0][dc.ColumnName] = new DateTime(1900, 1, 1);
                                            }
                                            else
                                            {
                                                dt_rdxx.Rows[0][dc.ColumnName] = dr[dc.ColumnName];
                                            }
                                        }
                                    }

                                    // These two columns are set after the loop, so they override
                                    // anything the XML supplied for them.
                                    dt_rdxx.Rows[0]["DATA_OP_TYPE"] = "DistributionFeedback";

                                    dt_rdxx.Rows[0]["CREATETIME"] = DateTime.Now;

                                    // Rows[0].Table is dt_rdxx itself, so the whole table is
                                    // passed to Update, which sets succ.
                                    Update(dt_rdxx.Rows[0].Table, "New_rdgzhz_szxx_CCA_XML", ref succ);
                                    // Called after every save attempt, whatever succ ends up as.
                                    LICSzjNSqt.RecordCXFeedbackCXNumber("10");
                                }
                            }
                        }
                    }
                }

                return succ;
            }
            catch (Exception ex)
            {
                // The error is passed on with the code "err.031", and the method falls through to
                // return false.
                ETRIMP_BusinessLogic.ExceptionHelper.HandleException(ex, "err.031");
            }

            return false;
        }

        /// <summary>
        /// 整理列数据：去除首尾空格并替换'符号
        /// </summary>
        /// <param name="dt"></param>
        public void DataColumn_Replace(DataTable dt)
        {
            // Each listed name is handled once per call. Escaping doubles every apostrophe, so
            // "O'Neil " becomes "O''Neil", the form SQL string literals use for an embedded quote.
            string[] strCol = { "CHANGE_RECORD_ID", "CHANGE_RECORD_NO", "TO_CUSTOMS_CODE", "SGXKZBH", "SCQYWZ" };
            foreach (string strName in strCol)
            {
                // Tables named MESSAGE that have CED_SDBS are handled by row: only rows whose
                // CED_SDBS equals the current name get C_CHANGE_RECORD_NO and CED_SBR escaped.
                // Both columns must then exist. Upd_fk_rdxx_xml passes the copied T_CDDZMNB table,
                // so it takes the column branch below.
                if (dt.TableName.Equals("MESSAGE") && dt.Columns.Contains("CED_SDBS"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["CED_SDBS"].ToString().Trim() == strName)
                        {
                            dr["C_CHANGE_RECORD_NO"] = dr["C_CHANGE_RECORD_NO"].ToString().Trim().Replace("'", "''");
                            dr["CED_SBR"] = dr["CED_SBR"].ToString().Trim().Replace("'", "''");
                        }
                    }
                }
                else if (dt.Columns.Contains(strName))
                {
                    // Names not present as columns are skipped, so tables holding only some of the
                    // listed columns are accepted.
                    foreach (DataRow row in dt.Rows)
                    {
                        row[strName] = row[strName].ToString().Trim().Replace("'", "''");
                    }
                }
            }
        }

        /// <summary>
        /// 去除字符串列数据的首尾空格
        /// </summary>
        /// <param name="dt"></param>
        public void DataColumn_Trim(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // Non-string columns such as DateTime are left untouched. A DBNull in a string
                    // column becomes an empty string after ToString and Trim.
                    if (dc.DataType == typeof(string))
                    {
                        row[dc] = row[dc].ToString().Trim();
                    }
                }
            }
        }
    }
}
