using System;


namespace Entities.PlatFormEntities
{
    /// <summary>
    /// The outer class only serves as a container, so callers name the record as
    /// SystemInfoEntities.SystemInfoEntity. Nothing is stored on the outer class itself.
    /// </summary>
    public class SystemInfoEntities
    {
        /// <summary>
        /// 税控系统单位信息
        /// </summary>
        public class SystemInfoEntity
        {
            /// <summary>
            /// The constructor sets nothing. A new record holds null in every string, 0 in
            /// ReportMonth and PendingDeclarationCount, 0 in CollectionRate, and DateTime.MinValue
            /// in every date. A reader cannot tell an unset value from a real zero or from the
            /// earliest date.
            /// </summary>
            public SystemInfoEntity()
            { }
            /// <summary>
            /// 税控类型 11：开票机 12：金税盘 21：报税盘
            /// </summary>
            public string UserType { get; set; }
            /// <summary>
            /// 厂商代码
            /// </summary>
            public string Cpcode { get; set; }
            /// <summary>
            /// 纳税人代码
            /// </summary>
            public string TaxpayerRegistrationNo { get; set; }
            /// <summary>
            /// 金税机校验登记号
            /// </summary>
            public string SecondaryRegistrationNo { get; set; }
            /// <summary>
            /// 厂商名称
            /// </summary>
            public string Cpname { get; set; }
            /// <summary>
            /// 单位地址
            /// </summary>
            public string Address { get; set; }
            /// <summary>
            /// 邮编
            /// </summary>
            public string Postcode { get; set; }
            /// <summary>
            /// 财务负责人
            /// </summary>
            public string ResponsiblePerson { get; set; }
            /// <summary>
            /// 办税员
            /// </summary>
            public string BusinessCode { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string Tel { get; set; }
            /// <summary>
            /// 传真
            /// </summary>
            public string Fax { get; set; }
            /// <summary>
            /// E-mail
            /// </summary>
            public string Email { get; set; }
            /// <summary>
            /// 通行票证领购簿编号
            /// </summary>
            public string SubmissionRegistrationNo { get; set; }
            /// <summary>
            /// 通行票证发证日期
            /// </summary>
            public DateTime SubmissionIssueDate { get; set; }
            /// <summary>
            /// 变更单格式月
            /// </summary>
            public int ReportMonth { get; set; }
            /// <summary>
            /// 金税机结算运营商家
            /// </summary>
            public int PendingDeclarationCount { get; set; }
            /// <summary>
            /// 通行票证的运营商家
            /// </summary>
            public string Ts_mode { get; set; }
            /// <summary>
            /// 1 一般纳税人 17 小规模纳税人
            /// </summary>
            public string TaxpayerCategory { get; set; }
            /// <summary>
            /// 与金税IC卡底层交互：
            /// 0 为普通方式 通过格式转换与金税IC卡
            /// 1为直接方式 通过命令字直接操作(只有是新 金税机支持)
            /// </summary>
            public string Js_mode { get; set; }
            /// <summary>
            /// 与金税V2.0卡底层交互
            /// NULL为不选择
            /// 0 为普通方式 通过格式转换与金税V2.0卡
            /// 总写为1.
            /// </summary>
            public string Jl_mode { get; set; }
            /// <summary>
            /// 发行管理设备的身份：
            /// 0 表示是第一张卡，Ykwojial=57601
            /// 1 表示是第二张卡，Ykwojial=57601
            /// </summary>
            public string InvoiceLockFlag { get; set; }
            /// <summary>
            /// 金税管理员密码设备的身份：
            /// 12 表示是有服务器部分的盘，值从12开始
            /// 22 表示是无服务器部分的盘 ，值从22开始
            /// </summary>
            public string Gsl_set { get; set; }
            /// <summary>
            /// 开户行编码
            /// </summary>
            public string Bkcode { get; set; }
            /// <summary>
            /// 开户行
            /// </summary>
            public string Bkname { get; set; }
            /// <summary>
            /// 银行账号
            /// </summary>
            public string Acc_no { get; set; }
            /// <summary>
            /// 防伪税控国产化项目名称
            /// </summary>
            public string IssuanceCount { get; set; }
            /// <summary>
            /// 防伪税控国产化加密项目名称
            /// </summary>
            public string IssuanceBatch { get; set; }
            /// <summary>
            /// This version field and the next one are free strings with no set format. Any
            /// comparison between versions has to be done by the code that reads them.
            /// </summary>
            public string Sb_version { get; set; }
            public string Sh_version { get; set; }
            /// <summary>
            /// 商家的代码
            /// </summary>
            public string Sjcode { get; set; }
            /// <summary>
            /// 商家的明
            /// </summary>
            public string Sjname { get; set; }
            /// <summary>
            /// 上报月格式
            /// </summary>
            public string DeclarationPeriod { get; set; }
            /// <summary>
            /// 增票数量
            /// </summary>
            public Decimal CollectionRate { get; set; }
            /// <summary>
            /// 填 ,格式为 月-日 如：11-30
            /// </summary>
            public DateTime Bgdtz_date { get; set; }
            /// <summary>
            /// 税控系统单位备注
            /// </summary>
            public string Note { get; set; }
            /// <summary>
            /// 通行证编码
            /// </summary>
            public string Serial_no { get; set; }
            /// <summary>
            /// 厂家版本 此字段废弃
            /// </summary>
            public string Cm_version { get; set; }
            /// <summary>
            /// 是否要监测注册表
            /// </summary>
            public string Is_regist { get; set; }
            /// <summary>
            /// 之前开具发票用户ID
            /// </summary>
            public string AddUserID1 { get; set; }
            /// <summary>
            /// 添加日期 之前开具
            /// </summary>
            public string AddTime1 { get; set; }
            /// <summary>
            /// 修改人编码 之前开具
            /// </summary>
            public string UpdateUserID1 { get; set; }
            /// <summary>
            /// 修改时间 之前开具
            /// </summary>
            public string UpdateTime1 { get; set; }
            /// <summary>
            /// 身份标志(1.发票代开比例审核 2.发票管理 3.发票申请)
            /// </summary>
            public string DeclarationFlag { get; set; }
            /// <summary>
            /// 防伪税控国产化发票类型
            /// </summary>
            public string Fqms_flag { get; set; }
            /// <summary>
            /// 防伪税控国产化发票电子底账
            /// 判断是否有服务模块
            /// </summary>
            public string Fqms_date { get; set; }
            /// <summary>
            /// 电子底账上报模式
            /// </summary>
            public string ElectronicStampDate { get; set; }
            /// <summary>
            /// 校验库存上报模式
            /// </summary>
            public string InformationStampDate { get; set; }
            /// <summary>
            /// 抄税防伪税控国产化发票类型
            /// </summary>
            public string Cksh_flag { get; set; }
            /// <summary>
            /// 抄税时间从
            /// </summary>
            public DateTime CheckStart { get; set; }
            /// <summary>
            /// 抄税时间到
            /// </summary>
            public DateTime Cksh_end { get; set; }
            /// <summary>
            /// 发票流水号查询防伪税国产化发票类型
            /// </summary>
            public string Fqlsl_flag { get; set; }
            /// <summary>
            /// 发票流水号查询起止日期从
            /// </summary>
            public DateTime InvoiceQuotaStart { get; set; }
            /// <summary>
            /// 发票流水号查询起止日期到
            /// </summary>
            public DateTime Fqlsl_end { get; set; }
            /// <summary>
            /// 全网货物编码
            /// </summary>
            public string OperatorName { get; set; }
            /// <summary>
            /// This property is a plain string, and the record does not check its length or format.
            /// An empty or null value is stored just as it is given.
            /// </summary>
            public string CreditCode { get; set; }
            /// <summary>
            /// 二卡二机模式 0单机；1双机
            /// </summary>
            public string QrCode { get; set; }
            /// <summary>
            /// 设备uuid
            /// </summary>
            public string uuid { get; set; }
        }
    }
}
