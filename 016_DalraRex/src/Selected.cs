/*
 * Contract for items that carry a settable selection flag and report their primary key name, key
 * value and SB flag as strings.
 */
namespace DalraRex
{
    public interface Selected
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();

        /// <summary>
        /// 主键
        /// </summary>
        string GetPrimaryKeyValue();

        string GetSBFlagValue();
    }
}
