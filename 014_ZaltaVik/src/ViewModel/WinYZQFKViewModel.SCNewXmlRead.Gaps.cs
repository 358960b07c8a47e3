// Members of WinYZQFKViewModel.SCNewXmlRead (Read_SCNewXML, the read of a customs reply package that .FeedbackRead FK_NewRead calls) and of
// .YzqXmlData, .CmInfoAndXxbq (CmInfo_Cl), .CollectionPeriodFeedback, .YearFeedback and .UpdateAndConfirm (Update) used there and declared nowhere, written from their uses. Built together with .SCNewXmlRead/.YzqXmlData/.CmInfoAndXxbq/.CollectionPeriodFeedback/.YearFeedback/.19.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using ETRIMP_BusinessLogic;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        // .YzqXmlData (GetYzqXmlData, CmcodeMbClForXml) calls the two logics through fields named as their types
        private readonly OnlineDeclarationAppAppBizLogic.FeedBackClassLibrary FeedBackClassLibrary = new OnlineDeclarationAppAppBizLogic.FeedBackClassLibrary();
        private readonly DradaZo.IntelligentReportDataCheckLogic IntelligentReportDataCheckLogic = new DradaZo.IntelligentReportDataCheckLogic();
        /// <summary>the kind of declaration read ("cus", "gz9110" ...); nothing in this program's version sets it</summary>
        private string SblxEnum = string.Empty;

        // .YearFeedback (the year feedback statements of the czqk/cfqk tables)
        /// <summary>the 调查员 code the statements are limited to; nothing in this program's version sets it (the statement then takes @xdm)</summary>
        private string WithDcyXdm = string.Empty;
        /// <summary>the item column of the period being fed back; nothing in this program's version sets it</summary>
        private string col_sb_ym = string.Empty;

        /// <summary>leaves an item of the czqk sum out of the statement: its column counts as 0</summary>
        private static string HandleCzqkItemCode(string tabName, string item, string sql)
        {
            return System.Text.RegularExpressions.Regex.Replace(sql, @"\b" + item + @"\b", "0");
        }

        /// <summary>
        /// reads one customs message file into the declare's data set: every element whose child elements are all
        /// leaves is a record (the message head and each body row), one row each; a field's tag becomes its column
        /// through fields (description_tag -> controlname), an unmapped tag keeps its own name. The declare's count
        /// is the rows of its table. Rows are read whether or not they are saved (saveflag is the caller's).
        /// </summary>
        public void Read_PortData_DecHead_Body(XmlDocument doc, string ns, Dictionary<string, string> fields, DataSet ds, string tableName, Declare model, bool saveflag)
        {
            if (doc == null || doc.DocumentElement == null || ds == null)
            {
                return;
            }
            InitDataSet(ds);
            DataTable dt = ds.Tables[0];
            if (string.IsNullOrEmpty(dt.TableName) || dt.TableName.StartsWith("Table"))
            {
                dt.TableName = tableName;
            }
            foreach (XmlElement record in doc.GetElementsByTagName("*").OfType<XmlElement>())
            {
                List<XmlElement> leaves = record.ChildNodes.OfType<XmlElement>().ToList();
                if (leaves.Count == 0 || leaves.Any(l => l.ChildNodes.OfType<XmlElement>().Any()))
                {
                    continue;
                }
                DataRow dr = dt.NewRow();
                foreach (XmlElement field in leaves)
                {
                    string column;
                    if (fields == null || !fields.TryGetValue(field.LocalName, out column) || column.Length == 0)
                    {
                        column = field.LocalName;
                    }
                    if (!dt.Columns.Contains(column))
                    {
                        dt.Columns.Add(column, typeof(string));
                    }
                    string text = field.InnerText.Trim();
                    Type type = dt.Columns[column].DataType;
                    dr[column] = type == typeof(string) ? (object)text
                        : text.Length == 0 ? DBNull.Value : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                dt.Rows.Add(dr);
            }
            if (model != null)
            {
                model.Line_Count = dt.Rows.Count;
            }
        }

        /// <summary>
        /// saves the rows read for one table to the local table of the same name (Update_vfp: parameterised inserts),
        /// made from the read's columns when missing; rows of a declaration (srccode given) carry its srccode. A line per table written goes to the read's log.
        /// </summary>
        public void Ins_fk_new(Declare dec, StringBuilder strMsg, string srccode)
        {
            DataSet ds = dec.DataSet;
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            bool written = false;
            using (DataTable dt = ds.Tables[0].Copy())
            {
                if (!string.IsNullOrEmpty(srccode))
                {
                    if (!dt.Columns.Contains("srccode"))
                    {
                        dt.Columns.Add("srccode", typeof(string));
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["srccode"] == DBNull.Value || dr["srccode"].ToString().Length == 0)
                        {
                            dr["srccode"] = srccode;
                        }
                    }
                }
                // the read clears a reply's tables before saving it (Del_sql_tab drops them): a missing table is made
                // again from the columns read
                readInData.ExecuteSql("create table if not exists " + dec.DataTableName + " ("
                    + string.Join(", ", dt.Columns.Cast<DataColumn>().Select(c => "\"" + c.ColumnName + "\"")) + ")");
                Update_vfp(dt, dec.DataTableName, ref written, false, "");
                if (written)
                {
                    ds.Tables[0].AcceptChanges();
                }
            }
            if (written && !strMsg.ToString().Contains(dec.DataTableName))
            {
                strMsg.AppendLine("正在插入" + dec.DataTableName + ":" + ds.Tables[0].Rows.Count + "条");
            }
        }

        /// <summary>gives a declare's data set its one table (before a read, and again after it)</summary>
        public void Get_Brium_DataTable(DataSet ds)
        {
            InitDataSet(ds);
        }

        /// <summary>adds the rows read for one table to the read's data set (fkDataSet) under the table's name</summary>
        public void Add_Model_HWXX(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || fkDataSet == null)
            {
                return;
            }
            DataTable dt = ds.Tables[0];
            if (fkDataSet.Tables.Contains(dt.TableName))
            {
                fkDataSet.Tables[dt.TableName].Merge(dt, false, MissingSchemaAction.Add);
            }
            else
            {
                fkDataSet.Tables.Add(dt.Copy());
            }
        }

        /// <summary>logs a customs reply file that could not be loaded</summary>
        public void xml_err_fq(Exception ex, string fileName)
        {
            LogService.WriteException(ex, "海关回执文件加载出错" + fileName);
        }

        /// <summary>.CollectionPeriodFeedback Zs_dyfk_cl: the result view of a period feedback (the tables and counts)</summary>
        private void ShowPeriodFeedbackResult()
        {
            ShowFeedbackResult();
        }

        /// <summary>
        /// the intelligence item catalogue (cmcode, cmname, cmunit and the type/area keys) that CmInfo_Cl fills names
        /// and units from; an empty table with the three columns when there is none
        /// </summary>
        public DataTable GetCmInfoTable()
        {
            DataSet ds = Fwgz7ue05.Get_Sql_Query("select * from cminfo");
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            DataTable dt = new DataTable("cminfo");
            dt.Columns.Add("cmcode", typeof(string));
            dt.Columns.Add("cmname", typeof(string));
            dt.Columns.Add("cmunit", typeof(string));
            return dt;
        }
    }
}
