/*
 * Contract for a checkable row: a Selected flag, its key name and value, and column lookup by
 * name.
 */
namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 可勾选的发票行：按主键名、主键值识别，按名称取其他列的值
    /// </summary>
    public interface Selected
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();

        string GetPrimaryKeyValue();

        string GetValue(string name);
    }
}
