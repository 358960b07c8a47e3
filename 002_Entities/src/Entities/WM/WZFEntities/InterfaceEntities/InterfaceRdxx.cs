namespace Entities.WM.WZFEntities.InterfaceEntities
{
    /// <summary>
    /// 征收系统读取定税信息查询请求参数
    /// </summary>
    public class InterfaceQueryRdxx
    {
        /// <summary>
        /// 客户信息ID（纳税人识别号）   
        /// </summary>
        public string khxxID { get; set; }

        /// <summary>
        /// 服务代码
        /// </summary>
        public string viewID { get; set; }

        /// <summary>
        /// 普票平台编号
        /// </summary>
        public string method { get; set; }
    }

    /// <summary>
    /// 征收系统读取定税信息返回信息
    /// </summary>
    public class InterfaceReturnRdxxInfo : InterfaceQueryRdxx
    {
        /// <summary>
        /// 人打信息处理状态
        /// </summary>
        public string rdxxFlag;

        /// <summary>
        /// 务提单编处理状态
        /// </summary>
        public string wtdbFlag;

        /// <summary>
        /// 系统定税信息
        /// </summary>
        public InterfaceReturnRdxxData xttsRdxx;

        /// <summary>
        /// 系统定税信息_申报主键
        /// </summary>
        public string rdxxSbId;
    }

    /// <summary>
    /// 征收系统读取定税信息返回信息
    /// </summary>
    public class InterfaceReturnRdxxData
    {
        /// <summary>
        /// 银行账号
        /// </summary>
        public string accNo;

        /// <summary>
        /// 账地址
        /// </summary>
        public string address;

        /// <summary>
        /// 库分局
        /// </summary>
        public string badjNo;

        /// <summary>
        /// 行开户行
        /// </summary>
        public string bkname;

        /// <summary>
        /// 联系人
        /// </summary>
        public string bsy;

        /// <summary>
        /// 联系人证件号
        /// </summary>
        public string bsyNo;

        /// <summary>
        /// 联系人电话
        /// </summary>
        public string bsyTel;

        /// <summary>
        /// 联系人2
        /// </summary>
        public string bsy2;

        /// <summary>
        /// 联系人证件号2
        /// </summary>
        public string bsy2No;

        /// <summary>
        /// 联系人电话2
        /// </summary>
        public string bsy2Tel;

        /// <summary>
        /// 行业细类
        /// </summary>
        public string cpcode;

        /// <summary>
        /// 英文名
        /// </summary>
        public string egName;

        /// <summary>
        /// 子邮箱
        /// </summary>
        public string email;

        /// <summary>
        /// 传真
        /// </summary>
        public string fax;

        /// <summary>
        /// 分行管理机构
        /// </summary>
        public string fbhs;

        /// <summary>
        /// 分行行业细类
        /// </summary>
        public string fbhscode;

        /// <summary>
        /// 册所登记地
        /// </summary>
        public string fszl;

        /// <summary>
        /// 册系统登记日期
        /// </summary>
        public string gsdjzFzrq;

        /// <summary>
        /// 发证号
        /// </summary>
        public string gsdjzNo;

        /// <summary>
        /// 发证有效期至
        /// </summary>
        public string gsdjzYxq;

        /// <summary>
        /// 业执照记的行业
        /// </summary>
        public string hycode;

        /// <summary>
        /// 结算方式
        /// </summary>
        public string jsMode;

        /// <summary>
        /// 单经营地
        /// </summary>
        public string jyAddress;

        /// <summary>
        /// 纳税〕人名称
        /// </summary>
        public string name;

        /// <summary>
        /// 物〕登记注证
        /// </summary>
        public string nsrdjNo;

        /// <summary>
        /// 纳税人业别
        /// </summary>
        public string nsrlb;

        /// <summary>
        /// 邮编
        /// </summary>
        public string postcode;

        /// <summary>
        /// 法定代表人
        /// </summary>
        public string qyfr;

        /// <summary>
        /// 法定代表人证件号
        /// </summary>
        public string qyfrNo;

        /// <summary>
        /// 法联系电话及移动电话
        /// </summary>
        public string qyfrTel;

        /// <summary>
        /// 经济类型部
        /// </summary>
        public string qylx;

        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string shxyNo;

        /// <summary>
        /// 系统内联 代征单位 申报（玄武门、宝鼎、门外税源）
        /// </summary>
        public string sjdwsb;

        /// <summary>
        /// 申请日期
        /// </summary>
        public string sqDate;

        /// <summary>
        /// 税务部门
        /// </summary>
        public string swcode;

        /// <summary>
        /// 税源编码
        /// </summary>
        public string syscode;

        /// <summary>
        /// 定经营 电话
        /// </summary>
        public string tel;

        /// <summary>
        /// 移动互联网服务
        /// </summary>
        public string yfsjfw;

        /// <summary>
        /// 增字号
        /// </summary>
        public string yhzc;

        /// <summary>
        /// 一分支机构
        /// </summary>
        public string ysfs;

        /// <summary>
        /// 征经营范围
        /// </summary>
        public string ysfw;

        /// <summary>
        /// 征行业
        /// </summary>
        public string ysfwcode;

        /// <summary>
        /// 注册类型代码（国家标准）
        /// </summary>
        public string zclxcode;

        /// <summary>
        /// 注册资本金
        /// </summary>
        public string zczj;

        /// <summary>
        /// 注币国家(地区)
        /// </summary>
        public string zgwgj;

        /// <summary>
        /// 注册版主管税务
        /// </summary>
        public string zzsbfs;

        /// <summary>
        /// 登记类型
        /// </summary>
        public string jylxcode;

        /// <summary>
        /// 林所有者
        /// </summary>
        public string lsgx;

        /// <summary>
        /// 生人 〈物〉 代征单位
        /// </summary>
        public string sjname;

        /// <summary>
        /// 貌主管税务
        /// </summary>
        public string tsswcode;

        /// <summary>
        /// 联 纳税人性质
        /// </summary>
        public string nsxydj;

        /// <summary>
        /// 标志
        /// </summary>
        public string flag;

        /// <summary>
        /// 是否曾经申报
        /// </summary>
        public string sbFlag;

        /// <summary>
        /// 是否曾经三方认定
        /// </summary>
        public string shFlag;

    }
}
