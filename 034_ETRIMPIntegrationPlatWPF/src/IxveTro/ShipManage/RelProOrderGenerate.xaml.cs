/*
 * Reshapes a loaded DataSet for one file data type so that its first table is ready for the
 * manifest generation view, then maps a type string to a declaration name. DecHeads takes the raw
 * DataSet and a type key, then works on the first table. It may swap codes for names, add status
 * columns, merge, filter or sort rows, and rename the table. Some keys are folded into "ManWeight"
 * midway, so the later sort and naming steps see the folded key. GetStrBladdeType picks its
 * mapping from the current declare system type.
 */
using DradaZo;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace IxveTro.ShipManage
{
    /// <summary>
    /// 舱单生成界面ViewModel
    /// </summary>
    partial class RelProOrderGenerateViewModel : ObservableObject
    {
        /// <summary>
        /// Returns the same DataSet with its first table possibly replaced, or null if any step
        /// throws. Callers must check for null before use.
        /// </summary>
        private DataSet DecHeads(DataSet para, string fileDataType)
        {
            try
            {
                // 如果是出境舱单表头
                if (fileDataType == "Exp_CQ")
                {
                    // Looks up each TrafMode code among marked code rows and replaces it with the
                    // code's name. Empty codes and codes with no match keep their original value.
                    using (DataTable table = new SpecialCodeTable().tbTrafMode.Tables[0])
                    {
                        for (int i = 0; i < para.Tables[0].Rows.Count; i++)
                        {
                            if (para.Tables[0].Rows[i]["TrafMode"].ToString().Length == 0)
                            {
                                continue;
                            }
                            DataRow[] car = table.Select("(code = " + para.Tables[0].Rows[i]["TrafMode"].ToString() + ") and (SPECIAL_MARK_DATA_STATE = 1)");
                            // The single bar evaluates both conditions, and either one being true
                            // skips the row.
                            if (table.Rows.Count == 0 | car.Length == 0)
                            {
                                continue;
                            }
                            para.Tables[0].Rows[i]["TrafMode"] = car[0]["code_name"];
                        }
                    }

                    // Same lookup as above, applied to GoalPort against the port code table.
                    using (DataTable port = new SpecialCodeTable().tbport.Tables[0])
                    {
                        for (int i = 0; i < para.Tables[0].Rows.Count; i++)
                        {
                            if (para.Tables[0].Rows[i]["GoalPort"].ToString().Length == 0)
                            {
                                continue;
                            }
                            DataRow[] dr = port.Select("(code = " + para.Tables[0].Rows[i]["GoalPort"].ToString() + ") and (SPECIAL_MARK_DATA_STATE = 1)");
                            if (port.Rows.Count == 0 | dr.Length == 0)
                            {
                                continue;
                            }
                            para.Tables[0].Rows[i]["GoalPort"] = dr[0]["code_name"];
                        }
                    }
                }
                // 如果是入境舱单表头
                else if (fileDataType == "Imp_CQ")
                {
                    // ColorHandle is added before the loop, so every row gets the column, even
                    // rows whose code is skipped and left empty.
                    DataColumn dc = new DataColumn("ColorHandle");
                    para.Tables[0].Columns.Add(dc);
                    using (DataTable table = new SpecialCodeTable().tbTrafMode.Tables[0])
                    {
                        foreach (DataRow row in para.Tables[0].Rows)
                        {
                            if (row["TrafMode"].ToString().Length == 0)
                            {
                                continue;
                            }
                            DataRow[] car = table.Select("(code = " + row["TrafMode"].ToString() + ") and (SPECIAL_MARK_DATA_STATE = 1)");
                            if (table.Rows.Count == 0 | car.Length == 0)
                            {
                                continue;
                            }
                            row["TrafMode"] = car[0]["code_name"];
                            // For example, a code whose name resolves to "SpecialTraf" gets
                            // "NotData", and any other resolved name gets "Yes".
                            if (row["TrafMode"].ToString() != "SpecialTraf")
                            {
                                row["ColorHandle"] = "Yes";
                            }
                            else
                            {
                                row["ColorHandle"] = "NotData";
                            }
                        }
                    }
                }
                // 如果是运单库、订舱库、装车库
                else if (fileDataType == "ManWeight")
                {
                    // Adds a string SelectState column to the first table, passing "NotData" as
                    // the third argument, the column expression.
                    para.Tables[0].Columns.Add("SelectState", typeof(string), "NotData");
                }
                // 如果是出库单
                else if (fileDataType == "OutStock")
                {
                    DataTable dataTable = new DataTable("OutStock");
                    // dataTable2 is the same object as dataTable, so merging into it fills the
                    // table added to para below.
                    DataTable dataTable2 = dataTable;
                    DataTable owner = para.Tables[0];
                    // The five parts are joined with no separators into one filter string for
                    // Select. The second and fourth parts come from cp0ejRGr3H, which must be a
                    // string of at least four characters.
                    string[] sortNames = new string[5] { "Apr_No", (string)cp0ejRGr3H, "SerialNo", ((string)cp0ejRGr3H).Substring(0, 4), "iGNo" };
                    dataTable2.Merge(owner.Select(string.Concat(sortNames)).CopyToDataTable());
                    para.Tables.Clear();
                    para.Tables.Add(dataTable);
                }
                else if (fileDataType == "OrderWeight")
                {
                    // The query result becomes the base table, and para's rows and the typed rows
                    // are merged into it.
                    using (DataSet orderSet = DataSetHelper.GetPageDataSet(new PageQuery(), "OrderWeight_Query"))
                    {
                        if (para != null && para.Tables.Count != 0)
                        {
                            para.Tables[0].Columns.Add("SelectState", typeof(string), "NotData");
                            // MissingSchemaAction.Ignore drops any para columns that the query
                            // table lacks, rather than adding them.
                            orderSet.Tables[0].Merge(para.Tables[0], true, MissingSchemaAction.Ignore);
                        }
                        using (DataSet typeSet = xpZermitWQ.GetDataByType("OrderWeight_Type", cp0ejRGr3H))
                        {
                            if (typeSet != null && typeSet.Tables.Count != 0 && typeSet.Tables[0].Rows.Count != 0)
                            {
                                typeSet.Tables[0].Columns.Add("SelectState", typeof(string), "HasData");
                                orderSet.Tables[0].Merge(typeSet.Tables[0]);
                            }
                        }
                        para.Tables.Clear();
                        // A copy is stored because orderSet is disposed when the using block ends.
                        para.Tables.Add(orderSet.Tables[0].Copy());
                    }
                    // Folding into ManWeight means the table is finally named "ManWeight" and gets
                    // no sort.
                    fileDataType = "ManWeight";
                }
                else if (fileDataType == "CHeadWeight")
                {
                    fileDataType = "ManWeight";
                }

                if (fileDataType == "AllWeight")
                {
                    EnumerableRowCollection<DataRow> rows = para.Tables[0].AsEnumerable();
                    // The row filter delegate is created once and cached in R5d3tTSKF1 for later
                    // calls.
                    if (R5d3tTSKF1 == null)
                    {
                        R5d3tTSKF1 = new Func<DataRow, bool>(R6s0C6ZZ9d);
                    }
                    EnumerableRowCollection<DataRow> filtered = rows.Where(R5d3tTSKF1);
                    // The first table is replaced only when at least one row passes the filter. If
                    // none pass, the unfiltered table is kept, since CopyToDataTable cannot build
                    // a table from zero rows.
                    if (filtered != null && filtered.ToList().Count > 0)
                    {
                        para.Tables.Clear();
                        para.Tables.Add(filtered.CopyToDataTable());
                    }
                    // The column is added to whichever table is current, filtered or original.
                    para.Tables[0].Columns.Add("SelectState", typeof(string), "NotData");
                    fileDataType = "ManWeight";
                }

                string sort = string.Empty;
                switch (fileDataType)
                {
                    // 如果是入库单
                    case "Imp_RK":
                        OptionXmlCommon option = new OptionXmlCommon();
                        string optionValue = option.GetValue("ImpRkSortOption");
                        // Convert.ToBoolean throws on a value other than a boolean string, and the
                        // catch below then returns null. For example, "true" gives "DecCopNo1",
                        // while "false" or a missing value gives "IEFlag desc,DecCopNo1".
                        if (!string.IsNullOrEmpty(optionValue) && Convert.ToBoolean(optionValue))
                        {
                            sort = "DecCopNo1";
                        }
                        else
                        {
                            sort = "IEFlag desc,DecCopNo1";
                        }
                        break;
                    case "Imp_CQ":
                        sort = "InStockDate desc";
                        break;
                    case "Exp_RK":
                        sort = "CopNo";
                        break;
                }
                if (!string.IsNullOrEmpty(sort))
                {
                    para.Tables[0].DefaultView.Sort = sort;
                    // ToTable materialises the sorted view as a new table, which then replaces the
                    // unsorted one.
                    DataTable sorted = para.Tables[0].DefaultView.ToTable();
                    para.Tables.Clear();
                    para.Tables.Add(sorted);
                }
                // The name is the folded key, so for example "OrderWeight" and "CHeadWeight" both
                // end as "ManWeight".
                para.Tables[0].TableName = fileDataType;
            }
            catch (Exception e)
            {
                // Any failure in the steps above is shown to the user, and null is returned
                // instead of a partial DataSet.
                GlobalCommon.ShowMessageError(e, "数据处理出错");
                return null;
            }
            return para;
        }
        /// <summary>
        /// Returns an empty string when the current system type is neither QP nor SingleWindow.
        /// </summary>
        private string GetStrBladdeType(string strType)
        {
            string str = string.Empty;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.QP)
            {
                switch (strType)
                {
                    case "":
                        break;
                    case "AllWeight":
                        str = "AllWeightDecl";
                        break;
                    default:
                        // Strips every "body" from the string, so for example "Expbody" becomes
                        // "Exp".
                        str = strType.Replace("body", "");
                        break;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SingleWindow)
            {
                switch (strType)
                {
                    // This case yields "SWideDecl" rather than the "SWide" the default case would
                    // give.
                    case "SWidebody":
                        str = "SWideDecl";
                        break;
                    case "Transit":
                        str = "TransitDecl";
                        break;
                    case "Express":
                        str = "ExpressDecl";
                        break;
                    case "SftZbue":
                        str = "SftZbueDecl";
                        break;
                    default:
                        // Any other type, including an empty one, has "body" removed, and an empty
                        // input yields an empty string.
                        str = strType.Replace("body", "");
                        break;
                }
            }
            return str;
        }
    }
}
