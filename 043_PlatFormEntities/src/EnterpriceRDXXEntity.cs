using System;

namespace Entities.PlatFormEntities
{
    /// <summary>
    /// This is a plain data holder for one taxpayer registration row, with no constructor,
    /// validation or behaviour of its own. Every text property defaults to null. The two value-type
    /// properties behave differently: gsdjz_yxq starts at 0 and zxdate starts at DateTime.MinValue.
    /// Because of this, an unset zxdate cannot be told apart from one explicitly set to that
    /// minimum, so callers that treat zxdate as optional need their own rule for reading
    /// DateTime.MinValue as "no date". Several date-like values are kept as strings, including
    /// gsdjz_fzrq, AddTime, UpdateTime and sq_date, so no format is imposed on them here, and any
    /// parsing or comparison depends on what the writer stored. The same applies to flags such as
    /// sh_flag, documented as 1 or 0: the type accepts any string, so checks elsewhere should
    /// compare exact text. The numeric-sounding zczj and fbhs are strings too, so arithmetic on
    /// them needs explicit conversion that can fail on empty or malformed text.
    /// </summary>
    public class EnterpriceRDXXEntity
    {
        /// <summary>
        /// This is the backing field for uuid, and it is the only explicit field in the class. It
        /// starts as null, so a new instance has no identifier until one is assigned. Code that
        /// reads uuid on a fresh object must expect null rather than a generated GUID.
        /// </summary>
        private string _uuid;

        // EnterpriceRDXXEntity 实体类，对应数据库表中的数据。
        /// <summary>
        /// 纳税人标识，如果是新办户，自动生成纳税人编码
        /// </summary>
        public string rdxx_ID { get; set; }
        /// <summary>
        /// 纳税人识别号/社会统一信用代码
        /// </summary>
        public string sb_ym { get; set; }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 工商名称
        /// </summary>
        public string eg_name { get; set; }
        /// <summary>
        /// 原企业简码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        public string fax { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string postcode { get; set; }
        /// <summary>
        /// Email
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 登记住所（详细地址）
        /// </summary>
        public string address { get; set; }
        /// <summary>
        ///  经营地址（详细地址）
        /// </summary>
        public string jy_address { get; set; }
        /// <summary>
        /// 税务登记证号
        /// </summary>
        public string nsrdj_no { get; set; }
        /// <summary>
        /// 纳税人类别
        /// </summary>
        public string nsrlb { get; set; }
        /// <summary>
        /// 实际执行纳税人名称
        /// </summary>
        public string sjname { get; set; }
        /// <summary>
        /// 纳税人性质
        /// </summary>
        public string nsxydj { get; set; }
        /// <summary>
        /// 注册类型代码
        /// </summary>
        public string zclxcode { get; set; }
        /// <summary>
        /// 行业编码
        /// </summary>
        public string hycode { get; set; }
        /// <summary>
        /// 隶属关系
        /// </summary>
        public string lsgx { get; set; }
        /// <summary>
        /// 经营类型代码
        /// </summary>
        public string jylxcode { get; set; }
        /// <summary>
        /// 基本账户开户许可证编号
        /// </summary>
        public string badj_no { get; set; }
        /// <summary>
        /// 营业范围
        /// </summary>
        public string ysfw { get; set; }
        /// <summary>
        /// 营业范围代码
        /// </summary>
        public string ysfwcode { get; set; }
        /// <summary>
        /// 工商登记证号
        /// </summary>
        public string gsdjz_no { get; set; }
        /// <summary>
        /// 发照日期
        /// </summary>
        public string gsdjz_fzrq { get; set; }
        /// <summary>
        /// 有效期止
        /// </summary>
        public decimal gsdjz_yxq { get; set; }
        /// <summary>
        /// 注册资金(万元)
        /// </summary>
        public string zczj { get; set; }
        /// <summary>
        /// 企业法人
        /// </summary>
        public string qyfr { get; set; }
        /// <summary>
        /// 法人身份证号
        /// </summary>
        public string qyfr_no { get; set; }
        /// <summary>
        /// 法人电话
        /// </summary>
        public string qyfr_tel { get; set; }
        /// <summary>
        /// 开户银行
        /// </summary>
        public string bkname { get; set; }
        /// <summary>
        /// 银行帐号
        /// </summary>
        public string acc_no { get; set; }
        /// <summary>
        /// 办税员
        /// </summary>
        public string bsy { get; set; }
        /// <summary>
        /// 办税员身份证件号码
        /// </summary>
        public string bsy_no { get; set; }
        /// <summary>
        /// 办税员电话
        /// </summary>
        public string bsy_tel { get; set; }
            /// <summary>
        /// 次办税员
        /// </summary>
        public string bsy2 { get; set; }
        /// <summary>
        /// 次办税员身份证件号码
        /// </summary>
        public string bsy2_no { get; set; }
        /// <summary>
        /// 次办税员电话
        /// </summary>
        public string bsy2_tel { get; set; }
        /// <summary>
        /// 预户账户
        /// </summary>
        public string yhzc { get; set; }
        /// <summary>
        /// 总供电局
        /// </summary>
        public string zgwgj { get; set; }
        /// <summary>
        /// 总面积
        /// </summary>
        public string fszl { get; set; }
        /// <summary>
        /// 计税方式
        /// </summary>
        public string js_mode { get; set; }
        /// <summary>
        /// 企业类型
        /// </summary>
        public string qylx { get; set; }
        /// <summary>
        /// 征收方式
        /// </summary>
        public string zzsbfs { get; set; }
        /// <summary>
        /// 上级单位识别号
        /// </summary>
        public string sjdwsb { get; set; }
        /// <summary>
        /// 分包户数
        /// </summary>
        public string fbhs { get; set; }
        /// <summary>
        /// 分包户登记号码
        /// </summary>
        public string fbhscode { get; set; }
        /// <summary>
        /// 申报标志
        /// </summary>
        public string sb_flag { get; set; }
        /// <summary>
        /// 审核标志，1为通过，0表示没有审核
        /// </summary>
        public string sh_flag { get; set; }
        /// <summary>
        /// 录入税务所
        /// </summary>
        public string flag { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string AddUserID { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }
        /// <summary>
        /// 修改者
        /// </summary>
        public string UpdateUserID { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 分管税务所
        /// </summary>
        public string swcode { get; set; }
        /// <summary>
        /// 发票领购方式
        /// </summary>
        public string ysfs { get; set; }
        /// <summary>
        /// 申请时间
        /// </summary>
        public string sq_date { get; set; }
        /// <summary>
        /// 共用的税号
        /// </summary>
        public string shxy_no { get; set; }
        /// <summary>
        /// 扫描二维码（CSID）
        /// </summary>
        public string ewm { get; set; }
        /// <summary>
        /// 营业实际经营范围
        /// </summary>
        public string yfsjfw { get; set; }
        /// <summary>
        /// 分管税务分局
        /// </summary>
        public string tsswcode { get; set; }
        /// <summary>
        /// 控制类型
        /// </summary>
        public string kzlx { get; set; }
        /// <summary>
        /// 委征管分局
        /// </summary>
        public string wzfqy { get; set; }
        /// <summary>
        /// 委征管分局（中文）
        /// </summary>
        public string wzfqyChinese { get; set; }
        /// <summary>
        /// 系统代码
        /// </summary>
        public string syscode { get; set; }
        /// <summary>
        /// 纳税人状态
        /// </summary>
        public string nsrzt { get; set; }
        /// <summary>
        /// 分组
        /// </summary>
        public string usergroup { get; set; }
        /// <summary>
        /// 注销时增加字段，判断是推送注销接口。
        /// </summary>
        public string zxflag { get; set; }
        /// <summary>
        /// 缴纳税日期为空的，注销时需要此值。
        /// </summary>
        public DateTime zxdate { get; set; }
        /// <summary>
        /// 分管税务局，方便和分管税务所进行查询和统计。
        /// </summary>
        public string tsname { get; set; }
        /// <summary>
        /// 主管税务机关代码
        /// </summary>
        public string zgswcode { get; set; }
        /// <summary>
        /// 主管税务机关名称（中文）
        /// </summary>
        public string zgname { get; set; }

        /// <summary>
        /// UUID，GUID格式。
        /// </summary>
        public string uuid
        {
            // This returns the stored value unchanged, which is null when nothing has been
            // assigned.
            get { return _uuid; }
            // The setter stores whatever string it is given. It does not check the GUID format
            // described above, does not trim, and does not generate a value. Null and empty
            // strings are accepted as they are, so any code that relies on the GUID shape has to
            // validate or create the value itself before assigning it.
            set { _uuid = value; }
        }
        public string BGQDM { get; set; }
        public string BSZXJGDM { get; set; }
        public string BSZXJGMC { get; set; }
        public string GD_XM { get; set; }
        public string KP_PERSON { get; set; }
        public string REQUEST_INVOICE_ADDRESS { get; set; }
        public string REQUEST_INVOICE_BANKACCOUNT { get; set; }
        public string REQUEST_INVOICE_BANKNAME { get; set; }
        public string REQUEST_INVOICE_NSRSBH { get; set; }
        public string REQUEST_INVOICE_PERSON { get; set; }
        public string ysmj { get; set; }
        /// <summary>
        /// 检验检疫企业代码 (the code the invoice screens show as the seller's registration number)
        /// </summary>
        public string ECIQEntpCode { get; set; }
    }
}
