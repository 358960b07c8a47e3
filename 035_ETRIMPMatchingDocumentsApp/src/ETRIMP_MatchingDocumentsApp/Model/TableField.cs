namespace Entities
{
    /// <summary>
    /// What an export template is about (the reconciliation template is Res).
    /// </summary>
    public enum ExportSubject
    {
        Res
    }

    /// <summary>
    /// The fields of the reconciliation template; GetDescription gives the heading shown for one.
    /// </summary>
    public sealed class TableField
    {
        public static readonly TableField MatchingDocumentsBudget_VBAUDITSIGNA = new TableField("收款人");
        public static readonly TableField MatchingDocumentsBudget_VCAUSEDES = new TableField("款项性质");
        public static readonly TableField MatchingDocumentsMaintain_BUDGET_AMOUNT = new TableField("预算金额");
        public static readonly TableField MatchingDocumentsBudget_ACCTSERIAL = new TableField("来款账号");

        private readonly string description;

        private TableField(string description)
        {
            this.description = description;
        }

        public static string GetDescription(TableField field)
        {
            return field.description;
        }
    }
}
