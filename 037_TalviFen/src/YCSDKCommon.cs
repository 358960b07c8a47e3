namespace TalviFen
{
    /// <summary>
    /// Table names the batch modify (BizLogic.ModifyData / GetSpecialModify) tells apart.
    /// </summary>
    public static class YCSDKCommon
    {
        public const string SBSQLSource = "jlsb_info";
        public const string SBSQLJLCK = "jlck_info";
        public const string SBSQLJLSB = "jljk_info";
    }
}
