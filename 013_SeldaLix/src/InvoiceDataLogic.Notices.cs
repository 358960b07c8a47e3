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
        /// its values into the condition (InvoiceNotificationGhsViewModel.4 DeleteData).
        /// </summary>
        public int DeleteCommonData(string condition)
        {
            return dataOperate.ExecuteNonQuery("delete from common_data where " + condition);
        }
    }
}
