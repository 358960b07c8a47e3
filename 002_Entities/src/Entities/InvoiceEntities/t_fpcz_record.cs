/*
 * Holds one row of string dates, integer codes and integer counts, and exposes most of those
 * values under several property names, so the same object can be filled or read under different
 * column naming schemes. Each alias property only forwards to a shared store, so a write through
 * one name is what every other name for that store then returns. No value is parsed or checked:
 * dates stay as whatever strings are assigned, strings start as null and integers as 0.
 */
namespace Entities.InvoiceEntities
{
    public class t_fpcz_record
    {
        private string _updateTime;     //最后更新时间 

        private string _startDate;     //开始日期

        private string _endDate;     //结束日期

        private int _fpType;        //发票类型

        private int _sourceFlag;        //数据来源

        private int _flag;        //状态

        /// <summary>
        /// Read and written through Number, ID and xzbz.
        /// </summary>
        private int _number;

        public string updateTime
        {
            get
            {
                return this._updateTime;
            }
            set
            {
                this._updateTime = value;
            }
        }

        public string startDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                this._startDate = value;
            }
        }

        public string endDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                this._endDate = value;
            }
        }

        public int fp_type
        {
            get
            {
                return this._fpType;
            }
            set
            {
                this._fpType = value;
            }
        }

        public int SourceFlag
        {
            get
            {
                return this._sourceFlag;
            }
            set
            {
                this._sourceFlag = value;
            }
        }

        public int Flag
        {
            get
            {
                return this._flag;
            }
            set
            {
                this._flag = value;
            }
        }

        public int Number
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }
        /// <summary>
        /// These three strings have no alias and no backing field of their own.
        /// </summary>
        public string CZ_CPCODE { get; set; }
        public string CZ_FYLKH { get; set; }
        public string CZ_SHLKH { get; set; }
        /// <summary>
        /// fp_sl is also reached through FPSL and fpsl. The other three counts below have no alias
        /// and are independent of it.
        /// </summary>
        public int fp_sl { get; set; }
        public int qzfp_sl { get; set; }
        public int jcfp_sl { get; set; }
        public int xhfp_sl { get; set; }
        // the invoice download's names (012 InvoiceDownloadViewModel): the same columns under its names, and what it adds
        public string STARTDATE { get { return startDate; } set { startDate = value; } }
        public string start_date { get { return startDate; } set { startDate = value; } }
        public string ENDDATE { get { return endDate; } set { endDate = value; } }
        public string end_date { get { return endDate; } set { endDate = value; } }
        public int FPTYPE { get { return fp_type; } set { fp_type = value; } }
        public int FPSL { get { return fp_sl; } set { fp_sl = value; } }
        /// <summary>
        /// Flag has six names: Flag, ZT, State, zt, cz_zt and DownState. C# is case-sensitive, so
        /// ZT and zt are separate properties over the same value.
        /// </summary>
        public int ZT { get { return Flag; } set { Flag = value; } }
        public int State { get { return Flag; } set { Flag = value; } }
        /// <summary>
        /// SourceFlag is shared by DWLX and sjly_flg.
        /// </summary>
        public int DWLX { get { return SourceFlag; } set { SourceFlag = value; } }
        /// <summary>
        /// RECORDID is the store behind OP, lsh and fp_dm_hm.
        /// </summary>
        public string RECORDID { get; set; }
        public string OP { get { return RECORDID; } set { RECORDID = value; } }
        public int ID { get { return Number; } set { Number = value; } }
        /// <summary>
        /// These three are plain stored values that no alias forwards to.
        /// </summary>
        public int process_id { get; set; }
        public string gather_key { get; set; }
        public string ent_name { get; set; }
        // the ledger download's names (012 InvoiceDZDownloadViewModel)
        public string lsh { get { return RECORDID; } set { RECORDID = value; } }
        public string fp_dm_hm { get { return RECORDID; } set { RECORDID = value; } }
        public string qsrq { get { return startDate; } set { startDate = value; } }
        public string StartDateTime { get { return startDate; } set { startDate = value; } }
        public string jzrq { get { return endDate; } set { endDate = value; } }
        public string EndDateTime { get { return endDate; } set { endDate = value; } }
        public int zt { get { return Flag; } set { Flag = value; } }
        public int cz_zt { get { return Flag; } set { Flag = value; } }
        public int DownState { get { return Flag; } set { Flag = value; } }
        /// <summary>
        /// czlx and cz_lx, like FPTYPE, read and write fp_type.
        /// </summary>
        public int czlx { get { return fp_type; } set { fp_type = value; } }
        public int cz_lx { get { return fp_type; } set { fp_type = value; } }
        public int fpsl { get { return fp_sl; } set { fp_sl = value; } }
        public int sjly_flg { get { return SourceFlag; } set { SourceFlag = value; } }
        public int xzbz { get { return Number; } set { Number = value; } }
        /// <summary>
        /// These are independent stores. InvoiceState is a string unrelated to the integer State,
        /// which forwards to Flag.
        /// </summary>
        public string LoginId { get; set; }
        public string InvoiceState { get; set; }
    }
}
