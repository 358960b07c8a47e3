/*
 * Builds, for a given tab, a dictionary that maps old field names to current field names. It reads
 * the Field and Old_Field columns from a feedback configuration table. Get_Control_ds assembles
 * the SQL from the tab name, a read mode and an optional Zcb flag. The two dictionary methods run
 * the same row-normalisation loop over the first table returned and differ only in the read mode
 * they pass.
 */
using ElraDor.Helper;
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 读取schema
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // No zcbType is passed, so the query uses the base table and adds no control_type
            // filter.
            DataSet ds = Get_Control_ds(tabName, type);
            if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows where both columns are empty are skipped entirely.
                    if (row["Old_Field"].ToString() != "" || row["Field"].ToString() != "")
                    {
                        // These two steps fill whichever column is blank from the other and write
                        // the value back into the DataRow. For example, Field "Name" with an empty
                        // Old_Field becomes "Name"/"Name" and yields the entry Name -> Name.
                        if (row["Old_Field"].ToString() == "" && row["Field"].ToString() != "")
                        {
                            row["Old_Field"] = row["Field"].ToString();
                        }
                        if (row["Field"].ToString() == "" && row["Old_Field"].ToString() != "")
                        {
                            row["Field"] = row["Old_Field"].ToString();
                        }
                        if (row["Old_Field"].ToString() != "")
                        {
                            // When several rows share the same Old_Field, the first row read wins
                            // and later ones are ignored.
                            if (!dic.ContainsKey(row["Old_Field"].ToString()))
                            {
                                dic.Add(row["Old_Field"].ToString(), row["Field"].ToString());
                            }
                            continue;
                        }
                        if (!dic.ContainsKey(row["Field"].ToString()))
                        {
                            dic.Add(row["Field"].ToString(), row["Field"].ToString());
                        }
                    }
                }
            }
            // Returns an empty dictionary when the DataSet is null, has no tables, or its first
            // table has no rows.
            return dic;
        }

        /// <summary>
        /// 读取数据库
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The fixed "Read" mode restricts the rows to those marked as keys (Is_Key='是').
            DataSet ds = Get_Control_ds(tabName, "Read");
            if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row["Old_Field"].ToString() != "" || row["Field"].ToString() != "")
                    {
                        // This uses the same normalisation as the schema variant: the blank column
                        // is copied from the filled one before keying by Old_Field.
                        if (row["Old_Field"].ToString() == "" && row["Field"].ToString() != "")
                        {
                            row["Old_Field"] = row["Field"].ToString();
                        }
                        if (row["Field"].ToString() == "" && row["Old_Field"].ToString() != "")
                        {
                            row["Field"] = row["Old_Field"].ToString();
                        }
                        if (row["Old_Field"].ToString() != "")
                        {
                            if (!dic.ContainsKey(row["Old_Field"].ToString()))
                            {
                                dic.Add(row["Old_Field"].ToString(), row["Field"].ToString());
                            }
                            continue;
                        }
                        if (!dic.ContainsKey(row["Field"].ToString()))
                        {
                            dic.Add(row["Field"].ToString(), row["Field"].ToString());
                        }
                    }
                }
            }
            // An empty dictionary is returned when no qualifying rows exist.
            return dic;
        }

        /// <summary>
        /// 获取ds
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="type">读取类型：Read,ReadXml</param>
        /// <param name="zcbType"></param>
        public DataSet Get_Control_ds(string tabName,string type,string zcbType="")
        {
            string sql = "";
            sql += "select Field,Old_Field from tb_tab_Qualification_Audit_Result_Feedback";
            // When zcbType is "是", the query reads from the _Zcb variant of the table. In that
            // case the commitment tab name is also mapped to its _Zcb form before it is used in
            // the where clause.
            if (zcbType.Equals("是"))
            {
                if (tabName.Equals("tab_Qualification_Audit_Commitment"))
                {
                    tabName = "tab_Qualification_Audit_Commitment_Zcb";
                }
                sql += "_Zcb";
            }
            // Single quotes in the tab name are doubled so that it stays inside the SQL string
            // literal.
            sql += " where type='"+ tabName.Replace("'", "''") + "' ";
            // A type other than "Read" or "ReadXml" adds no extra filter, so every row for the tab
            // is returned.
            if (type.Equals("Read"))
            {
                sql += "and Is_Key='是' ";
            }
            else if(type.Equals("ReadXml"))
            {
                sql += "and Src_Code='Render2' ";
            }
            // Grid controls are excluded only when zcbType is exactly "否". The default empty
            // string applies neither this filter nor the Zcb switch.
            if (zcbType.Equals("否"))
            {
                sql += "and control_type<>'Grid'";
            }
            return SQLHelper.GetDataSet(SQLHelper.CreateHelper(), sql);
        }
    }
}
