// Members of WinYZQFKViewModel.6 (Read_NewXML, the read of the client's filled-in files that .3 FK_NewRead calls)
// that are used there and declared nowhere, written from their uses. Built together with .6.
// DecryptString goes through the hidden-string provider (p2Ztdq4TU0D1imLCa66, returns string.Empty): nothing decoded.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Xml;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        /// <summary>the feedback kind of the file read last (set by Read_NewXML from the sheet code)</summary>
        private string qBOfDVi04;

        private static string DecryptString(int id)
        {
            return p2Ztdq4TU0D1imLCa66.jtn8ab4omtFGd8Q7H3r.WdmXGu4k0m(id);
        }

        /// <summary>gives a sheet's (cleared) data set the one table its rows are read into</summary>
        private static void InitDataSet(DataSet ds)
        {
            if (ds != null && ds.Tables.Count == 0)
            {
                ds.Tables.Add(new DataTable());
            }
        }

        /// <summary>
        /// reads every record element named <paramref name="node"/> of the file into a new row of the sheet's table;
        /// fields maps an element's tag (description_tag) to its column (controlname); a missing column is added.
        /// </summary>
        private static void ReadXmlToDataSet(XmlDocument doc, string ns, Dictionary<string, string> fields, DataSet ds, string node, string ckbaCol, string sheetName)
        {
            if (doc == null || doc.DocumentElement == null || ds == null || fields == null)
            {
                return;
            }
            InitDataSet(ds);
            DataTable dt = ds.Tables[0];
            if (string.IsNullOrEmpty(dt.TableName) && !string.IsNullOrEmpty(sheetName))
            {
                dt.TableName = sheetName;
            }
            XmlNodeList records = doc.GetElementsByTagName(node, ns);
            if (records.Count == 0)
            {
                records = doc.DocumentElement.ChildNodes;
            }
            foreach (XmlNode record in records)
            {
                DataRow dr = null;
                foreach (XmlNode field in record.ChildNodes)
                {
                    string column;
                    if (field.NodeType != XmlNodeType.Element || !fields.TryGetValue(field.LocalName, out column) || column.Length == 0)
                    {
                        continue;
                    }
                    if (!dt.Columns.Contains(column))
                    {
                        dt.Columns.Add(column, typeof(string));
                    }
                    if (dr == null)
                    {
                        dr = dt.NewRow();
                    }
                    dr[column] = field.InnerText;
                }
                if (dr != null)
                {
                    dt.Rows.Add(dr);
                }
            }
        }

        private static void ShowXmlVersionError()
        {
            MessageBox.Show("文件格式不正确，请确认反馈文件的版本！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private static void LogXmlError(Exception e, string message)
        {
            LogService.WriteException(e, message);
        }
    }

    /// <summary>the read's pop-up message (Pop_box.pop(text, title))</summary>
    internal static class Pop_box
    {
        public static void pop(string text, string title)
        {
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.None);
        }
    }
}
