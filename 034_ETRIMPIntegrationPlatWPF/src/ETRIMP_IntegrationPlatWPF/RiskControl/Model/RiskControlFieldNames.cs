/*
 * Collects the fixed column and field names that the risk-control screens use to build queries,
 * exports and saved records, so each name is spelled in one place. Every constant's value is the
 * exact column text, so changing a value changes which column or field is read or written, while
 * renaming the constant only changes the code. ResourceLisTypeInfo serves its prompt texts through
 * one shared instance. ToolTipClass sets how tooltips behave on an entry window, and
 * ETRIMP_Settings.No gives the text used for a false flag.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 出口收汇（cksh_erp）的列名：收汇页的查询条件与导出列（ExchangeEarningsViewModel）
    /// </summary>
    public static class cksh_erpFields
    {
        /// <summary>
        /// Each value equals its constant's name, so these strings must match the cksh_erp column
        /// names exactly or the query condition or export column finds nothing.
        /// </summary>
        public const string sb_id = "sb_id";
        public const string cyr = "cyr";
        public const string spzt = "spzt";
        public const string hd_mc = "hd_mc";
        public const string xy_no = "xy_no";
        public const string name = "name";
        public const string input_ic_code = "input_ic_code";
        public const string addr = "addr";
        public const string input_no = "input_no";
        public const string create_time = "create_time";
    }

    /// <summary>
    /// 不能收汇（bnsh_erp）的列名：收汇页的导出列（ExchangeEarningsViewModel）
    /// </summary>
    public static class bnsh_erpFields
    {
        /// <summary>
        /// These names overlap with cksh_erpFields but belong to the bnsh_erp table, so the two
        /// classes are kept apart even where the text is the same.
        /// </summary>
        public const string sb_id = "sb_id";
        public const string name = "name";
        public const string xy_no = "xy_no";
        public const string input_no = "input_no";
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    /// <summary>
    /// 付款单保存时附加的公共字段名（ModifyOrAddProcurementContractPaymentVM.Submit）
    /// </summary>
    public static class GlobalTableFieldDefined
    {
        /// <summary>申报流水号</summary>
        public const string SBLSH_FIELD = "sblsh";
        /// <summary>工作状态</summary>
        public const string GZZT_FIELD = "gzzt";
        /// <summary>纳税人识别号</summary>
        public const string NSRSBH = "nsrsbh";
        /// <summary>纳税人名称</summary>
        public const string NSRMC = "nsrmc";
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Resource
{
    /// <summary>
    /// 风险管控录入窗口的提示文字（ModifyOrAddOverheadVM）。资源文件不在仓库中，文字按名称与用处写出。
    /// </summary>
    public class ResourceLisTypeInfo
    {
        /// <summary>
        /// One instance is created when the type is first used, and every window reads the same
        /// fixed strings through it.
        /// </summary>
        public static readonly ResourceLisTypeInfo Instance = new ResourceLisTypeInfo();

        /// <summary>上传失败（异常日志的程序名）</summary>
        public string UploadFailure { get { return "上传失败"; } }
        /// <summary>起始日期格式错误</summary>
        public string BeginTime { get { return "起始日期格式不正确"; } }
        /// <summary>截止日期格式错误</summary>
        public string OutTime { get { return "截止日期格式不正确"; } }
        /// <summary>保存后询问是否继续添加明细</summary>
        public string AddNullTextError { get { return "是否继续添加明细？"; } }
        /// <summary>计算出错（异常日志的程序名）</summary>
        public string CalException { get { return "计算出错"; } }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 录入窗口的提示（错误提示）显示方式：在禁用的控件上也显示，并保持显示一分钟
    /// </summary>
    public static class ToolTipClass
    {
        public static void StyleLibrary(FrameworkElement window)
        {
            // Lets the tooltip still appear while the element is disabled, so a message on a
            // locked control stays readable.
            ToolTipService.SetShowOnDisabled(window, true);
            // The duration is in milliseconds: 60000 keeps the tooltip open for 60 seconds.
            ToolTipService.SetShowDuration(window, 60000);
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.WM.Entities
{
    /// <summary>
    /// 邮政收据（yzsj）的列名：收据录入窗口（ModifyOrAddPostReceiptVM）按列名调整必填项
    /// </summary>
    public static class yzsj
    {
        /// <summary>
        /// Each value is the bare column name; the Filed suffix belongs only to the constant's
        /// name.
        /// </summary>
        public const string yzsj_idFiled = "yzsj_id";
        public const string yzsj_bgFiled = "yzsj_bg";
        public const string yzsj_djbFiled = "yzsj_djb";
        public const string yzsj_jcbFiled = "yzsj_jcb";
        public const string yzsj_sjrqFiled = "yzsj_sjrq";
        public const string yzsj_yzdFiled = "yzsj_yzd";
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 字段定义中“否”的取值（与其它录入窗口写入 IsRequired 的 "0" 相同）
    /// </summary>
    public static class ETRIMP_Settings
    {
        /// <summary>
        /// Held as the text "0" rather than a bool, so a flag field must contain exactly this
        /// string to count as no.
        /// </summary>
        public const string No = "0";
    }
}
