// Field readers that IntelligentReportDataCheckLogic.RowReaders/.SummaryData/.InvoiceNumbers call but that stand in no piece (obfuscated helpers,
// written from their uses). Each reads one field of a detail row or entity (DataRow column or public property). Where
// the neighbouring code shows the field (inv_no and note: CreateDeclarationNote; bgd_no: .InvoiceNumbers compares the first 18
// characters with bgd_no; tssb_ID) it is read by that name; the fields whose names the code does not show are hidden
// (no id known): their names come through the hidden-string provider, which returns string.Empty, so they read null.
using System;
using System.Data;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>Name of a field the code does not show (hidden: empty).</summary>
        private static string HiddenFieldName() => string.Empty;

        /// <summary>The value of the named column (DataRow) or public property; null when there is none.</summary>
        private static object ReadMember(object c, string name)
        {
            if (c == null || string.IsNullOrEmpty(name)) return null;
            DataRow row = c as DataRow;
            if (row != null) return row.Table.Columns.Contains(name) ? row[name] : null;
            var property = c.GetType().GetProperty(name);
            return property == null ? null : property.GetValue(c, null);
        }

        private static object ReadInvoiceField(object c) => ReadMember(c, "inv_no");
        private static object ReadNoteField(object c) => ReadMember(c, "note");
        private static string ReadCodeField(object c) => Convert.ToString(ReadMember(c, "bgd_no"));
        private static object GetTssbIdValue(object c) => ReadMember(c, "tssb_ID");
        private static object ReadText(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadFirstKeyPart(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadSecondKeyPart(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadThirdKeyPart(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadFourthKeyPart(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadFirstNumber(object c) => ReadMember(c, HiddenFieldName());
        private static object ReadSecondNumber(object c) => ReadMember(c, HiddenFieldName());
        private static string ReadCommodityField(object c) => Convert.ToString(ReadMember(c, HiddenFieldName()));

        /// <summary>Up to length characters from start (the text itself when shorter).</summary>
        private static string TakeSubstring(string text, int start, int length)
        {
            if (string.IsNullOrEmpty(text) || start >= text.Length) return string.Empty;
            return text.Length - start > length ? text.Substring(start, length) : text.Substring(start);
        }

        /// <summary>The single value a query returns (.SummaryData).</summary>
        private static object GetScalarData(DataOperate operate, string sql)
        {
            return operate.GetSingle(sql);
        }

        /// <summary>Runs a batch of statements (.SummaryData).</summary>
        private static int ExecuteSql(DataOperate operate, string sql)
        {
            return operate.ExecuteSql(sql);
        }

        /// <summary>
        /// The update of the piece count (inv_no) of one record of t_tssb_info (key t_tssb_id, as .InvoiceNumbers's other SQL
        /// joins it) or t_ck_info (the caller hands the customs declaration number, bgd_no).
        /// </summary>
        private static string UpdateInvNO(string inv_no, string id, string tableName)
        {
            string keyColumn = tableName == "t_tssb_info" ? "t_tssb_id" : "bgd_no";
            return string.Format("update {0} set inv_no = '{1}' where {2} = '{3}';", tableName,
                (inv_no ?? string.Empty).Replace("'", "''"), keyColumn, (id ?? string.Empty).Replace("'", "''"));
        }

        /// <summary>A declaration detail whose piece count (inv_no) is filled in.</summary>
        private static bool IsDeclarationCandidate(object c)
        {
            return !string.IsNullOrEmpty(Convert.ToString(ReadInvoiceField(c)));
        }
    }
}

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>The exemption code of a detail (.Nssbvat): a field the code does not show (hidden: reads null).</summary>
        private static object AsCodeExempt(object c) => ReadMember(c, HiddenFieldName());
    }
}
