/*
 * Lists attachment kinds with explicit codes from 0 to 51, with no gaps, so a stored number maps
 * back by a plain cast.
 */
namespace DradaZo
{
    public enum FjType
    {
        /// <summary>
        /// The codes are explicit, so members can be reordered without changing stored values, and
        /// a new member needs the next free code, 52.
        /// </summary>
        XMHT = 0,

        FBHT = 1,

        CKHT = 2,

        GXHT = 3,

        NXHT = 4,

        CKFP = 5,

        ZXD = 6,

        ZHD = 7,

        YSPZ = 8,

        HYTD = 9,

        HKYD = 10,

        TLYD = 11,

        YZSJ = 12,

        GWGXHTFKD = 13,

        WTXY = 14,

        SBWJ = 15,

        FLZL = 16,

        AddAirWaybillFj = 17,

        ClientApply = 18,

        CloudDownload = 19,

        CloudXmhtfile = 20,

        Contract = 21,

        FA = 22,

        FG = 23,

        FJ = 24,

        FJMR10 = 25,

        FJMR11 = 26,

        FJMR12 = 27,

        FJMR17 = 28,

        FJMR18 = 29,

        FJMR19 = 30,

        FJMR20 = 31,

        FJMR21 = 32,

        FJMR33 = 33,

        FJMR34 = 34,

        FJMR9 = 35,

        GwGxhtFkd = 36,

        GxhtFd = 37,

        GxhtFj = 38,

        HTSP_Contract = 39,

        HTSP_GouGxht = 40,

        HTSP_Gxht = 41,

        HTSP_Progress = 42,

        HTSP_Wtxy = 43,

        StatementDraft = 44,

        /// <summary>
        /// Unkown is code 45 in the middle of the range, not the default, so an unset field reads
        /// as XMHT, which is 0.
        /// </summary>
        Unkown = 45,

        ghs_wtxy_fj = 46,

        出境_合同附件 = 47,

        合同通知书 = 48,

        国内运输单据 = 49,

        整改通知书附件 = 50,

        相关票据 = 51,
    }
}
