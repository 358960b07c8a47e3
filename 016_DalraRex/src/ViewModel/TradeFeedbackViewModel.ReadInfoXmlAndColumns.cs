/*
 * Loads the fk_rdxx.xml feedback file from a folder, normalises its first record and writes that
 * record into the first row of the vw_yssblclxx view through the shared _bizLogic object, then
 * commits a transaction. Upd_fk_rdxx_xml drives the flow. It renames the columns with ChangeText,
 * strips slashes with DataColumn_Replace, trims strings with DataColumn_Trim, then copies the
 * values field by field into the target row before calling Update. Both helpers change the passed
 * table in place, so they run before any value is copied out. Any exception in the flow becomes a
 * false return.
 */
using TalviFen;
using ElraDor.Helper;
using System;
using System.Data;
using System.IO;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 处理进口料件内销报文
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// The result is whatever Update writes through its ref argument. It stays false when the
        /// XML has no fk_rdxx rows, when none of the bill number columns holds a non-blank value,
        /// or when the view query returns no table.
        /// </summary>
        public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
        {
            try
            {
                DataSet dataSet = new DataSet();
                DataTable source = new DataTable();
                DataSet dataSet2 = new DataSet();
                bool result = false;
                // The file name is joined to the folder with a backslash, and FileMode.Open throws
                // if the file is absent, which the catch turns into false.
                using (FileStream inStream = new FileStream(xmlPath + "\\" + "fk_rdxx.xml", FileMode.Open))
                {
                    dataSet.ReadXml(inStream);
                }
                using (DataSet dataSet3 = new DataSet())
                {
                    // Only the fk_rdxx table is copied into the working set, so other tables in
                    // the XML are ignored.
                    dataSet3.Merge(dataSet.Tables["fk_rdxx"]);
                    if (dataSet3 != null && dataSet3.Tables.Count != 0 && dataSet3.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataColumn column in dataSet3.Tables[0].Columns)
                        {
                            column.ColumnName = ChangeText(column.ColumnName);
                        }

                        // This runs before the renames below, so the upper-case names CCDCODE and
                        // CCDMARK are still the ones matched here.
                        DataColumn_Replace(dataSet3.Tables[0]);
                        // Only the first record is used; any further rows in the file are never
                        // written.
                        DataRow dataRow = dataSet3.Tables[0].Rows[0];
                        // The record is processed only if one of three bill-number column
                        // spellings is present and non-blank after trimming.
                        if ((dataRow.Table.Columns.Contains("CEBIllNo") && dataRow["CEBIllNo"].ToString().Trim() != "") || (dataRow.Table.Columns.Contains("CEBILLNO") && dataRow["CEBILLNO"].ToString().Trim() != "") || (dataRow.Table.Columns.Contains("CEBILLNUM") && dataRow["CEBILLNUM"].ToString().Trim() != ""))
                        {
                            // If either upper-case column is missing, the rename throws and the
                            // method returns false through the catch.
                            dataRow.Table.Columns["CCDCODE"].ColumnName = "CCDCode";
                            dataRow.Table.Columns["CCDMARK"].ColumnName = "CCDMark";
                            // Adding ModifyTime and ModifyMark when the XML lacks them makes the
                            // copy loop visit both, so their fallback values below still get
                            // filled in.
                            if (!dataRow.Table.Columns.Contains("ModifyTime"))
                            {
                                dataRow.Table.Columns.Add(new DataColumn("ModifyTime"));
                            }

                            if (!dataRow.Table.Columns.Contains("ModifyMark"))
                            {
                                dataRow.Table.Columns.Add(new DataColumn("ModifyMark", typeof(DateTime)));
                            }

                            // Trimming here also turns DBNull in string columns into empty
                            // strings, because DBNull.ToString returns an empty string.
                            DataColumn_Trim(dataSet3.Tables[0]);
                            using (dataSet2 = _bizLogic.GetTableByFilter("vw_yssblclxx", ""))
                            {
                                if (dataSet2 != null && dataSet2.Tables.Count != 0)
                                {
                                    DataTable dataTable;
                                    // An existing first row is updated in place. If the view is
                                    // empty, a new row keyed by a fresh Guid in SysNo is added
                                    // instead.
                                    if (dataSet2.Tables[0].Rows.Count > 0)
                                    {
                                        dataTable = dataSet2.Tables[0];
                                    }
                                    else
                                    {
                                        dataTable = dataSet2.Tables[0];
                                        DataRow dataRow2 = dataTable.NewRow();
                                        dataRow2["SysNo"] = Guid.NewGuid().ToString();
                                        dataTable.Rows.Add(dataRow2);
                                    }

                                    // Columns that exist only in the target keep their current
                                    // values, because the loop walks the source columns.
                                    foreach (DataColumn column2 in dataRow.Table.Columns)
                                    {
                                        if (column2.ColumnName == "ModifyTime")
                                        {
                                            // A value already stored in the target row wins; the
                                            // XML and the fallbacks are used only when it is
                                            // empty.
                                            if (dataTable.Rows[0][column2.ColumnName].ToString() == "")
                                            {
                                                // A six-character value, such as a yyyyMM period, is
                                                // taken from the XML as is; anything else goes to a
                                                // procedure lookup chosen by the declare system
                                                // type.
                                                if (dataRow[column2.ColumnName].ToString().Trim().Length == 6)
                                                {
                                                    dataTable.Rows[0][column2.ColumnName] = dataRow[column2.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    string text = "";
                                                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.UpdateDeclareFormat)
                                                    {
                                                        text = _bizLogic.ExecProcedure("pr_importantface", "ModifyTime", "");
                                                    }
                                                    else
                                                    {
                                                        text = _bizLogic.ExecProcedure("pr_interface_report", "ModifyTime", "");
                                                    }

                                                    // If the procedure does not give six characters,
                                                    // ExecProc is called with the current yyyyMM string
                                                    // and -1 as the last source.
                                                    if (text.Length != 6)
                                                    {
                                                        text = _bizLogic.ExecProc(DateTime.Now.ToString("yyyyMM"), -1);
                                                    }

                                                    dataTable.Rows[0][column2.ColumnName] = text;
                                                }
                                            }
                                        }
                                        else if (column2.ColumnName == "ModifyMark")
                                        {
                                            if (dataTable.Rows[0][column2.ColumnName].ToString() == "")
                                            {
                                                if (dataRow[column2.ColumnName].ToString().Trim().Length > 0)
                                                {
                                                    dataTable.Rows[0][column2.ColumnName] = dataRow[column2.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    // When the XML value is blank, the stored value is
                                                    // looked up, and the current time in yyyy-MM-dd
                                                    // HH:mm:ss form is the final fallback.
                                                    string value2 = _bizLogic.GetFieldValue("ModifyMark", "vw_yssblclxx", new string[] { "RelateSysNo" });
                                                    if (value2.Length == 0)
                                                    {
                                                        value2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                                    }

                                                    dataTable.Rows[0][column2.ColumnName] = value2;
                                                }
                                            }
                                        }
                                        else if (dataRow[column2.ColumnName].ToString() == "")
                                        {
                                            // For an empty source value, a DateTime target column
                                            // gets 1900-01-01 rather than an empty value; other
                                            // column types receive the empty source value
                                            // unchanged.
                                            if (dataTable.Rows[0].Table.Columns.Contains(column2.ColumnName))
                                            {
                                                if (dataTable.Rows[0].Table.Columns[column2.ColumnName].DataType == typeof(DateTime))
                                                {
                                                    dataTable.Rows[0][column2.ColumnName] = new DateTime(1900, 1, 1);
                                                }
                                                else
                                                {
                                                    dataTable.Rows[0][column2.ColumnName] = dataRow[column2.ColumnName];
                                                }
                                            }
                                        }
                                        else if (dataTable.Rows[0].Table.Columns.Contains(column2.ColumnName))
                                        {
                                            // Non-empty values are trimmed only for string target
                                            // columns; other types get the raw source object and
                                            // rely on the DataRow conversion.
                                            if (dataTable.Rows[0].Table.Columns[column2.ColumnName].DataType == typeof(string))
                                            {
                                                dataTable.Rows[0][column2.ColumnName] = dataRow[column2.ColumnName].ToString().Trim();
                                            }
                                            else
                                            {
                                                dataTable.Rows[0][column2.ColumnName] = dataRow[column2.ColumnName];
                                            }
                                        }
                                    }

                                    // Both timestamp columns receive this literal text before the
                                    // row is handed to Update.
                                    dataTable.Rows[0]["CreateTime"] = "SELECT GETDATE()";
                                    dataTable.Rows[0]["UpdateTime"] = "SELECT GETDATE()";
                                    // The commit on "T_D_BJ_BD" follows Update whether or not
                                    // result was set to true.
                                    Update(dataTable.Rows[0].Table, "vw_yssblclxx", ref result);
                                    _bizLogic.CommitTransaction("T_D_BJ_BD");
                                }
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DataColumn_Replace(DataTable dt)
        {
            // Each listed name is handled in turn, so a row can be visited once per name.
            string[] array = new string[5] { "SWIFTNO", "CCDCODE", "CCDMARK", "MODIFYTIME", "MODIFYMARK" };
            foreach (string text in array)
            {
                // In a table named RDXX with a PASSNO column, the name is compared with each row's
                // PASSNO value, and matching rows get slashes removed from CEBILLNO and CEBILLNUM,
                // which must both exist.
                if (dt.TableName.Equals("RDXX") && dt.Columns.Contains("PASSNO"))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row["PASSNO"].ToString().Trim() == text)
                        {
                            row["CEBILLNO"] = row["CEBILLNO"].ToString().Trim().Replace("/", "");
                            row["CEBILLNUM"] = row["CEBILLNUM"].ToString().Trim().Replace("/", "");
                        }
                    }
                }
                else if (dt.Columns.Contains(text))
                {
                    foreach (DataRow row2 in dt.Rows)
                    {
                        // Each value in a column with this name is trimmed and cleared of slashes,
                        // for example " A/B/1 " becomes "AB1". Null cells become empty strings.
                        row2[text] = row2[text].ToString().Trim().Replace("/", "");
                    }
                }
            }
        }

        /// <summary>
        /// 对DATATABLE里面的字符列对应的文本内容去空格
        /// </summary>
        public void DataColumn_Trim(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.DataType != typeof(string))
                    {
                        continue;
                    }

                    // Only string-typed columns are rewritten; other column types are left
                    // unchanged.
                    row[column] = row[column].ToString().Trim();
                }
            }
        }
    }
}
