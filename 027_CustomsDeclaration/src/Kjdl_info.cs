/*
 * Holds one record as a flat set of string, decimal, DateTime and bool properties that
 * data-binding views can watch through INotifyPropertyChanged. Most setters write the private
 * backing field first and then call NotifyPropertyChanged with the property's own name, which
 * raises PropertyChanged for any subscriber. The kjdl_ID and dlzmno setters store their value
 * without raising the event. BGDNO and LEDGER_NO hold no data of their own and forward to bgd_no
 * and dlzmno. No property validates, formats or derives its value, and none depends on another, so
 * properties can be assigned in any order.
 */
using System;
using System.ComponentModel;
using CustomsDeclaration.Annotations;

namespace Entities.CustomsDeclaration
{
    /// <summary>
    /// There is no constructor, so a new instance starts with language defaults: every string is
    /// null, every decimal is 0m, both DateTime properties are DateTime.MinValue and both bools are
    /// false. Any caller that must tell "not loaded" from a real value has to test for these
    /// defaults itself.
    /// </summary>
    public class kjdl_info : INotifyPropertyChanged
    {
        private string _kjdl_ID;

        /// <summary>
        /// Unlike most properties in the class, assigning kjdl_ID raises no PropertyChanged event,
        /// so a view bound to it shows a new value only when it rereads the property on its own.
        /// </summary>
        public string kjdl_ID
        {
            get
            {
                return _kjdl_ID;
            }
            set
            {
                // Only the backing field changes here, and NotifyPropertyChanged is not called, so
                // subscribers are not told about the change.
                _kjdl_ID = value;
            }
        }

        private string _ss_ym;

        public string ss_ym
        {
            get
            {
                return _ss_ym;
            }
            set
            {
                // The field is written before the event is raised. A handler that reacts to the
                // notification by reading ss_ym therefore already gets the new value; with the
                // steps swapped it would read the old one.
                _ss_ym = value;
                // The string passed here must match the property name exactly, because binding
                // code compares it with the name it watches. Renaming ss_ym without changing this
                // literal leaves views bound to the new name without updates. Example: ss_ym = "x"
                // stores "x", then raises PropertyChanged with PropertyName "ss_ym".
                this.NotifyPropertyChanged("ss_ym");
            }
        }

        private string _sb_no;

        public string sb_no
        {
            get
            {
                return _sb_no;
            }
            set
            {
                _sb_no = value;
                // No equality check comes before the notification, so assigning the value sb_no
                // already holds still raises PropertyChanged. Handlers should expect repeat events
                // with an unchanged value.
                this.NotifyPropertyChanged("sb_no");
            }
        }

        private string _no;

        public string no
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
                this.NotifyPropertyChanged("no");
            }
        }

        private string _nsrzgswjgmc;

        public string nsrzgswjgmc
        {
            get
            {
                return _nsrzgswjgmc;
            }
            set
            {
                _nsrzgswjgmc = value;
                this.NotifyPropertyChanged("nsrzgswjgmc");
            }
        }
        /// <summary>
        /// nsrdj_no
        /// </summary>
        private string _nsrdj_no;

        /// <summary>
        /// nsrdj_no
        /// </summary>
        public string nsrdj_no
        {
            get
            {
                return _nsrdj_no;
            }
            set
            {
                // nsrdj_no, st_nsrdj_no, dwcode and dwcode2 each have their own backing field.
                // Setting one never changes or notifies any of the others.
                _nsrdj_no = value;
                this.NotifyPropertyChanged("nsrdj_no");
            }
        }
        /// <summary>
        /// 商品编码
        /// </summary>
        private string _wt_cpcode;

        /// <summary>
        /// 商品编码
        /// </summary>
        public string wt_cpcode
        {
            get
            {
                return _wt_cpcode;
            }
            set
            {
                // wt_cpcode and cpcode, like wt_cpname and cpname, are separate properties with
                // separate fields. A value set on one is not copied to the other.
                _wt_cpcode = value;
                this.NotifyPropertyChanged("wt_cpcode");
            }
        }
        /// <summary>
        /// 品名名称
        /// </summary>
        private string _wt_cpname;

        /// <summary>
        /// 品名名称
        /// </summary>
        public string wt_cpname
        {
            get
            {
                return _wt_cpname;
            }
            set
            {
                _wt_cpname = value;
                this.NotifyPropertyChanged("wt_cpname");
            }
        }
        /// <summary>
        /// item_no
        /// </summary>
        private string _item_no;

        /// <summary>
        /// item_no
        /// </summary>
        public string item_no
        {
            get
            {
                return _item_no;
            }
            set
            {
                _item_no = value;
                this.NotifyPropertyChanged("item_no");
            }
        }

        private DateTime _lj_date;

        /// <summary>
        /// lj_date is a non-nullable DateTime. Until it is assigned it reads as DateTime.MinValue,
        /// never null, so an "empty" date must be recognised by comparing against that value.
        /// </summary>
        public DateTime lj_date
        {
            get
            {
                return _lj_date;
            }
            set
            {
                _lj_date = value;
                this.NotifyPropertyChanged("lj_date");
            }
        }
        /// <summary>
        /// 发票编号
        /// </summary>
        private string _inv_no;

        /// <summary>
        /// 发票编号
        /// </summary>
        public string inv_no
        {
            get
            {
                return _inv_no;
            }
            set
            {
                _inv_no = value;
                this.NotifyPropertyChanged("inv_no");
            }
        }
        /// <summary>
        /// 报关单编码
        /// </summary>
        private string _bgd_no;

        /// <summary>
        /// 报关单编码
        /// </summary>
        public string bgd_no
        {
            get
            {
                return _bgd_no;
            }
            set
            {
                _bgd_no = value;
                this.NotifyPropertyChanged("bgd_no");
            }
        }

        private string _hxd_no;

        public string hxd_no
        {
            get
            {
                return _hxd_no;
            }
            set
            {
                // hxd_no and hxddzbqbz hold separate strings. Assigning one leaves the other and
                // its notifications untouched.
                _hxd_no = value;
                this.NotifyPropertyChanged("hxd_no");
            }
        }

        private string _hxddzbqbz;

        public string hxddzbqbz
        {
            get
            {
                return _hxddzbqbz;
            }
            set
            {
                _hxddzbqbz = value;
                this.NotifyPropertyChanged("hxddzbqbz");
            }
        }

        private string _tdcode_ID;

        public string tdcode_ID
        {
            get
            {
                return _tdcode_ID;
            }
            set
            {
                _tdcode_ID = value;
                this.NotifyPropertyChanged("tdcode_ID");
            }
        }
        /// <summary>
        /// 退单号
        /// </summary>
        private string _tdcode;

        /// <summary>
        /// 退单号
        /// </summary>
        public string tdcode
        {
            get
            {
                return _tdcode;
            }
            set
            {
                _tdcode = value;
                this.NotifyPropertyChanged("tdcode");
            }
        }
        /// <summary>
        /// 退单名称
        /// </summary>
        private string _tdname;

        /// <summary>
        /// 退单名称
        /// </summary>
        public string tdname
        {
            get
            {
                return _tdname;
            }
            set
            {
                _tdname = value;
                this.NotifyPropertyChanged("tdname");
            }
        }

        private string _cmcode;

        /// <summary>
        /// cmcode and CmCode further down differ only in letter case. C# treats them as two
        /// separate properties with two fields and two notification names, so writing one never
        /// updates the other.
        /// </summary>
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
                this.NotifyPropertyChanged("cmcode");
            }
        }

        private string _cmname;

        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                this.NotifyPropertyChanged("cmname");
            }
        }
        /// <summary>
        /// hgcmname
        /// </summary>
        private string _hgcmname;

        /// <summary>
        /// hgcmname
        /// </summary>
        public string hgcmname
        {
            get
            {
                return _hgcmname;
            }
            set
            {
                _hgcmname = value;
                this.NotifyPropertyChanged("hgcmname");
            }
        }
        /// <summary>
        /// 计量单位
        /// </summary>
        private string _cmunit;

        /// <summary>
        /// 计量单位
        /// </summary>
        public string cmunit
        {
            get
            {
                return _cmunit;
            }
            set
            {
                _cmunit = value;
                this.NotifyPropertyChanged("cmunit");
            }
        }
        /// <summary>
        /// bg_qnt
        /// </summary>
        private decimal _bg_qnt;

        /// <summary>
        /// bg_qnt
        /// </summary>
        public decimal bg_qnt
        {
            // bg_qnt, bg_qnt2 and QTY are independent decimals. None is calculated from another
            // here, and each starts at 0m until assigned.
            get
            {
                return _bg_qnt;
            }
            set
            {
                _bg_qnt = value;
                this.NotifyPropertyChanged("bg_qnt");
            }
        }

        private string _bicode_ID;

        public string bicode_ID
        {
            get
            {
                return _bicode_ID;
            }
            set
            {
                _bicode_ID = value;
                this.NotifyPropertyChanged("bicode_ID");
            }
        }
        /// <summary>
        /// bicode
        /// </summary>
        private string _bicode;

        /// <summary>
        /// bicode
        /// </summary>
        public string bicode
        {
            get
            {
                return _bicode;
            }
            set
            {
                _bicode = value;
                this.NotifyPropertyChanged("bicode");
            }
        }
        /// <summary>
        /// biname
        /// </summary>
        private string _biname;

        /// <summary>
        /// biname
        /// </summary>
        public string biname
        {
            get
            {
                return _biname;
            }
            set
            {
                _biname = value;
                this.NotifyPropertyChanged("biname");
            }
        }
        /// <summary>
        /// cjzj
        /// </summary>
        private decimal _cjzj;

        /// <summary>
        /// cjzj
        /// </summary>
        public decimal cjzj
        {
            get
            {
                return _cjzj;
            }
            set
            {
                // Decimal setters store the value exactly as given, with no rounding or scaling.
                // For example, 1.005m is kept as 1.005m, and any rounding for display or storage
                // must happen outside this class.
                _cjzj = value;
                this.NotifyPropertyChanged("cjzj");
            }
        }
        /// <summary>
        /// usd_amt
        /// </summary>
        private decimal _usd_amt;

        /// <summary>
        /// usd_amt
        /// </summary>
        public decimal usd_amt
        {
            get
            {
                return _usd_amt;
            }
            set
            {
                _usd_amt = value;
                this.NotifyPropertyChanged("usd_amt");
            }
        }
        /// <summary>
        /// usd_hl
        /// </summary>
        private decimal _usd_hl;

        /// <summary>
        /// usd_hl
        /// </summary>
        public decimal usd_hl
        {
            get
            {
                return _usd_hl;
            }
            set
            {
                _usd_hl = value;
                this.NotifyPropertyChanged("usd_hl");
            }
        }
        /// <summary>
        /// rmb_amt
        /// </summary>
        private decimal _rmb_amt;

        /// <summary>
        /// rmb_amt
        /// </summary>
        public decimal rmb_amt
        {
            get
            {
                return _rmb_amt;
            }
            set
            {
                // rmb_amt is not computed from usd_amt and usd_hl. All three hold only what
                // callers assign, so code that needs them to agree must set each of them.
                _rmb_amt = value;
                this.NotifyPropertyChanged("rmb_amt");
            }
        }
        /// <summary>
        /// ht_no
        /// </summary>
        private string _ht_no;

        /// <summary>
        /// ht_no
        /// </summary>
        public string ht_no
        {
            get
            {
                return _ht_no;
            }
            set
            {
                _ht_no = value;
                this.NotifyPropertyChanged("ht_no");
            }
        }
        /// <summary>
        /// sb_swname
        /// </summary>
        private string _sb_swname;

        /// <summary>
        /// sb_swname
        /// </summary>
        public string sb_swname
        {
            get
            {
                return _sb_swname;
            }
            set
            {
                _sb_swname = value;
                this.NotifyPropertyChanged("sb_swname");
            }
        }
        /// <summary>
        /// note
        /// </summary>
        private string _note;

        /// <summary>
        /// note
        /// </summary>
        public string note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                this.NotifyPropertyChanged("note");
            }
        }
        /// <summary>
        /// 源进口编号
        /// </summary>
        private string _ycj_no;

        /// <summary>
        /// 源进口编号
        /// </summary>
        public string ycj_no
        {
            get
            {
                return _ycj_no;
            }
            set
            {
                // ycj_no is a plain string with no format check. An empty string, null or any
                // other text is stored and returned unchanged.
                _ycj_no = value;
                this.NotifyPropertyChanged("ycj_no");
            }
        }
        /// <summary>
        /// 申报表类型代码
        /// </summary>
        private string _sb_flag;

        /// <summary>
        /// 申报表类型代码
        /// </summary>
        public string sb_flag
        {
            get
            {
                return _sb_flag;
            }
            set
            {
                _sb_flag = value;
                this.NotifyPropertyChanged("sb_flag");
            }
        }
        /// <summary>
        /// sh_flag
        /// </summary>
        private string _sh_flag;

        /// <summary>
        /// sh_flag
        /// </summary>
        public string sh_flag
        {
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
                this.NotifyPropertyChanged("sh_flag");
            }
        }
        /// <summary>
        /// 唯一标识
        /// </summary>
        private string _flag;

        /// <summary>
        /// 唯一标识
        /// </summary>
        public string flag
        {
            get
            {
                return _flag;
            }
            set
            {
                // flag accepts any string, including duplicates across instances. Nothing in the
                // class enforces uniqueness, so a rule to that effect has to be kept by whoever
                // fills these records.
                _flag = value;
                this.NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        /// sb_rsv
        /// </summary>
        private string _sb_rsv;

        /// <summary>
        /// sb_rsv
        /// </summary>
        public string sb_rsv
        {
            get
            {
                return _sb_rsv;
            }
            set
            {
                _sb_rsv = value;
                this.NotifyPropertyChanged("sb_rsv");
            }
        }
        /// <summary>
        /// xxbq_flag
        /// </summary>
        private string _xxbq_flag;

        /// <summary>
        /// xxbq_flag
        /// </summary>
        public string xxbq_flag
        {
            get
            {
                return _xxbq_flag;
            }
            set
            {
                _xxbq_flag = value;
                this.NotifyPropertyChanged("xxbq_flag");
            }
        }
        /// <summary>
        /// 预归类回执编号
        /// </summary>
        private string _dzsbh;

        /// <summary>
        /// 预归类回执编号
        /// </summary>
        public string dzsbh
        {
            get
            {
                return _dzsbh;
            }
            set
            {
                _dzsbh = value;
                this.NotifyPropertyChanged("dzsbh");
            }
        }

        private string _AddTime;

        /// <summary>
        /// AddTime and UpdateTime are strings, unlike lj_date and CreatedDtm. The class does no
        /// parsing, so the text is returned exactly as assigned and sorts or compares as text, not
        /// as a point in time.
        /// </summary>
        public string AddTime
        {
            get
            {
                return _AddTime;
            }
            set
            {
                _AddTime = value;
                this.NotifyPropertyChanged("AddTime");
            }
        }
        /// <summary>
        /// bsy
        /// </summary>
        private string _bsy;

        /// <summary>
        /// bsy
        /// </summary>
        public string bsy
        {
            get
            {
                return _bsy;
            }
            set
            {
                _bsy = value;
                this.NotifyPropertyChanged("bsy");
            }
        }
        /// <summary>
        /// 日期
        /// </summary>
        private string _UpdateTime;

        /// <summary>
        /// 日期
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }
        /// <summary>
        /// sbzt
        /// </summary>
        private string _sbzt;

        /// <summary>
        /// sbzt
        /// </summary>
        public string sbzt
        {
            get
            {
                return _sbzt;
            }
            set
            {
                // Setting sbzt does not update sbztChinese, and setting flag does not update
                // flag_Chinese. Each pair must be kept in step by the caller.
                _sbzt = value;
                this.NotifyPropertyChanged("sbzt");
            }
        }

        /// <summary>
        /// 选择状态
        /// </summary>
        private bool _Selected;

        /// <summary>
        /// 选择状态
        /// </summary>
        private string _dlzmno;

        /// <summary>
        /// 代理出口证明编号
        /// </summary>
        /// <summary>The declaration and ledger numbers under the names the produce check's HWCKSB matching reads (034 ProduceAutotrophyViewModel.ExportInvoiceCheck).</summary>
        public string BGDNO { get { return bgd_no; } set { bgd_no = value; } }

        /// <summary>
        /// Like BGDNO above, LEDGER_NO is a pass-through with no field of its own. LEDGER_NO = "B"
        /// calls the dlzmno setter, which writes "B" into _dlzmno and raises no event. BGDNO = "A"
        /// goes through bgd_no's setter, so its event names "bgd_no", not "BGDNO". A view bound to
        /// either alias is therefore not told about changes made through it.
        /// </summary>
        public string LEDGER_NO { get { return dlzmno; } set { dlzmno = value; } }

        /// <summary>
        /// Reading and writing dlzmno, LEDGER_NO or BGDNO all reach the same backing fields. A
        /// change made under one name is visible at once under its alias.
        /// </summary>
        public string dlzmno
        {
            get
            {
                return _dlzmno;
            }
            set
            {
                // As with kjdl_ID, the value is stored without calling NotifyPropertyChanged, so
                // changes to dlzmno, or to LEDGER_NO through it, send no event.
                _dlzmno = value;
            }
        }

        /// <summary>
        /// Selected is a bool that starts as false. Every assignment raises PropertyChanged with
        /// "Selected", even one that sets the same value again.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                this.NotifyPropertyChanged("Selected");
            }
        }
        /// <summary>
        /// 报关单统一编号
        /// </summary>
        private string _ba_no;

        /// <summary>
        /// 报关单统一编号
        /// </summary>
        public string ba_no
        {
            get
            {
                return _ba_no;
            }
            set
            {
                _ba_no = value;
                this.NotifyPropertyChanged("ba_no");
            }
        }

        /// <summary>
        /// 产品编码
        /// </summary>
        private string _cpcode;

        /// <summary>
        /// 产品编码
        /// </summary>
        public string cpcode
        {
            get
            {
                return _cpcode;
            }
            set
            {
                _cpcode = value;
                this.NotifyPropertyChanged("cpcode");
            }
        }

        /// <summary>
        /// 投资者纳税人识别号
        /// </summary>
        private string _st_nsrdj_no;

        /// <summary>
        /// 投资者纳税人识别号
        /// </summary>
        public string st_nsrdj_no
        {
            get
            {
                return _st_nsrdj_no;
            }
            set
            {
                _st_nsrdj_no = value;
                this.NotifyPropertyChanged("st_nsrdj_no");
            }
        }

        private string _shxy_no;

        public string shxy_no
        {
            get
            {
                return _shxy_no;
            }
            set
            {
                _shxy_no = value;
                this.NotifyPropertyChanged("shxy_no");
            }
        }

        /// <summary>
        /// 产品名称
        /// </summary>
        private string _cpname;

        /// <summary>
        /// 产品名称
        /// </summary>
        public string cpname
        {
            get
            {
                return _cpname;
            }
            set
            {
                _cpname = value;
                this.NotifyPropertyChanged("cpname");
            }
        }

        /// <summary>
        /// 代理人统一社会信用代码
        /// </summary>
        private string _dwcode;

        /// <summary>
        /// 代理人统一社会信用代码
        /// </summary>
        public string dwcode
        {
            get
            {
                return _dwcode;
            }
            set
            {
                _dwcode = value;
                this.NotifyPropertyChanged("dwcode");
            }
        }

        /// <summary>
        /// 代理人纳税人识别号
        /// </summary>
        private string _dwcode2;

        /// <summary>
        /// 代理人纳税人识别号
        /// </summary>
        public string dwcode2
        {
            get
            {
                return _dwcode2;
            }
            set
            {
                _dwcode2 = value;
                this.NotifyPropertyChanged("dwcode2");
            }
        }

        /// <summary>
        /// 格式化后的国别代码
        /// </summary>
        private string _gbcode;

        /// <summary>
        /// 格式化后的国别代码
        /// </summary>
        public string gbcode
        {
            // The class applies no formatting to gbcode, hgcode or kacode. Whatever string the
            // caller assigns is stored and returned unchanged.
            get
            {
                return _gbcode;
            }
            set
            {
                _gbcode = value;
                this.NotifyPropertyChanged("gbcode");
            }
        }

        /// <summary>
        /// 格式化后的海关方式代码
        /// </summary>
        private string _hgcode;

        /// <summary>
        /// 格式化后的海关方式代码
        /// </summary>
        public string hgcode
        {
            get
            {
                return _hgcode;
            }
            set
            {
                _hgcode = value;
                this.NotifyPropertyChanged("hgcode");
            }
        }

        /// <summary>
        /// 格式化后的代理人名称
        /// </summary>
        private string _kacode;

        /// <summary>
        /// 格式化后的代理人名称
        /// </summary>
        public string kacode
        {
            get
            {
                return _kacode;
            }
            set
            {
                _kacode = value;
                this.NotifyPropertyChanged("kacode");
            }
        }

        /// <summary>
        /// 预审备注
        /// </summary>
        private string _yf_bz;

        /// <summary>
        /// 预审备注
        /// </summary>
        public string yf_bz
        {
            get
            {
                return _yf_bz;
            }
            set
            {
                _yf_bz = value;
                this.NotifyPropertyChanged("yf_bz");
            }
        }

        private string _yf_flag;

        /// <summary>
        /// yf_flag, bf_flag and zf_flag are strings, not bools. Any text, including null or an
        /// empty string, is accepted, and no value is checked against a fixed set.
        /// </summary>
        public string yf_flag
        {
            get
            {
                return _yf_flag;
            }
            set
            {
                _yf_flag = value;
                this.NotifyPropertyChanged("yf_flag");
            }
        }

        /// <summary>
        /// 查验备注
        /// </summary>
        private string _bf_bz;

        /// <summary>
        /// 查验备注
        /// </summary>
        public string bf_bz
        {
            get
            {
                return _bf_bz;
            }
            set
            {
                _bf_bz = value;
                this.NotifyPropertyChanged("bf_bz");
            }
        }

        private string _bf_flag;

        public string bf_flag
        {
            get
            {
                return _bf_flag;
            }
            set
            {
                _bf_flag = value;
                this.NotifyPropertyChanged("bf_flag");
            }
        }

        /// <summary>
        /// 征税备注
        /// </summary>
        private string _zf_bz;

        /// <summary>
        /// 征税备注
        /// </summary>
        public string zf_bz
        {
            get
            {
                return _zf_bz;
            }
            set
            {
                _zf_bz = value;
                this.NotifyPropertyChanged("zf_bz");
            }
        }

        private string _zf_flag;

        public string zf_flag
        {
            get
            {
                return _zf_flag;
            }
            set
            {
                _zf_flag = value;
                this.NotifyPropertyChanged("zf_flag");
            }
        }

        /// <summary>
        /// 放行备注
        /// </summary>
        private string _yb_bz;

        /// <summary>
        /// 放行备注
        /// </summary>
        public string yb_bz
        {
            get
            {
                return _yb_bz;
            }
            set
            {
                _yb_bz = value;
                this.NotifyPropertyChanged("yb_bz");
            }
        }

        /// <summary>
        /// 成交方式
        /// </summary>
        private string _cjfs;

        /// <summary>
        /// 成交方式
        /// </summary>
        public string cjfs
        {
            get
            {
                return _cjfs;
            }
            set
            {
                _cjfs = value;
                this.NotifyPropertyChanged("cjfs");
            }
        }

        /// <summary>
        /// 征税美元汇率
        /// </summary>
        private decimal _zf_hl;

        /// <summary>
        /// 征税美元汇率
        /// </summary>
        public decimal zf_hl
        {
            get
            {
                return _zf_hl;
            }
            set
            {
                _zf_hl = value;
                this.NotifyPropertyChanged("zf_hl");
            }
        }

        /// <summary>
        /// 查验美元汇率
        /// </summary>
        private decimal _bf_hl;

        /// <summary>
        /// 查验美元汇率
        /// </summary>
        public decimal bf_hl
        {
            get
            {
                return _bf_hl;
            }
            set
            {
                _bf_hl = value;
                this.NotifyPropertyChanged("bf_hl");
            }
        }

        /// <summary>
        /// 预审美元汇率
        /// </summary>
        private decimal _yf_hl;

        /// <summary>
        /// 预审美元汇率
        /// </summary>
        public decimal yf_hl
        {
            get
            {
                return _yf_hl;
            }
            set
            {
                _yf_hl = value;
                this.NotifyPropertyChanged("yf_hl");
            }
        }

        /// <summary>
        /// yb_amt is stored independently of yb_hl and every other amount, and it starts at 0m
        /// until assigned.
        /// </summary>
        private decimal _yb_amt;

        public decimal yb_amt
        {
            get
            {
                return _yb_amt;
            }
            set
            {
                _yb_amt = value;
                this.NotifyPropertyChanged("yb_amt");
            }
        }

        /// <summary>
        /// 法1数量
        /// </summary>
        private decimal _bg_qnt2;

        /// <summary>
        /// 法1数量
        /// </summary>
        public decimal bg_qnt2
        {
            get
            {
                return _bg_qnt2;
            }
            set
            {
                _bg_qnt2 = value;
                this.NotifyPropertyChanged("bg_qnt2");
            }
        }
        /// <summary>
        /// 实心框标志
        /// </summary>
        private bool _sx_flag;

        /// <summary>
        /// 实心框标志
        /// </summary>
        public bool sx_flag
        {
            // sx_flag is a non-nullable bool, so it cannot hold an "unknown" state. Before any
            // assignment it reads false.
            get
            {
                return _sx_flag;
            }
            set
            {
                _sx_flag = value;
                this.NotifyPropertyChanged("sx_flag");
            }
        }
        /// <summary>
        /// 放行汇率
        /// </summary>
        private decimal _yb_hl;

        /// <summary>
        /// 放行汇率
        /// </summary>
        public decimal yb_hl
        {
            get
            {
                return _yb_hl;
            }
            set
            {
                _yb_hl = value;
                this.NotifyPropertyChanged("yb_hl");
            }
        }

        /// <summary>
        /// 申报状态中文
        /// </summary>
        private string _sbztChinese;

        /// <summary>
        /// 申报状态中文
        /// </summary>
        public string sbztChinese
        {
            // sbztChinese is only stored. Nothing in the class derives it from sbzt.
            get
            {
                return _sbztChinese;
            }
            set
            {
                _sbztChinese = value;
                this.NotifyPropertyChanged("sbztChinese");
            }
        }

        private string _flag_Chinese;

        public string flag_Chinese
        {
            get
            {
                return _flag_Chinese;
            }
            set
            {
                _flag_Chinese = value;
                this.NotifyPropertyChanged("flag_Chinese");
            }
        }

        /// <summary>
        /// 免税审批
        /// </summary>
        private string _mssp;

        /// <summary>
        /// 免税审批
        /// </summary>
        public string mssp
        {
            get
            {
                return _mssp;
            }
            set
            {
                _mssp = value;
                this.NotifyPropertyChanged("mssp");
            }
        }

        private string _btssp;

        public string btssp
        {
            get
            {
                return _btssp;
            }
            set
            {
                _btssp = value;
                this.NotifyPropertyChanged("btssp");
            }
        }

        /// <summary>
        /// 退关原因
        /// </summary>
        private string _tg_reason;

        /// <summary>
        /// 退关原因
        /// </summary>
        public string tg_reason
        {
            get
            {
                return _tg_reason;
            }
            set
            {
                _tg_reason = value;
                this.NotifyPropertyChanged("tg_reason");
            }
        }

        /// <summary>
        /// This field-like event is null until the first handler subscribes. It returns to null
        /// once every handler has been removed, which is why NotifyPropertyChanged tests for null
        /// before invoking it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string _DecmtGNo;

        public string DecmtGNo
        {
            get
            {
                return _DecmtGNo;
            }
            set
            {
                _DecmtGNo = value;
                this.NotifyPropertyChanged("DecmtGNo");
            }
        }

        private string _Si;

        /// <summary>
        /// Si stores any string and notifies under the exact name "Si".
        /// </summary>
        public string Si
        {
            get
            {
                return _Si;
            }
            set
            {
                _Si = value;
                this.NotifyPropertyChanged("Si");
            }
        }

        private string _CDecl;

        public string CDecl
        {
            get
            {
                return _CDecl;
            }
            set
            {
                _CDecl = value;
                this.NotifyPropertyChanged("CDecl");
            }
        }

        private string _CunitNo;

        public string CunitNo
        {
            get
            {
                return _CunitNo;
            }
            set
            {
                _CunitNo = value;
                this.NotifyPropertyChanged("CunitNo");
            }
        }

        private string _tsflag;

        public string tsflag
        {
            get
            {
                return _tsflag;
            }
            set
            {
                _tsflag = value;
                this.NotifyPropertyChanged("tsflag");
            }
        }

        private decimal _QTY;

        /// <summary>
        /// QTY has its own field and notification name and is unrelated to bg_qnt or bg_qnt2 in
        /// this class.
        /// </summary>
        public decimal QTY
        {
            get
            {
                return _QTY;
            }
            set
            {
                _QTY = value;
                this.NotifyPropertyChanged("QTY");
            }
        }

        private string _GName;

        public string GName
        {
            get
            {
                return _GName;
            }
            set
            {
                _GName = value;
                this.NotifyPropertyChanged("GName");
            }
        }

        private string _GModel;

        public string GModel
        {
            get
            {
                return _GModel;
            }
            set
            {
                _GModel = value;
                this.NotifyPropertyChanged("GModel");
            }
        }

        private string _GLen;

        public string GLen
        {
            get
            {
                return _GLen;
            }
            set
            {
                _GLen = value;
                this.NotifyPropertyChanged("GLen");
            }
        }

        private string _ProdNo;

        public string ProdNo
        {
            get
            {
                return _ProdNo;
            }
            set
            {
                _ProdNo = value;
                this.NotifyPropertyChanged("ProdNo");
            }
        }

        private DateTime _CreatedDtm;

        /// <summary>
        /// CreatedDtm is not filled in automatically when an instance is created. It stays
        /// DateTime.MinValue until a caller assigns it.
        /// </summary>
        public DateTime CreatedDtm
        {
            get
            {
                return _CreatedDtm;
            }
            set
            {
                _CreatedDtm = value;
                this.NotifyPropertyChanged("CreatedDtm");
            }
        }

        private string _CmCode;

        public string CmCode
        {
            get
            {
                return _CmCode;
            }
            set
            {
                _CmCode = value;
                this.NotifyPropertyChanged("CmCode");
            }
        }

        private string _状态;

        /// <summary>
        /// C# allows Unicode letters in identifiers, so this property and its notification string
        /// both use the same non-ASCII name. A binding must use that exact spelling to match the
        /// event.
        /// </summary>
        public string 状态
        {
            get
            {
                return _状态;
            }
            set
            {
                _状态 = value;
                this.NotifyPropertyChanged("状态");
            }
        }

        private string _报关单ID;

        public string 报关单ID
        {
            get
            {
                return _报关单ID;
            }
            set
            {
                _报关单ID = value;
                this.NotifyPropertyChanged("报关单ID");
            }
        }

        private string _xszcdm;

        public string xszcdm
        {
            get
            {
                return _xszcdm;
            }
            set
            {
                _xszcdm = value;
                this.NotifyPropertyChanged("xszcdm");
            }
        }

        /// <summary>
        /// Every notifying setter routes through this one method. Because it is protected virtual,
        /// a subclass can override it to see or change all notifications in one place; kjdl_ID and
        /// dlzmno never reach it.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied into a local before the null test. If another thread removes
            // the last subscriber between the test and the call, the local still holds the earlier
            // delegate, so the call cannot hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscribers the method returns without doing anything, so setting properties
            // on an unbound instance costs only the field write.
            if (handler != null)
            {
                // A new PropertyChangedEventArgs is built for each call, with this instance as
                // sender. Every subscribed handler runs synchronously before the setter returns,
                // so an exception thrown by a handler reaches the code that assigned the property.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
