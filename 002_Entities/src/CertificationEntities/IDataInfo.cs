/*
 * Contract for selectable data records that expose their primary key name and value and look up
 * string values.
 */
namespace CertificationEntities
{
    public interface IDataInfo
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();
        string GetPrimaryKeyValue();
        string GetValue(string value);
        string GetSBFlagValue();
    }
}
