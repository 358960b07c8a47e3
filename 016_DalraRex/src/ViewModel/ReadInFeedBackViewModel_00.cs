/*
 * Fills derived columns of imported DataTables. InsertColumsForHspToXxbdm writes a percentage into
 * each column listed in its map, dividing a numerator column by a denominator column.
 * CmcodeMbClForXml reads the column names from the header of an XML grid and calls CmInfo_Cl for
 * the cmcode or unit2 columns that the header does not supply. CmInfo_Cl loads a lookup table
 * through InterfaceProcessor and matches row text against it in three passes, each of which can
 * overwrite what the earlier ones wrote.
 */
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        private void InsertColumsForHspToXxbdm(DataTable dr)
        {
            Dictionary<string, string[]> colappend = null;
            // Nothing is done for a null or empty table, or for a table with no "hspcol" column.
            if (dr == null || dr.Rows.Count == 0 || !dr.Columns.Contains("hspcol"))
            {
                return;
            }
            // Each key is a target column, and its array holds the numerator and then the
            // denominator column it is computed from.
            colappend = new Dictionary<string, string[]>();
            colappend.Add("bghsp", new string[] { "gnszje", "fcszje" });
            colappend.Add("hspkey2", new string[] { "hspfz2", "hspfm2" });
            foreach (DataColumn item in dr.Columns)
            {

                string temp = item.ColumnName.ToString();

                // Only the columns named as keys are written; every other column is left
                // unchanged.
                if (colappend.Keys.Contains(temp))
                {

                    string col1 = colappend[temp][0];
                    string col2 = colappend[temp][1];
                    string filter = col2 + "hspfilter";

                    // Both source columns must exist, otherwise this target column is skipped.
                    if (dr.Columns.Contains(col1) && dr.Columns.Contains(col2))
                    {
                        // Only the rows that pass the Select filter built from the denominator
                        // column's name are computed.
                        var query = dr.Select(filter).AsEnumerable()
                       .Select(r => new { dt1 = r, colNamefz = r.Field<decimal>(col1), colNamefm = r.Field<decimal>(col2) });
                        foreach (var v in query)
                        {
                            // Stores numerator / denominator × 100, rounded to five decimals with
                            // midpoints rounded away from zero; for example, 25 and 200 give 12.5.
                            v.dt1.SetField<object>(temp, Math.Round(v.colNamefz / v.colNamefm * 100, 5, MidpointRounding.AwayFromZero));
                        }

                    }
                }
            }
        }
        public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
        {
            try
            {
                var columslist = new List<string>();
                // The grid's first child is taken as the header, and the name of each of its child
                // nodes, after ChangeText, is one column name.
                var columtitle = gridNode.FirstChild;//标题
                foreach (XmlNode node in columtitle)
                {

                    columslist.Add(_bizLogic.ChangeText(node.Name));

                }

                // This branch and the next make the same call, so the default lookup runs whenever
                // dt has a cmcode column that the header does not list.
                if (dt.Columns.Contains("cmcode") && dt.Columns.Contains("cmunit") && !columslist.Contains("cmcode") && !columslist.Contains("cmunit"))
                {
                    CmInfo_Cl(dt);
                }
                else if (dt.Columns.Contains("cmcode") && !columslist.Contains("cmcode"))
                {
                    CmInfo_Cl(dt);
                }
                // This second lookup matches lookup rows whose ccode is "cpebmnum" and writes only
                // into unit2.
                if (dt.Columns.Contains("cpebmnum") && dt.Columns.Contains("unit2") && !columslist.Contains("unit2"))
                {
                    CmInfo_Cl(dt, "cpebmnum");
                }

            }
            catch (Exception)
            {

            }
        }

        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            DataTable dt2 = null;
            string filter = string.Empty;
            string ssq = string.Empty;
            string colName = string.Empty;

            // The lookup rows are read by their namepc, ccode, namec and dw fields.
            dt2 = InterfaceProcessor.InLib_ExecuteDataTable(LibCommand.BaseInformation_SELECTCMCODEBYKA);

            // The filter depends on which target columns exist; if no branch applies, it stays an
            // empty string.
            if (cmName == "cmcode")
            {
                if (dt.Columns.Contains("cmcode") && dt.Columns.Contains("cmunit"))
                {
                    filter = "cmfilter1";
                }
                else if (dt.Columns.Contains("cmcode"))
                {
                    filter = "cmfilter2";
                }
            }
            else if (dt.Columns.Contains("unit2"))
            {
                filter = "cmfilterprefix" + cmName + "cmfiltersuffix";
            }

            // Only the first of the three name columns that exists is used as the join key for the
            // first pass.
            if (dt.Columns.Contains("namecol1"))
            {
                colName = "namecol1";
            }
            else if (dt.Columns.Contains("namecol2"))
            {
                colName = "namecol2";
            }
            else if (dt.Columns.Contains("namecol3"))
            {
                colName = "namecol3";
            }

            if (colName != "")
            {
                // This is an inner join of row text to namepc, restricted to lookup rows whose
                // ccode equals cmName, so a row that matches several lookup rows is written once
                // for each match and the last write wins.
                var groupResult = dt.Select(filter).AsEnumerable()
                                .Join(dt2.AsEnumerable(), r => r.Field<string>(colName), t => t.Field<string>("namepc"), (r1, r2) => new { dt1 = r1, dt2 = r2 }).Where(w => w.dt2.Field<string>("ccode") == cmName)
                                .Select(s => new { dt1 = s.dt1, cmname = s.dt2.Field<string>("namec"), cmunit = s.dt2.Field<string>("dw") });

                foreach (var item in groupResult)
                {
                    // For cmcode, namec goes into cmcode and dw goes into cmunit; for any other
                    // code, namec goes into unit2.
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmcode"))
                        {
                            item.dt1.SetField<object>("cmcode", item.cmname);
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            item.dt1.SetField<object>("cmunit", item.cmunit);
                        }
                    }
                    else if (dt.Columns.Contains("unit2"))
                    {
                        item.dt1.SetField<object>("unit2", item.cmname);
                    }
                }

            }

            //清单一下几种情况：
            //1.ssq和计量单位在同一行  
            //2.ssq和计量单位在不同行
            if (dt.Columns.Contains("ssq"))
            {
                ssq = "ssq";

            }
            else if (dt.Columns.Contains("gdsdesc"))
            {
                ssq = "gdsdesc";

            }

            if (ssq != "")
            {
                var ssqResult = dt.Select(filter).AsEnumerable()
                                .Join(dt2.AsEnumerable(), r => r.Field<string>(ssq), t => t.Field<string>("namepc"), (r1, r2) => new { dt1 = r1, dt2 = r2 }).Where(w => w.dt2.Field<string>("ccode") == cmName)
                                .Select(s => new { dt1 = s.dt1, cmname = s.dt2.Field<string>("namec"), cmunit = s.dt2.Field<string>("dw") });

                foreach (var item in ssqResult)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmcode"))
                        {
                            item.dt1.SetField<object>("cmcode", item.cmname);
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            item.dt1.SetField<object>("cmunit", item.cmunit);
                        }
                    }
                    else if (dt.Columns.Contains("unit2"))
                    {
                        item.dt1.SetField<object>("unit2", item.cmname);
                    }
                }
            }

            // The third pass groups the lookup rows by namepc and takes the first row of each
            // group, so each table row is written at most once. It matches on the current cmcode
            // value, which an earlier pass may already have replaced with a namec.
            var keyResult = dt.Select(filter).AsEnumerable()
                            .Join(dt2.AsEnumerable().Where(t => t.Field<string>("ccode") == cmName).GroupBy(t => t.Field<string>("namepc")), r => r.Field<string>("cmcode"), g => g.Key,
                                  (r, g) => new { dt1 = r, cmname = g.First().Field<string>("namec"), cmunit = g.First().Field<string>("dw") });

            foreach (var item in keyResult)
            {
                if (cmName == "cmcode")
                {
                    if (dt.Columns.Contains("cmcode"))
                    {
                        item.dt1.SetField<object>("cmcode", item.cmname);
                    }
                    if (dt.Columns.Contains("cmunit"))
                    {
                        item.dt1.SetField<object>("cmunit", item.cmunit);
                    }
                }
                else if (dt.Columns.Contains("unit2"))
                {
                    item.dt1.SetField<object>("unit2", item.cmname);
                }
            }
        }

        public void UpdateXxbqCheck()
        {
        }

        public void SetCkbgdSbzt()
        {
        }
    }
}
