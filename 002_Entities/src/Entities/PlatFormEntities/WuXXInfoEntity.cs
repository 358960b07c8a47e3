/*
 * Holds one record as a plain data object with no logic of its own. Each property reads and writes
 * a private backing field, and some setters also pass their own name to the inherited
 * NotifyPropertyChanged so that listeners hear of the change. Nothing validates, converts or links
 * the values. Because the constructor sets nothing, every string starts null and dzxx_date starts
 * at DateTime.MinValue until it is assigned.
 */
using System;
using Entities;

namespace Entities.PlatFormEntities
{
    /// <summary>
    /// The class declares no NotifyPropertyChanged of its own, so the method its setters call must
    /// come from ParentClass.
    /// </summary>
    public class WuXXInfoEntity : ParentClass
    {
        /// <summary>
        /// The constructor is empty, so fields keep their language defaults and callers must assign
        /// every value they need before reading it.
        /// </summary>
        public WuXXInfoEntity()
        {
        }
        /// <summary>逾期类型代码/名称 the overdue page's note names (fields, so the table mapping is unchanged)</summary>
        public string OverTypecode;
        /// <summary>
        /// Like OverTypecode, this is a bare public field: assigning it raises no notification and
        /// passes through no setter.
        /// </summary>
        public string OverTypeName;
        /// <summary>
        /// Each backing field is private, so it changes only through its same-named property in
        /// this class.
        /// </summary>
        private string _sbzt;
        private string _ldlp_no;
        private string _bgd_no;
        private string _dlzm_no;
        private string _wtzm_no;
        private string _ckxx_flag;
        private string _zyfp_no;
        private string _wuxx_ID;
        private string _sb_ym;
        private string _sb_pc;
        private string _sb_no;
        private string _dzxx_type;
        private string _dzxx_no;
        private string _dzxx_name;
        /// <summary>
        /// As a non-nullable DateTime, this holds DateTime.MinValue rather than null when no date
        /// has been set, so an unset date looks like MinValue to readers.
        /// </summary>
        private DateTime _dzxx_date;
        private string _note;

        
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _err_flag;
        private string _cqsb_flag;
        /// <summary>
        /// Unlike _dzxx_date, _sb_date, _AddTime and _UpdateTime are strings, so any text assigned
        /// is stored as it is, without parsing or format checks.
        /// </summary>
        private string _sb_date;
        private string _bgd_flag;
        private string _dlzm_flag;
        private string _wtzm_flag;
        private string _jhpz_flag;
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        private string _bsy;

        /// <summary>
        /// From here through bsy, setters only store the value and raise no change notification.
        /// Anything listening through NotifyPropertyChanged therefore gets no update when these
        /// properties change.
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; }
        }

        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string err_flag
        {
            get { return _err_flag; }
            set { _err_flag = value; }
        }

        public string cqsb_flag
        {
            get { return _cqsb_flag; }
            set { _cqsb_flag = value; }
        }

        public string sb_date
        {
            get { return _sb_date; }
            set { _sb_date = value; }
        }



        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; }
        }

        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }

        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; }
        }

        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }

        public string bsy
        {
            get { return _bsy; }
            set { _bsy = value; }
        }

        /// <summary>
        /// From sbzt through zyfp_no, each setter stores the value first and then passes the
        /// property's own name as a literal string. Renaming a property without editing that string
        /// would make the two disagree. The notification fires even when the new value equals the
        /// old one.
        /// </summary>
        public string sbzt
        {
            get { return _sbzt; }
            set { _sbzt = value; NotifyPropertyChanged("sbzt"); }
        }

        public string ldlp_no
        {
            get { return _ldlp_no; }
            set { _ldlp_no = value; NotifyPropertyChanged("ldlp_no"); }
        }

        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }

        public string dlzm_no
        {
            get { return _dlzm_no; }
            set { _dlzm_no = value; NotifyPropertyChanged("dlzm_no"); }
        }

        public string wtzm_no
        {
            get { return _wtzm_no; }
            set { _wtzm_no = value; NotifyPropertyChanged("wtzm_no"); }
        }

        public string ckxx_flag
        {
            get { return _ckxx_flag; }
            set { _ckxx_flag = value; NotifyPropertyChanged("ckxx_flag"); }
        }

        public string zyfp_no
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no"); }
        }

        /// <summary>
        /// bgd_flag through jhpz_flag store without notifying, while number properties such as
        /// bgd_no and dlzm_no do notify. The two are not linked, so setting a flag leaves the
        /// matching number unchanged.
        /// </summary>
        public string bgd_flag
        {
            get { return _bgd_flag; }
            set { _bgd_flag = value; }
        }

        public string dlzm_flag
        {
            get { return _dlzm_flag; }
            set { _dlzm_flag = value; }
        }

        public string wtzm_flag
        {
            get { return _wtzm_flag; }
            set { _wtzm_flag = value; }
        }

        public string jhpz_flag
        {
            get { return _jhpz_flag; }
            set { _jhpz_flag = value; }
        }
        /// <summary>
        /// wuxx_ID is the only member in this class marked with the Property attribute carrying
        /// "Key". Its setter notifies like the neighbouring properties.
        /// </summary>
        [Property("Key")]
        public string wuxx_ID
        {
            get { return _wuxx_ID; }
            set { _wuxx_ID = value; NotifyPropertyChanged("wuxx_ID"); }
        }

        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; NotifyPropertyChanged("sb_ym"); }
        }

        public string sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; NotifyPropertyChanged("sb_pc"); }
        }

        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }

        public string dzxx_type
        {
            get { return _dzxx_type; }
            set { _dzxx_type = value; NotifyPropertyChanged("dzxx_type"); }
        }

        public string dzxx_no
        {
            get { return _dzxx_no; }
            set { _dzxx_no = value; NotifyPropertyChanged("dzxx_no"); }
        }

        public string dzxx_name
        {
            get { return _dzxx_name; }
            set { _dzxx_name = value; NotifyPropertyChanged("dzxx_name"); }
        }

        /// <summary>
        /// This setter notifies like the string properties do. Assigning default(DateTime) still
        /// raises the notification even though it equals the unset value.
        /// </summary>
        public DateTime dzxx_date
        {
            get { return _dzxx_date; }
            set { _dzxx_date = value; NotifyPropertyChanged("dzxx_date"); }
        }

        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
    }
}
