/*
 * Holds one tax and fee bill record as private fields, each exposed through a public property.
 * Every setter stores the value and then calls NotifyPropertyChanged, which this class inherits
 * from ParentClass, passing the property's public name. No property computes, validates or
 * converts anything, and none reads another property's field. Any agreement between values is
 * therefore up to the code that fills the object: codes and their display names, numeric amounts
 * and amounts in words, quantities and tax. InvoiceId carries a Property attribute with the
 * argument "Key".
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 税费单信息主表
    /// </summary>
    public class jksfd_info : ParentClass, Selected
    {
        #region private 字段

        /// <summary>
        /// To trace a property to its storage, go by the getter and not by the name. Here the field
        /// behind InvoiceId is _jksfdid, and the same split between field and property names recurs
        /// for PrintedDate, FilingCode, SubSerialNo, TaxNo and the other English-named properties.
        /// </summary>
        private string _jksfdid;
        private string _sfdh;
        private string _sdxh;
        private string _sfzl;
        /// <summary>
        /// DateTime is non-nullable, so scrq reads DateTime.MinValue until a caller assigns it,
        /// rather than reporting an empty state; _jckrq behaves the same way.
        /// </summary>
        private DateTime _scrq;
        /// <summary>
        /// Decimal fields start at 0, so a zero amount here cannot be told apart from an amount
        /// that was never set; this holds for _skje and for every quantity, price and tax field
        /// below.
        /// </summary>
        private decimal _zfje;
        private string _status;
        private DateTime _sddyrq;
        private string _bagq;
        private string _jcka;
        private string _sbka;
        private string _sbdw;
        private string _sfhdw;
        private string _jydw;
        private string _tdh;
        private string _hth;
        private string _ysgjh;
        private string _zmxz;
        private string _jgfs;
        private string _sz;
        private DateTime _jckrq;
        private string _jckbz;
        private string _tbsbz;
        private string _zbznbz;
        private decimal _skje;
        private string _skjedx;
        private string _xcsdxh;
        private string _zsczy;
        /// <summary>
        /// The only nullable date in the class, so it is the one date that can report "not set"
        /// directly.
        /// </summary>
        private DateTime? _sdkzrq;
        private string _jkqx;

        /// <summary>
        /// The fields from _srjg through _skyhmc store text only; account numbers and bank codes
        /// are kept exactly as given, with no trimming or format check anywhere in the class.
        /// </summary>
        private string _srjg;
        private string _srxt;
        private string _ysjc;
        private string _yskmmc;
        private string _skgk;
        private string _skdwmc;
        private string _skyhzh;
        private string _skyhdm;
        private string _skyhmc;
        private string _sh;
        private string _hm;
        /// <summary>
        /// _sbsl, _whzsl, _wsjg, _cjsl, _clsl and _se are independent decimals that the class never
        /// combines. For example, setting UnitPrice to 12.5 and TradeQuantity to 4 leaves TaxValue
        /// at whatever was last assigned, not 50.
        /// </summary>
        private decimal _sbsl;
        private string _hwxx_sbdw;
        private string _cjbz;
        private decimal _whzsl;
        private decimal _wsjg;
        private decimal _cjsl;
        private decimal _clsl;
        private decimal _se;
        /// <summary>
        /// The four audit fields drop the leading underscore and are accessed through this., but
        /// they behave like the others; the two time fields are strings, not DateTime.
        /// </summary>
        private string addUserID;
        private string addTime;
        private string updateUserID;
        private string updateTime;
        private string _bgd_no;
        private string _taxHeadSeqNo;
        /// <summary>
        /// Each field from _zmxzmc through _jydwmc sits beside a shorter code field declared above.
        /// None is filled from its code here, so a caller that changes zmxz must also assign
        /// zmxzmc, or the two will disagree.
        /// </summary>
        private string _zmxzmc;
        private string _jckbzmc;
        private string _jgfsmc;
        private string _jckamc;
        private string _sbkamc;
        private string _sbdwmc;
        private string _sfhdwmc;
        private string _jydwmc;
        /// <summary>
        /// _dutyFormFlag and _payStatus hold the codes listed in their property summaries, but as
        /// strings they accept any value.
        /// </summary>
        private string _dutyFormFlag;
        private string _extendField1;
        private string _itemsNumD;
        private string _opType;
        private string _payRemark;
        private string _payStatus;
        private string _serviceRate;
        private string _subjectCode;
        private string _subjectName;
        private string _taxyRegNo;
        private string _tradeCountry;
        private string _trafMode;
        private string _manualNo;
        private string _sqdwbh;
        private string _bgdno;

        #endregion

        #region public 属性

        /// <summary>
        /// 税费单编号(主键)
        /// </summary>
        [Property("Key")]
        public string InvoiceId
        {
            // Returns null on a new object, because nothing in the class gives _jksfdid a default;
            // the Key attribute is placed on this property, not on the field.
            get { return _jksfdid; }
            set
            {
                // The value is stored first and the notification is made second. So if
                // NotifyPropertyChanged leads to any read of InvoiceId, that read sees the new
                // value. Every setter in the class keeps this order.
                _jksfdid = value;
                // No comparison with the old value is made, so assigning the same id again still
                // makes the call; the same is true of every setter here.
                this.NotifyPropertyChanged("InvoiceId");
            }
        }

        /// <summary>
        /// 收费单号
        /// </summary>
        public string sfdh
        {
            get { return _sfdh; }
            set
            {
                _sfdh = value;
                this.NotifyPropertyChanged("sfdh");
            }
        }

        /// <summary>
        /// 顺单序号
        /// </summary>
        public string sdxh
        {
            // sdxh and SubSerialNo are backed by different fields (_sdxh and _xcsdxh), so setting
            // one leaves the other untouched.
            get { return _sdxh; }
            set
            {
                _sdxh = value;

                this.NotifyPropertyChanged("sdxh");
            }
        }

        /// <summary>
        /// 收费种类
        /// </summary>
        public string sfzl
        {
            get { return _sfzl; }
            set
            {
                _sfzl = value;

                this.NotifyPropertyChanged("sfzl");
            }
        }

        /// <summary>
        /// 生成日期
        /// </summary>
        public DateTime scrq
        {
            get { return _scrq; }
            set
            {
                _scrq = value;

                this.NotifyPropertyChanged("scrq");
            }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal zfje
        {
            // zfje, skje and TaxValue are three separate decimals; changing any one of them does
            // not adjust the others.
            get { return _zfje; }
            set
            {
                _zfje = value;

                this.NotifyPropertyChanged("zfje");
            }
        }


        /// <summary>
        /// 状态
        /// </summary>
        public string status
        {
            get { return _status; }
            set
            {
                // Any string is accepted, including null and empty; the class defines no set of
                // allowed status values.
                _status = value;

                this.NotifyPropertyChanged("status");
            }
        }

        /// <summary>
        /// 申单打印日期
        /// </summary>
        public DateTime PrintedDate
        {
            // Like scrq, this defaults to DateTime.MinValue until assigned, since the type
            // cannot hold null.
            get { return _sddyrq; }
            set
            {
                _sddyrq = value;

                this.NotifyPropertyChanged("PrintedDate");
            }
        }

        /// <summary>
        /// 报关代理公司编码
        /// </summary>
        public string FilingCode
        {
            get { return _bagq; }
            set
            {
                // The name passed on is "FilingCode", the property name, not that of its backing
                // field _bagq. Anything that reacts by name must use the public names, and
                // PrintedDate, SubSerialNo and the later English-named properties follow the same
                // rule.
                _bagq = value;

                this.NotifyPropertyChanged("FilingCode");
            }
        }

        /// <summary>
        /// 保税货物进出区卡口
        /// </summary>
        public string jcka
        {
            get { return _jcka; }
            set
            {
                _jcka = value;

                this.NotifyPropertyChanged("jcka");
            }
        }

        /// <summary>
        /// 是出行境外保税货物申报卡口
        /// </summary>
        public string sbka
        {
            get { return _sbka; }
            set
            {
                _sbka = value;

                this.NotifyPropertyChanged("sbka");
            }
        }

        /// <summary>
        /// 申报单位(收单登记员工作号)
        /// </summary>
        public string sbdw
        {
            // sbdw and GoodsDeclarationUnit use different fields (_sbdw and _hwxx_sbdw) even
            // though the field names overlap; editing one property never affects the other.
            get { return _sbdw; }
            set
            {
                _sbdw = value;

                this.NotifyPropertyChanged("sbdw");
            }
        }

        /// <summary>
        /// 收发货单位
        /// </summary>
        public string sfhdw
        {
            get { return _sfhdw; }
            set
            {
                _sfhdw = value;

                this.NotifyPropertyChanged("sfhdw");
            }
        }

        /// <summary>
        /// 经营单位(经营企业员工工号)
        /// </summary>
        public string jydw
        {
            get { return _jydw; }
            set
            {
                _jydw = value;

                this.NotifyPropertyChanged("jydw");
            }
        }

        /// <summary>
        /// 提单号
        /// </summary>
        public string tdh
        {
            get { return _tdh; }
            set
            {
                _tdh = value;

                this.NotifyPropertyChanged("tdh");
            }
        }

        /// <summary>
        /// 合同号
        /// </summary>
        public string hth
        {
            get { return _hth; }
            set
            {
                _hth = value;

                this.NotifyPropertyChanged("hth");
            }
        }

        /// <summary>
        /// 运输工具号
        /// </summary>
        public string ysgjh
        {
            get { return _ysgjh; }
            set
            {
                _ysgjh = value;

                this.NotifyPropertyChanged("ysgjh");
            }
        }

        /// <summary>
        /// 征免性质
        /// </summary>
        public string zmxz
        {
            get { return _zmxz; }
            set
            {
                // Changing this code does not refresh zmxzmc; each must be assigned on its own.
                _zmxz = value;

                this.NotifyPropertyChanged("zmxz");
            }
        }

        /// <summary>
        /// 结汇方式
        /// </summary>
        public string jgfs
        {
            get { return _jgfs; }
            set
            {
                _jgfs = value;

                this.NotifyPropertyChanged("jgfs");
            }
        }

        /// <summary>
        /// 税种
        /// </summary>
        public string sz
        {
            get { return _sz; }
            set
            {
                _sz = value;

                this.NotifyPropertyChanged("sz");
            }
        }

        /// <summary>
        /// 进出口日期
        /// </summary>
        public DateTime jckrq
        {
            // Reads DateTime.MinValue until assigned, unlike sdkzrq, which reads null in the same
            // state.
            get { return _jckrq; }
            set
            {
                _jckrq = value;

                this.NotifyPropertyChanged("jckrq");
            }
        }

        /// <summary>
        /// 进出(仓)口岸
        /// </summary>
        public string jckbz
        {
            get { return _jckbz; }
            set
            {
                _jckbz = value;

                this.NotifyPropertyChanged("jckbz");
            }
        }

        /// <summary>
        /// 投保(费保)单号
        /// </summary>
        public string tbsbz
        {
            get { return _tbsbz; }
            set
            {
                _tbsbz = value;

                this.NotifyPropertyChanged("tbsbz");
            }
        }

        /// <summary>
        /// 对方账户银行账号
        /// </summary>
        public string zbznbz
        {
            get { return _zbznbz; }
            set
            {
                // Stored as plain text; the class does not check or normalise the account number.
                _zbznbz = value;

                this.NotifyPropertyChanged("zbznbz");
            }
        }

        /// <summary>
        /// 税款金额
        /// </summary>
        public decimal skje
        {
            get { return _skje; }
            set
            {
                // skje and skjedx are set independently; nothing here keeps the text
                // form in step with the number, so whoever changes one must also set the other.
                _skje = value;

                this.NotifyPropertyChanged("skje");
            }
        }

        /// <summary>
        /// 税款金额大写
        /// </summary>
        public string skjedx
        {
            get { return _skjedx; }
            set
            {
                // Holds the amount written out in words as a separate string; it is not derived
                // from skje by this class.
                _skjedx = value;

                this.NotifyPropertyChanged("skjedx");
            }
        }

        /// <summary>
        /// 系统顺单序号
        /// </summary>
        public string SubSerialNo
        {
            get { return _xcsdxh; }
            set
            {
                _xcsdxh = value;

                this.NotifyPropertyChanged("SubSerialNo");
            }
        }

        /// <summary>
        /// 制单操作员
        /// </summary>
        public string zsczy
        {
            get { return _zsczy; }
            set
            {
                _zsczy = value;

                this.NotifyPropertyChanged("zsczy");
            }
        }

        /// <summary>
        /// 收到开证日期
        /// </summary>
        public DateTime? sdkzrq
        {
            // Callers must handle null here. On a new object sdkzrq.HasValue is false, whereas
            // jckrq reports DateTime.MinValue in the same state.
            get { return _sdkzrq; }
            set
            {
                _sdkzrq = value;

                this.NotifyPropertyChanged("sdkzrq");
            }
        }

        /// <summary>
        /// 缴款期限
        /// </summary>
        public string jkqx
        {
            // Kept as a string, so no date parsing or comparison happens here; whatever text is
            // assigned is returned unchanged.
            get { return _jkqx; }
            set
            {
                _jkqx = value;

                this.NotifyPropertyChanged("jkqx");
            }
        }

        /// <summary>
        /// 收入结果
        /// </summary>
        public string srjg
        {
            get { return _srjg; }
            set
            {
                _srjg = value;
                this.NotifyPropertyChanged("srjg");
            }
        }
        /// <summary>
        /// 收入系统
        /// </summary>
        public string srxt
        {
            get { return _srxt; }
            set
            {
                _srxt = value;
                this.NotifyPropertyChanged("srxt");
            }
        }
        /// <summary>
        /// 款项简称
        /// </summary>
        public string ysjc
        {
            get { return _ysjc; }
            set
            {
                _ysjc = value;
                this.NotifyPropertyChanged("ysjc");
            }
        }
        /// <summary>
        /// 款项科目名称
        /// </summary>
        public string yskmmc
        {
            get { return _yskmmc; }
            set
            {
                _yskmmc = value;
                this.NotifyPropertyChanged("yskmmc");
            }
        }
        /// <summary>
        /// 收款国库
        /// </summary>
        public string skgk
        {
            get { return _skgk; }
            set
            {
                _skgk = value;
                this.NotifyPropertyChanged("skgk");
            }
        }
        /// <summary>
        /// 收款单位名称
        /// </summary>
        public string skdwmc
        {
            get { return _skdwmc; }
            set
            {
                _skdwmc = value;
                this.NotifyPropertyChanged("skdwmc");
            }
        }
        /// <summary>
        /// 收款银行账户
        /// </summary>
        public string skyhzh
        {
            get { return _skyhzh; }
            set
            {
                // Null and empty strings are both accepted and returned as given; no account
                // format is enforced.
                _skyhzh = value;
                this.NotifyPropertyChanged("skyhzh");
            }
        }
        /// <summary>
        /// 收款银行代码
        /// </summary>
        public string skyhdm
        {
            get { return _skyhdm; }
            set
            {
                _skyhdm = value;
                this.NotifyPropertyChanged("skyhdm");
            }
        }
        /// <summary>
        /// 收款银行名称
        /// </summary>
        public string skyhmc
        {
            get { return _skyhmc; }
            set
            {
                _skyhmc = value;
                this.NotifyPropertyChanged("skyhmc");
            }
        }
        /// <summary>
        /// 税号
        /// </summary>
        public string TaxNo
        {
            get { return _sh; }
            set
            {
                // Stored in _sh but announced as "TaxNo", so listeners keyed on names must use the
                // property name.
                _sh = value;

                this.NotifyPropertyChanged("TaxNo");
            }
        }
        /// <summary>
        /// 货名
        /// </summary>
        public string ItemName
        {
            get { return _hm; }
            set
            {
                _hm = value;

                this.NotifyPropertyChanged("ItemName");
            }
        }
        /// <summary>
        /// 申报数量
        /// </summary>
        public decimal DeclaredQuantity
        {
            get { return _sbsl; }
            set
            {
                // Any decimal is accepted, including zero and negative values; the class imposes
                // no range on quantities, prices or tax.
                _sbsl = value;

                this.NotifyPropertyChanged("DeclaredQuantity");
            }
        }
        /// <summary>
        /// 报关单单位
        /// </summary>
        public string GoodsDeclarationUnit
        {
            get { return _hwxx_sbdw; }
            set
            {
                _hwxx_sbdw = value;

                this.NotifyPropertyChanged("GoodsDeclarationUnit");
            }
        }
        /// <summary>
        /// 原产国地区备注
        /// </summary>
        public string SettlementRemark
        {
            get { return _cjbz; }
            set
            {
                _cjbz = value;

                this.NotifyPropertyChanged("SettlementRemark");
            }
        }
        /// <summary>
        /// 完税价格总量
        /// </summary>
        public decimal WeightTotal
        {
            get { return _whzsl; }
            set
            {
                _whzsl = value;

                this.NotifyPropertyChanged("WeightTotal");
            }
        }
        /// <summary>
        /// 完税价格
        /// </summary>
        public decimal UnitPrice
        {
            get { return _wsjg; }
            set
            {
                _wsjg = value;

                this.NotifyPropertyChanged("UnitPrice");
            }
        }
        /// <summary>
        /// 成交数量
        /// </summary>
        public decimal TradeQuantity
        {
            get { return _cjsl; }
            set
            {
                _cjsl = value;

                this.NotifyPropertyChanged("TradeQuantity");
            }
        }
        /// <summary>
        /// 处理数量
        /// </summary>
        public decimal ProcessQuantity
        {
            get { return _clsl; }
            set
            {
                _clsl = value;

                this.NotifyPropertyChanged("ProcessQuantity");
            }
        }
        /// <summary>
        /// 税额
        /// </summary>
        public decimal TaxValue
        {
            get { return _se; }
            set
            {
                // TaxValue holds only what was last assigned; it is not recomputed when UnitPrice,
                // TradeQuantity or any other quantity changes.
                _se = value;

                this.NotifyPropertyChanged("TaxValue");
            }
        }
        /// <summary>
        /// 录入员
        /// </summary>
        public string AddUserID
        {
            get { return this.addUserID; }
            set
            {
                // Nothing in the class stamps AddUserID or AddTime automatically; the caller that
                // creates the record must set them.
                this.addUserID = value;
                this.NotifyPropertyChanged("AddUserID");
            }
        }

        /// <summary>
        /// 录入时间
        /// </summary>
        public string AddTime
        {
            // Stored as a string, so its format is whatever the writer chooses, and comparing two
            // values compares text. Under ordinal string order, for example, "9:00" sorts after
            // "10:00".
            get { return this.addTime; }
            set
            {
                this.addTime = value;
                this.NotifyPropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// 修改人ID
        /// </summary>
        public string UpdateUserID
        {
            get { return this.updateUserID; }
            set
            {
                this.updateUserID = value;
                this.NotifyPropertyChanged("UpdateUserID");
            }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return this.updateTime; }
            set
            {
                // Assigning other properties does not touch UpdateTime or UpdateUserID; callers
                // must set both explicitly when recording a change.
                this.updateTime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// 报关单编号(海关回传报文)
        /// </summary>
        public string bgd_no
        {
            // bgd_no and ReportNumberText use separate backing fields, so setting one never
            // changes the other.
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;

                this.NotifyPropertyChanged("bgd_no");
            }
        }
        /// <summary>
        /// 海关判定的序列号
        /// </summary>
        public string taxHeadSeqNo
        {
            get { return _taxHeadSeqNo; }
            set
            {
                // Kept as text exactly as assigned; no parsing or ordering is applied to the
                // sequence value.
                _taxHeadSeqNo = value;
                this.NotifyPropertyChanged("taxHeadSeqNo");
            }
        }

        /// <summary>
        /// 征免性质名称
        /// </summary>
        public string zmxzmc
        {
            get { return _zmxzmc; }
            set
            {
                _zmxzmc = value;
                this.NotifyPropertyChanged("zmxzmc");
            }
        }
        /// <summary>
        /// 进出(仓)口岸名称
        /// </summary>
        public string jckbzmc
        {
            get { return _jckbzmc; }
            set
            {
                _jckbzmc = value;
                this.NotifyPropertyChanged("jckbzmc");
            }
        }
        /// <summary>
        /// 结汇方式名称
        /// </summary>
        public string jgfsmc
        {
            get { return _jgfsmc; }
            set
            {
                _jgfsmc = value;
                this.NotifyPropertyChanged("jgfsmc");
            }
        }
        /// <summary>
        /// 进出区卡口名称
        /// </summary>
        public string jckamc
        {
            get { return _jckamc; }
            set
            {
                _jckamc = value;
                this.NotifyPropertyChanged("jckamc");
            }
        }
        /// <summary>
        /// 出行境外保税卡口名称
        /// </summary>
        public string sbkamc
        {
            get { return _sbkamc; }
            set
            {
                _sbkamc = value;
                this.NotifyPropertyChanged("sbkamc");
            }
        }
        /// <summary>
        /// 申报单位名称
        /// </summary>
        public string sbdwmc
        {
            get { return _sbdwmc; }
            set
            {
                _sbdwmc = value;
                this.NotifyPropertyChanged("sbdwmc");

            }
        }
        /// <summary>
        /// 收发货单位名称
        /// </summary>
        public string sfhdwmc
        {
            get { return _sfhdwmc; }
            set
            {
                _sfhdwmc = value;
                this.NotifyPropertyChanged("sfhdwmc");
            }
        }
        /// <summary>
        /// 经营单位名称
        /// </summary>
        public string jydwmc
        {
            get { return _jydwmc; }
            set
            {
                _jydwmc = value;
                this.NotifyPropertyChanged("jydwmc");
            }
        }

        /// <summary>
        /// 报关单专用标志
        ///A---完整用
        ///B----简单用
        ///C---保税仓库用
        ///D---固定资产无纸化用
        /// </summary>
        public string dutyFormFlag
        {
            get { return _dutyFormFlag; }
            set
            {
                // The summary lists A to D, but the setter stores any string unchanged, so "a",
                // "E", null or empty are all kept as given.
                _dutyFormFlag = value;
                this.NotifyPropertyChanged("dutyFormFlag");
            }
        }
        /// <summary>
        /// 扩充字段
        /// </summary>
        public string extendField1
        {

            get
            {
                // The getter uses this._extendField1 and spreads over several lines, but it
                // returns the field exactly as the other getters do.
                return this._extendField1;
            }
            set
            {
                this._extendField1 = value;
                this.NotifyPropertyChanged("extendField1");

            }


        }
        /// <summary>
        /// 备注
        /// </summary>
        public string itemsNumD
        {
            get { return _itemsNumD; }
            set
            {
                // Kept as text; nothing converts it to a number, so a value such as "03" keeps its
                // leading zero.
                _itemsNumD = value;
                this.NotifyPropertyChanged("itemsNumD");
            }
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string opType
        {
            get { return _opType; }
            set
            {
                _opType = value;
                this.NotifyPropertyChanged("opType");
            }
        }
        /// <summary>
        /// 税费金额错误原因
        /// </summary>
        public string payRemark
        {
            get { return _payRemark; }
            set
            {
                _payRemark = value;
                this.NotifyPropertyChanged("payRemark");
            }
        }
        /// <summary>
        /// 税费金额状态
        ///0-申报成功
        ///1-申报错误
        ///2-空
        /// </summary>
        public string payStatus
        {
            get { return _payStatus; }
            set
            {
                // The documented codes are strings, so a caller must compare with "1", not the
                // number 1. Null, which a new object returns, is not one of the listed codes.
                _payStatus = value;
                this.NotifyPropertyChanged("payStatus");
            }
        }
        /// <summary>
        /// 服务费率（前台需要格式控制）
        /// </summary>
        public string serviceRate
        {
            get { return _serviceRate; }
            set
            {
                // Stored as a string with no numeric check, so "5" and "5.00" remain different
                // values here; any formatting happens outside this class.
                _serviceRate = value;
                this.NotifyPropertyChanged("serviceRate");
            }
        }
        /// <summary>
        /// 风险防控-交易估价补充申报要素中的字段-此次交易，优惠手段实施人
        /// </summary>
        public string subjectCode
        {
            get { return _subjectCode; }
            set
            {
                // Like the four properties after it, this holds any string, with no link checked
                // against the other risk-control fields.
                _subjectCode = value;
                this.NotifyPropertyChanged("subjectCode");
            }
        }
        /// <summary>
        /// 风险防控-交易估价补充申报要素中的字段-与此次交易，优惠手段实施人之间的特殊关系确认
        /// </summary>
        public string subjectName
        {
            get { return _subjectName; }
            set
            {
                _subjectName = value;
                this.NotifyPropertyChanged("subjectName");
            }
        }
        /// <summary>
        /// 风险防控-交易估价补充申报要素中的字段-获知可能展示有“特殊关系”信息的所有数据资料
        /// </summary>
        public string taxyRegNo
        {
            get { return _taxyRegNo; }
            set
            {
                _taxyRegNo = value;
                this.NotifyPropertyChanged("taxyRegNo");
            }
        }
        /// <summary>
        /// 风险防控-交易估价补充申报要素中的字段-是否受让人向出让人特许权使用费的支付
        /// </summary>
        public string tradeCountry
        {
            get { return _tradeCountry; }
            set
            {
                _tradeCountry = value;
                this.NotifyPropertyChanged("tradeCountry");
            }
        }
        /// <summary>
        /// 风险防控-交易估价补充申报要素中的字段-申报价格是否上市公司披露价格
        /// </summary>
        public string trafMode
        {
            get { return _trafMode; }
            set
            {
                _trafMode = value;
                this.NotifyPropertyChanged("trafMode");
            }
        }
        /// <summary>
        /// 合同备案编号（原手册号）
        /// </summary>
        public string manualNo
        {
            get { return _manualNo; }
            set
            {
                // Plain text, stored and returned unchanged; no other property reads it.
                _manualNo = value;
                this.NotifyPropertyChanged("manualNo");
            }
        }
        /// <summary>
        /// 申请发送单位的业务系统编号，标识申请发送单位的码
        /// </summary>
        public string SubmitUnitCode
        {
            get { return _sqdwbh; }
            set
            {
                // Stored in _sqdwbh but announced under the name "SubmitUnitCode".
                _sqdwbh = value;
                this.NotifyPropertyChanged("SubmitUnitCode");
            }
        }
        /// <summary>
        /// 报关单同步后编号
        /// </summary>
        public string ReportNumberText
        {
            // Returns null on a new object, even if bgd_no has already been assigned.
            get { return _bgdno; }
            set
            {
                // Separate from bgd_no's field, so the two report numbers can differ and each
                // must be set on its own.
                _bgdno = value;
                // Like every setter in the class, this notifies under the public property name,
                // here "ReportNumberText", after the field is stored.
                this.NotifyPropertyChanged("ReportNumberText");
            }
        }
        #endregion
    }
}
