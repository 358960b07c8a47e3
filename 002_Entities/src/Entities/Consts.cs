namespace Entities
{
    /// <summary>
    /// Names passed to NotifyPropertyChanged by the entities that name them through Consts.MemberNames;
    /// each constant holds its own name.
    /// </summary>
    internal static class Consts
    {
        internal static class MemberNames
        {
            internal const string no = "no";
            internal const string ColumnName = "ColumnName";
            internal const string ColumnKey = "ColumnKey";
            internal const string xfsfpDz = "xfsfpDz";
        }
    }
}
