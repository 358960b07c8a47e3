/*
 * Extends IWordDataModify with a read-only TableName that each implementation must supply.
 */
namespace DradaZo.YearEndSettlement
{
    public interface IWordTableDataModify : IWordDataModify
    {
        string TableName { get; }
    }
}
