// String helper MxDataBackstageLogic.Settlements calls (namespace YZUtility, absent from the repository):
// written from its calls, a blank test.
namespace YZUtility
{
    internal static class YZStringUtility
    {
        public static bool StringIsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
