using System;
using System.Windows.Forms;
using Entities;
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// 平台实体定义
    /// </summary>
    public class SystemInfoEntities
    {
        #region 系统资料实体

        /// <summary>
        /// Nested inside SystemInfoEntities, so outside code names it as
        /// SystemInfoEntities.SystemInfoEntity. Every field starts at its type default until set:
        /// strings are null, ints and the decimal are 0, and DateTime fields are DateTime.MinValue.
        /// So an unset date cannot be told apart from a stored MinValue.
        /// </summary>
        public class SystemInfoEntity
        {
            /// <summary>image files of the printed feedback report (title, seal, company icon, system icon; 034 IntegrationPlatViewModel.RefreshAndFeedback)</summary>
            public string SysTitleImg, SysSealImg, CustomIconImg, SysIconImg;
            private string yhlx;
            private string cpcode;
            private string nsrdj_no;
            private string jsjdj_no;
            private string cpname;
            private string address;
            private string postcode;
            private string cwfzr;
            private string bsy;
            private string tel;
            private string fax;
            private string email;
            private string tsdjz_no;
            /// <summary>
            /// Stays DateTime.MinValue (0001-01-01) until assigned. Code that tests for "no date"
            /// has to compare against that value, because a DateTime cannot be null.
            /// </summary>
            private DateTime tsdjz_fzrq;
            private int bgd_mth;
            private int yqshts;
            private string ts_mode;
            private string nsrlb;
            private string js_mode;
            private string jl_mode;
            private string flglcd;
            private string gsl_set;
            private string bkcode;
            private string bkname;
            private string acc_no;
            private string fbhs;
            private string fbsb;
            private string sb_version;
            private string sh_version;
            private string sjcode;
            private string sjname;
            private string sb_ym;
            /// <summary>
            /// A decimal, so rates are held exactly, with no binary rounding. It stays 0 when
            /// unset, which looks the same as a real zero rate.
            /// </summary>
            private decimal zssl;
            private DateTime bgdtz_date;
            private string note;
            private string serial_no;
            private string cm_version;
            private string is_regist;
            private string AddUserID;
            private string AddTime;
            private string UpdateUserID;
            private string UpdateTime;
            private string sbbz;
            private string fqms_flag;
            private string fqms_date;
            private string dzbq_mdt;
            private string xxbq_mdt;
            private string cksh_flag;
            /// <summary>
            /// Unset start and end times are both DateTime.MinValue. Nothing here checks that the
            /// start comes before the end.
            /// </summary>
            private DateTime cksh_st;
            private DateTime cksh_end;
            /// <summary>
            /// The flag and both window dates can all only be written. Nothing in this class ties
            /// the dates to the flag.
            /// </summary>
            private string fqlsl_flag;
            private DateTime fqlsl_st;
            private DateTime fqlsl_end;
            private string wzhqy;
            private string shxy_no;
            private string ewm;

            public string Yhlx
            {
                get { return yhlx; }
                set { this.yhlx = value; }
            }

            /// <summary>
            /// 企业代码
            /// </summary>
            public string Cpcode
            {
                set { this.cpcode = value; }
                get { return this.cpcode; }
            }

            /// <summary>
            /// The signed-in company of this session (011 IntelligentReportDataCheckLogic.Nssbvat): CPCODE is this
            /// record's company code; YCPCPCODE, the company code of a remote declaration, is empty until set.
            /// </summary>
            public LoginSessionInfo CurrentLoginSession
            {
                get { return new LoginSessionInfo { CPCODE = this.cpcode, YCPCPCODE = this.ycpcpcode }; }
            }
            private string ycpcpcode = string.Empty;

            public class LoginSessionInfo
            {
                public string CPCODE { get; set; }
                public string YCPCPCODE { get; set; }
            }

            /// <summary>
            /// 税务登记号
            /// </summary>
            public string Nsrdj_no
            {
                set { this.nsrdj_no = value; }
                get { return this.nsrdj_no; }
            }

            /// <summary>
            /// 经济登记号
            /// </summary>
            public string Jsjdj_no
            {
                set { this.jsjdj_no = value; }
                get { return this.jsjdj_no; }
            }
            /// <summary>
            /// 企业名称
            /// </summary>
            public string Cpname
            {
                get { return cpname; }
                set { this.cpname = value; }
            }

            /// <summary>Carrier business code and name (read by TelriRix's customs message download).</summary>
            public string CarrierBusinessCode { get; set; }

            public string CarrierBusinessName { get; set; }

            /// <summary>
            /// 详细地址
            /// </summary>
            public string Address
            {
                get { return address; }
                set { this.address = value; }
            }

            /// <summary>
            /// 邮编
            /// </summary>
            public string Postcode
            {
                set { this.postcode = value; }
                get { return this.postcode; }
            }

            /// <summary>
            /// 财务负责人
            /// </summary>
            public string Cwfzr
            {
                set { this.cwfzr = value; }
                get { return this.cwfzr; }
            }

            /// <summary>
            /// 办税员
            /// </summary>
            public string Bsy
            {
                get { return bsy; }
                set { this.bsy = value; }
            }

            /// <summary>
            /// 联系电话
            /// </summary>
            public string Tel
            {
                set { this.tel = value; }
                get { return this.tel; }
            }

            /// <summary>
            /// 传真号码
            /// </summary>
            public string Fax
            {
                set { this.fax = value; }
                get { return this.fax; }
            }

            /// <summary>
            /// 邮箱
            /// </summary>
            public string Email
            {
                set { this.email = value; }
                get { return this.email; }
            }

            /// <summary>
            /// 税务登记证号
            /// </summary>
            public string Tsdjz_no
            {
                get { return tsdjz_no; }
                set { this.tsdjz_no = value; }
            }

            /// <summary>
            /// 税务登记发证日期
            /// </summary>
            public DateTime Tsdjz_fzrq
            {
                set { this.tsdjz_fzrq = value; }
                get { return this.tsdjz_fzrq; }
            }

            /// <summary>
            /// 报告单月份
            /// </summary>
            public int Bgd_mth
            {
                // An int. It stays 0 until set, and no range is enforced, so any int is
                // accepted, including month values outside 1 to 12.
                get { return bgd_mth; }
                set { this.bgd_mth = value; }
            }

            /// <summary>
            /// 预缺时审核人数
            /// </summary>
            public int Yqshts
            {
                // Any int is accepted, including negative values. It is 0 when never set.
                set { this.yqshts = value; }
                get { return this.yqshts; }
            }

            /// <summary>
            /// 提交方式
            /// </summary>
            public string Ts_mode
            {
                set { this.ts_mode = value; }
                get { return this.ts_mode; }
            }

            /// <summary>
            /// 纳税企业类别
            /// </summary>
            public string Nsrlb
            {
                set { this.nsrlb = value; }
                get { return this.nsrlb; }
            }

            /// <summary>
            /// 缴库方式
            /// </summary>
            public string Js_mode
            {
                set { this.js_mode = value; }
                get { return this.js_mode; }
            }

            /// <summary>
            /// 纳税交库方式
            /// </summary>
            public string Jl_mode
            {
                get { return jl_mode; }
                set { this.jl_mode = value; }
            }

            /// <summary>
            /// 【先进制造】类测试
            /// </summary>
            public string Flglcd
            {
                set { this.flglcd = value; }
                get { return this.flglcd; }
            }

            /// <summary>
            /// 关税录入方式
            /// </summary>
            public string Gsl_set
            {
                get { return gsl_set; }
                set { this.gsl_set = value; }
            }

            /// <summary>
            /// 开户行编码
            /// </summary>
            public string Bkcode
            {
                set { this.bkcode = value; }
                get { return this.bkcode; }
            }

            /// <summary>
            /// 开户行名称
            /// </summary>
            public string Bkname
            {
                get { return bkname; }
                set { this.bkname = value; }
            }

            /// <summary>
            /// 账号  
            /// </summary>
            public string Acc_no
            {
                set { this.acc_no = value; }
                get { return this.acc_no; }
            }

            /// <summary>
            /// 反报核商
            /// </summary>
            public string Fbhs
            {
                get { return fbhs; }
                set { this.fbhs = value; }
            }

            /// <summary>
            /// 反报审标
            /// </summary>
            public string Fbsb
            {
                get { return fbsb; }
                set { this.fbsb = value; }
            }

            /// <summary>
            /// 申报版本
            /// </summary>
            public string Sb_version
            {
                set { this.sb_version = value; }
                get { return this.sb_version; }
            }

            /// <summary>
            /// 审核版本
            /// </summary>
            public string Sh_version
            {
                set { this.sh_version = value; }
                get { return this.sh_version; }
            }

            /// <summary>
            /// 税局代码
            /// </summary>
            public string Sjcode
            {
                get { return sjcode; }
                set { this.sjcode = value; }
            }

            /// <summary>
            /// 税局名称
            /// </summary>
            public string Sjname
            {
                set { this.sjname = value; }
                get { return this.sjname; }
            }

            /// <summary>
            /// 最近申报所属月
            /// </summary>
            public string Sb_ym
            {
                // Held as a string, so the year-month format is not checked here.
                set { this.sb_ym = value; }
                get { return this.sb_ym; }
            }

            /// <summary>
            /// 征收率
            /// </summary>
            public decimal Zssl
            {
                get { return zssl; }
                set { this.zssl = value; }
            }

            /// <summary>
            /// 最近报告单调整日本
            /// </summary>
            public DateTime Bgdtz_date
            {
                set { this.bgdtz_date = value; }
                get { return this.bgdtz_date; }
            }

            /// <summary>
            /// 备注
            /// </summary>
            public string Note
            {
                set { this.note = value; }
                get { return this.note; }
            }

            /// <summary>
            /// 单机申报识别码 
            /// </summary>
            public string Serial_no
            {
                set { this.serial_no = value; }
                get { return this.serial_no; }
            }

            /// <summary>
            /// 程序版本号 
            /// </summary>
            public string Cm_version
            {
                get { return cm_version; }
                set { this.cm_version = value; }
            }

            /// <summary>
            /// 注册标志[Y:注册],[N:未注册]
            /// </summary>
            public string Is_regist
            {
                // The summary names Y and N, but the setter accepts any string or null
                // unchanged.
                get { return is_regist; }
                set { this.is_regist = value; }
            }

            /// <summary>
            /// 新增人ID
            /// </summary>
            public string AddUserID1
            {
                // The property carries a 1 suffix because the private field already uses the name
                // AddUserID, and a class cannot have two members with the same name. Renaming
                // either one breaks every caller that uses the other.
                get { return AddUserID; }
                set { this.AddUserID = value; }
            }

            /// <summary>
            /// 最后一次提交日期
            /// </summary>
            public string AddTime1
            {
                // AddTime is kept as a string, not a DateTime, so no parsing or format check
                // happens here. Whatever text is assigned is returned unchanged.
                set { this.AddTime = value; }
                get { return this.AddTime; }
            }

            /// <summary>
            /// 修改人ID
            /// </summary>
            public string UpdateUserID1
            {
                get { return UpdateUserID; }
                set { this.UpdateUserID = value; }
            }

            /// <summary>
            /// 修改日期
            /// </summary>
            public string UpdateTime1
            {
                // A string like AddTime1. The value is stored as given and is
                // never parsed.
                get { return UpdateTime; }
                set { this.UpdateTime = value; }
            }

            /// <summary>
            /// 申报包成功标志
            /// </summary>
            public string Sbbz
            {
                get { return sbbz; }
                set { this.sbbz = value; }
            }

            /// <summary>
            /// 是否签名
            /// </summary>
            public string Fqms_flag
            {
                get { return fqms_flag; }
                set { this.fqms_flag = value; }
            }

            /// <summary>
            /// 上次离柜时间
            /// </summary>
            public string Fqms_date
            {
                // Held as a string, so any text is accepted, and the value is not checked as a
                // date.
                set { this.fqms_date = value; }
                get { return this.fqms_date; }
            }

            /// <summary>
            /// 电子报表时间
            /// </summary>
            public string Dzbq_mdt
            {
                set { this.dzbq_mdt = value; }
                get { return this.dzbq_mdt; }
            }

            /// <summary>
            /// 详细报表时间
            /// </summary>
            public string Xxbq_mdt
            {
                get { return xxbq_mdt; }
                set { this.xxbq_mdt = value; }
            }


            /// <summary>
            /// 离柜审核
            /// </summary>
            public string Cksh_flag
            {
                set { this.cksh_flag = value; }
                get { return this.cksh_flag; }
            }

            /// <summary>
            /// 离柜审核开始时间
            /// </summary>
            public DateTime Cksh_st
            {
                set { this.cksh_st = value; }
                get { return this.cksh_st; }
            }

            /// <summary>
            /// 离柜审核结束时间
            /// </summary>
            public DateTime Cksh_end
            {
                get { return cksh_end; }
                set { this.cksh_end = value; }
            }

            /// <summary>
            /// 不启用离柜申报审核
            /// </summary>
            public string Fqlsl_flag
            {
                get { return fqlsl_flag; }
                set { this.fqlsl_flag = value; }
            }

            /// <summary>
            /// 不启用离柜申报审核开始日期
            /// </summary>
            public DateTime Fqlsl_st
            {
                // It stays DateTime.MinValue if never set.
                get { return fqlsl_st; }
                set { this.fqlsl_st = value; }
            }

            /// <summary>
            /// 不启用离柜申报审核结束日期
            /// </summary>
            public DateTime Fqlsl_end
            {
                // Nothing here checks it against Fqlsl_st.
                get { return fqlsl_end; }
                set { this.fqlsl_end = value; }
            }

            /// <summary>
            /// 外资合情形
            /// </summary>
            public string Wzhqy
            {
                set { this.wzhqy = value; }
                get { return this.wzhqy; }
            }


            /// <summary>
            /// 社会兴用代码
            /// </summary>
            public string Shxy_no
            {
                set { this.shxy_no = value; }
                get { return this.shxy_no; }
            }

            /// <summary>
            /// 二唯码
            /// </summary>
            public string Ewm
            {
                set { this.ewm = value; }
                get { return this.ewm; }
            }

            /// <summary>
            /// 系统ID
            /// </summary>
            private string _uuid;
            /// <summary>
            /// This is the only property whose getter is written before its setter, and the only
            /// one in lower case. Callers must use the exact lower-case name uuid, because C# names
            /// are case-sensitive.
            /// </summary>
            public string uuid
            {
                // Returns null until a value is assigned, since nothing here sets a default.
                get { return this._uuid; }
                set { this._uuid = value; }
            }

            public string SkpShxyNo { get; set; }
            public string SkpShxyNo_3 { get; set; }
            public string Maxverid { get; set; }
            public string ComputerName { get; set; }
            public string DataBasePath { get; set; }
            public string Swjg_dm { get; set; }
            public string Swjg_mc { get; set; }
            public string Version { get; set; }
            public string Xxwh_rybm { get; set; }
            public string Xxwh_rymc { get; set; }
            public string Baseurl { get; set; }
            public string Faurl { get; set; }
            public string Key { get; set; }
            public string HostIP { get; set; }
            public string HostPort { get; set; }

            /// <summary>
            /// Value of the property of the given name (callers index the record by column name);
            /// null when the record has no property of that name.
            /// </summary>
            public object this[string name]
            {
                get
                {
                    System.Reflection.PropertyInfo property = GetType().GetProperty(name);
                    return property == null ? null : property.GetValue(this, null);
                }
            }
        }
        #endregion
    }
}
