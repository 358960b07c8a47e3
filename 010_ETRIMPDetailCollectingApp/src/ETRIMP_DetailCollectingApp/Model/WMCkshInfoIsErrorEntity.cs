/*
 * Keeps 35 bindable true/false flags, one per field name such as sb_ym, bicode or sh_rmb_amt,
 * together with string constants that name properties, tables, columns, date formats and user
 * messages. Each property has a private field that starts false. Its setter stores the value and
 * then calls the inherited RaisePropertyChanged with the property's own name. Nothing here links a
 * flag to a constant or checks one field against another, so callers may set and read flags in any
 * order. The constants are compile-time values, so code that uses them gets their text built into
 * it, and instances share no state.
 */
using Entities;
using DetailEntities;
using EvmeBex;
using ETRIMP_BusinessLogic;
using System.Windows;
using ETRIMP_Common;


using System.Windows.Media.Animation;
namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// A new instance has every flag false. No method clears the flags in bulk, so getting back to
    /// all false means creating a new instance or setting each flag to false one at a time.
    /// </summary>
    public class WMCkshInfoIsErrorEntity: ElraDor.Helper.ObservableObject
    {
        private bool _sbym=false;
        /// <summary>
        /// The setter does not compare against the old value, so assigning false to a flag that is
        /// already false still raises a notification. The string passed must match the property
        /// name exactly, or bindings watching sb_ym will not refresh.
        /// </summary>
        public bool sb_ym
        {
            get { return _sbym; }
            set
            {
                _sbym = value;
                this.RaisePropertyChanged("sb_ym");
            }
        }
        private bool _sbpc = false;
        public bool sb_pc
        {
            get { return _sbpc; }
            set
            {
                _sbpc = value;
                this.RaisePropertyChanged("sb_pc");
            }
        }
        private bool _sbno = false;
        public bool sb_no
        {
            get { return _sbno; }
            set
            {
                _sbno = value;
                this.RaisePropertyChanged("sb_no");
            }
        }
        private bool _invno = false;
        public bool inv_no
        {
            get { return _invno; }
            set
            {
                _invno = value;
                this.RaisePropertyChanged("inv_no");
            }
        }
        private bool _bgdno = false;
        public bool bgd_no
        {
            get { return _bgdno; }
            set
            {
                _bgdno = value;
                this.RaisePropertyChanged("bgd_no");
            }
        }
        private bool _jxsdate = false;
        public bool jxs_date
        {
            get { return _jxsdate; }
            set
            {
                _jxsdate = value;
                this.RaisePropertyChanged("jxs_date");
            }
        }
        private bool _bicodeID = false;
        /// <summary>
        /// bicode_ID and bicode are separate flags with separate notifications; setting one leaves
        /// the other as it was. The same holds for jhfscode_ID and jhfscode, and for sh_bicode_ID
        /// and sh_bicode.
        /// </summary>
        public bool bicode_ID
        {
            get { return _bicodeID; }
            set
            {
                _bicodeID = value;
                this.RaisePropertyChanged("bicode_ID");
            }
        }
        private bool _bicode = false;
        public bool bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
                this.RaisePropertyChanged("bicode");
            }
        }
        private bool _biname = false;
        public bool biname
        {
            get { return _biname; }
            set
            {
                _biname = value;
                this.RaisePropertyChanged("biname");
            }
        }
        private bool _ybamt = false;
        public bool yb_amt
        {
            get { return _ybamt; }
            set
            {
                _ybamt = value;
                this.RaisePropertyChanged("yb_amt");
            }
        }
        private bool _ybhl = false;
        public bool yb_hl
        {
            get { return _ybhl; }
            set
            {
                _ybhl = value;
                this.RaisePropertyChanged("yb_hl");
            }
        }
        private bool _rmbamt = false;
        public bool rmb_amt
        {
            get { return _rmbamt; }
            set
            {
                _rmbamt = value;
                this.RaisePropertyChanged("rmb_amt");
            }
        }
        private bool _srpzno = false;
        public bool srpz_no
        {
            get { return _srpzno; }
            set
            {
                _srpzno = value;
                this.RaisePropertyChanged("srpz_no");
            }
        }
        private bool _shdate = false;
        public bool sh_date
        {
            get { return _shdate; }
            set
            {
                _shdate = value;
                this.RaisePropertyChanged("sh_date");
            }
        }
        private bool _jhfscodeID = false;
        public bool jhfscode_ID
        {
            get { return _jhfscodeID; }
            set
            {
                _jhfscodeID = value;
                this.RaisePropertyChanged("jhfscode_ID");
            }
        }
        private bool _jhfscode = false;
        public bool jhfscode
        {
            get { return _jhfscode; }
            set
            {
                _jhfscode = value;
                this.RaisePropertyChanged("jhfscode");
            }
        }
        private bool _jhfsname = false;
        public bool jhfsname
        {
            get { return _jhfsname; }
            set
            {
                _jhfsname = value;
                this.RaisePropertyChanged("jhfsname");
            }
        }
        private bool _bkcode = false;
        public bool bkcode
        {
            get { return _bkcode; }
            set
            {
                _bkcode = value;
                this.RaisePropertyChanged("bkcode");
            }
        }
        private bool _busicode = false;
        public bool busicode
        {
            get { return _busicode; }
            set
            {
                _busicode = value;
                this.RaisePropertyChanged("busicode");
            }
        }
        private bool _shbicodeID = false;
        public bool sh_bicode_ID
        {
            get { return _shbicodeID; }
            set
            {
                _shbicodeID = value;
                this.RaisePropertyChanged("sh_bicode_ID");
            }
        }
        private bool _shbicode = false;
        public bool sh_bicode
        {
            get { return _shbicode; }
            set
            {
                _shbicode = value;
                this.RaisePropertyChanged("sh_bicode");
            }
        }
        private bool _shbiname = false;
        public bool sh_biname
        {
            get { return _shbiname; }
            set
            {
                _shbiname = value;
                this.RaisePropertyChanged("sh_biname");
            }
        }
        private bool _shybamt = false;
        /// <summary>
        /// The sh_ amount and rate flags are separate from yb_amt, yb_hl and rmb_amt, so raising
        /// one does not mark its counterpart.
        /// </summary>
        public bool sh_yb_amt
        {
            get { return _shybamt; }
            set
            {
                _shybamt = value;
                this.RaisePropertyChanged("sh_yb_amt");
            }
        }
        private bool _shybhl = false;
        public bool sh_yb_hl
        {
            get { return _shybhl; }
            set
            {
                _shybhl = value;
                this.RaisePropertyChanged("sh_yb_hl");
            }
        }
        private bool _shrmbamt = false;
        public bool sh_rmb_amt
        {
            get { return _shrmbamt; }
            set
            {
                _shrmbamt = value;
                this.RaisePropertyChanged("sh_rmb_amt");
            }
        }
        private bool _fhuser = false;
        public bool fh_user
        {
            get { return _fhuser; }
            set
            {
                _fhuser = value;
                this.RaisePropertyChanged("fh_user");
            }
        }
        private bool _fhaddr = false;
        public bool fh_addr
        {
            get { return _fhaddr; }
            set
            {
                _fhaddr = value;
                this.RaisePropertyChanged("fh_addr");
            }
        }
        private bool _fjksfhyy = false;
        public bool fjksfh_yy
        {
            get { return _fjksfhyy; }
            set
            {
                _fjksfhyy = value;
                this.RaisePropertyChanged("fjksfh_yy");
            }
        }
        private bool _fjkdfhyy = false;
        public bool fjkdfh_yy
        {
            get { return _fjkdfhyy; }
            set
            {
                _fjkdfhyy = value;
                this.RaisePropertyChanged("fjkdfh_yy");
            }
        }
        private bool _note = false;
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                this.RaisePropertyChanged("note");
            }
        }
         private bool _sbflag = false;
        public bool sb_flag
        {
            get { return _sbflag; }
            set
            {
                _sbflag = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }
        private bool _shflag = false;
        public bool sh_flag
        {
            get { return _shflag; }
            set
            {
                _shflag = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }
        private bool _bsy = false;
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                this.RaisePropertyChanged("bsy");
            }
        }

        private bool _rsvstr = false;
        public bool rsv_str
        {
            get { return _rsvstr; }
            set
            {
                _rsvstr = value;
                this.RaisePropertyChanged("rsv_str");
            }
        }
        private bool _flag = false;
        /// <summary>
        /// flag is the last per-field property and, like the rest, only stores a value and
        /// notifies.
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                this.RaisePropertyChanged("flag");
            }
        }

        // names and texts the SC receipt dialog (AddUpdSCCkshInfoViewModel) reads: P_ = property/field names, C_ = tables,
        // columns, formats and messages, each as the WM twin dialog (AddUpdCkshInfoViewModel) writes it at the same place
        public const string P_DataEntity = "DataEntity";
        /// <summary>
        /// The string value, not the constant's name, is what has to match the target property.
        /// Here the name and the value differ in wording.
        /// </summary>
        public const string P_wMCkshISError = "ErroEntity";
        public const string P_BottomCollectionBicode = "BottomCollectionBicode";
        public const string P_bicode = "BottomCollectionSelectedItemBicode";
        public const string P_BottomCollectionShBicode = "BottomCollectionShBicode";
        public const string P_sh_bicode = "BottomCollectionSelectedItemShBicode";
        public const string P_BottomCollectionJhfscode = "BottomCollectionJhfscode";
        public const string P_jhfscode = "BottomCollectionSelectedItemJhfscode";
        public const string P_jxsdate = "TextJxsDate";
        public const string P_shdate = "TextShDate";
        /// <summary>
        /// C_tableName, C_entityName and C_entitiesConfig all hold the same text. So do C_jxsdate
        /// and C_shhxJxsdate, and also P_yb_amt and P_continueField07. Editing one leaves its twins
        /// unchanged.
        /// </summary>
        public const string C_tableName = "cksh_info";
        public const string C_entityName = "cksh_info";
        public const string C_keyFiled = "cksh_ID";
        public const string C_entitiesConfig = "cksh_info";
        public const string C_jxsdate = "jxs_date";
        public const string P_sb_no = "sb_no";
        public const string C_invno = "inv_no";
        public const string P_bgd_no = "bgd_no";
        public const string C_bicode = "bicode";
        public const string C_biname = "biname";
        public const string P_yb_hl = "yb_hl";
        /// <summary>
        /// The P_continueFieldNN names say nothing about their fields; only the values tie them to
        /// properties. For example, P_continueField12 is "sb_ym". P_continueField20, like
        /// C_keyFiled, holds "cksh_ID", which is not a property of this class.
        /// </summary>
        public const string P_continueField07 = "yb_amt";
        public const string P_continueField08 = "rmb_amt";
        public const string C_jhfscode = "jhfscode";
        public const string C_jhfsname = "jhfsname";
        public const string P_continueField11 = "sh_date";
        public const string P_continueField12 = "sb_ym";
        public const string C_shbicode = "sh_bicode";
        public const string P_continueField14 = "sh_biname";
        public const string P_continueField15 = "sh_yb_amt";
        public const string P_continueField16 = "sh_yb_hl";
        public const string P_continueField17 = "sh_rmb_amt";
        public const string P_continueField18 = "sb_flag";
        public const string P_continueField19 = "flag";
        public const string P_continueField20 = "cksh_ID";
        public const string P_yb_amt = "yb_amt";
        public const string P_rmb_amt = "rmb_amt";
        public const string P_sh_yb_amt = "sh_yb_amt";
        public const string P_sh_rmb_amt = "sh_rmb_amt";
        public const string C_ShPrice = "sh_yb_hl";
        /// <summary>
        /// C_displayFormat is a four-digit year directly followed by a two-digit month, six
        /// characters in all. C_dateFormat puts a hyphen between them, giving seven characters,
        /// which is the shape C_defaultDate has.
        /// </summary>
        public const string C_displayFormat = "yyyyMM";
        public const string C_dateFormat = "yyyy-MM";
        public const string C_defaultDate = "1970-01";
        /// <summary>
        /// "D" is the .NET Guid format specifier that prints 32 hex digits in hyphen-separated
        /// groups of 8-4-4-4-12, with no braces.
        /// </summary>
        public const string C_guidFormat = "D";
        /// <summary>
        /// The message says the declaration year-month has the wrong format and must be
        /// year-year-year-year-month-month, the six-digit shape of C_displayFormat. Messages that
        /// end in "\r\n" can be appended one after another into multi-line text; those without it
        /// end the line where they stop.
        /// </summary>
        public const string C_nyyyError = "申报年月格式不正确，正确格式为年年年年月月!\r\n";
        /// <summary>
        /// {0} is a composite-format placeholder, so this text needs string.Format with one
        /// argument. Shown as is, the braces stay literal. The message says the declaration
        /// year-month may not be later than the current one.
        /// </summary>
        public const string C_submitSbym = "申报年月不能大于当前年月：{0}\r\n";
        /// <summary>
        /// The three customs declaration number messages are, in turn: the number is shorter than
        /// 21 characters, the number's format is wrong, and the check digit is wrong. None of them
        /// ends in a line break.
        /// </summary>
        public const string C_bgdStandardError = "报关单号长度不能小于21位!";
        public const string C_bgdSuffix = "BG";
        public const string C_bgdSuffixError = "报关单号格式不正确!";
        public const string C_bgdFormatError = "报关单号校验位不正确!";
        public const string C_collectnumberError = "报关点编码已经存在,不能插入";
        public const string C_shhxFlag = "hx_status";
        public const string C_shhxJxsdate = "jxs_date";
        /// <summary>
        /// C_shhxMarkA, C_shhxMarkB and C_submitflag are strings made of digits. Comparisons
        /// against them are text comparisons, not numeric ones.
        /// </summary>
        public const string C_shhxMarkA = "1";
        public const string C_shhxMarkB = "2";
        /// <summary>
        /// The messages say, in turn: this declaration year-month is not yet audited; the customs
        /// declaration is not in the pending submission; and the customs declaration has no such
        /// number.
        /// </summary>
        public const string C_notckshshhx = "此申报年月尚未审核";
        public const string C_bgdNotInQqsq = "报关单不在签报上报中";
        public const string C_notcksh = "报关单中没有此报关单号";
        public const string C_tableBizhongHL = "sys_bicode_hl";
        public const string C_hlYbhl = "hl";
        public const string C_ybhl = "bot_hl";
        /// <summary>
        /// A range message is built by joining C_kjhlSection (or C_shKjhlSection for the declared
        /// rate), the lower bound, C_kjhlUnder, the upper bound and C_kjhlLast. With bounds 600 and
        /// 700 it reads "exchange rate out of range, should be between 600 and 700!" and ends with
        /// a line break.
        /// </summary>
        public const string C_kjhlSection = "出口币制汇率超出范围，应在 ";
        public const string C_shKjhlSection = "申报币制汇率超出范围，应在 ";
        public const string C_kjhlUnder = " 至 ";
        public const string C_kjhlLast = " 之间！\r\n";
        /// <summary>
        /// The message states the relation rmb_amt = yb_amt × rate / 100. For example, a foreign
        /// amount of 200 at a rate of 700 gives 200 × 700 / 100 = 1400. The sh_ version states the
        /// same relation for the declared amounts.
        /// </summary>
        public const string C_sbHLBiCodeAlert = "人民币金额与外币金额*汇率/100不一致！\r\n";
        public const string C_shsbHLBiCodeAlert = "申报人民币金额与申报外币金额*汇率/100不一致！\r\n";
        public const string C_nyyy = "declare_info";
        /// <summary>
        /// This is a filter text with a quoted placeholder. Formatting it with a value gives
        /// sb_ym='value'. Any single quote inside that value would end the quoted part early.
        /// </summary>
        public const string C_navigName = "sb_ym='{0}'";
        /// <summary>
        /// The message says this declaration year-month has already been declared and cannot be
        /// entered again.
        /// </summary>
        public const string C_ycgc = "该申报年月已经申报，不能再录入！";
        /// <summary>
        /// Six messages, one for each amount and rate, each saying the value must be greater than
        /// 0. By their wording, zero is rejected as well as negative values.
        /// </summary>
        public const string C_ybamtError = "出口外币金额必须大于0!";
        public const string C_ybhlError = "出口币制汇率必须大于0!";
        public const string C_shybhlError = "申报币制汇率必须大于0!";
        public const string C_rmbamtError = "人民币金额必须大于0!";
        public const string C_shybamtError = "申报外币金额必须大于0!";
        public const string C_shrmbamtError = "申报人民币金额必须大于0!";
        public const string C_submitflag = "0";
        /// <summary>
        /// The message says an error occurred in the header-type extension. It has no trailing line
        /// break.
        /// </summary>
        public const string C_lostFocusError = "表头类扩展出错";
    }


}
