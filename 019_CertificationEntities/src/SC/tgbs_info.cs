/*
 * Holds one customs-declaration row as a bindable entity: a flat set of string, decimal and date
 * fields, and most of the setters raise PropertyChanged so a data-bound view sees edits. Four
 * properties carry a LabelAttribute: the key tgbs_ID, ss_ym, sb_flag and sh_flag. The lookup
 * methods at the end find those by reflection, matching the label text rather than the property
 * name, and return the value as a string. The event accessors keep the handler list in one field,
 * updated by a compare-and-swap loop, and NotifyPropertyChanged reads that field once before
 * invoking it. No call order is required, since the constructor only runs an empty hook and every
 * field starts at its type's default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CertificationEntities;
using System.Data;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Annotations;

namespace CertificationEntities.SC
{
    public partial class tgbs_info: INotifyPropertyChanged, IDataInfo
    {
        #region 构造
        /// <summary>
        /// NoInlining on the constructor and on each accessor below keeps the JIT from folding
        /// these members into their callers, so each one stays a separate frame in stack traces and
        /// profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public tgbs_info()
        {
            // Runs before any caller can set a field. Because the hook is empty, a new instance
            // holds only defaults: null strings, zero decimals, DateTime.MinValue for lj_date,
            // null for rk_date and false for Selected.
            ObjectBindProperty();
        }
        #endregion
        #region 属性
        /// <summary>
        /// Backing field for the key. It starts null, so GetPrimaryKeyValue returns null until the
        /// key is assigned.
        /// </summary>
        private string _tgbs_ID;
        /// <summary>Called by the constructor; nothing in the code says what it binds, so it does nothing.</summary>
        private void ObjectBindProperty()
        {
        }
        /// <summary>
        /// 通关_ID (主键存储序列tgbs_id_seq)
        /// </summary>
        [Label("Key")]
        public string tgbs_ID
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tgbs_ID; }
		    // Unlike most setters here, assigning the key raises no PropertyChanged, so a view
		    // bound before the key is set does not refresh to show it.
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tgbs_ID = value; }
        }

        /// <summary>
        /// ss_ym is one of the four labelled properties, and its label equals its own name. That
        /// makes GetValue("ss_ym") the only lookup where the property name itself works as the
        /// argument.
        /// </summary>
        private string _ss_ym;
        [Label("ss_ym")]
        public string ss_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ss_ym; }
		    // Each notifying setter stores the value first and raises afterwards, so a handler
		    // that reads the property sees the new value. There is no equality check, so assigning
		    // the same value again still raises the event.
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); }
        }

        /// <summary>
        /// Unlabelled, like every property from here down except sb_flag and sh_flag, so the
        /// reflection lookups at the end never return it.
        /// </summary>
        private string _sb_no;
        /// <summary>
        /// 申报单位编码
        /// </summary>
        
        public string sb_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sb_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }

        private string _no;
        /// <summary>
        /// 申报单位名称
        /// </summary>
        
        public string no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _no = value; NotifyPropertyChanged("no"); }
        }

        /// <summary>
        /// Stored as plain text. Nothing in this class checks it against hgcode or any other field.
        /// </summary>
        private string _hgcode_ID;
        /// <summary>
        /// [hgcode_ID] HS编码备案索引 （tgbs_hgcode）
        /// </summary>
        
        public string hgcode_ID
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgcode_ID; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgcode_ID = value; NotifyPropertyChanged("hgcode_ID"); }
        }

        private string _hgDm;
        /// <summary>
        /// [hgDm] 申报表编码 
        /// </summary>
        
        public string hgDm
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgDm; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgDm = value; NotifyPropertyChanged("hgDm"); }
        }

        private string _hgcode;
        /// <summary>
        /// [hgcode] 商品编码
        /// </summary>
        public string hgcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgcode; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgcode = value; NotifyPropertyChanged("hgcode"); }
        }


        private string _hgname;
        /// <summary>
        /// [hgname] 商品名称
        /// </summary>
        
        public string hgname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgname; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgname = value; NotifyPropertyChanged("hgname"); }
        }


        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue rather than null, unlike
        /// rk_date further down.
        /// </summary>
        private DateTime _lj_date;
        /// <summary>
        /// [lj_date] 日期 
        /// </summary>
        
        public DateTime lj_date
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lj_date; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lj_date = value; NotifyPropertyChanged("lj_date"); }
        }

        private string _bgd_no;
        /// <summary>
        /// [bgd_no] 报关单号 
        /// </summary>
       
        public string bgd_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bgd_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }

        private string _dlzm_no;
        /// <summary>
        /// [dlzm_no] 代理证书号 
        /// </summary>
        
        public string dlzm_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dlzm_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dlzm_no = value; NotifyPropertyChanged("dlzm_no"); }
        }

        private string _hxd_no;
        /// <summary>
        /// [hxd_no] 核销单号 
        /// </summary>
        
        public string hxd_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hxd_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hxd_no = value; NotifyPropertyChanged("hxd_no"); }
        }

        private string _inv_no;
        /// <summary>
        /// [inv_no] 发票号码 
        /// </summary>
        
        public string inv_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _inv_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }

        private string _zyfp_no;
        /// <summary>
        /// [zyfp_no] 专用发票号 
        /// </summary>
        
        public string zyfp_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _zyfp_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no"); }
        }

        private string _cmcode;
        /// <summary>
        /// 计量单位
        /// </summary>
        
        public string cmcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cmcode; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }

        private string _cmname;
        /// <summary>
        /// 法定计量单位
        /// </summary>
        
        public string cmname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cmname; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }

        private string _hgcmname;
        /// <summary>
        /// [hgcmname] 报关计量单位
        /// </summary>
        
        public string hgcmname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgcmname; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgcmname = value; NotifyPropertyChanged("hgcmname"); }
        }

        private string _dwcode;
        /// <summary>
        /// [dwcode] 单位编码
        /// </summary>
        
        public string dwcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dwcode; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dwcode = value; NotifyPropertyChanged("dwcode"); }
        }

        private string _cmunit;
        /// <summary>
        /// [cmunit] 单位代码
        /// </summary>
  
        public string cmunit
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cmunit; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }

        /// <summary>
        /// Decimal quantities and amounts default to 0, so an unset value cannot be told apart from
        /// a real zero.
        /// </summary>
        private decimal _bg_qnt;
        /// <summary>
        /// [bg_qnt] 报关数量 
        /// </summary>
        
        public decimal bg_qnt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bg_qnt; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _bg_qnt = value; NotifyPropertyChanged("bg_qnt"); }
        }

        /// <summary>
        /// The amounts from here on are independent fields. No setter derives one from another, so
        /// if one of them changes, nothing here updates the related taxes or totals.
        /// </summary>
        private decimal _yckjh_amt;
        /// <summary>
        /// [yckjh_amt] 原币离岸价金额 
        /// </summary>
        
        public decimal yckjh_amt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _yckjh_amt; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _yckjh_amt = value; NotifyPropertyChanged("yckjh_amt"); }
        }

        private decimal _ytse;
        /// <summary>
        /// [ytse] 原币税额（进口为审定进口环节增值税额）
        /// </summary>
        
        public decimal ytse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ytse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ytse = value; NotifyPropertyChanged("ytse"); }
        }

        private decimal _ytxfsse;
        /// <summary>
        /// [ytxfsse] 原币消费税税额
        /// </summary>
        
        public decimal ytxfsse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ytxfsse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ytxfsse = value; NotifyPropertyChanged("ytxfsse"); }
        }

        private decimal _ts_amt;
        /// <summary>
        /// [ts_amt] 关税金额
        /// </summary>
        
        public decimal ts_amt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ts_amt; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ts_amt = value; NotifyPropertyChanged("ts_amt"); }
        }

        /// <summary>
        /// Kept as a string code beside the numeric duty fields; nothing here ties it to ts_amt or
        /// tsl.
        /// </summary>
        private string _ts_ym;
        /// <summary>
        /// [ts_ym] 关税计算依据编码
        /// </summary>
        
        public string ts_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ts_ym; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ts_ym = value; NotifyPropertyChanged("ts_ym"); }
        }

        private decimal _th_qnt;
        /// <summary>
        /// [th_qnt] 法定第一计量单位数量
        /// </summary>

        public decimal th_qnt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _th_qnt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _th_qnt = value; NotifyPropertyChanged("th_qnt"); }
        }

        private decimal _usd_amt;
        /// <summary>
        /// [usd_amt] 人民币成交价金额
        /// </summary>

        public decimal usd_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _usd_amt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _usd_amt = value; NotifyPropertyChanged("usd_amt"); }
        }

        private decimal _ckjh_amt;
        /// <summary>
        /// [ckjh_amt] 原币成交价金额 
        /// </summary>

        public decimal ckjh_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ckjh_amt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ckjh_amt = value; NotifyPropertyChanged("ckjh_amt"); }
        }

        /// <summary>
        /// The rate is stored exactly as assigned and nothing here scales it. If the percentage
        /// form in its summary is followed, 13% is held as 13, not 0.13.
        /// </summary>
        private decimal _tsl;
        /// <summary>
        /// [tsl] 关税税率（%）
        /// </summary>
        
        public decimal tsl
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tsl; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tsl = value; NotifyPropertyChanged("tsl"); }
        }

        private decimal _mdtse;
        /// <summary>
        /// 实征增值税税额
        /// </summary>
        
        public decimal mdtse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mdtse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mdtse = value; NotifyPropertyChanged("mdtse"); }
        }

        private decimal _ycjmdtse;
        /// <summary>
        /// [ycjmdtse] 原产地特惠减免增值税税额
        /// </summary>
        
        public decimal ycjmdtse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ycjmdtse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ycjmdtse = value; NotifyPropertyChanged("ycjmdtse"); }
        }

        private string _cj_ym;
        /// <summary>
        /// [cj_ym] 原产地特定优惠幅度编码
        /// </summary>
        
        public string cj_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cj_ym; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cj_ym = value; NotifyPropertyChanged("cj_ym"); }
        }

        private decimal _ybse;
        /// <summary>
        /// 实征增值税额
        /// </summary>
        
        public decimal ybse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ybse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ybse = value; NotifyPropertyChanged("ybse"); }
        }

        private decimal _ybxfsse;
        /// <summary>
        /// 实征消费税税额
        /// </summary>
        
        public decimal ybxfsse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ybxfsse; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ybxfsse = value; NotifyPropertyChanged("ybxfsse"); }
        }

        private string _jks_no;
        /// <summary>
        /// [jks_no] 境外收发货人
        /// </summary>
        
        public string jks_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _jks_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _jks_no = value; NotifyPropertyChanged("jks_no"); }
        }

        /// <summary>
        /// Nullable, so an unknown date stays null. Assigning null still raises PropertyChanged
        /// like any other value.
        /// </summary>
        private DateTime? _rk_date;
        /// <summary>
        /// [rk_date] 进（出）口日期 
        /// </summary>
        
        public DateTime? rk_date
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rk_date; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _rk_date = value; NotifyPropertyChanged("rk_date"); }
        }

        private string _hgqyDm;
        /// <summary>
        /// [hgqyDm] 企业海关代码
        /// </summary>
        
        public string hgqyDm
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hgqyDm; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hgqyDm = value; NotifyPropertyChanged("hgqyDm"); }
        }

        private string _nsrmc;
        /// <summary>
        /// [nsrmc] 收货人
        /// </summary>
        
        public string nsrmc
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _nsrmc; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _nsrmc = value; NotifyPropertyChanged("nsrmc"); }
        }

        private string _wttyzm_no;
        /// <summary>
        /// [wttyzm_no] 委托统一证书号 
        /// </summary>
        
        public string wttyzm_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _wttyzm_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _wttyzm_no = value; NotifyPropertyChanged("wttyzm_no"); }
        }

        /// <summary>
        /// Accepts any string. The setter does not limit it to the codes in its summary, so a
        /// lowercase "a" or an empty string is stored unchanged.
        /// </summary>
        private string _ywlx;
        /// <summary>
        /// [ywlx] 业务类型：'A' 本地代理进出口 'NA' 异地进出口 'NI' 异地进口
        /// </summary>
        
        public string ywlx
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ywlx; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ywlx = value; NotifyPropertyChanged("ywlx"); }
        }

        private string _note;
        /// <summary>
        /// [note] 备注
        /// </summary>
        
        public string note
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _note; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _note = value; NotifyPropertyChanged("note"); }
        }

        private string _ycj_no;
        /// <summary>
        /// [ycj_no] 原产地证号 
        /// </summary>
        
        public string ycj_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ycj_no; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// The status is a string, so "1" and "01" are different values, and the setter accepts
        /// codes outside the listed set. GetSBFlagValue and GetValue("SBFlag") both return this
        /// property.
        /// </summary>
        private string _sb_flag;
        /// <summary>
        /// [SBFlag] 申报状态 0-未申报 1-申报 2-海关审核通过 3-退单 4-海关审核不通过 5-在途 6-无纸申报 7-无纸申报中 包含人工审核-收方存储 8-退补单 9-检务待审 11-管理员待审 12-被异常核销（退单） 13-在途重发 14-部分通关 15-部分退单 20-业务员待审 
        /// </summary>
        
        [Label("SBFlag")]
        public string sb_flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sb_flag; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }

        /// <summary>
        /// Reached by GetValue("SHFlag"). As with sb_flag, it is free text, and the setter enforces
        /// none of the transitions described in its summary.
        /// </summary>
        private string _sh_flag;
        /// <summary>
        /// [SHFlag] 审核状态 0-业务员发起申请；业务操作员进行操作；2-申报完毕；1-审核中（海关审核中，包括海关审核未通过可进行补单操作）；4-审核暂存状态 商检使用。逻辑如下：业务员生成申报单成功； 业务操作员审单-申报-暂存（保存至海关）；海关审核；审核状态为4（暂存状态）==SHFlag=0； 业务操作员审核通过并保存到其内审系统 SHFlag=1 ； 海关审核中， 审核完通过 SHFlag=2; 审核未通过可进行补单申报操作； SHFlag=1
        /// </summary>
        
        [Label("SHFlag")]
        public string sh_flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sh_flag; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }

        /// <summary>
        /// Plain string flag. Nothing in this class sets it when other fields change, so the class
        /// does not keep it in step with edits.
        /// </summary>
        private string _flag;
        /// <summary>
        /// [flag] 更新标志 0-未更新 1-已更新
        /// </summary>
        
        public string flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _flag; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// 状态 (zt: 0-未领 1-已领 2-作废), its name (ztmc) and the state shown in the list (state), as the collection screen reads them
        /// </summary>
        private string _zt;
        /// <summary>
        /// These compact accessors lack NoInlining but raise PropertyChanged exactly as the longer
        /// ones do.
        /// </summary>
        public string zt { get { return _zt; } set { _zt = value; NotifyPropertyChanged("zt"); } }
        private string _ztmc;
        public string ztmc { get { return _ztmc; } set { _ztmc = value; NotifyPropertyChanged("ztmc"); } }
        private string _state;
        public string state { get { return _state; } set { _state = value; NotifyPropertyChanged("state"); } }

        /// <summary>
        /// Nothing here generates or checks this number, so the format given in its summary is not
        /// enforced.
        /// </summary>
        private string _dzsbh;
        /// <summary>
        /// [dzsbh] 电子申报号 yymmdd7
        /// </summary>
        
        public string dzsbh
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dzsbh; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dzsbh = value; NotifyPropertyChanged("dzsbh"); }
        }

        private string _sb_rsv;
        /// <summary>
        /// [sb_rsv] 预留字段 
        /// </summary>
        
        public string sb_rsv
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sb_rsv; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }

        private string _bsy;
        /// <summary>
        /// [bsy] 报送员
        /// </summary>
        
        public string bsy
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bsy; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }

        /// <summary>
        /// The timestamps are kept as strings, not DateTime values. Neither setter raises
        /// PropertyChanged, so a bound view does not show changes made to them after binding.
        /// </summary>
        private string _addTime;
        /// <summary>
        /// [AddTime] 记录添加时间 
        /// </summary>
        
        public string AddTime
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _addTime; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _addTime = value; }
        }

        private string _updateTime;
        /// <summary>
        /// [UpdateTime] 记录更新时间 
        /// </summary>
        
        public string UpdateTime
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _updateTime; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _updateTime = value; }
        }

        /// <summary>
        /// A selection flag held on the entity itself. It notifies like the data fields, so a
        /// check-box column bound to it follows changes made in code.
        /// </summary>
        private bool _selected;
        /// <summary>
        /// [Selected] 选择状态 
        /// </summary>
        
        public bool Selected
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _selected; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { _selected = value; NotifyPropertyChanged("Selected"); }
        }

        #endregion

        #region 事件
        /// <summary>
        /// The single delegate behind the event, null while no handler is attached. Both accessors
        /// below replace it as a whole and never change a delegate in place.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
		[MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;

                // Delegates are immutable, so Combine builds a new list, and CompareExchange
                // installs it only if the field still holds the snapshot read above. If another
                // thread changed the field in between, the comparison fails and the loop retries
                // with the fresh value, so no subscription is lost. For example, threads A and B
                // both read null, and A's swap succeeds first. B's swap then fails, so B rereads
                // A's handler and installs the combination of both.
                do
                {
                    oldHandler = propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler));
            }
		[MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;

                // The same retry loop for removal. Delegate.Remove returns the list unchanged when
                // the handler is not in it, and null once the last handler goes, so removing one
                // handler twice is harmless.
                do
                {
                    oldHandler = propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler));
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Protected and virtual, so a derived type can change how notifications go out. Every
        /// notifying setter passes its own property name here as a string literal, so renaming a
        /// property without updating that literal sends the old name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // The field is read into a local once, so a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke. With no
            // subscribers, nothing is raised and no event-args object is built.
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 主键属性名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Scans the public properties and returns the name of the one whose first attribute
            // has the label "Key", which here is "tgbs_ID"; it returns null if none does.
            // GetProperties promises no order, which does not matter because only tgbs_ID carries
            // that label.
            PropertyInfo[] pros = this.GetType().GetProperties();
            foreach (PropertyInfo pro in pros)
            {
                object[] objs = pro.GetCustomAttributes(false);
                // Properties with no attributes are skipped, and for the rest only objs[0] is
                // examined, so the label has to be the first attribute on a property to be seen.
                if (objs != null && objs.Length > 0)
                {
                    if(((LabelAttribute)objs[0]).GetLabel() == "Key")
                    return pro.Name;
                }
            }
            // Reached only when no property carries the "Key" label.
            return null;
        }

        /// <summary>
        /// 属性值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // Walks the properties in the same way as GetPrimaryKeyName, but reads the value
            // through reflection instead of the tgbs_ID getter. Each call repeats the full
            // property scan.
            PropertyInfo[] pros = this.GetType().GetProperties();
            foreach (PropertyInfo pro in pros)
            {
                object[] objs = pro.GetCustomAttributes(false);
                if (objs != null && objs.Length > 0)
                {
                    // Finds tgbs_ID through its "Key" label. ToString is called on the value; a
                    // null key gives null.
                    if(((LabelAttribute)objs[0]).GetLabel() == "Key")
                    return pro.GetValue(this, null)?.ToString();
                }
            }
            // Reached only when no labelled key exists. A key property that exists but holds null
            // also yields null, so callers cannot tell these two cases apart.
            return null;
        }

        /// <summary>
        /// A fixed-label form of GetValue("SBFlag"). Both walk every public property on each call,
        /// so polling the status in a loop repeats the reflection work each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            PropertyInfo[] pros = this.GetType().GetProperties();
            foreach (PropertyInfo pro in pros)
            {
                object[] objs = pro.GetCustomAttributes(false);
                if (objs != null && objs.Length > 0)
                {
                    // Finds sb_flag through its "SBFlag" label. As with the key, a null sb_flag
                    // gives null.
                    if(((LabelAttribute)objs[0]).GetLabel() == "SBFlag")
                    return pro.GetValue(this, null)?.ToString();
                }
            }
            // Returned when no "SBFlag" label is found, the same result as an unset sb_flag.
            return null;
        }

        /// <summary>
        /// The parameter named value is the label to search for, not a value to compare against. A
        /// label that no property carries, including null or an empty string, yields null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            PropertyInfo[] pros = this.GetType().GetProperties();
            foreach (PropertyInfo pro in pros)
            {
                object[] objs = pro.GetCustomAttributes(false);
                if (objs != null && objs.Length > 0)
                {
                    // The argument is matched against labels, not property names, with a
                    // case-sensitive ordinal comparison. GetValue("SHFlag") returns sh_flag, but
                    // GetValue("sh_flag") returns null. Only tgbs_ID ("Key"), ss_ym, sb_flag
                    // ("SBFlag") and sh_flag ("SHFlag") carry labels, so every other field is
                    // unreachable here. A matched property whose value is null gives null.
                    if (((LabelAttribute)objs[0]).GetLabel() == value)
                        return pro.GetValue(this, null)?.ToString();
                }
            }
            // Reached when no label matched. A caller cannot tell this from a matched property
            // whose value is null, so a mistyped label reads as an empty field.
            return null;
        }
        #endregion
    }
}
