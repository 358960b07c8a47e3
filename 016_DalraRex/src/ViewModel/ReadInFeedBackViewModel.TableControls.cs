/*
 * Builds SQL text and reads column metadata for a feedback read-in view. Delete_Ckba_Data turns
 * the cdid values of a DataTable into one delete statement per distinct cdid and hands the batch
 * to biz.Get_Sql_Query, while Del_sql_tab only returns a whole-table delete string for the caller
 * to run. Get_Control_ds selects column rows for a named object, optionally filtered by flag
 * columns, and the two Get_Control_By_Name methods fold those rows into name-to-description
 * dictionaries. Create_folder makes sure a subfolder exists and returns its path.
 */
using TalviFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Only the tab names "USAGEINPUT1" and "CUSTOMS_DECLARATION" produce statements; any other
        /// name sends an empty list to biz.Get_Sql_Query. Example: rows with cdid A, B, A give two
        /// deletes, one for A and one for B.
        /// </summary>
        public void Delete_Ckba_Data(DataTable dt, string TabName)
        {
            List<string> cddata = new List<string>();
            // Holds the cdid values already handled, so each cdid yields exactly one statement
            // even when it appears on several rows.
            List<string> cddatass = new List<string>();
            if (TabName == "USAGEINPUT1")
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string details_xgpz = string.Empty;
                    DataRow dr = dt.Rows[i] as DataRow;
                    if (cddatass.Contains(dr["cdid"].ToString()))
                    {
                        continue;
                    }
                    cddatass.Add(dr["cdid"].ToString());
                    // Single quotes in the cdid are doubled, so a value like O'K stays inside the
                    // SQL string literal.
                    details_xgpz = details_xgpz + "delete details where cdid='" + dr["cdid"].ToString().Replace("'", "''") + "'";
                    cddata.Add(details_xgpz);
                }
            }
            if (TabName == "CUSTOMS_DECLARATION")
            {
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    string tt = string.Empty;
                    DataRow dr1 = dt.Rows[k] as DataRow;
                    if (cddatass.Contains(dr1["cdid"].ToString()))
                    {
                        continue;
                    }
                    cddatass.Add(dr1["cdid"].ToString());
                    tt = tt + "delete customs_declaration where cdid='" + dr1["cdid"].ToString().Replace("'", "''") + "'";
                    cddata.Add(tt);
                }
            }
            biz.Get_Sql_Query(cddata);
        }
        public string Create_folder(string path, string name, bool hide)
        {
            // The path is joined with a backslash; an existing folder is left as it is, and its
            // path is still returned.
            string newFolder = path + @"\" + name;
            if (!Directory.Exists(newFolder))
            {
                Directory.CreateDirectory(newFolder);
            }
            return newFolder;
        }
        public string Del_sql_tab(string tabname)
        {
            string strsql_del = "delete from " + tabname;
            return strsql_del;
        }

        /// <summary>
        /// Folds rows the same way as Get_Control_By_Name_Read, but passes type through to
        /// Get_Control_ds, so "Search", "Read" or any other value (no flag filter) can be chosen.
        /// </summary>
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            DataSet ds = Get_Control_ds(tabName, type, "");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A row with both fields empty is skipped; when only one is empty it is filled
                    // from the other and written back into the row. Example: Control_Name "" with
                    // Control_Description "Qty" gives the entry Qty to Qty. For a repeated name
                    // the first row wins.
                    if (row["Control_Name"].ToString() == "" && row["Control_Description"].ToString() == "")
                        continue;

                    if (row["Control_Name"].ToString() == "" && row["Control_Description"].ToString() != "")
                        row["Control_Name"] = row["Control_Description"].ToString();

                    if (row["Control_Name"].ToString() != "" && row["Control_Description"].ToString() == "")
                        row["Control_Description"] = row["Control_Name"].ToString();

                    if (row["Control_Name"].ToString() != "")
                    {
                        if (!list.ContainsKey(row["Control_Name"].ToString()))
                            list.Add(row["Control_Name"].ToString(), row["Control_Description"].ToString());
                    }
                    else
                    {
                        if (!list.ContainsKey(row["Control_Description"].ToString()))
                            list.Add(row["Control_Description"].ToString(), row["Control_Description"].ToString());
                    }
                }
            }

            return list;
        }

        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            // Always filters by the search flag and passes an empty zcbType, so no scbz0 filter is
            // added.
            DataSet ds = Get_Control_ds(tabName, "Search", "");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row["Control_Name"].ToString() == "" && row["Control_Description"].ToString() == "")
                        continue;

                    if (row["Control_Name"].ToString() == "" && row["Control_Description"].ToString() != "")
                        row["Control_Name"] = row["Control_Description"].ToString();

                    if (row["Control_Name"].ToString() != "" && row["Control_Description"].ToString() == "")
                        row["Control_Description"] = row["Control_Name"].ToString();

                    if (row["Control_Name"].ToString() != "")
                    {
                        if (!list.ContainsKey(row["Control_Name"].ToString()))
                            list.Add(row["Control_Name"].ToString(), row["Control_Description"].ToString());
                    }
                    else
                    {
                        if (!list.ContainsKey(row["Control_Description"].ToString()))
                            list.Add(row["Control_Description"].ToString(), row["Control_Description"].ToString());
                    }
                }
            }

            return list;
        }

        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string strsql = string.Empty;

            // Two display names are replaced by table names before the lookup; any other name is
            // used as given.
            if (tabName == "申報初步估價單明細檔")
                tabName = "BIA_INCE_M";

            if (tabName == "構成或可決定申報完稅價格項目資料檔")
                tabName = "VL005_M4";

            // The object name is quoted with single quotes doubled, and a null tabName becomes an
            // empty name.
            strsql = "select * from sys.all_columns where object_id=(select object_id from sys.objects where name='" + (tabName ?? "").Replace("'", "''") + "')";

            // "Search" or "Read" adds a flag filter in which a missing flag counts as '0'; any
            // other type adds none.
            if (type == "Search")
            {
                strsql = strsql + " and isnull(search_flag,'0')='1'";
            }
            else if (type == "Read")
            {
                strsql = strsql + " and isnull(read_flag,'0')='1'";
            }

            // zcbType "0" keeps rows whose scbz0 is '0' or null, "1" keeps those with '1', and any
            // other value, such as "", adds no filter.
            if (zcbType == "0")
            {
                strsql = strsql + " and isnull(scbz0,'0')='0'";
            }
            else if (zcbType == "1")
            {
                strsql = strsql + " and isnull(scbz0,'0')='1'";
            }

            return (DataSet)biz.Get_Table_By_Key_WithOutColumn(strsql);
        }
    }
}
