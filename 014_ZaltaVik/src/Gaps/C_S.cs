// Names of the feedback read-in (WinYZQFKViewModel.FeedbackRead FK_NewRead): the feedback files, the tables of the feedback
// data set (also the local tables they are written into), the Declare ids and the log label. Written from the
// callers: only 付款单头表 (SB_HEAD, read from SB_HEAD.xml as in 016 TradeFeedbackViewModel.AuditingFile) is revealed by the
// code; every other table and id is its own name, chosen plainly because nothing reveals another.
namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// Groups the string names used by the feedback read-in into nested classes, so callers write
    /// C_S.Table.x or C_S.ID.x. Every member is a const string, so any of them can also serve as a
    /// switch case label or an attribute argument.
    /// </summary>
    internal static class C_S
    {
        /// <summary>
        /// Both paths start with a backslash so callers can append them straight to a folder path.
        /// For example, a folder fk plus jyhxzbqfk gives fk\jyhxzbqfk.xml, while a folder that
        /// already ends in a backslash would give a doubled separator.
        /// </summary>
        internal static class File
        {
            /// <summary>反馈数据集 (header table file beside the feedback XML)</summary>
            public const string yzqfkdatatable = @"\SB_HEAD.xml";
            /// <summary>检验核销综保区反馈</summary>
            public const string jyhxzbqfk = @"\jyhxzbqfk.xml";
        }

        /// <summary>
        /// Each value equals its member name except 付款单头表, whose value is SB_HEAD, the same name as
        /// the header file in File. A value must match its table name exactly, so changing one here
        /// changes which table every user of it refers to.
        /// </summary>
        internal static class Table
        {
            /// <summary>
            /// Members stay in ordinal string order: Latin names come before the Chinese ones,
            /// which sort by code point. Keeping that order makes a missing or duplicate entry easy
            /// to spot when adding a table.
            /// </summary>
            public const string XG_GLD_GGDH = "XG_GLD_GGDH";
            public const string 付款单体表 = "付款单体表";
            public const string 付款单头表 = "SB_HEAD";
            public const string 关联报关单 = "关联报关单";
            public const string 动态消息明细表 = "动态消息明细表";
            public const string 危险品标签表 = "危险品标签表";
            public const string 危险品随附单证表 = "危险品随附单证表";
            public const string 发货单_集装箱表 = "发货单_集装箱表";
            public const string 发货单_集装箱附属表 = "发货单_集装箱附属表";
            public const string 发货单体表 = "发货单体表";
            public const string 发货单头表 = "发货单头表";
            public const string 实时动态消息表 = "实时动态消息表";
            public const string 报关单_危险品总表 = "报关单_危险品总表";
            public const string 报关单_危险品明细表 = "报关单_危险品明细表";
            public const string 报关单_危险品表 = "报关单_危险品表";
            public const string 报关单_危险品随附单证表 = "报关单_危险品随附单证表";
            public const string 报关单_随附单证 = "报关单_随附单证";
            public const string 报关单_集装箱表 = "报关单_集装箱表";
            public const string 报关单体表 = "报关单体表";
            public const string 报关单商品表 = "报关单商品表";
            public const string 报关单头表 = "报关单头表";
            public const string 报关单集装箱附属表 = "报关单集装箱附属表";
            public const string 提货车次明细表 = "提货车次明细表";
            public const string 提货车次监管证件 = "提货车次监管证件";
            public const string 收货单_集装箱表 = "收货单_集装箱表";
            public const string 收货单_集装箱附属表 = "收货单_集装箱附属表";
            public const string 收货单体表 = "收货单体表";
            public const string 收货单头表 = "收货单头表";
            /// <summary>
            /// The eleven 数据交换状态通知 tables differ only by their trailing code, M6 through Z6, and ID
            /// holds one ZT_Declare constant for each of the same codes.
            /// </summary>
            public const string 数据交换状态通知M6 = "数据交换状态通知M6";
            public const string 数据交换状态通知P4 = "数据交换状态通知P4";
            public const string 数据交换状态通知P6 = "数据交换状态通知P6";
            public const string 数据交换状态通知R6 = "数据交换状态通知R6";
            public const string 数据交换状态通知SB = "数据交换状态通知SB";
            public const string 数据交换状态通知SJ = "数据交换状态通知SJ";
            public const string 数据交换状态通知W6 = "数据交换状态通知W6";
            public const string 数据交换状态通知X6 = "数据交换状态通知X6";
            public const string 数据交换状态通知XA = "数据交换状态通知XA";
            public const string 数据交换状态通知Y6 = "数据交换状态通知Y6";
            public const string 数据交换状态通知Z6 = "数据交换状态通知Z6";
            public const string 进口提货申请表 = "进口提货申请表";
            public const string 预约出区申请单 = "预约出区申请单";
            public const string 预约出区车牌明细表 = "预约出区车牌明细表";
            public const string 预约进区申请单 = "预约进区申请单";
            public const string 预约进区车牌明细表 = "预约进区车牌明细表";
        }

        /// <summary>
        /// Ids are plain strings equal to their names. Prefixes such as DP_, Deliver_ and Receiver_
        /// and suffixes such as _Declare, _Rece and _Submit are part of each value, so they have to
        /// be kept verbatim. Under the same ordinal rule, lowercase entries like DP_bgdhzs sort
        /// after their uppercase neighbours.
        /// </summary>
        internal static class ID
        {
            public const string BGDGLBGD_Declare = "BGDGLBGD_Declare";
            public const string BGDWXPMX_Declare = "BGDWXPMX_Declare";
            public const string BGDWXPSFDZ_Declare = "BGDWXPSFDZ_Declare";
            public const string BGDWXPZB_Declare = "BGDWXPZB_Declare";
            public const string BGDWXP_Declare = "BGDWXP_Declare";
            public const string DP_SHDHZS_Rece = "DP_SHDHZS_Rece";
            public const string DP_SHDJZXFSS_Rece = "DP_SHDJZXFSS_Rece";
            public const string DP_SHDJZXZS_Rece = "DP_SHDJZXZS_Rece";
            public const string DP_SHDPZS_Rece = "DP_SHDPZS_Rece";
            public const string DP_bgdhzs = "DP_bgdhzs";
            public const string DP_bgdjzxfss = "DP_bgdjzxfss";
            public const string DP_bgdjzxs = "DP_bgdjzxs";
            public const string DP_bgdpzs = "DP_bgdpzs";
            public const string DP_bgdsfzs = "DP_bgdsfzs";
            public const string DP_bgdspzs = "DP_bgdspzs";
            public const string DTXXMX_Declare = "DTXXMX_Declare";
            public const string Deliver_DHZS_Declare = "Deliver_DHZS_Declare";
            public const string Deliver_DJZXZS_Declare = "Deliver_DJZXZS_Declare";
            public const string Deliver_DPZS_Declare = "Deliver_DPZS_Declare";
            public const string Deliver_FJSZS_Declare = "Deliver_FJSZS_Declare";
            public const string JKTHCCMX_DP_Submit = "JKTHCCMX_DP_Submit";
            public const string JKTHSQ_DP_Submit = "JKTHSQ_DP_Submit";
            public const string M6ZT_Declare = "M6ZT_Declare";
            public const string P4ZT_Declare = "P4ZT_Declare";
            public const string P6ZT_Declare = "P6ZT_Declare";
            public const string R6ZT_Declare = "R6ZT_Declare";
            public const string Receiver_SHDHZS_Declare = "Receiver_SHDHZS_Declare";
            public const string Receiver_SHDJZXFSS_Declare = "Receiver_SHDJZXFSS_Declare";
            public const string Receiver_SHDJZXZS_Declare = "Receiver_SHDJZXZS_Declare";
            public const string Receiver_SHDPZS_Declare = "Receiver_SHDPZS_Declare";
            public const string SBZT_Declare = "SBZT_Declare";
            public const string SJZT_Declare = "SJZT_Declare";
            public const string SSDTXX_Declare = "SSDTXX_Declare";
            public const string TH_JGZJ_DP_Submit = "TH_JGZJ_DP_Submit";
            public const string W6ZT_Declare = "W6ZT_Declare";
            public const string X6ZT_Declare = "X6ZT_Declare";
            public const string XAZT_Declare = "XAZT_Declare";
            public const string Y6ZT_Declare = "Y6ZT_Declare";
            public const string YZJKWXPBQ_Declare = "YZJKWXPBQ_Declare";
            public const string YZJKWXPSF_Declare = "YZJKWXPSF_Declare";
            public const string Yzcqsqcpmxs_Declare = "Yzcqsqcpmxs_Declare";
            public const string Yzcqsqdhzs_Declare = "Yzcqsqdhzs_Declare";
            public const string Yzjqsqcpmxs_Declare = "Yzjqsqcpmxs_Declare";
            public const string Yzjqsqdhzs_Declare = "Yzjqsqdhzs_Declare";
            public const string Z6ZT_Declare = "Z6ZT_Declare";
            /// <summary>
            /// yzqfkhzs and yzqfkpzs are the only ids without a suffix, and they sort last because
            /// lowercase follows uppercase ordinally.
            /// </summary>
            public const string yzqfkhzs = "yzqfkhzs";
            public const string yzqfkpzs = "yzqfkpzs";
        }

        /// <summary>
        /// Holds the single label FK_NewRead, whose value equals the member name, following the
        /// same name-equals-value rule as the other groups.
        /// </summary>
        internal static class MethodName
        {
            public const string FK_NewRead = "FK_NewRead";
        }
    }
}
