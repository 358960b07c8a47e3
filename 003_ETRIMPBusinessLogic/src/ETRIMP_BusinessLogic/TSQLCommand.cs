namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Written for the build: the table names the screens read through TSQLCommand.&lt;table&gt;.TableName
    /// (the red-letter query tab reads the adjusted commodity codes of base_codeadjustcc).
    /// </summary>
    public static partial class TSQLCommand
    {
        public static class base_codeadjustcc
        {
            public const string TableName = "base_codeadjustcc";
        }
    }
}
