namespace Entities.WM.RiskControlEntities
{
    using System;
    
    /// <summary>
    /// 自合打签合同主表 实体类
    /// </summary>  
    public class zhd: ParentClass
    {
        #region 字段
        /// <summary>
        /// 自合打主表ID
        /// </summary>		
        private string _zhd_id;
        /// <summary>
        /// 合同道ID ck_hbdht 入库主表，这里存储出库合同ID
        /// </summary>		
        private string _ckht_id;
        /// <summary>
        /// 内部自合打编码
        /// </summary>		
        private string _zdh;
        /// <summary>
        /// 合同名称
        /// </summary>		
        private string _ht_mc;
        /// <summary>
        /// 合同物料名称
        /// </summary>		
        private string _ht_mc_wl;
        /// <summary>
        /// 三方合同标志 3：送货合同，2：发货合同，1：采购合同
        /// </summary>		
        private string _zx_flag;
        /// <summary>
        /// 相对方名称
        /// </summary>		
        private string _nsrmc;
        /// <summary>
        /// 运输方式
        /// </summary>		
        private string _ysfs;
        /// <summary>
        /// 运输方式名称
        /// </summary>		
        private string _ysfsname;
        /// <summary>
        /// 打签日期
        /// </summary>		
        private DateTime? _td_date;
        /// <summary>
        /// 创建日期
        /// </summary>		
        private DateTime? _rq;
        /// <summary>
        /// 单元格
        /// </summary>		
        private string _dyg;
        /// <summary>
        /// 打签格名称
        /// </summary>		
        private string _dygmc;
        /// <summary>
        /// 是否有效标志
        /// </summary>		
        private string _zhg;
        /// <summary>
        /// 目的地
        /// </summary>		
        private string _mdd;
        /// <summary>
        /// 采购合同编号
        /// </summary>		
        private string _ckht_no;
        /// <summary>
        /// 仓码合合同ID
        /// </summary>		
        private string _cmhc;
        /// <summary>
        /// 装卸地点
        /// </summary>		
        private string _zwdd;
        /// <summary>
        /// 经办人
        /// </summary>		
        private string _jbr;
        /// <summary>
        /// 经办日期
        /// </summary>		
        private DateTime? _jb_date;
        /// <summary>
        /// 附件原文件名
        /// </summary>		
        private string _fj_name;
        /// <summary>
        /// 是否有附件 0表示未上传 1表示已上传
        /// </summary>		
        private bool _have_fj;
        /// <summary>
        /// 操作人
        /// </summary>		
        private string _op_user;
        /// <summary>
        /// 操作日期
        /// </summary>		
        private DateTime? _op_date;
        /// <summary>
        /// 制单人
        /// </summary>		
        private string _tz_user;
        /// <summary>
        /// 制单时间
        /// </summary>		
        private DateTime? _tz_date;
        /// <summary>
        /// 备注
        /// </summary>		
        private string _note;
        /// <summary>
        /// 货物名称
        /// </summary>		
        private string _hw_mc;
        /// <summary>
        /// 规格型号
        /// </summary>		
        private string _ggxh;
        /// <summary>
        /// 签署数量
        /// </summary>		
        private decimal _qnt;
        /// <summary>
        /// 净重
        /// </summary>		
        private decimal _jz;
        /// <summary>
        /// 毛重
        /// </summary>		
        private decimal _mz;
        /// <summary>
        /// 客户名称
        /// </summary>		
        private string _kh_mc;
        /// <summary>
        /// 基础合同ID 指内外贸合同
        /// </summary>		
        private string _xmht_id;
        /// <summary>
        /// 基础合同编码 指内外贸合同
        /// </summary>		
        private string _xmht_no;
        /// <summary>
        /// 分配单号
        /// </summary>		
        private string _fp_no;
        #endregion 字段

        #region 构造函数
        /// <summary>
        /// RiskControlRecord13构造函数
        /// </summary>
        public zhd()
        {
        }
        #endregion 构造函数

        #region 属性
        /// <summary>
        ///自合打主表ID
        /// </summary>		
        [Property("Key")]
        public string zhd_id 
        { 
            // This property carries the Key attribute, so it is the one that identifies the
            // record; the change notice uses the column name "zhd_id", not the property name, like
            // every setter in this class.
            get{ return _zhd_id; }
                            // The setter raises the change notice on every assignment, even when
                            // the new value equals the old one, so screens refresh on each write.
                            set
                { _zhd_id = value; NotifyPropertyChanged("zhd_id");}
                    }
        /// <summary>
        ///合同道ID ck_hbdht 入库主表，这里存储出库合同ID
        /// </summary>		
                public string ckht_id 
        { 
            // The change notice names "ckht_id", the backing column; a binding that listens for
            // "CheckId" gets no notice with that name from this setter.
            get{ return _ckht_id; }
                            set
                { _ckht_id = value; NotifyPropertyChanged("ckht_id");}
                    }
        /// <summary>
        ///内部自合打编码
        /// </summary>		
                public string zdh 
        { 
            get{ return _zdh; }
                            set
                { _zdh = value; NotifyPropertyChanged("zdh");}
                    }
        /// <summary>
        ///合同名称
        /// </summary>		
                public string ht_mc 
        { 
            get{ return _ht_mc; }
                            set
                { _ht_mc = value; NotifyPropertyChanged("ht_mc");}
                    }
        /// <summary>
        ///合同物料名称
        /// </summary>		
                public string ht_mc_wl 
        { 
            get{ return _ht_mc_wl; }
                            set
                { _ht_mc_wl = value; NotifyPropertyChanged("ht_mc_wl");}
                    }
        /// <summary>
        ///三方合同标志 3：送货合同，2：发货合同，1：采购合同
        /// </summary>		
                public string zx_flag 
        { 
            // The flag is a string, so "1", "2" and "3" are matched as text; nothing here rejects
            // other values or null.
            get{ return _zx_flag; }
                            set
                { _zx_flag = value; NotifyPropertyChanged("zx_flag");}
            }
        /// <summary>
        /// 相对方名称
        /// </summary>		
                public string nsrmc
        {
            // Notice name "nsrmc" must stay as it is when the property is renamed, since listeners
            // see the column name, not "TaxpayerName".
            get { return _nsrmc; }
            set
            { _nsrmc = value; NotifyPropertyChanged("nsrmc"); }
        }
        /// <summary>
        /// 运输方式
        /// </summary>		
                public string ysfs 
        { 
            // The code and its display name are held in two separate fields; setting one never
            // updates the other, so callers set both together.
            get{ return _ysfs; }
                            set
                { _ysfs = value; NotifyPropertyChanged("ysfs");}
                    }
        /// <summary>
        /// 运输方式名称
        /// </summary>		
        public string ysfsname
        {
            get { return _ysfsname; }
            set
            { _ysfsname = value; NotifyPropertyChanged("ysfsname"); }
        }
        /// <summary>
        /// 打签日期
        /// </summary>		
                public DateTime? td_date 
        { 
            // Nullable dates stay null until set; a new record has no dates at all.
            get{ return _td_date; }
                            set
                { _td_date = value; NotifyPropertyChanged("td_date");}
                    }
        /// <summary>
        /// 创建日期
        /// </summary>		
                public DateTime? rq 
        { 
            get{ return _rq; }
                            set
                { _rq = value; NotifyPropertyChanged("rq");}
                    }
        /// <summary>
        /// 单号格
        /// </summary>		
                public string dyg 
        { 
            // The code and its name are two separate fields; changing this one leaves the other as
            // it was.
            get{ return _dyg; }
                            set
                { _dyg = value; NotifyPropertyChanged("dyg");}
                    }
        /// <summary>
        /// 打签格名称
        /// </summary>		
                public string dygmc 
        { 
            get{ return _dygmc; }
                            set
                { _dygmc = value; NotifyPropertyChanged("dygmc");}
                    }
        /// <summary>
        /// 是否有效标志
        /// </summary>		
        public string zhg
        {
            // The flag is kept as free text; no value is checked or defaulted here.
            get { return _zhg; }
                            set
                { _zhg = value; NotifyPropertyChanged("zhg");}
                    }
        /// <summary>
        /// 目的地
        /// </summary>		
                public string mdd 
        { 
            get{ return _mdd; }
                            set
                { _mdd = value; NotifyPropertyChanged("mdd");}
                    }
        /// <summary>
        /// 采购合同编号
        /// </summary>		
                public string ckht_no 
        { 
            // This number and the ID in the contract ID field are separate; setting one never
            // fills the other.
            get{ return _ckht_no; }
                            set
                { _ckht_no = value; NotifyPropertyChanged("ckht_no");}
                    }
        /// <summary>
        /// 仓码合合同ID
        /// </summary>		
                public string cmhc 
        { 
            get{ return _cmhc; }
                            set
                { _cmhc = value; NotifyPropertyChanged("cmhc");}
                    }
        /// <summary>
        /// 装卸地点
        /// </summary>		
                public string zwdd 
        { 
            get{ return _zwdd; }
                            set
                { _zwdd = value; NotifyPropertyChanged("zwdd");}
                    }
        /// <summary>
        /// 经办人
        /// </summary>		
                public string jbr 
        { 
            get{ return _jbr; }
                            set
                { _jbr = value; NotifyPropertyChanged("jbr");}
                    }
        /// <summary>
        /// 经办日期
        /// </summary>		
                public DateTime? jb_date 
        { 
            get{ return _jb_date; }
                            set
                { _jb_date = value; NotifyPropertyChanged("jb_date");}
                    }
        /// <summary>
        /// 附件原文件名
        /// </summary>		
                public string fj_name 
        { 
            // The file name and the upload flag are independent; setting a name does not set the
            // flag to true, and clearing it does not reset the flag.
            get{ return _fj_name; }
                            set
                { _fj_name = value; NotifyPropertyChanged("fj_name");}
                    }
        /// <summary>
        /// 是否有附件 0表示未上传 1表示已上传
        /// </summary>		
                public bool have_fj 
        { 
            // Stored as bool, so the 0 and 1 in the summary map to false and true; a new record
            // starts as false.
            get{ return _have_fj; }
                            set
                { _have_fj = value; NotifyPropertyChanged("have_fj");}
                    }
        /// <summary>
        /// 操作人
        /// </summary>		
                public string op_user 
        { 
            get{ return _op_user; }
                            set
                { _op_user = value; NotifyPropertyChanged("op_user");}
                    }
        /// <summary>
        /// 操作日期
        /// </summary>		
                public DateTime? op_date 
        { 
            // Operation, maker and handling dates are each set on their own; none is stamped
            // automatically by this class.
            get{ return _op_date; }
                            set
                { _op_date = value; NotifyPropertyChanged("op_date");}
                    }
        /// <summary>
        /// 制单人
        /// </summary>		
                public string tz_user 
        { 
            get{ return _tz_user; }
                            set
                { _tz_user = value; NotifyPropertyChanged("tz_user");}
                    }
        /// <summary>
        /// 制单时间
        /// </summary>		
                public DateTime? tz_date 
        { 
            get{ return _tz_date; }
                            set
                { _tz_date = value; NotifyPropertyChanged("tz_date");}
                    }
        /// <summary>
        /// 备注
        /// </summary>		
                public string note 
        { 
            get{ return _note; }
                            set
                { _note = value; NotifyPropertyChanged("note");}
                    }
        /// <summary>
        /// 货物名称
        /// </summary>		
                public string hw_mc 
        { 
            get{ return _hw_mc; }
                            set
                { _hw_mc = value; NotifyPropertyChanged("hw_mc");}
                    }
        /// <summary>
        /// 规格型号
        /// </summary>		
                public string ggxh 
        { 
            get{ return _ggxh; }
                            set
                { _ggxh = value; NotifyPropertyChanged("ggxh");}
                    }
        /// <summary>
        /// 签署数量
        /// </summary>		
                public decimal qnt 
        { 
            // Decimal fields default to 0, so an unset quantity cannot be told apart from a real
            // zero.
            get{ return _qnt; }
                            set
                { _qnt = value; NotifyPropertyChanged("qnt");}
                    }
        /// <summary>
        /// 净重
        /// </summary>		
                public decimal jz 
        { 
            // Net and gross weight are not checked against each other; a net weight above the
            // gross weight is stored as given.
            get{ return _jz; }
                            set
                { _jz = value; NotifyPropertyChanged("jz");}
                    }
        /// <summary>
        /// 毛重
        /// </summary>		
                public decimal mz 
        { 
            get{ return _mz; }
                            set
                { _mz = value; NotifyPropertyChanged("mz");}
                    }
        /// <summary>
        /// 客户名称
        /// </summary>		
                public string kh_mc 
        { 
            get{ return _kh_mc; }
                            set
                { _kh_mc = value; NotifyPropertyChanged("kh_mc");}
                    }
        /// <summary>
        /// 基础合同ID 指内外贸合同
        /// </summary>		
                public string xmht_id 
        { 
            // The contract ID and number are kept separately and are never derived from each other
            // here.
            get{ return _xmht_id; }
                            set
                { _xmht_id = value; NotifyPropertyChanged("xmht_id");}
                    }
        /// <summary>
        /// 基础合同编码 指内外贸合同
        /// </summary>		
                public string xmht_no 
        { 
            get{ return _xmht_no; }
                            set
                { _xmht_no = value; NotifyPropertyChanged("xmht_no");}
                    }
        /// <summary>
        /// 分配单号
        /// </summary>		
        public string fp_no
        {
            // The change notice uses "fp_no", matching the backing column rather than the property
            // name.
            get { return _fp_no; }
                            set
                { _fp_no = value; NotifyPropertyChanged("fp_no");}
                    }
#endregion 属性

     
        #region 调用方使用的列
        private bool _PageState;
        private string _params_;
        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string params_ { get { return _params_; } set { _params_ = value; this.NotifyPropertyChanged("params_"); } }
        #endregion
    } //end class
} //end namespace
