namespace TalviFen
{
    /// <summary>
    /// Facts about the declaration period texts the feedback clean-up (BizLogic.VerificationUpdates jlfk_cl) tells apart.
    /// </summary>
    public static class MetaData
    {
        public static class MakeupData
        {
            /// <summary>
            /// The length of the period text: 4 for a year ("yyyy"), 6 for a month ("yyyyMM"); 0 when empty.
            /// jlfk_cl matches such period codes on sbzq and any other text on sb_ym.
            /// </summary>
            public static int SB_MC(string sb_ym)
            {
                return string.IsNullOrEmpty(sb_ym) ? 0 : sb_ym.Trim().Length;
            }
        }
    }
}
