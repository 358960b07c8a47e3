using System;
namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Agreement record for a freight forwarder. Every setter raises a change notice, so views
    /// bound to an instance see each assignment as it happens.
    /// </summary>
    public class hdxy : ParentClass
    {
        private string _hdxy_id;
        private string _xy_no;
        private string _xy_mc;
        private string _hd_mc; 
        private string _wtf;
        private string _stf;
        private DateTime? _qd_date;
        private DateTime? _st_date;
        private DateTime? _end_date;
        private string _nsrdj_no;
        private decimal _amt;
        private string _sqr;
        private DateTime? _sq_date;
        private string _cjr;
        private DateTime? _cj_date;
        private string _spr;
        private DateTime? _sp_date;
        private string _spyj;
        private string _sp_flag;
        private string _op_user;
        private DateTime? _op_date;
        private string _tz_user;
        private DateTime? _tz_date;
        private string _note;
        private string _flag;
        private string _hdgs_id; 
        /// <summary>
        /// ID
        /// </summary>
        [Property("Key")]
        public string hdxy_id
        {
            get { return _hdxy_id; }
            // The notice is raised on every assignment, even when the new value equals the old
            // one, so listeners may refresh with nothing changed.
            set { _hdxy_id = value; NotifyPropertyChanged("hdxy_id"); }
        }
        /// <summary>
        /// 合作协议编码
        /// </summary>
        public string xy_no
        {
            get { return _xy_no; }
            set { _xy_no = value; NotifyPropertyChanged("xy_no"); }
        }
        /// <summary>
        /// 合作协议名称
        /// </summary>
        public string xy_mc
        {
            get { return _xy_mc; }
            set { _xy_mc = value; NotifyPropertyChanged("xy_mc"); }
        }
        /// <summary>
        /// 货代名称
        /// </summary>
        public string hd_mc
        {
            // hd_mc stores and announces "hd_mc". Any listener that filters on a name must
            // use that string, so keep it in step with the field if either is renamed.
            get { return _hd_mc; }
            set { _hd_mc = value; NotifyPropertyChanged("hd_mc"); }
        } 
        /// <summary>
        /// 委托方
        /// </summary>
        public string wtf
        {
            get { return _wtf; }
            set { _wtf = value; NotifyPropertyChanged("wtf"); }
        }
        /// <summary>
        /// 受托方
        /// </summary>
        public string stf
        {
            get { return _stf; }
            set { _stf = value; NotifyPropertyChanged("stf"); }
        }
        /// <summary>
        /// 签定日期
        /// </summary>
        public DateTime? qd_date
        {
            // The signing, start and end dates are nullable, so an unset date stays null instead
            // of becoming DateTime.MinValue.
            get { return _qd_date; }
            set { _qd_date = value; NotifyPropertyChanged("qd_date"); }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? st_date
        {
            get { return _st_date; }
            set { _st_date = value; NotifyPropertyChanged("st_date"); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? end_date
        {
            get { return _end_date; }
            set { _end_date = value; NotifyPropertyChanged("end_date"); }
        }
        /// <summary>
        /// 纳税人登记号
        /// </summary>
        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; NotifyPropertyChanged("nsrdj_no"); }
        }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal amt
        {
            // amt is a non-nullable decimal, so a new record reads 0 until it is set. A stored
            // zero and a never-set amount look the same.
            get { return _amt; }
            set { _amt = value; NotifyPropertyChanged("amt"); }
        }
        /// <summary>
        /// 审单申请人
        /// </summary>
        public string sqr
        {
            get { return _sqr; }
            set { _sqr = value; NotifyPropertyChanged("sqr"); }
        }
        /// <summary>
        /// 审单申请时间
        /// </summary>
        public DateTime? sq_date
        {
            // The request, first-review and approval steps each pair a person string with a
            // nullable time. The setters do not check that one is filled without the other.
            get { return _sq_date; }
            set { _sq_date = value; NotifyPropertyChanged("sq_date"); }
        }
        /// <summary>
        /// 审单初审人
        /// </summary>
        public string cjr
        {
            get { return _cjr; }
            set { _cjr = value; NotifyPropertyChanged("cjr"); }
        }
        /// <summary>
        /// 审单初审时间
        /// </summary>
        public DateTime? cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; NotifyPropertyChanged("cj_date"); }
        }
        /// <summary>
        /// 审单审批人
        /// </summary>
        public string spr
        {
            get { return _spr; }
            set { _spr = value; NotifyPropertyChanged("spr"); }
        }
        /// <summary>
        /// 审单审批时间
        /// </summary>
        public DateTime? sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; NotifyPropertyChanged("sp_date"); }
        }
        /// <summary>
        /// 审单审批意见
        /// </summary>
        public string spyj
        {
            get { return _spyj; }
            set { _spyj = value; NotifyPropertyChanged("spyj"); }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        public string sp_flag
        {
            // The approval status is a free string. The setter accepts any value, so the allowed
            // codes depend entirely on the code that writes it.
            get { return _sp_flag; }
            set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; NotifyPropertyChanged("op_user"); }
        }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? op_date
        {
            get { return _op_date; }
            set { _op_date = value; NotifyPropertyChanged("op_date"); }
        }
        /// <summary>
        /// 投资员
        /// </summary>
        public string tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; NotifyPropertyChanged("tz_user"); }
        }
        /// <summary>
        /// 投资时间
        /// </summary>
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; NotifyPropertyChanged("tz_date"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// 标志
        /// </summary>
        public string flag
        {
            get { return _flag; }
            // Setting flag raises "flag", the same name as the property, so listeners keyed on
            // either name match here.
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        /// <summary>
        /// 货代公司ID
        /// </summary>
        public string hdgs_id
        {
            get { return _hdgs_id; }
            // hdgs_id stores the forwarder company id and announces "hdgs_id".
            set { _hdgs_id = value; NotifyPropertyChanged("hdgs_id"); }
        }
    }
}
