/*
 * Holds one record of settings as a plain data object: each value sits in a private field or an
 * auto-property and is read and written through a public property with no checks or conversion, so
 * whatever a caller sets comes back unchanged. The class has no methods, and no property depends
 * on another, so they may be set in any order. Until set, strings read as null, the decimal as 0
 * and the bools as false.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// Adds only properties to ParentClass; any other members come from that base.
    /// </summary>
    public class zdkpsysinf_info : ParentClass
    {
        #region Model
        private string _sys_id;
        private string _gs_no;
        private string _khyh;
        private string _bank;
        private string _swift;
        private string _account;
        private string _zc_add;
        private string _address;
        private string _tel;
        private string _fax;
        private string _note;
        private string _kpr;
        private string _skr;
        private string _fhr;
        /// <summary>
        /// Defaults to 0; nothing here ties it to _topamt_flag, so setting topamt leaves
        /// topamt_flag unchanged and the reverse.
        /// </summary>
        private decimal _topamt;
        /// <summary>
        /// The explicit false matches the default a bool field gets anyway; _xml_flag below has no
        /// initializer and also starts false.
        /// </summary>
        private bool _topamt_flag = false;
        private bool _xml_flag;
        private string _fpdc_path;
        private string _fpdr_path;
        private string _spbmbbh;
        private bool _ssflbm_flag = false;
        private bool _exportxmlways = false;
        /// <summary>
        /// Kept as a string rather than a DateTime, so no parsing happens here and any text,
        /// including an empty or malformed date, is stored as given.
        /// </summary>
        private string _UpdateTime;
        private string _type;
        private string _ywcpname;
        /// <summary>
        /// This and the have/flag fields below are strings, not bools, so they carry no fixed
        /// true/false values and start as null; callers must handle null as well as whatever text
        /// they store.
        /// </summary>
        private string _haveggxh;
        private string _bwVersion;
        private string _haveFob;
        private string _haveCIF;
        private string _fDunit;
        private string _xmlways_zdkp;
        private string _qyxx_flag;
        public string SysId
        {
            set { _sys_id = value; }
            get { return _sys_id; }
        }
        public string GsNo
        {
            set { _gs_no = value; }
            get { return _gs_no; }
        }
        public string khyh
        {
            set { _khyh = value; }
            get { return _khyh; }
        }
        public string bank
        {
            set { _bank = value; }
            get { return _bank; }
        }
        /// <summary>
        /// Property names mix cases (swift, account, topamt beside SysId, bank); renaming any
        /// of them can break binding or mapping that matches on the name.
        /// </summary>
        public string swift
        {
            set { _swift = value; }
            get { return _swift; }
        }
        public string account
        {
            set { _account = value; }
            get { return _account; }
        }
        public string zc_add
        {
            set { _zc_add = value; }
            get { return _zc_add; }
        }
        public string address
        {
            set { _address = value; }
            get { return _address; }
        }
        /// <summary>
        /// From here the public name differs from its field (Telephone uses _tel, FaxNumber uses
        /// _fax, NoteText uses _note), so code that maps by field name must use the underscored
        /// names.
        /// </summary>
        public string Telephone
        {
            set { _tel = value; }
            get { return _tel; }
        }
        public string FaxNumber
        {
            set { _fax = value; }
            get { return _fax; }
        }
        public string NoteText
        {
            set { _note = value; }
            get { return _note; }
        }
        public string kpr
        {
            set { _kpr = value; }
            get { return _kpr; }
        }
        public string skr
        {
            set { _skr = value; }
            get { return _skr; }
        }
        public string fhr
        {
            set { _fhr = value; }
            get { return _fhr; }
        }
        public decimal topamt
        {
            set { _topamt = value; }
            get { return _topamt; }
        }
        public bool topamt_flag
        {
            set { _topamt_flag = value; }
            get { return _topamt_flag; }
        }
        public bool xml_flag
        {
            set { _xml_flag = value; }
            get { return _xml_flag; }
        }
        public string fpdc_path
        {
            set { _fpdc_path = value; }
            get { return _fpdc_path; }
        }
        public string fpdr_path
        {
            set { _fpdr_path = value; }
            get { return _fpdr_path; }
        }
        /// <summary>
        /// Backed by _spbmbbh, so the property name and the field name do not match.
        /// </summary>
        public string GoodsCodeVersion
        {
            set { _spbmbbh = value; }
            get { return _spbmbbh; }
        }
        public bool ssflbm_flag
        {
            set { _ssflbm_flag = value; }
            get { return _ssflbm_flag; }
        }
        /// <summary>
        /// This bool is stored separately from the string XmlAlwaysMode below; neither setter
        /// updates the other.
        /// </summary>
        public bool exportxmlways
        {
            set { _exportxmlways = value; }
            get { return _exportxmlways; }
        }
        public string UpdateTime
        {
            set { _UpdateTime = value; }
            get { return _UpdateTime; }
        }
        public string Type
        {
            set { _type = value; }
            get { return _type; }
        }
        public string ywcpname
        {
            set { _ywcpname = value; }
            get { return _ywcpname; }
        }
        public string haveggxh
        {
            set { _haveggxh = value; }
            get { return _haveggxh; }
        }
        public string bwVersion
        {
            set { _bwVersion = value; }
            get { return _bwVersion; }
        }
        public string haveFob
        {
            set { _haveFob = value; }
            get { return _haveFob; }
        }
        public string haveCIF
        {
            set { _haveCIF = value; }
            get { return _haveCIF; }
        }
        public string fDunit
        {
            set { _fDunit = value; }
            get { return _fDunit; }
        }
        /// <summary>
        /// Backed by _xmlways_zdkp; it is a string, unlike the bool exportxmlways, and starts as
        /// null.
        /// </summary>
        public string XmlAlwaysMode
        {
            set { _xmlways_zdkp = value; }
            get { return _xmlways_zdkp; }
        }
        public string qyxx_flag
        {
            set { _qyxx_flag = value; }
            get { return _qyxx_flag; }
        }
        /// <summary>增值税税务登记号、开票系统信息 id、税控设备编号</summary>
        public string zzsswdjh { get; set; }
        /// <summary>
        /// These auto-properties have compiler-made backing fields with no names in this class, so
        /// unlike the properties above they cannot be reached through an underscored field.
        /// </summary>
        public string zdkpsysinf_id { get; set; }
        public string DeviceCode { get; set; }
        /// <summary>国标导出：经营类型、校验码、是否使用默认字段(N 否)</summary>
        public string psy_operationtype { get; set; }
        public string sys_check { get; set; }
        public string sys_defaultfield { get; set; }
        #endregion Model
    }
}
