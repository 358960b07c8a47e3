/*
 * Builds SQL join text for a feedback table, and imports the first row of the "Goods" table in
 * myGoods.xml into the single row of sb_rd_master_info. Upd_fk_rdxx_xml reads the XML into a
 * DataSet and renames its columns through ChangeText and DataColumn_Replace. It goes on only when
 * one of three customs code columns holds a value. It then loads the master row through _service,
 * or creates one when the table is empty, and copies the fields, using fallbacks for the belong
 * code and the date. Finally it sets both import/export flags to "1" and saves through Update,
 * whose by-ref flag becomes the result.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Threading;

using ElraDor.Helper;
using ETRIMP_Common;



using ETRIMP_BusinessLogic;
using System.Data;
using TalviFen;

using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// The master row read, the field lookups and the generated belong code in Upd_fk_rdxx_xml
        /// all come through this instance.
        /// </summary>
        private readonly TalviFen.BizLogic _service;

        /// <summary>
        /// Only the emptiness of col_no and col_item_no matters, because their values never reach
        /// the SQL, and sb_ym is not read. With both empty and tabName "A", fkTabName "B", the
        /// result is just " on A.H2000_AREA_CODE = B.H2000_AREA_CODE".
        /// </summary>
        public string FkDZ_cl_year(string sb_ym, string tabName, string fkTabName, string col_no, string col_item_no)
        {
            string year = string.Empty;

            string temp_bt = "";
            // A null col_no or col_item_no throws here, since Length is read without a null check.
            if (col_no.Length > 0)
            {
                temp_bt = "FK";
            }
            if (col_item_no.Length > 0)
            {
                if (temp_bt.Length > 0)
                {
                    temp_bt = temp_bt + ",";
                }
                temp_bt = temp_bt + "H2000_AREA_CODE";
            }

            // year is still empty at this point, so the select part stays empty unless temp_bt was
            // filled.
            string sel_part = year;
            if (temp_bt.Length != 0)
            {
                // temp_bt appears twice: first qualified by tabName, then bare. For tabName "A",
                // fkTabName "B" and both args non-empty this gives "select
                // A.FK,H2000_AREA_CODE,FK,H2000_AREA_CODE  from B left join A".
                string[] sel_sql = { "select ", tabName, ".", temp_bt, ",", temp_bt, "  from ", fkTabName, " left join ", tabName };
                year = string.Concat(sel_sql);
                sel_part = year;
            }

            // The join clause is appended in every case and matches the two tables on
            // H2000_AREA_CODE.
            string[] join_sql = { sel_part, " on ", tabName, ".H2000_AREA_CODE = ", fkTabName, ".H2000_AREA_CODE" };
            year = string.Concat(join_sql);
            return year;
        }

        /// <summary>
        /// xmlPath is a directory, and the file name is appended with a backslash separator.
        /// </summary>
        public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
        {
            bool allSuccess = false;
            try
            {
                DataSet ds = new DataSet();
                DataTable dt_temp = new DataTable();
                DataSet ds_temp = new DataSet();
                // FileMode.Open throws when the file is missing, and the outer catch turns that
                // into false.
                using (FileStream fs = new FileStream(string.Concat(xmlPath, "\\myGoods.xml"), FileMode.Open))
                {
                    ds.ReadXml(fs);
                }

                using (DataSet rdxx_table = new DataSet())
                {
                    rdxx_table.Merge(ds.Tables["Goods"]);
                    // Only Rows[0] is used as the source row, so any further Goods rows are
                    // ignored.
                    if (rdxx_table != null && rdxx_table.Tables.Count != 0 && rdxx_table.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataColumn dataColumn in rdxx_table.Tables[0].Columns)
                        {
                            // Renaming comes first, so every column name tested below is the name
                            // after ChangeText and DataColumn_Replace.
                            dataColumn.ColumnName = ChangeText(dataColumn.ColumnName);
                        }

                        DataColumn_Replace(rdxx_table.Tables[0]);

                        //主表
                        DataRow dr = rdxx_table.Tables[0].Rows[0];

                        // Because && binds tighter than ||, this holds when any of the three
                        // columns exists with a non-blank value. Otherwise nothing is saved and
                        // allSuccess stays false.
                        if (dr.Table.Columns.Contains("REPORT_ECIQ_CODE") && !string.IsNullOrWhiteSpace(dr["REPORT_ECIQ_CODE"].ToString())
                            || (dr.Table.Columns.Contains("NON_BONDIED_CUSTOMS_CODE") && !string.IsNullOrWhiteSpace(dr["NON_BONDIED_CUSTOMS_CODE"].ToString())
                            || (dr.Table.Columns.Contains("BIZ_CUSTOMS_CODE") && !string.IsNullOrWhiteSpace(dr["BIZ_CUSTOMS_CODE"].ToString()))))
                        {
                            // A name that is not found makes the column indexer return null, so
                            // this assignment would throw and the catch would return false.
                            dr.Table.Columns["EXPORT_CUSTOMS_CODE"].ColumnName = "BIZ_CUSTOMS_CODE1";
                            dr.Table.Columns["CUSTOMS_CODE"].ColumnName = "BIZ_CUSTOMS_CODE2";

                            // Adding TRIFTY_BELONG_CODE and IO_DATE makes the loop below always
                            // reach both special cases. An added column holds DBNull, whose string
                            // form is empty.
                            if (!dr.Table.Columns.Contains("TRIFTY_BELONG_CODE"))
                            {
                                dr.Table.Columns.Add(new DataColumn("TRIFTY_BELONG_CODE"));
                            }

                            if (!dr.Table.Columns.Contains("IO_DATE"))
                            {
                                dr.Table.Columns.Add(new DataColumn("IO_DATE", typeof(DateTime)));
                            }

                            DataColumn_Trim(rdxx_table.Tables[0]);

                            ds_temp = _service.GetDataSet("sb_rd_master_info", "");
                            try
                            {
                                if (ds_temp != null && ds_temp.Tables.Count != 0)
                                {
                                    // An empty table gets one new row with a fresh GUID in
                                    // IMP_MODE, so Rows[0] exists for the copy below.
                                    if (ds_temp.Tables[0].Rows.Count > 0)
                                    {
                                        dt_temp = ds_temp.Tables[0];
                                    }
                                    else
                                    {
                                        dt_temp = ds_temp.Tables[0];
                                        DataRow dataRow = dt_temp.NewRow();
                                        dataRow["IMP_MODE"] = Guid.NewGuid().ToString();
                                        dt_temp.Rows.Add(dataRow);
                                    }

                                    // A value already in the master row wins for
                                    // TRIFTY_BELONG_CODE and IO_DATE. For every other column, the
                                    // XML value overwrites the master value.
                                    foreach (DataColumn dc in rdxx_table.Tables[0].Columns)
                                    {
                                        string colName = dc.ColumnName;
                                        if (colName == "TRIFTY_BELONG_CODE")
                                        {
                                            if (dt_temp.Rows[0][colName].ToString() != "")
                                            {
                                                continue;
                                            }
                                            // The XML value is used only at exactly six characters
                                            // after trimming. A value such as "12345" falls
                                            // through to the lookup below.
                                            if (dr[colName].ToString().Trim().Length == 6)
                                            {
                                                dt_temp.Rows[0][colName] = dr[colName].ToString().Trim();
                                                continue;
                                            }

                                            string by;
                                            // The source table for the lookup depends on the
                                            // declare system type. If the lookup does not return
                                            // six characters, a new code is generated from today's
                                            // date as yyyyMMdd.
                                            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.JYJK)
                                            {
                                                by = _service.GetFieldValue("yc_biz_index_info", "TRIFTY_BELONG_CODE", "");
                                            }
                                            else
                                            {
                                                by = _service.GetFieldValue("sb_action_main_info", "TRIFTY_BELONG_CODE", "");
                                            }
                                            if (by.Length != 6)
                                            {
                                                by = _service.GetNewCode(DateTime.Now.ToString("yyyyMMdd"), -1);
                                            }
                                            dt_temp.Rows[0][colName] = by;
                                        }
                                        else if (colName == "IO_DATE")
                                        {
                                            if (dt_temp.Rows[0][colName].ToString() != "")
                                            {
                                                continue;
                                            }
                                            // IO_DATE falls back in order: the trimmed XML value,
                                            // then the IO_DATE already stored in
                                            // sb_rd_master_info, then today as yyyy-MM-dd.
                                            if (dr[colName].ToString().Trim().Length > 0)
                                            {
                                                dt_temp.Rows[0][colName] = dr[colName].ToString().Trim();
                                                continue;
                                            }

                                            string s1 = _service.GetO_DataColumnValue("IO_DATE", "sb_rd_master_info", new string[] { "1 = 1" });
                                            if (s1.Length <= 0)
                                            {
                                                s1 = DateTime.Now.ToString("yyyy-MM-dd");
                                            }
                                            dt_temp.Rows[0][colName] = s1;
                                        }
                                        else if (dr[colName].ToString() == "")
                                        {
                                            // For an empty XML value, columns the master table
                                            // lacks are skipped. DateTime columns get 1900-01-01
                                            // instead of an empty value, and other columns take
                                            // the raw value.
                                            if (!dt_temp.Columns.Contains(colName))
                                            {
                                                continue;
                                            }
                                            if (dt_temp.Columns[colName].DataType == typeof(DateTime))
                                            {
                                                dt_temp.Rows[0][colName] = new DateTime(1900, 1, 1);
                                            }
                                            else
                                            {
                                                dt_temp.Rows[0][colName] = dr[colName];
                                            }
                                        }
                                        else
                                        {
                                            // Non-empty values are trimmed only for string
                                            // columns. Other types get the raw value, and the
                                            // DataTable converts it.
                                            if (!dt_temp.Columns.Contains(colName))
                                            {
                                                continue;
                                            }
                                            if (dt_temp.Columns[colName].DataType == typeof(string))
                                            {
                                                dt_temp.Rows[0][colName] = dr[colName].ToString().Trim();
                                            }
                                            else
                                            {
                                                dt_temp.Rows[0][colName] = dr[colName];
                                            }
                                        }
                                    }

                                    // Both flags are set after the loop, so they replace any
                                    // values copied from the XML.
                                    dt_temp.Rows[0]["IE_FLAG"] = "1";
                                    dt_temp.Rows[0]["I_E_FLAG"] = "1";
                                    // Update receives the whole table and writes the outcome into
                                    // allSuccess by reference.
                                    Update(dt_temp.Rows[0].Table, "sb_rd_master_info", ref allSuccess);

                                    //插入报关单位号
                                    _service.ExecuteSql(@"SELECT
															
															Customs_Code_I 
															FROM 
															yc_biz_index_info");
                                }
                            }
                            finally
                            {
                                // ds_temp is disposed even when the copy throws. dt_temp belongs
                                // to it and is not used afterwards.
                                if (ds_temp != null)
                                {
                                    ds_temp.Dispose();
                                }
                            }
                        }
                    }
                }
                // true only when Update set allSuccess; every skipped branch above leaves it
                // false.
                return allSuccess;
            }
            catch (System.Exception)
            {
                // Any exception, whether from a file, a column or the database, yields false with
                // no detail kept.
                return false;
            }
        }
    }
}
