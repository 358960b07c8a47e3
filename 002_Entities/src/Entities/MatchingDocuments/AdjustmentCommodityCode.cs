namespace Entities.MatchingDocuments
{
    /// <summary>
    /// Row of the commodity-code adjustment table: the adjusted code and name of a commodity on a declaration.
    /// </summary>
    public class AdjustmentCommodityCode : ParentClass
    {
        #region model
        private string _bgd_no;
        private string _cmcode;
        private string _tz_cmcode;
        private string _tz_cmname;
        private string _tocmcode;
        private string _tocmname;
        private string _cusno;
        private string _dhcode;
        private string _factory_no;
        private string _Gds_cmdy_cd;

        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }
        public string tz_cmcode
        {
            get { return _tz_cmcode; }
            set { _tz_cmcode = value; NotifyPropertyChanged("tz_cmcode"); }
        }
        public string tz_cmname
        {
            get { return _tz_cmname; }
            set { _tz_cmname = value; NotifyPropertyChanged("tz_cmname"); }
        }
        /// <summary>The original and the adjusted code/name under the names the produce check's join reads (034 ProduceAutotrophyViewModel.DeclarationToHwck).</summary>
        /// <summary>the original code under the name the red-letter query tab (012) reads</summary>
        public string cm { get { return cmcode; } set { cmcode = value; } }
        public string orgCode { get { return cmcode; } set { cmcode = value; } }
        public string aftCode { get { return tz_cmcode; } set { tz_cmcode = value; } }
        public string aftName { get { return tz_cmname; } set { tz_cmname = value; } }
        public string tocmcode
        {
            get { return _tocmcode; }
            set { _tocmcode = value; NotifyPropertyChanged("tocmcode"); }
        }
        public string tocmname
        {
            get { return _tocmname; }
            set { _tocmname = value; NotifyPropertyChanged("tocmname"); }
        }
        public string cusno
        {
            get { return _cusno; }
            set { _cusno = value; NotifyPropertyChanged("cusno"); }
        }
        public string dhcode
        {
            get { return _dhcode; }
            set { _dhcode = value; NotifyPropertyChanged("dhcode"); }
        }
        public string factory_no
        {
            get { return _factory_no; }
            set { _factory_no = value; NotifyPropertyChanged("factory_no"); }
        }
        public string Gds_cmdy_cd
        {
            get { return _Gds_cmdy_cd; }
            set { _Gds_cmdy_cd = value; NotifyPropertyChanged("Gds_cmdy_cd"); }
        }
        #endregion model
        #region 调用方使用的列
        private string _adjust_cusno;
        public string adjust_cusno { get { return _adjust_cusno; } set { _adjust_cusno = value; NotifyPropertyChanged("adjust_cusno"); } }
        private string _flags;
        public string flags { get { return _flags; } set { _flags = value; NotifyPropertyChanged("flags"); } }
        private string _dhname;
        public string dhname { get { return _dhname; } set { _dhname = value; NotifyPropertyChanged("dhname"); } }
        /// <summary>business type the adjustment applies to (012 supplier/notice lists join it with ckbgd.YWLX)</summary>
        public string CustomItem { get; set; }
        /// <summary>commodity code the adjustment gives (012 notice lists)</summary>
        public string CommodityCode { get; set; }
        /// <summary>tax rebate rate of the adjusted code (016 AdjustmentViewModel.CommodityCodeCheck compares it with the line's rate)</summary>
        public decimal codets { get; set; }
        #endregion
    }
}
