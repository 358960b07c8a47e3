/*
 * Imports one business record from an XML file into the in-memory authentication table and saves
 * it. Upd_fk_rdxx_xml reads the file and takes its rdxx table. It renames that table's columns
 * through ChangeText and normalises text with DataColumn_Replace and DataColumn_Trim. It then
 * copies the first row's values onto the first authentication row, filling DECLARE_STATUS and
 * SAVE_DATE_TIME only where that row has none. The row is written back through this.Update, whose
 * ref flag becomes the method's result.
 */
using ElraDor.Helper;
using System.Windows;
using System.Data;
using ETRIMP_Common;
using System.Data.SqlClient;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using OnlineDeclarationAppAppBizLogic;
using System.IO;
using System.Data.Odbc;
using Entities;
using System.Runtime.CompilerServices;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 导入Xml业务单据信息
        /// </summary>
        /// <param name="xmlPath">XML文件路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Upd_fk_rdxx_xml(string xmlPath,bool rdxx_flag)
        {
            // Returns false in three cases: the first row has none of the three identifiers, the
            // authentication data set is null or has no table, or any step throws. Otherwise it
            // returns the flag that Update sets.
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.DataTable tb = new System.Data.DataTable();
                DataSet dsOldFieldXmlValue = new DataSet();
                //根据xml文件路径，读取内容放入System.Data.DataSet类型中，方便使用
                bool isUpdOrInsOK = false;
                // The file name is appended to xmlPath by plain concatenation, so the path passed
                // in must already end with a separator. FileMode.Open throws for a missing file,
                // which is reported through the catch.
                using (FileStream fs = new FileStream(xmlPath + CommonGlobal.Fk_Rdxx_Xml_FileName, System.IO.FileMode.Open))
                {
                    ds.ReadXml(fs);
                }
                DataSet LoadXmlInDs = new DataSet();
                using (LoadXmlInDs)
                {
                    // Only the rdxx table of the file is kept; any other tables read from the XML
                    // are ignored.
                    LoadXmlInDs.Merge(ds.Tables[CommonGlobal.Table_Name_rdxx]);
                    // Everything below works on the first row, so an empty table leaves the method
                    // returning false.
                    if (LoadXmlInDs != null && LoadXmlInDs.Tables.Count != 0 && LoadXmlInDs.Tables[0].Rows.Count != 0)
                    {
                        // Every column is renamed first, because DataColumn_Replace and the
                        // lookups below find columns by their CommonGlobal names.
                        System.Collections.IEnumerator iEnumerator = LoadXmlInDs.Tables[0].Columns.GetEnumerator();
                        while (iEnumerator.MoveNext())
                        {
                            System.Data.DataColumn dc = ((System.Data.DataColumn)(iEnumerator.Current));
                            dc.ColumnName = ChangeText(dc.ColumnName);
                        }
                        DataColumn_Replace(LoadXmlInDs.Tables[0]);

                        // Only this first row is imported; any further rows in the file are not
                        // copied.
                        System.Data.DataRow dr = (System.Data.DataRow)LoadXmlInDs.Tables[0].Rows[0];
                        // The row is imported only if at least one of the three identifier columns
                        // exists and is non-blank after trimming. For example, a row whose three
                        // identifiers are all spaces is skipped.
                        if ((dr.Table.Columns.Contains(CommonGlobal.ODS_NUMBER) && dr[CommonGlobal.ODS_NUMBER].ToString().Trim() != "") || (dr.Table.Columns.Contains(CommonGlobal.CERT_NUMBER) && dr[CommonGlobal.CERT_NUMBER].ToString().Trim() != "")
                            || (dr.Table.Columns.Contains(CommonGlobal.ODS_AGENT_NO) && dr[CommonGlobal.ODS_AGENT_NO].ToString().Trim() != ""))
                        {
                            // Renaming these two source columns to their target names lets the
                            // column-by-column copy below find them in the authentication table.
                            dr.Table.Columns[CommonGlobal.Xml_Source_Column1].ColumnName = CommonGlobal.Xml_Target_Column1;
                            dr.Table.Columns[CommonGlobal.Xml_Source_Column2].ColumnName = CommonGlobal.Xml_Target_Column2;
                            //判断DataRow中是否存在该列DECLARE_STATUS，不存在则在DataRow中添加DECLARE_STATUS和SAVE_DATE_TIME这两个列
                            if (!dr.Table.Columns.Contains(CommonGlobal.DECLARE_STATUS))
                            {
                                // Added cells start as DBNull, so ToString gives "" and the
                                // fallback branches below generate the value.
                                dr.Table.Columns.Add(new System.Data.DataColumn(CommonGlobal.DECLARE_STATUS));
                            }

                            if (!dr.Table.Columns.Contains(CommonGlobal.SAVE_DATE_TIME))
                            {
                                // Being typed DateTime, this column is left alone by
                                // DataColumn_Trim, and an unset cell stays DBNull.
                                dr.Table.Columns.Add(new System.Data.DataColumn(CommonGlobal.SAVE_DATE_TIME, typeof(DateTime)));
                            }
                            //去掉所有字符串列值两边的空格
                            DataColumn_Trim(LoadXmlInDs.Tables[0]);
                            // Fwgz7ue05.GetMEM_XML supplies the authentication data. The using
                            // block disposes it only after Update has run on its table.
                            dsOldFieldXmlValue = Fwgz7ue05.GetMEM_XML(CommonGlobal.Table_Name_authentication, "");
                            using (dsOldFieldXmlValue)
                            {
                                if (dsOldFieldXmlValue != null && dsOldFieldXmlValue.Tables.Count != 0)
                                {
                                    if (dsOldFieldXmlValue.Tables[0].Rows.Count > 0)
                                    {
                                        tb = dsOldFieldXmlValue.Tables[0];
                                    }
                                    else
                                    {
                                        // If the table is empty, a new row keyed by the current
                                        // time in LongTime format is added, so a first row always
                                        // exists to fill.
                                        tb = dsOldFieldXmlValue.Tables[0];
                                        DataRow dr_authentication = tb.NewRow();
                                        dr_authentication[CommonGlobal.Table_Seq_ID] = System.DateTime.Now.ToString(CommonGlobal.LongTime);
                                        tb.Rows.Add(dr_authentication);
                                    }

                                    // Only the first authentication row receives the imported
                                    // values.
                                    DataRow dr1 = tb.Rows[0];
                                    foreach (System.Data.DataColumn column in LoadXmlInDs.Tables[0].Columns)
                                    {
                                        if (column.ColumnName == CommonGlobal.DECLARE_STATUS)
                                        {
                                            // An existing status is never overwritten; a value is
                                            // set only when the target cell is empty.
                                            if (dr1[column.ColumnName].ToString() == "")
                                            {
                                                // A six-character imported status is kept as is; for
                                                // example, " ABC123 " trims to six characters and is
                                                // used.
                                                if (dr[column.ColumnName].ToString().Trim().Length == 6)
                                                {
                                                    dr1[column.ColumnName] = dr[column.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    string ptr_str = "";
                                                    // Otherwise the status comes from
                                                    // Fwgz7ue05.GetPtrOdsNumber. For the Standard
                                                    // declaration system it reads the filter table, and
                                                    // for any other type the xmlptr table.
                                                    if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Standard)
                                                    {
                                                        ptr_str = Fwgz7ue05.GetPtrOdsNumber(CommonGlobal.Table_Name_filter_odsnumber, CommonGlobal.DECLARE_STATUS, "");
                                                    }
                                                    else
                                                    {
                                                        ptr_str = Fwgz7ue05.GetPtrOdsNumber(CommonGlobal.Table_Name_xmlptr, CommonGlobal.DECLARE_STATUS, "");
                                                    }

                                                    // If the looked-up value is still not six characters
                                                    // long, it is replaced by Fwgz7ue05.GetSerialNumber
                                                    // fed the current time in NSBATime format.
                                                    if (ptr_str.Length != 6)
                                                    {
                                                        ptr_str = Fwgz7ue05.GetSerialNumber(System.DateTime.Now.ToString(CommonGlobal.NSBATime), -1);
                                                    }
                                                    dr1[column.ColumnName] = ptr_str;
                                                }
                                            }
                                        }
                                        else if (column.ColumnName == CommonGlobal.SAVE_DATE_TIME)
                                        {
                                            // As with the status, an existing save time is kept
                                            // and only an empty one is filled.
                                            if (dr1[column.ColumnName].ToString() == "")
                                            {
                                                if (dr[column.ColumnName].ToString().Trim().Length > 0)
                                                {
                                                    dr1[column.ColumnName] = dr[column.ColumnName].ToString().Trim();
                                                }
                                                else
                                                {
                                                    // With no imported time, a stored value selected by
                                                    // SaveDateTimeCondition is tried. The current time
                                                    // in ShortTime format is the last fallback.
                                                    string saveDateTime = Fwgz7ue05.GetFieldValue(CommonGlobal.SAVE_DATE_TIME, CommonGlobal.Table_Name_authentication, new string[] { CommonGlobal.SaveDateTimeCondition });
                                                    if (saveDateTime.Length <= 0)
                                                    {
                                                        saveDateTime = System.DateTime.Now.ToString(CommonGlobal.ShortTime);
                                                    }
                                                    dr1[column.ColumnName] = saveDateTime;
                                                }
                                            }
                                        }
                                        else if (dr[column.ColumnName].ToString() == "")
                                        {
                                            // An empty imported value still overwrites the target,
                                            // whether it was blank or DBNull, since ToString gives
                                            // "" for both. DateTime columns get 1900-01-01 as
                                            // their empty marker, and other columns get the
                                            // imported value itself.
                                            if (dr1.Table.Columns.Contains(column.ColumnName))
                                            {
                                                if (dr1.Table.Columns[column.ColumnName].DataType == typeof(DateTime))
                                                {
                                                    dr1[column.ColumnName] = new DateTime(1900, 1, 1);
                                                }
                                                else
                                                {
                                                    dr1[column.ColumnName] = dr[column.ColumnName];
                                                }
                                            }
                                        }
                                        else if (dr1.Table.Columns.Contains(column.ColumnName))
                                        {
                                            // Non-empty values go only to columns the
                                            // authentication table has. String columns get the
                                            // trimmed text. Other columns get the raw value and
                                            // rely on DataRow conversion: text that can't convert
                                            // throws and ends in the catch.
                                            if (dr1.Table.Columns[column.ColumnName].DataType == typeof(string))
                                            {
                                                dr1[column.ColumnName] = dr[column.ColumnName].ToString().Trim();
                                            }
                                            else
                                            {
                                                dr1[column.ColumnName] = dr[column.ColumnName];
                                            }
                                        }
                                    }
                                    // Both the OLD and the NEW declare-status markers are set to
                                    // "1" on every import that reaches this point, regardless of
                                    // the copied values.
                                    dr1[CommonGlobal.OLD + CommonGlobal.DECLARE_STATUS] = "1";
                                    dr1[CommonGlobal.NEW + CommonGlobal.DECLARE_STATUS] = "1";
                                    // tb.Rows[0].Table is tb itself. Update reports success
                                    // through the ref flag, which becomes the return value.
                                    this.Update(tb.Rows[0].Table, CommonGlobal.Table_Name_authentication, ref isUpdOrInsOK);
                                    //更新工作状态栏
                                    Fwgz7ue05.HandleWorkflowToolbarMessage(CommonGlobal.ImportXMLFinished);
                                }
                            }
                        }
                    }
                }
                // Stays false when the row was not imported or no authentication table was
                // available.
                return isUpdOrInsOK;
            }
            catch (Exception e)
            {
                // The exception is shown with the ImportXMLException message and not rethrown, so
                // callers only see false.
                IntelligentBussinessInformationCheckScore.ShowException(e, CommonGlobal.ImportXMLException);
                return false;
            }
        }

        /// <summary>
        /// DataColumn 替换指定列的值中的字符
        /// </summary>
        /// <param name="dt">数据表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DataColumn_Replace(DataTable dt)
        {
            // Each of these five names serves both as a column name and as a key value, depending
            // on the table's layout below.
            string[] columnNameArray = new string[] { CommonGlobal.TBC_FIELD_SEQ, CommonGlobal.TBC_FIELD_COPY_SEQ, CommonGlobal.TBC_FIELD_NAME, CommonGlobal.TBC_FIELD_VALUE, CommonGlobal.TBC_FIELD_REMARK };
            string columnName;
            for (int i = 0; i < columnNameArray.Length; i++)
            {
                columnName = columnNameArray[i];
                // A TBC table that has a key column is read as key/value rows: rows whose key
                // equals the current name get their old and new values cleaned. Any other table
                // treats the name as a column and cleans that cell in every row. The table check
                // gives the same result on every pass of the loop.
                if (dt.TableName == CommonGlobal.TBC_TABLE_NAME && dt.Columns.Contains(CommonGlobal.TBC_FIELD_KEY))
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        if (dr[CommonGlobal.TBC_FIELD_KEY].ToString().Trim() == columnName)
                        {
                            // Trimming happens before the replacement. ToString turns DBNull into
                            // "", so null cells become empty strings here.
                            dr[CommonGlobal.TBC_FIELD_OLD_VALUE] = dr[CommonGlobal.TBC_FIELD_OLD_VALUE].ToString().Trim().Replace(CommonGlobal.NonBreakingSpace, CommonGlobal.Space);
                            dr[CommonGlobal.TBC_FIELD_NEW_VALUE] = dr[CommonGlobal.TBC_FIELD_NEW_VALUE].ToString().Trim().Replace(CommonGlobal.NonBreakingSpace, CommonGlobal.Space);
                        }
                    }
                }
                else if (dt.Columns.Contains(columnName))
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Every row's cell in this column is rewritten, including empty ones,
                        // which become "".
                        dr[columnName] = dr[columnName].ToString().Trim().Replace(CommonGlobal.NonBreakingSpace, CommonGlobal.Space);
                    }
                }
            }
        }

        /// <summary>
        /// 去除表DataTable中的每一行的每一个字符串列的左右两边的空格
        /// </summary>
        /// <param name="dt">数据表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DataColumn_Trim(System.Data.DataTable dt)
        {
            // Runs over every row and column, but only string-typed columns are changed. DBNull
            // cells in them become "" because DBNull's ToString returns an empty string.
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // Non-string columns, such as the DateTime SAVE_DATE_TIME column, keep their
                    // typed values untouched.
                    if (dc.DataType == typeof(string))
                    {
                        dr[dc] = dr[dc].ToString().Trim();
                    }
                }
            }
        }
    }
}
