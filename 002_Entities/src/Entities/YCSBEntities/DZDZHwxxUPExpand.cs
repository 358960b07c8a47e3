
namespace Entities.YCSBEntities
{
    /// <summary>
    /// Query filter for electronic invoices. The dates are plain strings and are never parsed or
    /// range-checked here, so their format and whether start comes before end are left to the
    /// caller.
    /// </summary>
    public class DZDZHwxxUPExpand : Expand
    {
        /// <summary>
        /// 发票号码
        /// </summary>
        private string _FP_NO;
        /// <summary>
        /// 开票开始日期
        /// </summary>
        private string _START_KPRQ;
        /// <summary>
        /// 开票结束日期
        /// </summary>
        private string _END_KPRQ;

        #region 模型属性
        /// <summary>
        /// 发票号码
        /// </summary>
        public string FP_NO
        {
            // A null number is stored and returned as is; the class gives no default.
            get { return _FP_NO; }
            set { _FP_NO = value; }
        }
        /// <summary>
        /// 开票开始日期
        /// </summary>
        public string START_KPRQ
        {
            get { return _START_KPRQ; }
            set { _START_KPRQ = value; }
        }
        /// <summary>
        /// 开票结束日期
        /// </summary>
        public string END_KPRQ
        {
            get { return _END_KPRQ; }
            set { _END_KPRQ = value; }
        }

        #endregion
    }
}
