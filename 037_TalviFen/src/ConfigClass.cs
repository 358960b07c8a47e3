// Table-name constants BizLogic.CountsAndSummaryUpdates.cs keys its time-filter choice by (ConfigClass), standing nowhere in
// the repository. Each holds its own name, the table's name in the declaration database.
namespace TalviFen
{
    /// <summary>
    /// Each value equals its identifier. Because they are const, the compiler copies the literal
    /// into every use in this assembly, so changing a value changes every query built from it once
    /// code is rebuilt, without touching call sites. Being internal, they are not visible outside
    /// this assembly.
    /// </summary>
    internal static class ConfigClass
    {
        internal const string fpyf_dzfj = "fpyf_dzfj";
        internal const string fpyf_dzfp = "fpyf_dzfp";
        internal const string fpyf_fwglf = "fpyf_fwglf";
        internal const string fpyf_qtfj = "fpyf_qtfj";
        internal const string fpyf_yjzmsj = "fpyf_yjzmsj";
        internal const string gydw_fhbz_fb = "gydw_fhbz_fb";
        internal const string gydw_fhbz_gy = "gydw_fhbz_gy";
        internal const string gydw_pwgl = "gydw_pwgl";
        internal const string gydw_sbfb_fb = "gydw_sbfb_fb";
        internal const string gydw_sbfb_gy = "gydw_sbfb_gy";
        internal const string hzfk_hzfkzb = "hzfk_hzfkzb";
        internal const string jhfpl = "jhfpl";
        internal const string sbzh_sjfp = "sbzh_sjfp";
        internal const string sbzh_yss = "sbzh_yss";
        internal const string sprk_qtjzys = "sprk_qtjzys";
        internal const string sprk_yjsye = "sprk_yjsye";
        internal const string ygxx_gyzpyg = "ygxx_gyzpyg";
        internal const string ywsq_wjsqb = "ywsq_wjsqb";
        internal const string ywsq_ycb = "ywsq_ycb";
        internal const string ywsq_yjsqb = "ywsq_yjsqb";
        internal const string ywsq_ylqysbb = "ywsq_ylqysbb";
    }
}
