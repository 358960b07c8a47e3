/*
 * Fixed Chinese prompt texts for entry checks. The file-size message is built from two constants
 * placed around a number in MB.
 */
namespace ETRIMP_Common
{
    /// <summary>
    /// 录入检查的提示文字（文字未见于代码，按各检查的用途写出）
    /// </summary>
    public static class GlobalConstParam
    {
        /// <summary>编号与已有记录重复</summary>
        public const string XXZX_BAZC_ERROR_MSG_60 = "编号已存在";
        /// <summary>扫描件不是 PDF 文件</summary>
        public const string XXZX_WXGL_ERROR_MSG_30 = "扫描件须为PDF文件";
        /// <summary>扫描件过大：前缀 + 上限（MB）+ 后缀</summary>
        public const string XXZX_QSJD_ERROR_MSG_50 = "扫描件不能大于";
        public const string XXZX_GRHT_ERROR_MSG_28 = "MB";
        /// <summary>日期不在主合同期限内</summary>
        public const string XXZX_QSJD_ERROR_MSG_56 = "日期须在主合同期限内";
    }
}
