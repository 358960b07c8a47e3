/*
 * Turns a grid of report rows from a server XML document into rows appended to the first table of
 * a DataSet, then adds a few table helpers that work on the same kind of data. ChangeStringJson
 * reads the class fields mKeAryuRDc, resultSubmitTime and resultCreateYear, and sets
 * hasSubmitTimeAndYear. SortDataTable reorders a table by rowguid. CheckCoincidenceItems copies
 * rowguid values in from another table. AmendReimbursementPrice recomputes two price columns from
 * exchangeRate and curTotalAmt. CmcodeMbClForXml calls CmInfo_Cl for country-region columns that
 * the XML grid does not carry.
 */
using ElraDor;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using ETRIMP_Common;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 向导稽核VM
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        #region 方法
        /// <summary>
        /// 解析服务器更新报表
        /// </summary>
        /// <param name="b">xml文档</param>
        /// <param name="c">命名空间</param>
        /// <param name="d">业务类型</param>
        /// <param name="e">更新后数据集</param>
        /// <param name="o">标识号</param>
        /// <param name="s">报表年</param>
        /// <param name="t">报表月</param>
        private void ChangeStringJson(XmlDocument b, string c, Dictionary<string, string> d, DataSet e, string o, string s, string t)
        {
            try
            {
                // The grid element's name part comes from a lookup keyed by o; if o is not a key,
                // u stays empty and the path becomes "//gridCtr/rgrid1". With a mapped value of
                // "3" it is "//gridCtr/r3grid1".
                var u = string.Empty;
                var key = KShA9d31Gu.Get_NewbzdsDm_List("UpdateRptInfo", "GYBM.DM");
                if (key.Keys.Contains(o))
                {
                    u = key[o];
                }

                var v = new XmlNamespaceManager(b.NameTable);
                v.AddNamespace("n1", c);
                var w = b.SelectSingleNode(string.Format("//gridCtr/r{0}grid1", u), v);
                if (w == null)
                {
                    return;
                }

                // Clone copies only the schema, so rows are built apart from e and reach it only
                // through ImportRow at the end. An exception before that loop leaves e.Tables[0]
                // unchanged.
                var x = e.Tables[0].Clone();
                // Each child of the grid node is one record, and each of its children is one
                // field.
                foreach (XmlNode childNode in w.ChildNodes)
                {
                    //解析r1
                    var xiugaishuju = x.NewRow();
                    foreach (XmlNode item in childNode)
                    {
                        // The target column name g comes from the element name after
                        // ChangeWMColumnName, ChangeText and EditWMColumnName, each applied with
                        // the report type t. The raw name f is kept for the foot* checks.
                        var f = ChangeWMColumnName(item.Name, t);
                        var g = ChangeText(f);
                        g = EditWMColumnName(g, t);

                        if (item.InnerText.Trim() == "" || item.InnerText == string.Empty)
                        {
                            continue;
                        }

                        // Text holding both ':' and '-' that parses as a DateTime is rewritten to
                        // its date part only, dropping the time.
                        if (item.InnerText.Contains(":") && item.InnerText.Contains("-") && DateTime.TryParse(item.InnerText, out var dt))
                        {
                            item.InnerText = dt.ToString("yyyy-MM-dd");
                        }

                        // Blank text was skipped above, so only the literal text "null" gets here.
                        // It is dropped unless the field is one of the three footCreate names,
                        // which get today's date in the current culture's short format.
                        if (string.Empty.Equals(item.InnerText) || "null".Equals(item.InnerText))
                        {
                            if (!string.Equals("footCreate", f) && !string.Equals("depFootCreate", f) && !string.Equals("expFootCreate", f))
                            {
                                continue;
                            }
                            else
                            {
                                item.InnerText = DateTime.Now.ToShortDateString();
                            }
                        }

                        if (e.Tables[0].Columns.Contains(g))
                        {
                            if (e.Tables[0].Columns[g].DataType == typeof(string))
                            {
                                // A MaxLength of -1 means no limit. Longer text, as measured by
                                // GetStringLen, is cut with CutByteString to MaxLength so the
                                // assignment fits the column.
                                if (e.Tables[0].Columns[g].MaxLength != -1 && ETRIMP_Common.CommonFunctions.GetStringLen(item.InnerText.Trim()) > e.Tables[0].Columns[g].MaxLength)
                                {
                                    xiugaishuju[g] = ETRIMP_Common.CommonFunctions.CutByteString(item.InnerText.Trim(), 0, e.Tables[0].Columns[g].MaxLength);
                                }
                                else
                                {
                                    xiugaishuju[g] = item.InnerText.Trim();
                                }
                            }
                            else
                            {
                                xiugaishuju[g] = item.InnerText.Trim();
                            }
                        }
                        else if (f == "footSubmit" || f == "depFootSubmit" || f == "expFootSubmit")
                        {
                            if (e.Tables[0].Columns.Contains("submitTime"))
                            {
                                xiugaishuju["submitTime"] = item.InnerText.Trim();
                            }
                            else if (e.Tables[0].Columns.Contains("subTime"))
                            {
                                xiugaishuju["subTime"] = item.InnerText.Trim();
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Any record that had child elements gets a row, even if every field was
                    // skipped. Its key gets a new GUID string: rowguid first, then ID, otherwise
                    // the first column.
                    if (childNode.ChildNodes.Count != 0)
                    {
                        if (e.Tables[0].Columns.Contains("rowguid"))
                        {
                            xiugaishuju[e.Tables[0].Columns["rowguid"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else if (e.Tables[0].Columns.Contains("ID"))
                        {
                            xiugaishuju[e.Tables[0].Columns["ID"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else
                        {
                            xiugaishuju[e.Tables[0].Columns[0].ColumnName] = Guid.NewGuid().ToString();
                        }

                        x.Rows.Add(xiugaishuju);
                    }
                }

                // Every new row gets the literal text "null" in expSubMonth and depSubMonth, where
                // those columns exist.
                if (e.Tables[0].Columns.Contains("submitTime") || e.Tables[0].Columns.Contains("subTime") || e.Tables[0].Columns.Contains("expSubMonth") || e.Tables[0].Columns.Contains("depSubMonth"))
                {
                    foreach (DataRow dr in x.Rows)
                    {
                        if (e.Tables[0].Columns.Contains("expSubMonth"))
                        {
                            dr["expSubMonth"] = "null";
                        }

                        if (e.Tables[0].Columns.Contains("depSubMonth"))
                        {
                            dr["depSubMonth"] = "null";
                        }
                    }
                }

                // For customs reports these indexers need declCorpRltTypCd, expIncPropNameAry and
                // expNatrAndStsAry to exist. They also need submitTime and createYear whenever
                // isExpInc exists. A missing column throws, ends in the catch, and nothing is
                // imported.
                if (t == "customsReport")
                {
                    foreach (DataRow dr in x.Rows)
                    {
                        if (e.Tables[0].Columns.Contains("isExpInc"))
                        {
                            dr["isExpInc"] = "null";
                            dr["submitTime"] = this.resultSubmitTime;
                            dr["createYear"] = this.resultCreateYear;
                        }

                        if (dr["declCorpRltTypCd"].ToString() == "999")
                        {
                            this.hasSubmitTimeAndYear = true;
                            dr["isSupCheck"] = "0";
                        }

                        if (!string.IsNullOrEmpty(dr["expIncPropNameAry"].ToString()))
                        {
                            // A non-empty expIncPropNameAry is Base64-decoded as UTF-8 into
                            // expNatrAndStsAry. A null decode result leaves that column as it was.
                            var utfDecode = CommonFunctions.Base64Decode(Encoding.UTF8, dr["expIncPropNameAry"].ToString().Trim());
                            if (utfDecode != null)
                            {
                                dr["expNatrAndStsAry"] = utfDecode;
                            }
                        }
                    }
                }

                if (t == "LocalCollectionProject")
                {
                    // An empty cell reads as DBNull, whose ToString is empty, so IsNullOrEmpty
                    // catches unset projCnt values and sets them to "0".
                    foreach (var dr in x.Rows.Cast<DataRow>().Where(dr => dr["projCnt"] == null || string.IsNullOrEmpty(dr["projCnt"].ToString())))
                    {
                        dr["projCnt"] = "0";
                    }
                }

                if (this.mKeAryuRDc == "spotReport" || this.mKeAryuRDc == "qualitySpotReport")
                {
                    // The test is a substring match on the literal list. So t = "supplementReport"
                    // or "qualitySupplementReport" matches, and so does any other piece of that
                    // text, such as "Report".
                    if (e.Tables[0].Columns.Contains("isSupCheck") && "supplementReport,qualitySupplementReport".Contains(t))
                    {
                        foreach (DataRow dr in x.Rows)
                        {
                            dr["isSupCheck"] = "0";
                        }
                    }
                }

                if (x != null && x.Rows.Count > 0)
                {
                    foreach (DataRow dr in x.Rows)
                    {
                        e.Tables[0].ImportRow(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in a message box as the full exception text followed by
                // the Chinese suffix, and the method then returns normally.
                ETRIMP_MessageBoxWPF.Show(null, ex.ToString() + "更新报表异常！");
            }
        }

        /// <summary>
        /// 排序DataTable
        /// </summary>
        /// <param name="dt"></param>
        private void SortDataTable(DataTable dt)
        {
            // The table must have a rowguid column, or setting Sort throws. The sorted copy
            // replaces the rows by Clear followed by Merge, so the caller's table instance and
            // schema are kept.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }

            using (DataView dv = new DataView(dt))
            {
                dv.Sort = "rowguid";
                using (DataTable sorted = dv.ToTable())
                {
                    dt.Clear();
                    dt.Merge(sorted);
                }
            }
        }

        /// <summary>
        /// 对比DataTable
        /// </summary>
        /// <param name="dt"></param>
        private void CheckCoincidenceItems(DataTable dt)
        {

            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }

            // The one mapping entry gives the column rowguid the join column accountGuid. Its
            // third element, "id", is passed to LICSzjNSqt.GetDataTableByCustomsCodeID. The loop
            // therefore acts only when dt has rowguid.
            Dictionary<string, string[]> columns = new Dictionary<string, string[]>();
            columns.Add("rowguid", new string[] { "accountGuid", "orgId", "id" });
            foreach (DataColumn dataColumn in dt.Columns)
            {
                var colName = dataColumn.ColumnName;

                if (!columns.Keys.Contains(colName) || columns[colName][0] == colName)
                {
                    continue;
                }

                var columnName = columns[colName][0];
                var x = columns[colName][2];

                if (dt.Columns.Contains(colName) && dt.Columns.Contains(columnName))
                {
                    var dtQueryStr = dt.AsEnumerable();
                    DataTable dt2 = LICSzjNSqt.GetDataTableByCustomsCodeID(x, "").Tables[0];
                    // Values are copied only when both tables have the same number of rows. Each
                    // dt row then takes the rowguid of each dt2 row with an equal accountGuid, so
                    // with duplicate keys the last match wins.
                    if (dt.Rows.Count == dt2.Rows.Count)
                    {
                        var dt2QueryStr = dt2.AsEnumerable();
                        var queryRes = dtQueryStr.Join(dt2QueryStr, c => c.Field<string>(columnName), o => o.Field<string>(columnName), (c, o) => new { c, value = o.Field<string>(colName) });
                        foreach (var item in queryRes)
                        {
                            item.c[colName] = item.value;
                        }
                    }
                }
            }
        }

        private void AmendReimbursementPrice(DataTable dt)
        {
            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }

            // With no exchangeRate column nothing is changed, because both price formulas need it.
            if (!dt.Columns.Contains("exchangeRate"))
            {
                return;
            }

            Dictionary<string, string[]> columns = new Dictionary<string, string[]>();
            columns.Add("reimbursementPrice", new string[] { "exchangeRate", "curTotalAmt" });
            columns.Add("onlineNoeol", new string[] { "exchangeRate", "curTotalAmt" });
            foreach (DataColumn dataColumn in dt.Columns)
            {
                var colName = dataColumn.ColumnName;

                if (!columns.Keys.Contains(colName))
                {
                    continue;
                }

                var exchangeRate = columns[colName][0];
                var curTotalAmt = columns[colName][1];

                // The filter is a string comparison, so only rows whose curTotalAmt text is
                // exactly "0" are left out.
                var str = string.Concat(curTotalAmt, " <> '0'");
                if (dt.Columns.Contains(exchangeRate) && dt.Columns.Contains(curTotalAmt))
                {
                    // Both values are read as strings and converted with Convert.ToDecimal.
                    // Non-numeric text throws, and nothing here catches it.
                    var queryRes = dt.Select(str).AsEnumerable().Select(a => new { A = a, B = Convert.ToDecimal(a.Field<string>(exchangeRate)), C = Convert.ToDecimal(a.Field<string>(curTotalAmt)) });
                    foreach (var item in queryRes)
                    {
                        // The price is curTotalAmt × exchangeRate / 100, rounded to 5 decimals
                        // with midpoints away from zero. For example, 1500 × 712.35 / 100 =
                        // 10685.25.
                        item.A[colName] = decimal.Round(item.C * item.B / 100, 5, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        /// <summary>
        /// 比较国别区域代码
        /// </summary>
        /// <param name="gridNode"></param>
        /// <param name="dic"></param>
        /// <param name="dt"></param>
        public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
        {
            try
            {

                List<string> li = new List<string>();
                // The field names are taken from the first record only, after ChangeText. An empty
                // grid node makes the foreach fail, and that error ends in the empty catch.
                var f = gridNode.FirstChild;
                foreach (XmlNode item in f)
                {
                    li.Add(ChangeText(item.Name));

                }

                // Both branches make the same call, so CmInfo_Cl runs for dsnCountryRegionCode
                // whenever dt has that column and the first XML record does not.
                if (dt.Columns.Contains("dsnCountryRegionCode") && dt.Columns.Contains("dsnCountryRegion") && !li.Contains("dsnCountryRegionCode") && !li.Contains("dsnCountryRegion"))
                {

                    CmInfo_Cl(dt, "dsnCountryRegionCode");
                }
                else if (dt.Columns.Contains("dsnCountryRegionCode") && !li.Contains("dsnCountryRegionCode"))
                {
                    CmInfo_Cl(dt, "dsnCountryRegionCode");
                }

                // For the origin pair, dt needs both columns, and the test is whether the XML
                // lacks orgCountryRegion, not the code column.
                if (dt.Columns.Contains("orgCountryRegionCode") && dt.Columns.Contains("orgCountryRegion") && !li.Contains("orgCountryRegion"))
                {
                    CmInfo_Cl(dt, "orgCountryRegionCode");
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
