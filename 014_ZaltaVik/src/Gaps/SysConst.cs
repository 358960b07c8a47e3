// Names of the customs-reply read (WinYZQFKViewModel.SCNewXmlRead Read_SCNewXML) and its message box, used there and declared
// nowhere; written from that caller. Values chosen plainly because nothing in the code reveals them:
// NameSpace is empty because the index is read with the plain path "ETRPR/ETRDATA" (its elements carry no
// namespace), so its children are found with the empty one; the tables are their own names (SopInfo_ = the group).

namespace ZaltaVik.ViewModel
{
    internal static class SysConst
    {
        /// <summary>the namespace of the reply's index and message files</summary>
        public const string NameSpace = "";
        /// <summary>the key table of the reply (never cleared before a read)</summary>
        public const string dt_Key = "dt_Key";
        /// <summary>备案表 feedback: scores written by Upd_BafbFk, not inserted</summary>
        public const string F_BABZURBAH = "F_BABZURBAH";
        /// <summary>商品资讯资料: after it is saved the intelligence items and the declarations' state are updated</summary>
        public const string SopInfo_Spzxzl = "Spzxzl";
        /// <summary>通知告知货物信息: read from its own file (MessageFile.TZGK)</summary>
        public const string SopInfo_TZGKHWXX = "TZGKHWXX";
    }

    internal static class MessageFile
    {
        /// <summary>the notice file of the reply, beside its index</summary>
        public const string TZGK = "TZGK.xml";
    }

    internal static class MessageBoxHelper
    {
        public static void Show(string text)
        {
            MessageDxWindow.Show(text);
        }
    }
}

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// The tables of the inspection feedback (WinYZQFKViewModel.WMFeedbackProcessing fkxxWm_cl): each is read with GetData(name, "") and
    /// names its Declare. Nothing in the code reveals them: each is its own name.
    /// </summary>
    internal static class SqlConst
    {
        public const string TEXTDATA_CFSY_ZS = "CFSY_ZS";
        public const string TEXTDATA_CYSPXX = "CYSPXX";
        public const string TEXTDATA_TBSPINFO = "TBSPINFO";
        public const string TEXTDATA_CENGLIAODZT = "CENGLIAODZT";
        public const string TEXTDATA_LJYLOGD = "LJYLOGD";
        public const string TEXTDATA_WFJSXXINFO = "WFJSXXINFO";
        public const string TEXTDATA_LLJYXXLOG = "LLJYXXLOG";
        public const string TEXTDATA_CEGLYZQXX = "CEGLYZQXX";
        public const string TEXTDATA_WLJYXX = "WLJYXX";
        public const string TEXTDATA_JWJZSXX = "JWJZSXX";
        public const string TEXTDATA_WLXXWXDA = "WLXXWXDA";
        public const string TEXTDATA_DQHDWLTJ = "DQHDWLTJ";
        public const string TEXTDATA_CXWFJSWLTJ = "CXWFJSWLTJ";
    }

    /// <summary>the local table (…Tabel) and file (…Xml) of each inspection feedback sheet: their own names</summary>
    internal static class XXDSConsts
    {
        public const string sp401tbspinfoTabel = "sp401tbspinfo";
        public const string sp401tbspinfoXml = "sp401tbspinfo.xml";
        public const string cyspxxTabel = "cyspxx";
        public const string cyspxxXml = "cyspxx.xml";
        public const string csjDGKSJTabel = "csjDGKSJ";
        public const string csjDGKSJXml = "csjDGKSJ.xml";
        public const string cegxxxXml = "cegxxx.xml";
        public const string dzdyztbg_ctnrTabel = "dzdyztbg_ctnr";
        public const string dzdyztbg_ctnrXml = "dzdyztbg_ctnr.xml";
        public const string yjeb_atyTabel = "yjeb_aty";
        public const string yjeb_atyXml = "yjeb_aty.xml";
        public const string vf_road_restrictionTabel = "vf_road_restriction";
        public const string vf_road_restrictionXml = "vf_road_restriction.xml";
        public const string jydw_wcontainer_itemTabel = "jydw_wcontainer_item";
        public const string jydw_wcontainer_itemXml = "jydw_wcontainer_item.xml";
        public const string clsbxx_ztypTabel = "clsbxx_ztyp";
        public const string clsbxx_ztypXml = "clsbxx_ztyp.xml";
        public const string clsbxx_bggdwDataTabel = "clsbxx_bggdwData";
        public const string clsbxx_bggdwDataXml = "clsbxx_bggdwData.xml";
        public const string ycxx_srmc_latTabel = "ycxx_srmc_lat";
        public const string ycxx_srmc_lalXml = "ycxx_srmc_lal.xml";
        public const string wfzhXml = "wfzh.xml";
    }

    /// <summary>the inspection feedback's per-sheet step (WinYZQFKViewModel.WMFeedbackProcessing)</summary>
    internal static class CommonFunction
    {
        /// <summary>the sheet's count becomes the number of records the read found for it</summary>
        public static void Declare_PersonalClass_YZQFK(ETRIMP_BusinessLogic.Declare item, int count)
        {
            item.Num = count;
        }
    }
}
