/// <summary>
/// 币种信息
/// </summary>
namespace ExchangeRateEntities
{
    /// <summary>
    /// The Model region backs each property with an explicit private field, and four
    /// auto-properties follow it. The empty constructor leaves every string null and hl at zero.
    /// </summary>
    public class HlCodeEntity
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public HlCodeEntity()
        { }
        #region Model
        private string _hlcode_id;
        private string _bicode;
        private string _biname;
        private string _sb_ym;
        /// <summary>
        /// Decimal keeps the rate exact in base ten, unlike the double in
        /// ExchangeRateInfoInsEntity, so moving a rate between the two classes needs an explicit
        /// cast either way.
        /// </summary>
        private decimal _hl;
        /// <summary>
        /// The setter does no check, so any string is stored, not only the two flags documented on
        /// the property.
        /// </summary>
        private string _hl_flag;
        private string _adduserid;
        /// <summary>
        /// The times are strings, so their format is left to whoever sets them, unlike Dtt_Date
        /// below, which is a real DateTime.
        /// </summary>
        private string _addtime;
        private string _updateuserid;
        private string _updatetime;
        /// <summary>
        /// 币种id
        /// </summary>
        public string hlcode_ID
        {
            set { _hlcode_id = value; }
            get { return _hlcode_id; }
        }
        /// <summary>
        /// 币种代码
        /// </summary>
        public string bicode
        {
            set { _bicode = value; }
            get { return _bicode; }
        }
        /// <summary>
        /// 币种名称
        /// </summary>
        public string biname
        {
            set { _biname = value; }
            get { return _biname; }
        }
        /// <summary>
        /// 申报月份
        /// </summary>
        public string sb_ym
        {
            set { _sb_ym = value; }
            get { return _sb_ym; }
        }
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal hl
        {
            set { _hl = value; }
            get { return _hl; }
        }
        /// <summary>
        /// 对人民币：A 对美元：B
        /// </summary>
        public string hl_flag
        {
            set { _hl_flag = value; }
            get { return _hl_flag; }
        }
        /// <summary>
        /// 添加人
        /// </summary>
        public string AddUserID
        {
            set { _adduserid = value; }
            get { return _adduserid; }
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUserID
        {
            set { _updateuserid = value; }
            get { return _updateuserid; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            set { _updatetime = value; }
            get { return _updatetime; }
        }
        #endregion Model
        public string CodeTS { get; set; }
        public string Base_OrgCode { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset Dtt_Date reads as DateTime.MinValue, not null.
        /// </summary>
        public System.DateTime Dtt_Date { get; set; }
        public string Base_CurrencyID { get; set; }
    }
}
