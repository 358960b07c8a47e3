/*
 * Turns XML feedback into table rows and tidies table columns. GetYzqXmlData finds a body element
 * whose name is built from a code looked up by blh. It maps each child record onto a copy of the
 * first table's schema in myds, adds a new GUID key and some fixed values, and then imports the
 * rows into that table. FormatDateTime keeps only the rows whose dateTime column is on or after
 * 1900-1-1. CmcodeMbClForXml calls CmInfo_Cl for code columns that the table has but the XML grid
 * lacks. The first method reports errors on the UI thread, and the third ignores them.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Xml;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel:ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 获取指定XML文件的数据
        /// </summary>
        private void GetYzqXmlData(XmlDocument doc, string myNamespace, Dictionary<string, string> dic, DataSet myds, string blh, string type, string YzqXmlType)
        {
            // Rows are built in a copy of the table and imported only at the end, so an exception
            // before the final loop leaves myds.Tables[0] unchanged.
            try
            {
                string str = string.Empty;
                var sblxDm = IntelligentReportDataCheckLogic.Get_NewbzdsDm_List("SBLXDM", "HTTP://WWW.SINGLEWINDOW.GOV.CN/");
                // When blh is not a key in the lookup, str stays empty and the search below
                // becomes "//Body".
                if (sblxDm.Keys.Contains(blh))
                {
                    str = sblxDm[blh];
                }

                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("a", myNamespace);

                var mykid_xmlnode = doc.SelectSingleNode("//" + str + "Body", ns);
                // With no body element the method returns quietly and adds nothing.
                if (mykid_xmlnode == null)
                {
                    return;
                }

                // Clone copies only columns and constraints, not rows, so new rows match the
                // target table's shape.
                DataTable clonedt = myds.Tables[0].Clone();
                // Each child of the body element is one record, and each of its children is one
                // field.
                foreach (XmlNode xmlnode in mykid_xmlnode)
                {
                    DataRow dr = clonedt.NewRow();
                    foreach (XmlNode xn in xmlnode)
                    {
                        // The name is converted in three steps. The intermediate mycolumnname
                        // drives the date and attachment special cases, while newWmColumnName is
                        // the column actually written.
                        string mycolumnname = FeedBackClassLibrary.ChangeWMColumnName(xn.Name, YzqXmlType);
                        string newWmColumnName = FeedBackClassLibrary.ChangeText(mycolumnname);
                        newWmColumnName = FeedBackClassLibrary.EditWMColumnName(newWmColumnName, YzqXmlType);
                        // A blank or a lone "-" value is skipped, so the column keeps its default
                        // value.
                        if (xn.InnerText.Trim() == "" || xn.InnerText == "-")
                        {
                            continue;
                        }
                        // A value with both ':' and '-' is treated as a date-time, so "yyyy-MM-dd
                        // HH:mm:ss" text becomes "yyyy-MM-dd". Unparseable text is kept, and the
                        // change is written back into the caller's XmlDocument.
                        if (xn.InnerText.Contains(":") && xn.InnerText.Contains("-"))
                        {
                            DateTime tempDateTime;
                            if (DateTime.TryParse(xn.InnerText, out tempDateTime))
                            {
                                xn.InnerText = tempDateTime.ToString("yyyy-MM-dd");
                            }
                        }

                        //填单日期为空，自动赋值为当前日期
                        if ("-".Equals(xn.InnerText) || "填单日期".Equals(xn.InnerText))
                        {
                            // The placeholder text "填单日期" is replaced only for the DDATE, pkdjrq
                            // and fdrq columns; for any other column the field is skipped.
                            if (!"DDATE".Equals(mycolumnname) && !"pkdjrq".Equals(mycolumnname) && !"fdrq".Equals(mycolumnname))
                            {
                                continue;
                            }
                            // ToShortDateString uses the current culture's date format.
                            xn.InnerText = DateTime.Now.ToShortDateString();
                        }

                        if (myds.Tables[0].Columns.Contains(newWmColumnName))
                        {
                            if (myds.Tables[0].Columns[newWmColumnName].DataType == typeof(string))
                            {
                                // MaxLength -1 means the column has no limit. Otherwise, text
                                // whose GetStringLen result exceeds MaxLength is cut by
                                // CutByteString to MaxLength.
                                if (myds.Tables[0].Columns[newWmColumnName].MaxLength != -1
                                && CommonFunctions.GetStringLen(xn.InnerText.Trim()) > myds.Tables[0].Columns[newWmColumnName].MaxLength)
                                {
                                    dr[newWmColumnName] = CommonFunctions.CutByteString(xn.InnerText.Trim(), 0,
                                          myds.Tables[0].Columns[newWmColumnName].MaxLength);
                                }
                                else
                                {
                                    dr[newWmColumnName] = xn.InnerText.Trim();
                                }
                            }
                            else
                            {
                                // A non-string column receives text, and the DataRow converts it
                                // to the column type; a value that cannot be converted throws and
                                // ends the whole import in the catch.
                                dr[newWmColumnName] = xn.InnerText.Trim();
                            }
                        }
                        else if ("r_attachmentid" == mycolumnname
                            || "attachmentsid" == mycolumnname
                            || "attachmentid" == mycolumnname)
                        {
                            //附件
                            if (myds.Tables[0].Columns.Contains("fileids"))
                            {
                                // The three attachment field names fill fileids when that column
                                // exists, or attachmentid otherwise.
                                dr["fileids"] = xn.InnerText.Trim();
                            }
                            else if (myds.Tables[0].Columns.Contains("attachmentid"))
                            {
                                dr["attachmentid"] = xn.InnerText.Trim();
                            }
                        }

                        // The check uses substring matching on the literal list, so a YzqXmlType
                        // such as "InputWaiqingOwner" matches. The flag is set once for each field
                        // that reaches this point.
                        if (TheYzqFkTypeEnum == CommonEnum.YZQFKTypeEnum.BussinessInfomation && "InputBaoguanOwner,InputWaiqingOwner".Contains(YzqXmlType))
                        {
                            dr["isbwjc"] = "2";
                        }

                    }

                    // A record element with no child nodes yields no row.
                    if (xmlnode.ChildNodes.Count != 0)
                    {
                        // The key column is guid, then YZQSBGDBH, then the first column; whichever
                        // is chosen gets a fresh GUID per row.
                        if (myds.Tables[0].Columns.Contains("guid"))
                        {
                            dr[myds.Tables[0].Columns["guid"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else if (myds.Tables[0].Columns.Contains("YZQSBGDBH"))
                        {
                            dr[myds.Tables[0].Columns["YZQSBGDBH"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else
                        {
                            dr[myds.Tables[0].Columns[0].ColumnName] = Guid.NewGuid().ToString();
                        }


                        clonedt.Rows.Add(dr);
                    }
                }

                // Every new row gets the same fixed identifier in pk_inputformid and parentID when
                // the table has those columns.
                if (myds.Tables[0].Columns.Contains("fileids")
                     || myds.Tables[0].Columns.Contains("attachmentid")
                     || myds.Tables[0].Columns.Contains("pk_inputformid")
                     || myds.Tables[0].Columns.Contains("parentID"))
                {
                    foreach (DataRow mysqDr in clonedt.Rows)
                    {
                        if (myds.Tables[0].Columns.Contains("pk_inputformid"))
                        {
                            mysqDr["pk_inputformid"] = "1f08a136-f0de-490c-b13e-824db3f503eb";
                        }

                        if (myds.Tables[0].Columns.Contains("parentID"))
                        {
                            mysqDr["parentID"] = "1f08a136-f0de-490c-b13e-824db3f503eb";
                        }
                    }
                }

                // This is an exact comparison with the whole literal, not a membership test; an
                // empty declaration_number becomes "1".
                if ("InputAB,InputCI,InputSB" == YzqXmlType)
                {
                    foreach (DataRow mysqdr in clonedt.Rows)
                    {
                        if (mysqdr["declaration_number"] == null || string.IsNullOrEmpty(mysqdr["declaration_number"].ToString()))
                        {
                            mysqdr["declaration_number"] = "1";
                        }
                    }
                }

                if ("cus" == SblxEnum || "gz9110" == SblxEnum)
                {
                    // Contains is a substring test, so a YzqXmlType such as "4" or "6,7" matches.
                    if ("3,4,6,7".Contains(YzqXmlType) && myds.Tables[0].Columns.Contains("isbwjc"))
                    {
                        foreach (DataRow mysqdr in clonedt.Rows)
                        {
                            mysqdr["isbwjc"] = "2";
                        }
                    }
                }

                if (clonedt != null && clonedt.Rows.Count > 0)
                {
                    foreach (DataRow row in clonedt.Rows)
                    {
                        // ImportRow copies each row's values and row state into the target table.
                        myds.Tables[0].ImportRow(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message box is shown through the dispatcher so it runs on the UI thread,
                // even when this method is called from a worker thread.
                Application.Current.Dispatcher.Invoke((Action)(() => { ETRIMP_MessageBoxWPF.Show(null, ex.Message, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK); }));
            }
        }

        /// <summary>
        /// 只保留数据源中日期有效的行
        /// </summary>
        /// <param name="dt">数据源</param>
        private void FormatDateTime(DataTable dt)
        {
            // A null or empty table is left as it is.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            using (DataView dv = new DataView(dt))
            {
                // The filter needs a column named dateTime and keeps rows whose value converts to
                // a date on or after 1900-1-1.
                dv.RowFilter = "Convert(dateTime, 'System.DateTime') >= '1900-1-1'";
                using (DataTable temp = dv.ToTable())
                {
                    // Clear followed by Merge replaces the table's rows with the filtered copy
                    // while keeping the same DataTable instance for callers.
                    dt.Clear();
                    dt.Merge(temp);
                }
            }
        }

        /// <summary>
        /// The column names come from gridNode's first child only, normalised by ChangeText, and
        /// stand for the fields the XML supplied.
        /// </summary>
        public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
        {
            try
            {
                List<string> colList = new List<string>();
                var cfn = gridNode.FirstChild;
                foreach (XmlNode xn in cfn)
                {
                    colList.Add(FeedBackClassLibrary.ChangeText(xn.Name));
                }
                // Both branches make the same call, and the first condition implies the second, so
                // in effect any table with CM_CODE that the XML lacks triggers it.
                if (dt.Columns.Contains("CM_CODE") && dt.Columns.Contains("COP_CODE")
                    && !colList.Contains("CM_CODE") && !colList.Contains("COP_CODE"))
                {
                    CmInfo_Cl(dt, "成交方式");
                }
                else if (dt.Columns.Contains("CM_CODE") && !colList.Contains("CM_CODE"))
                {
                    CmInfo_Cl(dt, "成交方式");
                }
                // TF_CODE is checked separately, so it can run after the CM_CODE call.
                if (dt.Columns.Contains("TF_CODE") && dt.Columns.Contains("TRAF_NAME_CODE") && !colList.Contains("TRAF_NAME_CODE"))
                {
                    CmInfo_Cl(dt, "TF_CODE");

                }
            }
            catch (Exception)
            {
                // Any exception is ignored, including a gridNode with no children, where
                // FirstChild is null.
                ;
            }
        }
    }
}
