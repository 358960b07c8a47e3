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
        /// NoInlining, here and on every accessor, keeps the JIT from inlining, so each method
        /// keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public tgbs_info()
        {
            // Runs before any caller can subscribe to PropertyChanged. Any change notifications
            // raised inside it therefore reach no handler.
            ObjectBindProperty();
        }
        #endregion
        #region 属性
        /// <summary>
        /// The "Key" label on tgbs_ID is how GetPrimaryKeyName and GetPrimaryKeyValue find the key;
        /// changing that label string breaks both. Unlike most setters, this one raises no
        /// PropertyChanged, so bound views are not refreshed when the key is assigned.
        /// </summary>
        private string qvT18xrvNH;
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
            get { return qvT18xrvNH; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { qvT18xrvNH = value; }
        }

        private string CZMD4QxlOU;
        /// <summary>
        /// The label equals the property name, so GetValue("ss_ym") returns this field.
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CZMD4QxlOU; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { CZMD4QxlOU = value; NotifyPropertyChanged("ss_ym"); }
        }

        private string ixODESMot6;
        /// <summary>
        /// 申报单位编码
        /// </summary>
        
        public string sb_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ixODESMot6; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { ixODESMot6 = value; NotifyPropertyChanged("sb_no"); }
        }

        private string D4sDnu0NFv;
        /// <summary>
        /// 申报单位名称
        /// </summary>
        
        public string no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return D4sDnu0NFv; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { D4sDnu0NFv = value; NotifyPropertyChanged("no"); }
        }

        private string tk9DCFOLEY;
        /// <summary>
        /// [hgcode_ID] HS编码备案索引 （tgbs_hgcode）
        /// </summary>
        
        public string hgcode_ID
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tk9DCFOLEY; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { tk9DCFOLEY = value; NotifyPropertyChanged("hgcode_ID"); }
        }

        private string NjsDc72CMO;
        /// <summary>
        /// [hgDm] 申报表编码 
        /// </summary>
        
        public string hgDm
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return NjsDc72CMO; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { NjsDc72CMO = value; NotifyPropertyChanged("hgDm"); }
        }

        private string G8UDBylFc7;
        /// <summary>
        /// [hgcode] 商品编码
        /// </summary>
        public string hgcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return G8UDBylFc7; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { G8UDBylFc7 = value; NotifyPropertyChanged("hgcode"); }
        }


        private string uQCDsJNje6;
        /// <summary>
        /// [hgname] 商品名称
        /// </summary>
        
        public string hgname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return uQCDsJNje6; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { uQCDsJNje6 = value; NotifyPropertyChanged("hgname"); }
        }


        /// <summary>
        /// A non-nullable DateTime, so it reads DateTime.MinValue until set, unlike rk_date, which
        /// stays null.
        /// </summary>
        private DateTime E9kD2TLcPN;
        /// <summary>
        /// [lj_date] 日期 
        /// </summary>
        
        public DateTime lj_date
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return E9kD2TLcPN; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { E9kD2TLcPN = value; NotifyPropertyChanged("lj_date"); }
        }

        private string nt4DQWrghI;
        /// <summary>
        /// [bgd_no] 报关单号 
        /// </summary>
       
        public string bgd_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return nt4DQWrghI; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { nt4DQWrghI = value; NotifyPropertyChanged("bgd_no"); }
        }

        private string hwnDjBGiL9;
        /// <summary>
        /// [dlzm_no] 代理证书号 
        /// </summary>
        
        public string dlzm_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hwnDjBGiL9; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { hwnDjBGiL9 = value; NotifyPropertyChanged("dlzm_no"); }
        }

        private string lvMDtNMhCJ;
        /// <summary>
        /// [hxd_no] 核销单号 
        /// </summary>
        
        public string hxd_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lvMDtNMhCJ; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { lvMDtNMhCJ = value; NotifyPropertyChanged("hxd_no"); }
        }

        private string A4MDg2e19J;
        /// <summary>
        /// [inv_no] 发票号码 
        /// </summary>
        
        public string inv_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return A4MDg2e19J; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { A4MDg2e19J = value; NotifyPropertyChanged("inv_no"); }
        }

        private string KyTDNNhtIx;
        /// <summary>
        /// [zyfp_no] 专用发票号 
        /// </summary>
        
        public string zyfp_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return KyTDNNhtIx; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { KyTDNNhtIx = value; NotifyPropertyChanged("zyfp_no"); }
        }

        private string rCUDz50xdX;
        /// <summary>
        /// 计量单位
        /// </summary>
        
        public string cmcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rCUDz50xdX; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { rCUDz50xdX = value; NotifyPropertyChanged("cmcode"); }
        }

        private string z0B17vvdVi;
        /// <summary>
        /// 法定计量单位
        /// </summary>
        
        public string cmname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return z0B17vvdVi; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { z0B17vvdVi = value; NotifyPropertyChanged("cmname"); }
        }

        private string qbt19GnxCy;
        /// <summary>
        /// [hgcmname] 报关计量单位
        /// </summary>
        
        public string hgcmname
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return qbt19GnxCy; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { qbt19GnxCy = value; NotifyPropertyChanged("hgcmname"); }
        }

        private string gl31ke4OkS;
        /// <summary>
        /// [dwcode] 单位编码
        /// </summary>
        
        public string dwcode
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return gl31ke4OkS; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { gl31ke4OkS = value; NotifyPropertyChanged("dwcode"); }
        }

        private string c2q1RHFpYN;
        /// <summary>
        /// [cmunit] 单位代码
        /// </summary>
  
        public string cmunit
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return c2q1RHFpYN; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { c2q1RHFpYN = value; NotifyPropertyChanged("cmunit"); }
        }

        /// <summary>
        /// Decimal amounts and quantities start at 0, which is indistinguishable from a real zero.
        /// </summary>
        private decimal vVA1a50Lsk;
        /// <summary>
        /// [bg_qnt] 报关数量 
        /// </summary>
        
        public decimal bg_qnt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vVA1a50Lsk; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { vVA1a50Lsk = value; NotifyPropertyChanged("bg_qnt"); }
        }

        private decimal UnY1IQ024g;
        /// <summary>
        /// [yckjh_amt] 原币离岸价金额 
        /// </summary>
        
        public decimal yckjh_amt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return UnY1IQ024g; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { UnY1IQ024g = value; NotifyPropertyChanged("yckjh_amt"); }
        }

        private decimal rft1FToULB;
        /// <summary>
        /// [ytse] 原币税额（进口为审定进口环节增值税额）
        /// </summary>
        
        public decimal ytse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rft1FToULB; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { rft1FToULB = value; NotifyPropertyChanged("ytse"); }
        }

        private decimal a7C16MQMdM;
        /// <summary>
        /// [ytxfsse] 原币消费税税额
        /// </summary>
        
        public decimal ytxfsse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return a7C16MQMdM; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { a7C16MQMdM = value; NotifyPropertyChanged("ytxfsse"); }
        }

        private decimal On31ACLeLC;
        /// <summary>
        /// [ts_amt] 关税金额
        /// </summary>
        
        public decimal ts_amt
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return On31ACLeLC; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { On31ACLeLC = value; NotifyPropertyChanged("ts_amt"); }
        }

        private string al21qtfTkb;
        /// <summary>
        /// [ts_ym] 关税计算依据编码
        /// </summary>
        
        public string ts_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return al21qtfTkb; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { al21qtfTkb = value; NotifyPropertyChanged("ts_ym"); }
        }

        private decimal P1x1DoiHxL;
        /// <summary>
        /// [th_qnt] 法定第一计量单位数量
        /// </summary>

        public decimal th_qnt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return P1x1DoiHxL; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { P1x1DoiHxL = value; NotifyPropertyChanged("th_qnt"); }
        }

        private decimal FB311tVH9O;
        /// <summary>
        /// [usd_amt] 人民币成交价金额
        /// </summary>

        public decimal usd_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FB311tVH9O; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { FB311tVH9O = value; NotifyPropertyChanged("usd_amt"); }
        }

        private decimal pEp10Wfbq6;
        /// <summary>
        /// [ckjh_amt] 原币成交价金额 
        /// </summary>

        public decimal ckjh_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pEp10Wfbq6; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { pEp10Wfbq6 = value; NotifyPropertyChanged("ckjh_amt"); }
        }

        private decimal GTj1fAMNKb;
        /// <summary>
        /// [tsl] 关税税率（%）
        /// </summary>
        
        public decimal tsl
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GTj1fAMNKb; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { GTj1fAMNKb = value; NotifyPropertyChanged("tsl"); }
        }

        private decimal CBY1mBQPDr;
        /// <summary>
        /// 实征增值税税额
        /// </summary>
        
        public decimal mdtse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CBY1mBQPDr; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { CBY1mBQPDr = value; NotifyPropertyChanged("mdtse"); }
        }

        private decimal gGH1dxkCqF;
        /// <summary>
        /// [ycjmdtse] 原产地特惠减免增值税税额
        /// </summary>
        
        public decimal ycjmdtse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return gGH1dxkCqF; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { gGH1dxkCqF = value; NotifyPropertyChanged("ycjmdtse"); }
        }

        private string uJw1WsJ57F;
        /// <summary>
        /// [cj_ym] 原产地特定优惠幅度编码
        /// </summary>
        
        public string cj_ym
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return uJw1WsJ57F; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { uJw1WsJ57F = value; NotifyPropertyChanged("cj_ym"); }
        }

        private decimal W801ok8t76;
        /// <summary>
        /// 实征增值税额
        /// </summary>
        
        public decimal ybse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return W801ok8t76; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { W801ok8t76 = value; NotifyPropertyChanged("ybse"); }
        }

        private decimal UW21rynbn7;
        /// <summary>
        /// 实征消费税税额
        /// </summary>
        
        public decimal ybxfsse
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return UW21rynbn7; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { UW21rynbn7 = value; NotifyPropertyChanged("ybxfsse"); }
        }

        private string Bu91MpI6eA;
        /// <summary>
        /// [jks_no] 境外收发货人
        /// </summary>
        
        public string jks_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Bu91MpI6eA; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { Bu91MpI6eA = value; NotifyPropertyChanged("jks_no"); }
        }

        /// <summary>
        /// Nullable, so an unknown import or export date is null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? qMM1xJT6gD;
        /// <summary>
        /// [rk_date] 进（出）口日期 
        /// </summary>
        
        public DateTime? rk_date
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return qMM1xJT6gD; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { qMM1xJT6gD = value; NotifyPropertyChanged("rk_date"); }
        }

        private string p461PnPc9O;
        /// <summary>
        /// [hgqyDm] 企业海关代码
        /// </summary>
        
        public string hgqyDm
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return p461PnPc9O; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { p461PnPc9O = value; NotifyPropertyChanged("hgqyDm"); }
        }

        private string bqN1yg6pno;
        /// <summary>
        /// [nsrmc] 收货人
        /// </summary>
        
        public string nsrmc
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bqN1yg6pno; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { bqN1yg6pno = value; NotifyPropertyChanged("nsrmc"); }
        }

        private string Kmt1u6DEsw;
        /// <summary>
        /// [wttyzm_no] 委托统一证书号 
        /// </summary>
        
        public string wttyzm_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Kmt1u6DEsw; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { Kmt1u6DEsw = value; NotifyPropertyChanged("wttyzm_no"); }
        }

        private string nsu1h9ActB;
        /// <summary>
        /// [ywlx] 业务类型：'A' 本地代理进出口 'NA' 异地进出口 'NI' 异地进口
        /// </summary>
        
        public string ywlx
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return nsu1h9ActB; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { nsu1h9ActB = value; NotifyPropertyChanged("ywlx"); }
        }

        private string E0w1ZWCjNF;
        /// <summary>
        /// [note] 备注
        /// </summary>
        
        public string note
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return E0w1ZWCjNF; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { E0w1ZWCjNF = value; NotifyPropertyChanged("note"); }
        }

        private string LMU1HJLyjU;
        /// <summary>
        /// [ycj_no] 原产地证号 
        /// </summary>
        
        public string ycj_no
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return LMU1HJLyjU; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { LMU1HJLyjU = value; NotifyPropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// The label is "SBFlag" while the property is sb_flag. Label lookups must use "SBFlag",
        /// and renaming the label breaks GetSBFlagValue. Values are strings such as "0" or "11",
        /// not numbers.
        /// </summary>
        private string GCQ1GGPM1k;
        /// <summary>
        /// [SBFlag] 申报状态 0-未申报 1-申报 2-海关审核通过 3-退单 4-海关审核不通过 5-在途 6-无纸申报 7-无纸申报中 包含人工审核-收方存储 8-退补单 9-检务待审 11-管理员待审 12-被异常核销（退单） 13-在途重发 14-部分通关 15-部分退单 20-业务员待审 
        /// </summary>
        
        [Label("SBFlag")]
        public string sb_flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GCQ1GGPM1k; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { GCQ1GGPM1k = value; NotifyPropertyChanged("sb_flag"); }
        }

        /// <summary>
        /// Labelled "SHFlag" and reachable through GetValue("SHFlag").
        /// </summary>
        private string r531wULBwV;
        /// <summary>
        /// [SHFlag] 审核状态 0-业务员发起申请；业务操作员进行操作；2-申报完毕；1-审核中（海关审核中，包括海关审核未通过可进行补单操作）；4-审核暂存状态 商检使用。逻辑如下：业务员生成申报单成功； 业务操作员审单-申报-暂存（保存至海关）；海关审核；审核状态为4（暂存状态）==SHFlag=0； 业务操作员审核通过并保存到其内审系统 SHFlag=1 ； 海关审核中， 审核完通过 SHFlag=2; 审核未通过可进行补单申报操作； SHFlag=1
        /// </summary>
        
        [Label("SHFlag")]
        public string sh_flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return r531wULBwV; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { r531wULBwV = value; NotifyPropertyChanged("sh_flag"); }
        }

        private string Q1y1JEVlpP;
        /// <summary>
        /// [flag] 更新标志 0-未更新 1-已更新
        /// </summary>
        
        public string flag
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Q1y1JEVlpP; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { Q1y1JEVlpP = value; NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// 状态 (zt: 0-未领 1-已领 2-作废), its name (ztmc) and the state shown in the list (state), as the collection screen reads them
        /// </summary>
        private string _zt;
        public string zt { get { return _zt; } set { _zt = value; NotifyPropertyChanged("zt"); } }
        private string _ztmc;
        public string ztmc { get { return _ztmc; } set { _ztmc = value; NotifyPropertyChanged("ztmc"); } }
        private string _state;
        public string state { get { return _state; } set { _state = value; NotifyPropertyChanged("state"); } }

        private string CWq1TJNBJP;
        /// <summary>
        /// [dzsbh] 电子申报号 yymmdd7
        /// </summary>
        
        public string dzsbh
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CWq1TJNBJP; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { CWq1TJNBJP = value; NotifyPropertyChanged("dzsbh"); }
        }

        private string hkm1UdrhXr;
        /// <summary>
        /// [sb_rsv] 预留字段 
        /// </summary>
        
        public string sb_rsv
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hkm1UdrhXr; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { hkm1UdrhXr = value; NotifyPropertyChanged("sb_rsv"); }
        }

        private string zRD1lniP4f;
        /// <summary>
        /// [bsy] 报送员
        /// </summary>
        
        public string bsy
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return zRD1lniP4f; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { zRD1lniP4f = value; NotifyPropertyChanged("bsy"); }
        }

        private string xBx1LdRNg7;
        /// <summary>
        /// [AddTime] 记录添加时间 
        /// </summary>
        
        public string AddTime
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return xBx1LdRNg7; }
		    // AddTime and UpdateTime raise no PropertyChanged, so bindings on them are not
		    // refreshed when they are set.
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { xBx1LdRNg7 = value; }
        }

        private string MT31OvsVLe;
        /// <summary>
        /// [UpdateTime] 记录更新时间 
        /// </summary>
        
        public string UpdateTime
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return MT31OvsVLe; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { MT31OvsVLe = value; }
        }

        private bool vkQ1YCXpI0;
        /// <summary>
        /// [Selected] 选择状态 
        /// </summary>
        
        public bool Selected
        {
		    [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vkQ1YCXpI0; }
		    [MethodImpl(MethodImplOptions.NoInlining)]
            set { vkQ1YCXpI0 = value; NotifyPropertyChanged("Selected"); }
        }

        #endregion

        #region 事件
        /// <summary>
        /// Backing list for the custom event accessors below. It is null while there are no
        /// subscribers.
        /// </summary>
        private PropertyChangedEventHandler Tce1pPTD0o;
        public event PropertyChangedEventHandler PropertyChanged
        {
		[MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;

                // Lock-free subscribe. Delegates are immutable, so Combine builds a new handler
                // list. CompareExchange stores it only if the field still holds the list that was
                // read; if another thread subscribed or unsubscribed in between, the loop reads
                // again and retries, so no concurrent change is lost.
                do
                {
                    oldHandler = Tce1pPTD0o;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref Tce1pPTD0o, newHandler, oldHandler));
            }
		[MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;

                // Same retry loop as add. Removing a handler that was never added leaves the list
                // unchanged, so the exchange succeeds on the first pass.
                do
                {
                    oldHandler = Tce1pPTD0o;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref Tce1pPTD0o, newHandler, oldHandler));
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Every notifying setter routes through here, so an override sees every change. Overrides
        /// that skip this base call silence PropertyChanged for all fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // The handler list is read once into a local. A concurrent unsubscribe that empties
            // the field after the null check cannot then cause a null call.
            PropertyChangedEventHandler handler = this.Tce1pPTD0o;
            if (null != handler) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 主键属性名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // GetType() reads the runtime type, so properties of a derived class are searched too.
            // The order of GetProperties is not guaranteed, so if two properties share a label,
            // which one is returned is unspecified.
            PropertyInfo[] pros = this.GetType().GetProperties();
            foreach (PropertyInfo pro in pros)
            {
                object[] objs = pro.GetCustomAttributes(false);
                if (objs != null && objs.Length > 0)
                {
                    // Only the first custom attribute of each property is read, and it is cast to
                    // LabelAttribute. Any property that carries attributes must carry a
                    // LabelAttribute first, or the cast throws. Properties without attributes are
                    // skipped.
                    if(((LabelAttribute)objs[0]).GetLabel() == "Key")
                    return pro.Name;
                }
            }
            // Null means no property is labelled "Key", which is distinct from the exception
            // raised when the key property exists but is unset.
            return null;
        }

        /// <summary>
        /// 属性值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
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
            return null;
        }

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
            return null;
        }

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
            return null;
        }
        #endregion
    }
}
