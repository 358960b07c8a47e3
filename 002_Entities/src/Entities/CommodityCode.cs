/*
 * Holds one commodity-code master-data record as a plain property bag that implements IMasterData,
 * with no validation or logic beyond a few derived getters. Most values live in private backing
 * fields or auto-properties. Several extra properties are aliases that read and write an existing
 * field under another name: cmcode is reachable as spbm, CmCode, cm and the read-only _code, so
 * setting any one of them changes all. The createtime pair turns the non-nullable validity dates
 * into nullable values for readers that expect them.
 */
using System;

namespace Entities
{
    /// <summary>    ///商品编码Entity类    /// </summary>
    public class CommodityCode : IMasterData
    {
        /// <summary>
        /// Until a setter runs, the backing fields below hold their type defaults: null for
        /// strings, 0 for decimals and DateTime.MinValue for dates. Nothing in this class fills
        /// them.
        /// </summary>
        private string _cmcode_ID;
        public string cmcode_ID
        {
            get
            {
                return _cmcode_ID;
            }
            set
            {
                _cmcode_ID = value;
            }
        }

        private string _prod_no;
        public string prod_no
        {
            get
            {
                return _prod_no;
            }
            set
            {
                _prod_no = value;
            }
        }

        /// <summary>
        /// cmcode is the single store behind the spbm, CmCode, cm and _code aliases. commoditycode
        /// and Code1 are separate auto-properties and do not follow it.
        /// </summary>
        private string _cmcode;
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
            }
        }

        /// <summary>
        /// cmname is also written through spmc, and cmunit through unit_1.
        /// </summary>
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
            }
        }

        private string _cmunit;
        public string cmunit
        {
            get
            {
                return _cmunit;
            }
            set
            {
                _cmunit = value;
            }
        }

        /// <summary>
        /// The decimal quantities cjdl, clde and cmtsl are non-nullable, so an unset value reads as
        /// 0 rather than as missing.
        /// </summary>
        private decimal _cjdl;
        public decimal cjdl
        {
            get
            {
                return _cjdl;
            }
            set
            {
                _cjdl = value;
            }
        }

        private decimal _clde;
        public decimal clde
        {
            get
            {
                return _clde;
            }
            set
            {
                _clde = value;
            }
        }

        private decimal _cmtsl;
        public decimal cmtsl
        {
            get
            {
                return _cmtsl;
            }
            set
            {
                _cmtsl = value;
            }
        }

        private string _splb;
        public string splb
        {
            get
            {
                return _splb;
            }
            set
            {
                _splb = value;
            }
        }

        private string _zssl_set;
        public string zssl_set
        {
            get
            {
                return _zssl_set;
            }
            set
            {
                _zssl_set = value;
            }
        }

        private string _bcflag;
        public string bcflag
        {
            get
            {
                return _bcflag;
            }
            set
            {
                _bcflag = value;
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
            }
        }

        private string _flag;
        public string flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }

        private DateTime _st_date;
        public DateTime st_date
        {
            get
            {
                return _st_date;
            }
            set
            {
                _st_date = value;
            }
        }

        /// <summary>
        /// An unset end_date keeps DateTime.MinValue, which createtime_end reports as null; an
        /// explicitly assigned MinValue looks the same.
        /// </summary>
        private DateTime _end_date;
        public DateTime end_date
        {
            get
            {
                return _end_date;
            }
            set
            {
                _end_date = value;
            }
        }

        private string _cmsz;
        public string cmsz
        {
            get
            {
                return _cmsz;
            }
            set
            {
                _cmsz = value;
            }
        }

        private string _dwcode;
        public string dwcode
        {
            get
            {
                return _dwcode;
            }
            set
            {
                _dwcode = value;
            }
        }

        /// <summary>
        /// C# is case-sensitive, so name here and Name below are two independent properties, and
        /// writing one leaves the other unchanged.
        /// </summary>
        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _stdflag;
        public string stdflag
        {
            get
            {
                return _stdflag;
            }
            set
            {
                _stdflag = value;
            }
        }

        private string _dwflag;
        public string dwflag
        {
            get
            {
                return _dwflag;
            }
            set
            {
                _dwflag = value;
            }
        }
        /// <summary>
        /// EntState through EntZssl are independent strings. EntTsl is a string even though tsl and
        /// cmtsl are decimals, and no conversion happens between them.
        /// </summary>
        public string EntState { get; set; }
        public string zssl { get; set; }
        /// <summary>
        /// tsl is its own value and is not linked to cmtsl.
        /// </summary>
        public decimal tsl { get; set; }
        public string Code1 { get; set; }
        public string MRN { get; set; }
        public string Name { get; set; }
        public string HsUnit { get; set; }
        public string HsUnitNm { get; set; }
        public string commoditycode { get; set; }
        public string EntCode { get; set; }
        public string EntName { get; set; }
        public string EntUnit { get; set; }
        public string EntTsl { get; set; }
        public string EntZssl { get; set; }
        /// <summary>
        /// IsInspectionQuarantine is an int that defaults to 0, and nothing in this class restricts
        /// its range.
        /// </summary>
        public int IsInspectionQuarantine { get; set; }
        public string Department { get; set; }
        /// <summary>The validity window under the names the adjustment (016 AdjustTwoViewModel) reads: st_date, and end_date (unset: still open).</summary>
        public DateTime? createtime_start { get { return st_date; } }
        /// <summary>
        /// Unlike createtime_end, createtime_start is never null: an unset st_date comes back as
        /// DateTime.MinValue wrapped in a nullable. For example, with end_date never assigned,
        /// end_date == MinValue, so createtime_end yields null; any other end_date is returned
        /// unchanged.
        /// </summary>
        public DateTime? createtime_end { get { return end_date == DateTime.MinValue ? (DateTime?)null : end_date; } }
        public string Self_File_Name { get; set; }
        public string Self_File_File_Path { get; set; }
        public string Data_source { get; set; }
        /// <summary>business serial number and the matched commodity code/name (012 notice lists join ckbgd by YWXH)</summary>
        public string YWXH { get; set; }
        /// <summary>the red-letter write's (012) names of the commodity code and name</summary>
        public string spbm { get { return cmcode; } set { cmcode = value; } }
        public string spmc { get { return cmname; } set { cmname = value; } }
        public string xhsp_code { get; set; }
        public string xhsp_name { get; set; }
        /// <summary>
        /// sys_date is held as a string, unlike st_date and end_date, so its format is whatever the
        /// caller stores.
        /// </summary>
        public string sys_date { get; set; }
        public string Status { get; set; }
        /// <summary>商品描述名称 (t_base_tariff.cmdyname, read by 011 IntelligentReportDataCheckLogic.NotInCmdyWM)</summary>
        public string cmdyname { get; set; }
        /// <summary>Schedule B 编码 (035 matching, joined with the declaration code)</summary>
        public string scheduleB { get; set; }

        /// <summary>The code and the start of validity under the names the import's code lookup uses.</summary>
        public string CmCode { get { return cmcode; } set { cmcode = value; } }

        /// <summary>the master-data code (the red-letter query tab's commodity filter) and the invoice code the tab joins declarations on</summary>
        public string _code { get { return cmcode; } }
        /// <summary>
        /// fp_dm and bgd are plain stored values, not aliases of other properties.
        /// </summary>
        public string fp_dm { get; set; }
        /// <summary>the code and the declaration number the red-letter query tab (012) matches declarations with</summary>
        public string cm { get { return cmcode; } set { cmcode = value; } }
        public string bgd { get; set; }

        /// <summary>
        /// BeginEffDate writes straight into st_date, so assigning it also changes
        /// createtime_start.
        /// </summary>
        public DateTime BeginEffDate { get { return st_date; } set { st_date = value; } }

        /// <summary>The unit and the levy rate under the names the produce check's code join reads (034 ProduceAutotrophyViewModel.DeclarationToHwck).</summary>
        public string unit_1 { get { return cmunit; } set { cmunit = value; } }

        /// <summary>
        /// taxRebate aliases the string auto-property zssl, not the zssl_set field.
        /// </summary>
        public string taxRebate { get { return zssl; } set { zssl = value; } }
    }
}
