using System;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: the reads and writes the invoicing-notice tabs of 012 (supplier tab
    /// InvoiceNotificationGhsViewModel) call and that stand nowhere. The plainest forms their names and
    /// callers imply.
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>The table an entity type is stored in: the entity classes carry their table's name (ghs, kp_tzd ...).</summary>
        public string GetTableName(Type entityType)
        {
            return entityType.Name;
        }

        /// <summary>
        /// Deletes the change records (table common_data) the caller's condition selects; the caller formats
        /// its values into the condition (InvoiceNotificationGhsViewModel.SelectionEditExport DeleteData).
        /// </summary>
        public int DeleteCommonData(string condition)
        {
            return dataOperate.ExecuteNonQuery("delete from common_data where " + condition);
        }
    

        /// <summary>
        /// The red-letter write's statement built from a keyed SQL text and the caller's value (its where text or id list,
        /// formatted in as the caller hands it); no text gives null.
        /// </summary>
        public string GetSclareData(string sqlFormat, string value)
        {
            return sqlFormat == null ? null : string.Format(sqlFormat, value);
        }

        /// <summary>Runs the delete statement the red-letter write builds from its ticked rows.</summary>
        public int DeleteByNcc(string deleteSql)
        {
            return dataOperate.ExecuteNonQuery(deleteSql);
        }

        /// <summary>Runs one statement the caller built (the red-letter write's code update).</summary>
        public int Execute(string sql)
        {
            return dataOperate.ExecuteNonQuery(sql);
        }

        /// <summary>Runs one update/delete statement a notice list built (the query tab's delete).</summary>
        public int CommonUpdate(string sql)
        {
            return dataOperate.ExecuteNonQuery(sql);
        }

        /// <summary>The next 4-digit serial after the month's highest ("0041" → "0042"; none or not a number → "0001").</summary>
        public string GetNextInvoice(string maxNo)
        {
            int number;
            return (int.TryParse(maxNo, out number) ? number + 1 : 1).ToString("0000");
        }
    }
}
