/*
 * Fills in missing indicator names, units or institution names in a caller's DataTable from the
 * table returned by _iserver.selectprameter(), and writes declared values to BasFeedback through
 * LICSzjNSqt. CmInfo_Cl edits the passed rows in place over three lookup passes, each re-running
 * the same row filter, so rows completed by an earlier pass drop out of later ones when the filter
 * is not empty. Upd_BafbFk inserts or updates one feedback value per dated row and adds one
 * summary line per declared name to a shared StringBuilder.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Data;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 指标信息
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cmName"></param>
        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            DataTable parameters = _iserver.selectprameter();

            // An empty filter makes DataTable.Select return every row, which is what happens when
            // cmName is not cmcode and dt has no instname column.
            string filter = string.Empty;
            if (cmName == "cmcode")
            {
                if (dt.Columns.Contains("cmname") && dt.Columns.Contains("cmunit"))
                {
                    filter = "cmname is null or cmunit is null";
                }
                else if (dt.Columns.Contains("cmname"))
                {
                    filter = "cmname is null";
                }
            }
            else if (dt.Columns.Contains("instname"))
            {
                filter = "instname is null and " + cmName + " is not null";
            }

            string codeColumn = string.Empty;
            if (dt.Columns.Contains("catcode"))
            {
                codeColumn = "catcode";
            }
            else if (dt.Columns.Contains("code"))
            {
                codeColumn = "code";
            }
            else if (dt.Columns.Contains("ucode"))
            {
                codeColumn = "ucode";
            }

            if (codeColumn != "")
            {
                // First pass matches the row's code column to the parameters' cmcode. If several
                // parameter rows share a cmcode, each match is written in turn and the last one
                // stays. Rows with a null or empty code are dropped so they cannot pair with blank
                // parameter codes.
                var results = dt.Select(filter).AsEnumerable()
                    .Join(parameters.AsEnumerable(),
                        p => p.Field<string>(codeColumn),
                        j => j.Field<string>("cmcode"),
                        (p, j) => new { p = p, j = j })
                    .Where(obj => !string.IsNullOrEmpty(obj.p.Field<string>(codeColumn)))
                    .Select(obj => new { Row = obj.p, cmname = obj.j.Field<string>("cmname"), cmunit = obj.j.Field<string>("cmunit") });

                foreach (var item in results)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                            item.Row["cmname"] = item.cmname;

                        if (dt.Columns.Contains("cmunit"))
                            item.Row["cmunit"] = item.cmunit;
                    }
                    else if (dt.Columns.Contains("instname"))
                    {
                        item.Row["instname"] = item.cmname;
                    }
                }
            }

            string innerColumn = string.Empty;
            if (dt.Columns.Contains("value"))
            {
                innerColumn = "value";
            }
            else if (dt.Columns.Contains("innercode"))
            {
                innerColumn = "innercode";
            }

            if (innerColumn != "")
            {
                // Second pass runs the same lookup keyed on value or innercode against the
                // parameters' innercode.
                var resultsTwo = dt.Select(filter).AsEnumerable()
                    .Join(parameters.AsEnumerable(),
                        p => p.Field<string>(innerColumn),
                        j => j.Field<string>("innercode"),
                        (p, j) => new { p = p, j = j })
                    .Where(obj => !string.IsNullOrEmpty(obj.p.Field<string>(innerColumn)))
                    .Select(obj => new { Row = obj.p, cmname = obj.j.Field<string>("cmname"), cmunit = obj.j.Field<string>("cmunit") });

                foreach (var item in resultsTwo)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                            item.Row["cmname"] = item.cmname;

                        if (dt.Columns.Contains("cmunit"))
                            item.Row["cmunit"] = item.cmunit;
                    }
                    else if (dt.Columns.Contains("instname"))
                    {
                        item.Row["instname"] = item.cmname;
                    }
                }
            }

            // Third pass keys on the cmName column itself, which must exist in dt. Grouping by
            // cmcode keeps one match per code: if two parameter rows share code A001, the name and
            // unit from the first of them are used.
            var resultsT = dt.Select(filter).AsEnumerable()
                .Join(parameters.AsEnumerable().GroupBy(pro => pro.Field<string>("cmcode")),
                    p => p.Field<string>(cmName),
                    j => j.Key,
                    (p, j) => new { Row = p, cmname = j.First().Field<string>("cmname"), cmunit = j.First().Field<string>("cmunit") });

            foreach (var item in resultsT)
            {
                if (cmName == "cmcode")
                {
                    if (dt.Columns.Contains("cmname"))
                        item.Row["cmname"] = item.cmname;

                    if (dt.Columns.Contains("cmunit"))
                        item.Row["cmunit"] = item.cmunit;
                }
                else if (dt.Columns.Contains("instname"))
                {
                    // In institution mode the parameter's cmname becomes the institution name, and
                    // cmunit is not used.
                    item.Row["instname"] = item.cmname;
                }
            }
        }

        public void Upd_BafbFk(ETRIMP_BusinessLogic.Declare item, System.Text.StringBuilder strMsg)
        {
            DataTable table = item.DeclareData.Tables[0];
            if (table.Rows.Count <= 0)
                return;

            DataRow[] selectedRows = table.Select("TableName <> 'B4'");
            // The emptiness check guards CopyToDataTable, which throws on an empty set of rows.
            if (selectedRows.Length == 0)
                return;
            table = selectedRows.CopyToDataTable();

            foreach (DataRow row in table.Rows)
            {
                string period = row["value"].ToString();

                // Rows without a period are skipped. The period needs at least four characters
                // because its first four are used as the year key.
                if (period.Trim() == "")
                    continue;
                decimal value = Convert.ToDecimal(row["cmvalue"].ToString());

                // Doubling single quotes keeps the filter literal valid; for a period of 2023-06
                // the lookup is period = '2023'.
                DataSet ds = (DataSet)LICSzjNSqt.GetFeedbackData("BasFeedback", "period = '" + period.Substring(0, 4).Replace("'", "''") + "'");

                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    // With no existing record, the full period is passed to the insert rather than
                    // the four-character prefix.
                    LICSzjNSqt.InsertFeedbackValue(value, period);
                    continue;
                }

                // Only the first returned row is compared, and an equal value causes no write.
                if (Convert.ToDecimal(ds.Tables[0].Rows[0]["cmvalue"].ToString()) != value)
                {
                    LICSzjNSqt.UpdateFeedbackValue(value, period.Substring(0, 4));
                }
            }

            // The Contains check keeps one summary line per name when the same StringBuilder is
            // shared across several declarations. The name is padded with full-width spaces to 13
            // characters and the caliber to 6.
            if (!strMsg.ToString().Contains(item.AppropriateName))
            {
                strMsg.Append("被审认定名称：" + item.AppropriateName.PadRight(13, '　')
                    + "　口径范围：" + item.IndustryCaliber.ToString().PadRight(6, ' ') + "\r\n");
            }
        }
    }
}
