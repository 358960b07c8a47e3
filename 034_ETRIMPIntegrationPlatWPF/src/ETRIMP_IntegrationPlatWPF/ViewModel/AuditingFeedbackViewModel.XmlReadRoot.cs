// Written for the build: what the root of the result-XML read (E .ProcessAuditFeedback ProcessAuditFeedback, M .ReadProduceXml Read_SCNewXML) uses and no file
// declares: the read's inputs (obfuscated fields, typed by their uses; no file assigns them: the step that prepares a read is
// not in the first commit), the hidden-string lookup kcJG7Bb69E (returns string.Empty: no strings, no decoder), and helpers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Xml;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel
    {
        /// <summary>the declarer's fixed phone read from the result</summary>
        private string declarerPhone = string.Empty;
        /// <summary>the declarer's e-mail read from the result</summary>
        private string declarerEmail = string.Empty;
        /// <summary>the mail text read from the result</summary>
        private string mailText = string.Empty;
        /// <summary>the code the mail text belongs to</summary>
        private string mailTextCode = string.Empty;
        /// <summary>the intelligent-audit result text</summary>
        private string intelligentAuditResult = string.Empty;
        /// <summary>Read_SCNewXML's arguments: folder, XmlDocument, declares, store flag, StringBuilder, business type, data source</summary>
        private object[] readScNewXmlArguments = new object[7];
        /// <summary>the declares of the text flow (Read_WMNewXML's first argument)</summary>
        private Dictionary<string, Declare> textFlowDeclares = new Dictionary<string, Declare>();
        /// <summary>the result's tables as read</summary>
        private DataSet resultDataSet = new DataSet();
        /// <summary>whether the result is shown after the read</summary>
        private bool showResultAfterRead;
        /// <summary>the window the result is shown over</summary>
        private Window ownerWindow;

        /// <summary>the hidden-string lookup: returns string.Empty (the strings are not in the repository; none is decoded)</summary>
        private static string kcJG7Bb69E(string key)
        {
            return string.Empty;
        }

        /// <summary>the declarer's stored information (phone, e-mail, intelligent result)</summary>
        private DataSet GetDeclarerInfo()
        {
            return new EvmeBex.DataOperate().ForIdataReader("select * from sbrxx");
        }

        /// <summary>the case counts read again: the count of the first row is kept in ytskCount</summary>
        private void lEmS2F0Ulc(DataSet ds)
        {
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                int count;
                if (int.TryParse(ds.Tables[0].Rows[0][0].ToString(), out count))
                {
                    ytskCount = count;
                }
            }
        }

        /// <summary>fills the table's DataSet from the result file: one row per element of that name, one column per child element
        /// (named by its control when the control map has it); stores nothing itself (the caller does, when store is set)</summary>
        private void ReadxmlFkShared(XmlDocument doc, string xmlns, Dictionary<string, string> controls, DataSet ds, string tableName, Declare declare, bool store, string dataFrom)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("n", xmlns);
            if (ds.Tables.Count == 0)
            {
                ds.Tables.Add(tableName);
            }
            DataTable dt = ds.Tables[0];
            foreach (XmlNode node in doc.SelectNodes("//n:" + tableName, ns))
            {
                DataRow dr = dt.NewRow();
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string column;
                    if (!controls.TryGetValue(child.LocalName, out column) || string.IsNullOrEmpty(column))
                    {
                        column = child.LocalName;
                    }
                    if (!dt.Columns.Contains(column))
                    {
                        dt.Columns.Add(column);
                    }
                    dr[column] = child.InnerText;
                }
                dt.Rows.Add(dr);
            }
            declare.DataCount = dt.Rows.Count;
        }

        /// <summary>the string checks of the read: a text is filled; a text is filled and holds the other</summary>
        private static class QTZPublicClass
        {
            public static bool IsNotEmptyString(string text)
            {
                return !string.IsNullOrEmpty(text);
            }
            public static bool IsNotEmptyString(string text, string part)
            {
                return !string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(part) && text.Contains(part);
            }
        }

        private static class LogErrorHandler
        {
            public static void DoExpHandle(Exception ex, string message)
            {
                CommonFunctions.WriteExceptionLog(ex, message);
            }
        }
    }
}
