using System;

namespace Entities.WM.WZFEntities
{
    /// <summary>
    /// Filing record for a branch's tax refund agency. Each setter raises a change notification
    /// after it stores the value, so a listener always reads the new value.
    /// </summary>
    public class scdb_info : ParentClass
    {
        /// <summary>
        /// 关键字
        /// </summary>
        private string _scdb_ID;
        /// <summary>
        /// 申请日期
        /// </summary>
        private System.DateTime _sq_date;
        /// <summary>
        /// 申报月份（申请月份）
        /// </summary>
        private string _sb_ym;
        /// <summary>
        /// 税源编号
        /// </summary>
        private string _sb_no;
        /// <summary>
        /// 总分机构纳税人登记号
        /// </summary>
        private string _zf_nsrdj_no;
        /// <summary>
        /// 总分机构产品代号
        /// </summary>
        private string _zf_cpcode;
        /// <summary>
        /// 总分机构名称
        /// </summary>
        private string _zf_name;
        /// <summary>
        /// 定向委托开具代开发票之增值税信用代码
        /// </summary>
        private string _wm_dlckxy_no;
        /// <summary>
        /// 代办退税机关之增值税信用代码
        /// </summary>
        private string _dbtsxy_no;
        /// <summary>
        /// 代办退税日期(成为有效日期)
        /// </summary>
        private System.DateTime _dbtsbb_date;
        /// <summary>
        /// 银行名称
        /// </summary>
        private string _bkname;
        /// <summary>
        /// 银行账号
        /// </summary>
        private string _acc_no;
        /// <summary>
        /// 确认标志（申请类型）1-企业申请 2-客户申请 3-银行申请
        /// </summary>
        private string _lc_type;
        /// <summary>
        /// 申请受理标志（第一个标志申报成功）1标志申报成功 2标志汇算清缴 3 标志后续信息导入成功
        /// </summary>
        private string _sb_flag;
        /// <summary>
        /// 审核标志（确认完成时间）
        /// </summary>
        private string _sh_flag;
        /// <summary>
        /// 创建时间
        /// </summary>
        private string _AddTime;
        /// <summary>
        /// 标志（主动配置BDZ02201611071423578001）
        /// </summary>
        private string _flag;
        /// <summary>
        /// 更新时间
        /// </summary>
        private string _UpdateTime;
        /// <summary>
        /// 客户信息ID
        /// </summary>
        private string _khxx_ID;
        /// <summary>
        /// 纳税人扩展信息ID
        /// </summary>
        private string _view_ID;
        /// <summary>
        /// 地方分支机构纳税人登记号
        /// </summary>
        private string _nsrdj_no;
        /// <summary>
        /// 受理地区划
        /// </summary>
        private string _areacode;
        /// <summary>
        /// 地方分支机构编码
        /// </summary>
        private string _cpcode;
        /// <summary>
        /// 地方分支机构名称
        /// </summary>
        private string _name;
        /// <summary>
        /// 定向委托开具代开发票之地方退税机关增值税信用代码
        /// </summary>
        private string _shxy_no;


        #region 模型属性
        /// <summary>
        /// 关键字
        /// </summary>
        [Property("Key")]
        public string ScdbId
        {
            get { return _scdb_ID; }
            // The notification carries the backing field name ("_scdb_ID"), not the property name.
            // Listeners must match on that string, and every setter below follows the same
            // pattern.
            set { _scdb_ID = value; NotifyPropertyChanged("_scdb_ID"); }
        }
        /// <summary>
        /// 申请日期
        /// </summary>
        public System.DateTime sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; NotifyPropertyChanged("_sq_date"); }
        }
        /// <summary>
        /// 申报月份（申请月份）
        /// </summary>
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; NotifyPropertyChanged("_sb_ym"); }
        }
        /// <summary>
        /// 税源编号
        /// </summary>
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("_sb_no"); }
        }
        /// <summary>
        /// 总分机构纳税人登记号
        /// </summary>
        public string zf_nsrdj_no
        {
            get { return _zf_nsrdj_no; }
            set { _zf_nsrdj_no = value; NotifyPropertyChanged("_zf_nsrdj_no"); }
        }
        /// <summary>
        /// 总分机构产品代号
        /// </summary>
        public string zf_cpcode
        {
            get { return _zf_cpcode; }
            set { _zf_cpcode = value; NotifyPropertyChanged("_zf_cpcode"); }
        }
        /// <summary>
        /// 总分机构名称
        /// </summary>
        public string zf_name
        {
            get { return _zf_name; }
            set { _zf_name = value; NotifyPropertyChanged("_zf_name"); }
        }
        /// <summary>
        /// 定向委托开具代开发票之增值税信用代码
        /// </summary>
        public string wm_dlckxy_no
        {
            get { return _wm_dlckxy_no; }
            set { _wm_dlckxy_no = value; NotifyPropertyChanged("_wm_dlckxy_no"); }
        }
        /// <summary>
        /// 代办退税机关之增值税信用代码
        /// </summary>
        public string dbtsxy_no
        {
            get { return _dbtsxy_no; }
            set { _dbtsxy_no = value; NotifyPropertyChanged("_dbtsxy_no"); }
        }
        /// <summary>
        /// 代办退税日期(成为有效日期)
        /// </summary>
        public System.DateTime dbtsbb_date
        {
            get { return _dbtsbb_date; }
            set { _dbtsbb_date = value; NotifyPropertyChanged("_dbtsbb_date"); }
        }
        /// <summary>
        /// 银行名称
        /// </summary>
        public string bkname
        {
            get { return _bkname; }
            set { _bkname = value; NotifyPropertyChanged("_bkname"); }
        }
        /// <summary>
        /// 银行账号
        /// </summary>
        public string acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; NotifyPropertyChanged("_acc_no"); }
        }
        /// <summary>
        /// 确认标志（申请类型）1-企业申请 2-客户申请 3-银行申请
        /// </summary>
        public string lc_type
        {
            get { return _lc_type; }
            set { _lc_type = value; NotifyPropertyChanged("_lc_type"); }
        }
        /// <summary>
        /// 申请受理标志（第一个标志申报成功）1标志申报成功 2标志汇算清缴 3 标志后续信息导入成功
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("_sb_flag"); }
        }
        /// <summary>
        /// 审核标志（确认完成时间）
        /// </summary>
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("_sh_flag"); }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; NotifyPropertyChanged("_AddTime"); }
        }
        /// <summary>
        /// 标志（主动配置BDZ02201611071423578001）
        /// </summary>
        public string Flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("_flag"); }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("_UpdateTime"); }
        }
        /// <summary>
        /// 客户信息ID
        /// </summary>
        public string khxx_ID
        {
            get { return _khxx_ID; }
            set { _khxx_ID = value; NotifyPropertyChanged("_khxx_ID"); }
        }
        /// <summary>
        /// 纳税人扩展信息ID
        /// </summary>
        public string view_ID
        {
            get { return _view_ID; }
            set { _view_ID = value; NotifyPropertyChanged("_view_ID"); }
        }
        /// <summary>
        /// 地方分支机构纳税人登记号
        /// </summary>
        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; NotifyPropertyChanged("_nsrdj_no"); }
        }
        /// <summary>
        /// 受理地区划
        /// </summary>
        public string areacode
        {
            get { return _areacode; }
            set { _areacode = value; NotifyPropertyChanged("_areacode"); }
        }
        /// <summary>
        /// 地方分支机构编码
        /// </summary>
        public string cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; NotifyPropertyChanged("_cpcode"); }
        }
        /// <summary>
        /// 地方分支机构名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("_name"); }
        }
        /// <summary>
        /// 定向委托开具代开发票之地方退税机关增值税信用代码
        /// </summary>
        public string shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; NotifyPropertyChanged("_shxy_no"); }
        }

        #endregion


    }
}
