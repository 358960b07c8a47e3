/*
 * Sets the year-initialization target to the WM_GHS table keyed by ghs_id and loads its column
 * list through _bizLogic. CommonConstDefine holds shared result keys, date formats and column
 * names.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风控年度初始化：构造时准备写入的客户表（WM_GHS，与新增企业窗口同表）、主键列与表列
    /// </summary>
    public partial class RCInitializationViewModel
    {
        private void SetColValueDic()
        {
            TableName = "WM_GHS";
            KeyFiled = "ghs_id";
            // The column lookup must follow the TableName assignment, because it reads that
            // table's columns.
            listColNames = _bizLogic.GetTableColNames(TableName);
        }
    }

    /// <summary>
    /// 风控常量：WZF 查询结果的键（WZFBizLogic 返回 "data" / "erroMsg"）、日期格式、历史与操作日期列、办理进度列
    /// </summary>
    public static class CommonConstDefine
    {
        public const string OutData = "data";
        public const string OutMSG = "erroMsg";
        public const string _Format_date = "yyyy-MM-dd";
        public const string _Format_datetime = "yyyy-MM-dd HH:mm:ss";
        public const string _History = "history";
        public const string _Operation_date = "operation_date";
        public const string bljd = "bljd";
    }
}
