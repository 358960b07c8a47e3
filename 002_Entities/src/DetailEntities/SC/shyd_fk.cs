/*
 * Holds one shyd_fk row as a bindable object, pairing each private field with a public property.
 * Each setter stores the value and then calls the inherited NotifyPropertyChanged with the
 * property's own name as a string. The setters never compare old and new values, so assigning the
 * same value again still raises a notification. No property reads or updates another, and nothing
 * here checks input, so nulls and empty strings are stored as given. Columns in the 调用方使用的列 region
 * follow the same pattern as the table's own columns.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// shyd_fk 表的行
    /// </summary>
    public class shyd_fk : ParentClass, Selected
    {
        #region model
        private string _AreaCode;
        private string _CODE_ID;
        private string _Ctm;
        private string _DataItemText;
        private string _FKDD;
        private string _FKID;
        private string _FK_ID;
        private string _FXDJ;
        private string _FkResId;
        private string _GDS_NM;
        private string _ID;
        /// <summary>
        /// _IsCheck, _IsSelect, _IsSelected and _isSelected are four separate fields. C# is
        /// case-sensitive, so IsSelected and isSelected are distinct properties, and setting one
        /// never changes another.
        /// </summary>
        private bool _IsCheck;
        private bool _IsSelect;
        private bool _IsSelected;
        private string _KCH;
        private string _OLD_GDSMUNTPRIC_VLU;
        private string _PC;
        private string _PersonId;
        /// <summary>
        /// Int fields default to 0 on a new instance, so RowNum, XH and anum read 0 until a caller
        /// assigns them.
        /// </summary>
        private int _RowNum;
        private string _SBDBSPID;
        private string _SBER;
        private string _SP_ID;
        private int _XH;
        private string _YCXM;
        private string _YCZJH;
        private int _anum;
        private string _err_lev;
        private string _err_msg;
        private bool _isSelected;
        private string _ldlp_no;
        private string _ls;
        private string _paraid;
        private string _qksmText;
        private string _qksmValue;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        /// <summary>
        /// _sfgljccx and _sfycsb are ints, not bools, so any int can be stored; nothing here limits
        /// their range.
        /// </summary>
        private int _sfgljccx;
        private int _sfycsb;
        private string _shyd_ID;
        private string _ydcode;
        /// <summary>
        /// _ydtg_flag is a decimal, not a bool or string, and starts at 0 on a new row.
        /// </summary>
        private decimal _ydtg_flag;
        private string _zgcsjczydabh;
        private string _zgcsjczysfmc;
        /// <summary>
        /// The Chinese-named fields work like the others. The name string each setter passes to
        /// NotifyPropertyChanged must match its property exactly.
        /// </summary>
        private string _单位;
        private string _国家代码;
        private string _处理结果;
        private string _备注;
        private string _报关企业名称;
        private string _生产企业代码;
        private string _编号;
        #endregion

        /// <summary>
        /// Each setter passes a literal name. Renaming a property without changing its string would
        /// make the notification report a name that no longer exists on the class.
        /// </summary>
        public string AreaCode { get { return _AreaCode; } set { _AreaCode = value; this.NotifyPropertyChanged("AreaCode"); } }
        public string CODE_ID { get { return _CODE_ID; } set { _CODE_ID = value; this.NotifyPropertyChanged("CODE_ID"); } }
        public string Ctm { get { return _Ctm; } set { _Ctm = value; this.NotifyPropertyChanged("Ctm"); } }
        public string DataItemText { get { return _DataItemText; } set { _DataItemText = value; this.NotifyPropertyChanged("DataItemText"); } }
        public string FKDD { get { return _FKDD; } set { _FKDD = value; this.NotifyPropertyChanged("FKDD"); } }
        public string FKID { get { return _FKID; } set { _FKID = value; this.NotifyPropertyChanged("FKID"); } }
        public string FK_ID { get { return _FK_ID; } set { _FK_ID = value; this.NotifyPropertyChanged("FK_ID"); } }
        public string FXDJ { get { return _FXDJ; } set { _FXDJ = value; this.NotifyPropertyChanged("FXDJ"); } }
        public string FkResId { get { return _FkResId; } set { _FkResId = value; this.NotifyPropertyChanged("FkResId"); } }
        public string GDS_NM { get { return _GDS_NM; } set { _GDS_NM = value; this.NotifyPropertyChanged("GDS_NM"); } }
        /// <summary>
        /// ID is the only member with Property("Key"); FKID, FK_ID, FkResId and shyd_ID are
        /// ordinary strings with no such mark.
        /// </summary>
        [Property("Key")]
        public string ID { get { return _ID; } set { _ID = value; this.NotifyPropertyChanged("ID"); } }
        public bool IsCheck { get { return _IsCheck; } set { _IsCheck = value; this.NotifyPropertyChanged("IsCheck"); } }
        public bool IsSelect { get { return _IsSelect; } set { _IsSelect = value; this.NotifyPropertyChanged("IsSelect"); } }
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.NotifyPropertyChanged("IsSelected"); } }
        public string KCH { get { return _KCH; } set { _KCH = value; this.NotifyPropertyChanged("KCH"); } }
        public string OLD_GDSMUNTPRIC_VLU { get { return _OLD_GDSMUNTPRIC_VLU; } set { _OLD_GDSMUNTPRIC_VLU = value; this.NotifyPropertyChanged("OLD_GDSMUNTPRIC_VLU"); } }
        public string PC { get { return _PC; } set { _PC = value; this.NotifyPropertyChanged("PC"); } }
        public string PersonId { get { return _PersonId; } set { _PersonId = value; this.NotifyPropertyChanged("PersonId"); } }
        public int RowNum { get { return _RowNum; } set { _RowNum = value; this.NotifyPropertyChanged("RowNum"); } }
        public string SBDBSPID { get { return _SBDBSPID; } set { _SBDBSPID = value; this.NotifyPropertyChanged("SBDBSPID"); } }
        public string SBER { get { return _SBER; } set { _SBER = value; this.NotifyPropertyChanged("SBER"); } }
        public string SP_ID { get { return _SP_ID; } set { _SP_ID = value; this.NotifyPropertyChanged("SP_ID"); } }
        public int XH { get { return _XH; } set { _XH = value; this.NotifyPropertyChanged("XH"); } }
        public string YCXM { get { return _YCXM; } set { _YCXM = value; this.NotifyPropertyChanged("YCXM"); } }
        public string YCZJH { get { return _YCZJH; } set { _YCZJH = value; this.NotifyPropertyChanged("YCZJH"); } }
        public int anum { get { return _anum; } set { _anum = value; this.NotifyPropertyChanged("anum"); } }
        public string err_lev { get { return _err_lev; } set { _err_lev = value; this.NotifyPropertyChanged("err_lev"); } }
        public string err_msg { get { return _err_msg; } set { _err_msg = value; this.NotifyPropertyChanged("err_msg"); } }
        /// <summary>
        /// isSelected raises its notification under the lowercase name, so a listener watching
        /// "IsSelected" is not told of this change.
        /// </summary>
        public bool isSelected { get { return _isSelected; } set { _isSelected = value; this.NotifyPropertyChanged("isSelected"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public string ls { get { return _ls; } set { _ls = value; this.NotifyPropertyChanged("ls"); } }
        public string paraid { get { return _paraid; } set { _paraid = value; this.NotifyPropertyChanged("paraid"); } }
        public string qksmText { get { return _qksmText; } set { _qksmText = value; this.NotifyPropertyChanged("qksmText"); } }
        public string qksmValue { get { return _qksmValue; } set { _qksmValue = value; this.NotifyPropertyChanged("qksmValue"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public int sfgljccx { get { return _sfgljccx; } set { _sfgljccx = value; this.NotifyPropertyChanged("sfgljccx"); } }
        public int sfycsb { get { return _sfycsb; } set { _sfycsb = value; this.NotifyPropertyChanged("sfycsb"); } }
        public string shyd_ID { get { return _shyd_ID; } set { _shyd_ID = value; this.NotifyPropertyChanged("shyd_ID"); } }
        public string ydcode { get { return _ydcode; } set { _ydcode = value; this.NotifyPropertyChanged("ydcode"); } }
        public decimal ydtg_flag { get { return _ydtg_flag; } set { _ydtg_flag = value; this.NotifyPropertyChanged("ydtg_flag"); } }
        public string zgcsjczydabh { get { return _zgcsjczydabh; } set { _zgcsjczydabh = value; this.NotifyPropertyChanged("zgcsjczydabh"); } }
        public string zgcsjczysfmc { get { return _zgcsjczysfmc; } set { _zgcsjczysfmc = value; this.NotifyPropertyChanged("zgcsjczysfmc"); } }
        public string 单位 { get { return _单位; } set { _单位 = value; this.NotifyPropertyChanged("单位"); } }
        public string 国家代码 { get { return _国家代码; } set { _国家代码 = value; this.NotifyPropertyChanged("国家代码"); } }
        public string 处理结果 { get { return _处理结果; } set { _处理结果 = value; this.NotifyPropertyChanged("处理结果"); } }
        public string 备注 { get { return _备注; } set { _备注 = value; this.NotifyPropertyChanged("备注"); } }
        /// <summary>
        /// _批次号, _备案号 and _报关单号 are declared next to their properties rather than in the model
        /// region, but they behave exactly like the other fields.
        /// </summary>
        private string _批次号;
        /// <summary>批次号 (the doubtful-point screen's query box filters on it)</summary>
        public string 批次号 { get { return _批次号; } set { _批次号 = value; this.NotifyPropertyChanged("批次号"); } }
        private string _备案号;
        /// <summary>备案号 (the doubtful-point screen's query box filters on it)</summary>
        public string 备案号 { get { return _备案号; } set { _备案号 = value; this.NotifyPropertyChanged("备案号"); } }
        private string _报关单号;
        /// <summary>报关单号 (the doubtful-point screen's query box filters on it)</summary>
        public string 报关单号 { get { return _报关单号; } set { _报关单号 = value; this.NotifyPropertyChanged("报关单号"); } }
        public string 报关企业名称 { get { return _报关企业名称; } set { _报关企业名称 = value; this.NotifyPropertyChanged("报关企业名称"); } }
        public string 生产企业代码 { get { return _生产企业代码; } set { _生产企业代码 = value; this.NotifyPropertyChanged("生产企业代码"); } }
        public string 编号 { get { return _编号; } set { _编号 = value; this.NotifyPropertyChanged("编号"); } }
    
        #region 调用方使用的列
        private string _reportTable;
        /// <summary>
        /// reportTable follows the same store-then-notify pattern; being in this region changes
        /// only grouping, not behaviour.
        /// </summary>
        public string reportTable { get { return _reportTable; } set { _reportTable = value; this.NotifyPropertyChanged("reportTable"); } }
        private string _ChkResId;
        /// <summary>审核结果编号 (the audit-feedback page's query filters on it)</summary>
        public string ChkResId { get { return _ChkResId; } set { _ChkResId = value; this.NotifyPropertyChanged("ChkResId"); } }
        private string _TableName;
        /// <summary>反馈所属表 (the audit-feedback page's query filters on it)</summary>
        public string TableName { get { return _TableName; } set { _TableName = value; this.NotifyPropertyChanged("TableName"); } }
        /// <summary>
        /// _FkStatus is an int that defaults to 0, so a newly created row reads as 未反馈 until set.
        /// Values other than those listed are stored without any check.
        /// </summary>
        private int _FkStatus;
        /// <summary>反馈状态: 0 未反馈, 1 已反馈, 2 other (the audit-feedback page's query filters on it)</summary>
        public int FkStatus { get { return _FkStatus; } set { _FkStatus = value; this.NotifyPropertyChanged("FkStatus"); } }
        #endregion
    }
}
