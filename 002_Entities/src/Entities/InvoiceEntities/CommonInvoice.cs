/*
 * Groups table and column names for invoice detail tables as string constants, so queries can be
 * built without literal names.
 */
namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 通用发票明细的表名和列名
    /// </summary>
    public static class CommonInvoice
    {
        /// <summary>
        /// 发票明细表
        /// </summary>
        public static class E_cm_invt_all
        {
            public const string TABLE_NAME = "cm_invt_all";
            public const string amt = "amt";
            public const string cmcode = "cmcode";
            public const string cmunit = "cmunit";
            public const string destination = "destination";
            public const string gds_name = "gds_name";
            public const string gds_spec = "gds_spec";
            public const string hscode = "hscode";
        }

        /// <summary>
        /// 发票明细公共表
        /// </summary>
        public static class E_cm_invt_all_comm
        {
            /// <summary>
            /// E_cm_invt_all_comm defines only its table name; there are no column constants for it
            /// here.
            /// </summary>
            public const string TABLE_NAME = "cm_invt_all_comm";
        }
    }
}
