namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// 工程建设项目对外支出年度计划
    /// </summary>
    public class SChtys_infoIsErrorEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 收汇银行
        /// </summary>
        private bool _SB_YM;
        /// <summary>
        /// 收汇银行
        /// </summary>
        public bool sb_ym { get { return _SB_YM; } set { _SB_YM = value; RaisePropertyChanged("sb_ym"); } }
        /// <summary>
        /// 收汇账号
        /// </summary>
        private bool _SB_NO;
        /// <summary>
        /// 收汇账号
        /// </summary>
        public bool sb_no { get { return _SB_NO; } set { _SB_NO = value; RaisePropertyChanged("sb_no"); } }

        /// <summary>
        /// 申报年度
        /// </summary>
        private bool _SS_YEAR;
        /// <summary>
        /// 申报年度
        /// </summary>
        public bool ss_year { get { return _SS_YEAR; } set { _SS_YEAR = value; RaisePropertyChanged("ss_year"); } }
        /// <summary>
        /// 录入时间
        /// </summary>
        private bool _LJ_DATE;
        /// <summary>
        /// 录入时间
        /// </summary>
        public bool lj_date { get { return _LJ_DATE; } set { _LJ_DATE = value; RaisePropertyChanged("lj_date"); } }
        /// <summary>
        /// 错报企业代码
        /// </summary>
        private bool _CMCODE;
        /// <summary>
        /// 错报企业代码
        /// </summary>
        public bool cmcode { get { return _CMCODE; } set { _CMCODE = value; RaisePropertyChanged("cmcode"); } }
        /// <summary>
        /// 错报企业名称
        /// </summary>
        private bool _CMNAME;
        /// <summary>
        /// 错报企业名称
        /// </summary>
        public bool cmname { get { return _CMNAME; } set { _CMNAME = value; RaisePropertyChanged("cmname"); } }
        /// <summary>
        /// 核投编号
        /// </summary>
        private bool _HT_NO;
        /// <summary>
        /// 核投编号
        /// </summary>
        public bool ht_no { get { return _HT_NO; } set { _HT_NO = value; RaisePropertyChanged("ht_no"); } }
        /// <summary>
        /// 境外投资开办单位
        /// </summary>
        private bool _JWDW_NAME;
        /// <summary>
        /// 境外投资开办单位
        /// </summary>
        public bool jwdw_name { get { return _JWDW_NAME; } set { _JWDW_NAME = value; RaisePropertyChanged("jwdw_name"); } }
        /// <summary>
        /// 境外投资开办单位组织机构代码(纳税人识别号)ID
        /// </summary>
        private bool _GBCODE_ID;
        /// <summary>
        /// 境外投资开办单位组织机构代码(纳税人识别号)ID
        /// </summary>
        public bool gbcode_ID { get { return _GBCODE_ID; } set { _GBCODE_ID = value; RaisePropertyChanged("gbcode_ID"); } }
        /// <summary>
        /// 境外投资开办单位组织机构代码(纳税人识别号)
        /// </summary>
        private bool _GBCODE;
        /// <summary>
        /// 境外投资开办单位组织机构代码(纳税人识别号)
        /// </summary>
        public bool gbcode { get { return _GBCODE; } set { _GBCODE = value; RaisePropertyChanged("gbcode"); } }
        /// <summary>
        /// 境外投资单位名称
        /// </summary>
        private bool _NAME;
        /// <summary>
        /// 境外投资单位名称
        /// </summary>
        public bool name { get { return _NAME; } set { _NAME = value; RaisePropertyChanged("name"); } }
        /// <summary>
        /// 人民币折算金额合计
        /// </summary>
        private bool _RMB_TOTAL;
        /// <summary>
        /// 人民币折算金额合计
        /// </summary>
        public bool rmb_total { get { return _RMB_TOTAL; } set { _RMB_TOTAL = value; RaisePropertyChanged("rmb_total"); } }
        /// <summary>
        /// 美元折算金额合计
        /// </summary>
        private bool _USD_TOTAL;
        /// <summary>
        /// 美元折算金额合计
        /// </summary>
        public bool usd_total { get { return _USD_TOTAL; } set { _USD_TOTAL = value; RaisePropertyChanged("usd_total"); } }
        /// <summary>
        /// 对象金融机构代码ID
        /// </summary>
        private bool _SK_BICODE_ID;
        /// <summary>
        /// 对象金融机构代码ID
        /// </summary>
        public bool sk_bicode_ID { get { return _SK_BICODE_ID; } set { _SK_BICODE_ID = value; RaisePropertyChanged("sk_bicode_ID"); } }
        /// <summary>
        /// 对象金融机构代码
        /// </summary>
        private bool _SK_BICODE;
        /// <summary>
        /// 对象金融机构代码
        /// </summary>
        public bool sk_bicode { get { return _SK_BICODE; } set { _SK_BICODE = value; RaisePropertyChanged("sk_bicode"); } }
        /// <summary>
        /// 对象金融机构名称
        /// </summary>
        private bool _SK_BINAME;
        /// <summary>
        /// 对象金融机构名称
        /// </summary>
        public bool sk_biname { get { return _SK_BINAME; } set { _SK_BINAME = value; RaisePropertyChanged("sk_biname"); } }
        /// <summary>
        /// 购汇金额
        /// </summary>
        private bool _SK_YB_AMT;
        /// <summary>
        /// 购汇金额
        /// </summary>
        public bool sk_yb_amt { get { return _SK_YB_AMT; } set { _SK_YB_AMT = value; RaisePropertyChanged("sk_yb_amt"); } }
        /// <summary>
        /// 购汇汇率
        /// </summary>
        private bool _SK_YB_HL;
        /// <summary>
        /// 购汇汇率
        /// </summary>
        public bool sk_yb_hl { get { return _SK_YB_HL; } set { _SK_YB_HL = value; RaisePropertyChanged("sk_yb_hl"); } }
        /// <summary>
        /// 折人民币金额
        /// </summary>
        private bool _SK_RMB_AMT;
        /// <summary>
        /// 折人民币金额
        /// </summary>
        public bool sk_rmb_amt { get { return _SK_RMB_AMT; } set { _SK_RMB_AMT = value; RaisePropertyChanged("sk_rmb_amt"); } }
        /// <summary>
        /// 购汇汇率（美元）
        /// </summary>
        private bool _SK_USD_HL;
        /// <summary>
        /// 购汇汇率（美元）
        /// </summary>
        public bool sk_usd_hl { get { return _SK_USD_HL; } set { _SK_USD_HL = value; RaisePropertyChanged("sk_usd_hl"); } }
        /// <summary>
        /// 折美元金额
        /// </summary>
        private bool _SK_USD_AMT;
        /// <summary>
        /// 折美元金额
        /// </summary>
        public bool sk_usd_amt { get { return _SK_USD_AMT; } set { _SK_USD_AMT = value; RaisePropertyChanged("sk_usd_amt"); } }
        /// <summary>
        /// 收款凭证编号
        /// </summary>
        private bool _SKPZ_NUM;
        /// <summary>
        /// 收款凭证编号
        /// </summary>
        public bool skpz_num { get { return _SKPZ_NUM; } set { _SKPZ_NUM = value; RaisePropertyChanged("skpz_num"); } }
        /// <summary>
        /// 境内企业开户行ID
        /// </summary>
        private bool _BICODE_ID;
        /// <summary>
        /// 境内企业开户行ID
        /// </summary>
        public bool bicode_ID { get { return _BICODE_ID; } set { _BICODE_ID = value; RaisePropertyChanged("bicode_ID"); } }
        /// <summary>
        /// 境内企业开户行
        /// </summary>
        private bool _BICODE;
        /// <summary>
        /// 境内企业开户行
        /// </summary>
        public bool bicode { get { return _BICODE; } set { _BICODE = value; RaisePropertyChanged("bicode"); } }
        /// <summary>
        /// 境内企业开户行名称
        /// </summary>
        private bool _BINAME;
        /// <summary>
        /// 境内企业开户行名称
        /// </summary>
        public bool biname { get { return _BINAME; } set { _BINAME = value; RaisePropertyChanged("biname"); } }
        /// <summary>
        /// 换汇金额
        /// </summary>
        private bool _YB_AMT;
        /// <summary>
        /// 换汇金额
        /// </summary>
        public bool yb_amt { get { return _YB_AMT; } set { _YB_AMT = value; RaisePropertyChanged("yb_amt"); } }
        /// <summary>
        /// 换汇汇率
        /// </summary>
        private bool _YB_HL;
        /// <summary>
        /// 换汇汇率
        /// </summary>
        public bool yb_hl { get { return _YB_HL; } set { _YB_HL = value; RaisePropertyChanged("yb_hl"); } }
        /// <summary>
        /// 人民币折算金额
        /// </summary>
        private bool _RMB_AMT;
        /// <summary>
        /// 人民币折算金额
        /// </summary>
        public bool rmb_amt { get { return _RMB_AMT; } set { _RMB_AMT = value; RaisePropertyChanged("rmb_amt"); } }
        /// <summary>
        /// 转出外汇金额（美元)
        /// </summary>
        private bool _USD_AMT;
        /// <summary>
        /// 转出外汇金额（美元)
        /// </summary>
        public bool usd_amt { get { return _USD_AMT; } set { _USD_AMT = value; RaisePropertyChanged("usd_amt"); } }
        /// <summary>
        /// 结算汇率（美元）
        /// </summary>
        private bool _USD_HL;
        /// <summary>
        /// 结算汇率（美元）
        /// </summary>
        public bool usd_hl { get { return _USD_HL; } set { _USD_HL = value; RaisePropertyChanged("usd_hl"); } }
        /// <summary>
        /// 转账及汇付款金额
        /// </summary>
        private bool _ZFJK_AMT;
        /// <summary>
        /// 转账及汇付款金额
        /// </summary>
        public bool zfjk_amt { get { return _ZFJK_AMT; } set { _ZFJK_AMT = value; RaisePropertyChanged("zfjk_amt"); } }
        /// <summary>
        /// 机械设备及零部件类商品小计
        /// </summary>
        private bool _JS_AMT;
        /// <summary>
        /// 机械设备及零部件类商品小计
        /// </summary>
        public bool js_amt { get { return _JS_AMT; } set { _JS_AMT = value; RaisePropertyChanged("js_amt"); } }
        /// <summary>
        /// 自有设备设施（原值）
        /// </summary>
        private bool _ZSSL;
        /// <summary>
        /// 自有设备设施（原值）
        /// </summary>
        public bool zssl { get { return _ZSSL; } set { _ZSSL = value; RaisePropertyChanged("zssl"); } }
        /// <summary>
        /// 台数
        /// </summary>
        private bool _TSL;
        /// <summary>
        /// 台数
        /// </summary>
        public bool tsl { get { return _TSL; } set { _TSL = value; RaisePropertyChanged("tsl"); } }
        /// <summary>
        /// 上年实际转出金额（美元）
        /// </summary>
        private bool _ZTSCE;
        /// <summary>
        /// 上年实际转出金额（美元）
        /// </summary>
        public bool ztsce { get { return _ZTSCE; } set { _ZTSCE = value; RaisePropertyChanged("ztsce"); } }
        /// <summary>
        /// 本年计划转出金额（美元）
        /// </summary>
        private bool _TS_AMT;
        /// <summary>
        /// 本年计划转出金额（美元）
        /// </summary>
        public bool ts_amt { get { return _TS_AMT; } set { _TS_AMT = value; RaisePropertyChanged("ts_amt"); } }
        /// <summary>
        /// 申报标识
        /// </summary>
        private bool _SB_FLAG;
        /// <summary>
        /// 申报标识
        /// </summary>
        public bool sb_flag { get { return _SB_FLAG; } set { _SB_FLAG = value; RaisePropertyChanged("sb_flag"); } }
        /// <summary>
        /// 审核标识
        /// </summary>
        private bool _SH_FLAG;
        /// <summary>
        /// 审核标识
        /// </summary>
        public bool sh_flag { get { return _SH_FLAG; } set { _SH_FLAG = value; RaisePropertyChanged("sh_flag"); } }
        /// <summary>
        /// 备注
        /// </summary>
        private bool _NOTE;
        /// <summary>
        /// 备注
        /// </summary>
        public bool note { get { return _NOTE; } set { _NOTE = value; RaisePropertyChanged("note"); } }
        /// <summary>
        /// 标识
        /// </summary>
        private bool _FLAG;
        /// <summary>
        /// 标识
        /// </summary>
        public bool flag { get { return _FLAG; } set { _FLAG = value; RaisePropertyChanged("flag"); } }
        /// <summary>
        /// 状态
        /// </summary>
        private bool _BSY;
        /// <summary>
        /// 状态
        /// </summary>
        public bool bsy { get { return _BSY; } set { _BSY = value; RaisePropertyChanged("bsy"); } }

        /// <summary>
        /// 实例化<see cref="SChtys_infoIsErrorEntity"/>类的新实例。
        /// </summary>
        public SChtys_infoIsErrorEntity()
        {
            // Runs in the constructor so every error flag starts cleared before the data-entry
            // screen binds to this object and reads the flags for the first time. No handler can
            // be attached yet while the constructor runs, so any change notifications raised here
            // reach no listener; a screen bound later reads the current flag values directly.
            // Adding a new flag property to this class should keep it covered by this reset, or it
            // will start out in whatever state its field default gives.
            this.ClearIsError();
        }
    }
}
