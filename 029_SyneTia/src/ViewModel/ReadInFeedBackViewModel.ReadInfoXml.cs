/*
 * Reads a feedback XML file, takes the first row of one of its tables and writes its values into
 * the first row of the SBXX data set from _certificationCollectingQuery, then saves that row
 * through Update and runs a fixed insert statement. Column names are first rewritten by
 * ChangeText. DataColumn_Replace then swaps "^" for a full-width comma in selected text columns
 * before any value is copied. The write happens only when one of the memo columns holds text.
 * Otherwise, or on any exception, the method returns false; in all other cases the result is the
 * flag that Update sets by reference.
 */
using System;
using System.Linq;
using ElraDor.Helper;
using System.Windows;

using SyneTiaBizLogic;
using ETRIMP_Common;
using WelveLio;
using System.Data;
using System.Data.OleDb;
using DetailEntities;
using System.IO;
using ElraDor;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel: ObservableObject
    {
        /// <summary>
        /// Any exception from file access, a missing column or the query calls is caught at the
        /// end, logged and turned into a false result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
        {
            try
            {
                string batch = "";
                string flagTime = "";
                DateTime dt = new DateTime();
                DataSet ds = new DataSet();
                DataTable dtGoods = new DataTable();
                bool flag = false;

                // xmlPath is treated as a folder, and the fixed file name is appended after a
                // backslash. FileMode.Open throws if the file is absent, which ends in the outer
                // catch.
                using (FileStream fst = new FileStream(xmlPath + "\\fk_rdxx.xml", System.IO.FileMode.Open))
                {
                    ds.ReadXml(fst);
                }
                DataSet dsSpecial = new DataSet();
                try
                {
                    // Merge copies the named feedback table into a separate set, so the column
                    // renames below change the copy and not ds.
                    dsSpecial.Merge(ds.Tables[GlobalSystemParam.ReadInFeedbackFileName]);

                    if (dsSpecial != null && dsSpecial.Tables.Count != 0)
                    {
                        // An empty table skips every write, so flag stays false and the method
                        // returns false.
                        if (dsSpecial.Tables[0].Rows.Count != 0)
                        {
                            foreach (DataColumn dc in dsSpecial.Tables[0].Columns)
                            {
                                // Renaming runs before DataColumn_Replace and before every column
                                // check below, so all later lookups see the names ChangeText
                                // returns.
                                dc.ColumnName = ChangeText(dc.ColumnName);
                            }

                            DataColumn_Replace(dsSpecial.Tables[0]);

                            // Only the first row is used; any further rows in the file are
                            // ignored.
                            DataRow dr = dsSpecial.Tables[0].Rows[0];
                            // The SBXX write goes ahead only if at least one of the three memo
                            // columns exists and holds non-blank text.
                            if ((dr.Table.Columns.Contains("DR_MEMO") && dr["DR_MEMO"].ToString().Trim() != "") || (dr.Table.Columns.Contains("DRXX_MEMO") && dr["DRXX_MEMO"].ToString().Trim() != "") || (dr.Table.Columns.Contains("DRMX_MEMO") && dr["DRMX_MEMO"].ToString().Trim() != ""))
                            {
                                // Both XGR fields get the value "FK". Indexing a missing column
                                // throws, so that case ends in the outer catch and a false result.
                                dr["DR_XGR"] = "FK";
                                dr["DRMX_XGR"] = "FK";
                                // Both columns are added when absent so that the copy loop always
                                // visits them. A fresh column holds DBNull, which prints as empty
                                // text and so takes the generated-value path below.
                                if (!dr.Table.Columns.Contains("DRXX_XGSJ")) dr.Table.Columns.Add("DRXX_XGSJ");
                                if (!dr.Table.Columns.Contains("DRXX_FLAG")) dr.Table.Columns.Add("DRXX_FLAG", typeof(DateTime));
                                DataColumn_Trim(dsSpecial.Tables[0]);
                                DataSet dsInstance = _certificationCollectingQuery.GetSubInstance("SBXX", "");
                                try
                                {
                                    if (dsInstance != null && dsInstance.Tables.Count != 0)
                                    {
                                        // If SBXX has no row, one is created holding only a
                                        // TIMESTAMP in yyyy/MM/dd form, so that Rows[0] exists for
                                        // the copy loop.
                                        if (dsInstance.Tables[0].Rows.Count > 0)
                                        {
                                            dtGoods = dsInstance.Tables[0];
                                        }
                                        else
                                        {
                                            dtGoods = dsInstance.Tables[0];
                                            DataRow nr = dtGoods.NewRow();
                                            nr["TIMESTAMP"] = DateTime.Now.ToString("yyyy/MM/dd");
                                            dtGoods.Rows.Add(nr);
                                        }

                                        foreach (DataColumn dc in dsSpecial.Tables[0].Columns)
                                        {
                                            if (dc.ColumnName == "DRXX_XGSJ")
                                            {
                                                // A value already stored in the target row is kept;
                                                // only an empty target is filled.
                                                if (dtGoods.Rows[0][dc.ColumnName].ToString() != "") continue;
                                                batch = dr[dc.ColumnName].ToString().Trim();
                                                // The source batch is accepted only at exactly six
                                                // characters. For example, "12345" fails, so a value
                                                // is requested from GetGUID, keyed by whether the
                                                // declare system type is CEP. If that result is not
                                                // six characters either, GetBatch is called with
                                                // today's yyyyMMdd and -1.
                                                if (batch.Length != 6)
                                                {
                                                    if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.CEP)
                                                    {
                                                        batch = _certificationCollectingQuery.GetGUID("LSHBH", "DRXX_XGSJ", "");
                                                    }
                                                    else
                                                    {
                                                        batch = _certificationCollectingQuery.GetGUID("PKEY", "DRXX_XGSJ", "");
                                                    }
                                                    if (batch.Length != 6)
                                                    {
                                                        batch = _certificationCollectingQuery.GetBatch(DateTime.Now.ToString("yyyyMMdd"), -1);
                                                    }
                                                }
                                                dtGoods.Rows[0][dc.ColumnName] = batch;
                                            }
                                            else if (dc.ColumnName == "DRXX_FLAG")
                                            {
                                                if (dtGoods.Rows[0][dc.ColumnName].ToString() != "") continue;
                                                // The fallback order is the source text, then the
                                                // stored DRXX_FLAG value from GetFieldValue, then
                                                // the current time as yyyy-MM-dd HH:mm:ss.
                                                if (dr[dc.ColumnName].ToString().Trim().Length > 0)
                                                {
                                                    dtGoods.Rows[0][dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    flagTime = _certificationCollectingQuery.GetFieldValue("DRXX_FLAG", "SBXX", new string[] { "DR_BY1" });
                                                    if (flagTime.Length <= 0)
                                                    {
                                                        dt = DateTime.Now;
                                                        flagTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
                                                    }
                                                    dtGoods.Rows[0][dc.ColumnName] = flagTime;
                                                }
                                            }
                                            else if (dr[dc.ColumnName].ToString().Trim() == "")
                                            {
                                                // Columns that exist only in the feedback table are
                                                // skipped.
                                                if (!dtGoods.Columns.Contains(dc.ColumnName)) continue;
                                                if (dtGoods.Columns[dc.ColumnName].DataType == typeof(DateTime))
                                                {
                                                    dtGoods.Rows[0][dc.ColumnName] = new DateTime(1900, 1, 1);
                                                }
                                                else
                                                {
                                                    dtGoods.Rows[0][dc.ColumnName] = dr[dc.ColumnName];
                                                }
                                            }
                                            else
                                            {
                                                if (!dtGoods.Columns.Contains(dc.ColumnName)) continue;
                                                // String targets get trimmed text. Other types get
                                                // the raw value and leave any conversion to the
                                                // DataTable.
                                                if (dtGoods.Columns[dc.ColumnName].DataType == typeof(string))
                                                {
                                                    dtGoods.Rows[0][dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    dtGoods.Rows[0][dc.ColumnName] = dr[dc.ColumnName];
                                                }
                                            }
                                        }
                                        // These assignments throw if SBXX lacks either column, and
                                        // that exception ends in the outer catch.
                                        dtGoods.Rows[0]["XGR"] = "FK";
                                        dtGoods.Rows[0]["XGSJ"] = "FK";
                                        // Update receives flag by reference, and its value after
                                        // this call is what the method returns.
                                        Update(dtGoods, "SBXX", ref flag);

                                        // Runs after Update whatever flag holds. It copies the
                                        // rows of YST_YSSQ that match two fixed status values into
                                        // CEXX_FK_CEZLYJ.
                                        _certificationCollectingQuery.ExeSql("INSERT INTO CEXX_FK_CEZLYJ(cezl,yjsj) SELECT dczl_dr,dczl_drsj from YST_YSSQ where btgmxzt = '审核通过' and ptjs_zt='未处理'");
                                    }
                                }
                                finally
                                {
                                    // Disposal sits in finally, so the set is released even when
                                    // an exception then reaches the outer catch.
                                    if (null != dsInstance) dsInstance.Dispose();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Released on every path, including exceptions thrown inside the nested
                    // blocks.
                    if (null != dsSpecial) dsSpecial.Dispose();
                }
                return flag;
            }
            catch (Exception ex)
            {
                Tools.WriteLog(ex, "Upd_fk_rdxx_xml");
                return false;
            }
        }
        /// <summary>
        /// 替换字段 写入数据
        /// </summary>
        /// <param name="dt"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DataColumn_Replace(DataTable dt)
        {
            // Each name is either a column to clean or, for the CO file table, a value looked for
            // in DR_YY.
            string[] strs = new string[] { "HRZFZT", "MEMO", "YY", "HZSYQDH", "YT" };
            for (int i = 0; i < strs.Length; i++)
            {
                string colname = strs[i];
                // For the CO file table, cleaning is chosen per row by matching DR_YY against the
                // names instead of by column. A row with DR_YY "MEMO" gets DR_MEMO "a^b" changed
                // to "a，b", and DRXX_MEMO changed the same way. This branch needs both memo
                // columns to exist. A row matches at most one name, so it is edited once.
                if (dt.TableName == GlobalSystemParam.VersionFileName.CO_FILE_NAME && dt.Columns.Contains("DR_YY"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["DR_YY"].ToString().Trim() == colname)
                        {
                            dr["DR_MEMO"] = dr["DR_MEMO"].ToString().Trim().Replace("^", "，");
                            dr["DRXX_MEMO"] = dr["DRXX_MEMO"].ToString().Trim().Replace("^", "，");
                        }
                    }
                }
                else if (dt.Columns.Contains(colname))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Trims the value and replaces every "^" with a full-width comma; for
                        // example, " x^y " becomes "x，y". Listed names that are not columns of the
                        // table are skipped.
                        dr[colname] = dr[colname].ToString().Trim().Replace("^", "，");
                    }
                }
            }
        }

    }
}
