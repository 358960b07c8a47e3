/*
 * Reads an exported XML declaration file and saves its header row as a doubtful-point record.
 * Upd_fk_rdxx_xml loads "<xmlPath>.xml", copies table "XX" and renames its columns through
 * ChangeText. It then strips "<BR>" markers with DataColumn_Replace. When a customs-code column is
 * present but blank, it merges the first header row into a record fetched from
 * informationCheckScore, filling any missing doubtful-point number and operate time. Finally it
 * stores that record through Update. DataColumn_Replace cleans the "<BR>" markers either per named
 * column or, for a table named "SS", per matching APPLY_ID row.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 疑点信息查询
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Returns the flag set by Update. It returns false if the customs-code condition is not
        /// met, if no record table comes back, or if any exception is thrown and logged.
        /// </summary>
        public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
        {
            bool result = false;
            try
            {
                DataSet dataset = new DataSet();
                DataTable tableRdxx = new DataTable();
                DataSet datasheaderset = new DataSet();
                result = false;
                // The ".xml" extension is appended here, so callers pass the path without it.
                // FileMode.Open throws if the file is missing, and that exception is handled by
                // the outer catch.
                using (FileStream file = new FileStream(xmlPath + ".xml", FileMode.Open))
                {
                    dataset.ReadXml(file);
                }
                //读取N1000表头
                using (DataSet datasn1000header = new DataSet())
                {
                    // Merging into a separate DataSet lets the renames and added columns below
                    // alter a copy of "XX" rather than the loaded dataset.
                    datasn1000header.Merge(dataset.Tables["XX"]);
                    if (datasn1000header != null && datasn1000header.Tables.Count != 0 && datasn1000header.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataColumn dc in datasn1000header.Tables[0].Columns)
                        {
                            // Columns are renamed before any lookup, so every later check against
                            // the Constants names sees the renamed columns.
                            dc.ColumnName = this.ChangeText(dc.ColumnName);

                        }
                        // The merged table keeps the name "XX", so only the per-column branch of
                        // DataColumn_Replace can apply here.
                        this.DataColumn_Replace(datasn1000header.Tables[0]);

                        // Only the first header row is used; any further rows in "XX" are ignored.
                        DataRow modelrow = datasn1000header.Tables[0].Rows[0];
                        // Because && binds tighter than ||, this is true when any one of the three
                        // customs-code column variants exists and is blank after trimming. A
                        // missing column counts as not matching rather than blank.
                        if (modelrow.Table.Columns.Contains(ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE) && Convert.ToString(modelrow[ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE]).Trim().Equals("")
                            || modelrow.Table.Columns.Contains(ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE_EN) && Convert.ToString(modelrow[ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE_EN]).Trim().Equals("")
                            || modelrow.Table.Columns.Contains(ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE_TW) && Convert.ToString(modelrow[ETRIMP_Common.Constants.DECLCUSTOMSCODE_VALUE_TW]).Trim().Equals(""))
                        {

                            // Both columns must exist in the header. If one is absent, the indexer
                            // returns null, the assignment throws, and the method returns false
                            // through the outer catch.
                            modelrow.Table.Columns[ETRIMP_Common.Constants.PUTONG_DATASET_PUTONG_BGDH].ColumnName = ETRIMP_Common.Constants.PUTONG_DATASET_PUTONG_BGDH + ETRIMP_Common.Constants.DOUBTFULPOINTBGSUFFIX;
                            modelrow.Table.Columns[ETRIMP_Common.Constants.NDAN_DATASET_NDAN_BLBGBH].ColumnName = ETRIMP_Common.Constants.NDAN_DATASET_NDAN_BLBGBH + ETRIMP_Common.Constants.DOUBTFULPOINTBGSUFFIX;
                            if (!modelrow.Table.Columns.Contains(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNNAME))
                            {
                                //添加报关单疑点标识列
                                modelrow.Table.Columns.Add(new DataColumn(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNNAME));
                            }
                            if (!modelrow.Table.Columns.Contains(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNOPERATETIME))
                            {
                                //添加报关单疑点操作时间列
                                modelrow.Table.Columns.Add(new DataColumn(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNOPERATETIME, typeof(DateTime)));
                            }

                            this.DataColumn_Trim(datasn1000header.Tables[0]);
                            DataSet dt = informationCheckScore.GetDoubtfulPointInfoByParam(ETRIMP_Common.Constants.PUTONG_DATASET_PUTONG_BGDH, "");
                            try
                            {
                                if (dt != null && dt.Tables.Count != 0)
                                {

                                    if (dt.Tables[0].Rows.Count > 0)
                                    {
                                        // An existing record is updated in place, so values
                                        // already stored in it are kept by the empty checks below.
                                        tableRdxx = dt.Tables[0];
                                    }
                                    else
                                    {
                                        tableRdxx = dt.Tables[0];
                                        // With no stored record, a blank row is created with only
                                        // its create time set. Every other field is filled from
                                        // the header row.
                                        DataRow newRow = tableRdxx.NewRow();
                                        newRow[ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNCREATETIME] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                        tableRdxx.Rows.Add(newRow);
                                    }

                                    string doubtfulpointno;
                                    string operatetime;
                                    DateTime currentdate;
                                    //表头字段赋值
                                    foreach (DataColumn dc in datasn1000header.Tables[0].Columns)
                                    {
                                        if (dc.ColumnName.Equals(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNNAME))
                                        {
                                            // The number is filled only when the stored record has
                                            // none. For example, "  AB1234 " trims to six
                                            // characters and is copied as is, while "AB123" falls
                                            // through to the settings lookup.
                                            if (Convert.ToString(tableRdxx.Rows[0][dc.ColumnName]) == "")
                                            {
                                                if (Convert.ToString(modelrow[dc.ColumnName]).Trim().Length == 6)
                                                {
                                                    tableRdxx.Rows[0][dc.ColumnName] = Convert.ToString(modelrow[dc.ColumnName]).Trim();
                                                }
                                                else
                                                {
                                                    // The settings type depends on the declaring system:
                                                    // SCBSSystem reads the intervened setting, and all
                                                    // other systems read the delivery setting.
                                                    if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.SCBSSystem)
                                                    {
                                                        doubtfulpointno = informationCheckScore.GetDoubtfulPointSettingByTypeAndKey(ETRIMP_Common.Constants.DOUBTFUL_POINT_SET_TYPE_DELIVERY, ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNNAME, "");
                                                    }
                                                    else
                                                    {
                                                        doubtfulpointno = informationCheckScore.GetDoubtfulPointSettingByTypeAndKey(ETRIMP_Common.Constants.DOUBTFUL_POINT_SET_TYPE_INTERVENED, ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNNAME, "");
                                                    }
                                                    if (doubtfulpointno.Length != 6)
                                                    {
                                                        currentdate = System.DateTime.Now;
                                                        // If the configured number is not exactly six
                                                        // characters, a new one is requested using the
                                                        // current date formatted yyMMdd as its prefix.
                                                        doubtfulpointno = informationCheckScore.GetDoubtfulPointNOByPrefix(currentdate.ToString("yyMMdd"), -1);
                                                    }
                                                    tableRdxx.Rows[0][dc.ColumnName] = doubtfulpointno;
                                                }
                                            }
                                        }

                                        else if (dc.ColumnName.Equals(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNOPERATETIME))
                                        {
                                            if (Convert.ToString(tableRdxx.Rows[0][dc.ColumnName]) == "")
                                            {
                                                // The header's operate time wins when it is
                                                // non-blank. Otherwise the configured value is used,
                                                // and when that is empty, today's date formatted
                                                // yyyy-MM-dd is used.
                                                if (Convert.ToString(modelrow[dc.ColumnName]).Trim().Length > 0)
                                                {
                                                    tableRdxx.Rows[0][dc.ColumnName] = Convert.ToString(modelrow[dc.ColumnName]).Trim();
                                                }
                                                else
                                                {
                                                    operatetime = informationCheckScore.GetDoubtfulPointSBSetByKeyAndVersion(ETRIMP_Common.Constants.DOUBTFULPOINTCOLUMNOPERATETIME, ETRIMP_Common.Constants.PUTONG_DATASET_PUTONG_BGDH, new string[] { ETRIMP_Common.Constants.DOUBTFUL_POINT_SET_TYPE });
                                                    if (operatetime.Length <= 0)
                                                    {
                                                        currentdate = System.DateTime.Now;
                                                        operatetime = currentdate.ToString("yyyy-MM-dd");
                                                    }
                                                    tableRdxx.Rows[0][dc.ColumnName] = operatetime;
                                                }
                                            }
                                        }
                                        else if (Convert.ToString(modelrow[dc.ColumnName]) == "")
                                        {
                                            if (tableRdxx.Columns.Contains(dc.ColumnName))
                                            {
                                                if (tableRdxx.Columns[dc.ColumnName].DataType == typeof(DateTime))
                                                {
                                                    tableRdxx.Rows[0][dc.ColumnName] = new DateTime(1900, 1, 1);
                                                }
                                                else
                                                {
                                                    tableRdxx.Rows[0][dc.ColumnName] = modelrow[dc.ColumnName];
                                                }
                                            }
                                        }
                                        else if (tableRdxx.Columns.Contains(dc.ColumnName))
                                        {
                                            // String values are trimmed. Other types are passed
                                            // unchanged and left to the DataRow to convert, so a
                                            // mismatched value can throw here.
                                            if (tableRdxx.Columns[dc.ColumnName].DataType == typeof(string))
                                            {
                                                tableRdxx.Rows[0][dc.ColumnName] = Convert.ToString(modelrow[dc.ColumnName]).Trim();
                                            }
                                            else
                                            {
                                                tableRdxx.Rows[0][dc.ColumnName] = modelrow[dc.ColumnName];
                                            }
                                        }


                                    }

                                    // These two fields are set after the loop so that header
                                    // values copied above cannot override them.
                                    tableRdxx.Rows[0][ETRIMP_Common.Constants.WEBSERVICEPARAMIEEXMARK] = "0";
                                    tableRdxx.Rows[0][ETRIMP_Common.Constants.DECLCUSTOMSCODE] = "0";
                                    // Update reports success through the ref flag, which becomes
                                    // this method's return value.
                                    Update(tableRdxx, ETRIMP_Common.Constants.PUTONG_DATASET_PUTONG_BGDH, ref result);
                                    Log4NetHelper.Info("保存报关单疑点数据成功");
                                }
                            }
                            finally
                            {
                                // The fetched DataSet is disposed even when copying or saving
                                // throws. tableRdxx belongs to it, so it must not be used after
                                // this point.
                                if (dt != null)
                                    dt.Dispose();

                            }
                        }



                    }
                }
            }
            catch (Exception ex)
            {
                BaseAppClass.WriteLogFile(ex, ETRIMP_Common.Constants.MAIN_FORM);
                // Any failure, including a missing file, missing columns or a failed save, leads
                // here. The exception is logged against the main form and false is returned.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Removes "&lt;BR&gt;" markers in place from the rows of dt, using the names listed below.
        /// </summary>
        public void DataColumn_Replace(DataTable dt)
        {
            // Each entry is used in two ways: as a column name to clean in ordinary tables, or as
            // an APPLY_ID value to match in an "SS" table.
            string[] dt_lists = new string[] { "QD", "YTL_BT", "LYQLWH", "group_row", "YCJX" };

            foreach (string s in dt_lists)
            {
                // For an "SS" table with APPLY_ID, rows whose APPLY_ID equals the current entry
                // have resultflag and ticketnotValue cleaned. Those two columns must exist, or the
                // indexer throws.
                if (dt.TableName == "SS" && dt.Columns.Contains("APPLY_ID"))
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        if (Convert.ToString(r["APPLY_ID"]).Trim() == s)
                        {
                            // Trimming happens before the markers are removed, so " a<BR>b "
                            // becomes "ab". DBNull values become "".
                            r["resultflag"] = Convert.ToString(r["resultflag"]).Trim().Replace("<BR>", "");
                            r["ticketnotValue"] = Convert.ToString(r["ticketnotValue"]).Trim().Replace("<BR>", "");
                        }
                    }
                }
                else if (dt.Columns.Contains(s))
                {
                    // Every row of a listed column is rewritten as a string, so DBNull values
                    // become "".
                    foreach (DataRow r in dt.Rows)
                        r[s] = Convert.ToString(r[s]).Trim().Replace("<BR>", "");
                }
            }
        }

    }
}
