/*
 * Holds one boolean flag for each field of a user record, such as IDs, names, dates, phones and
 * email. Each property wraps a private bool field. Its setter stores the value and then calls the
 * inherited RaisePropertyChanged with the property's name. All flags start as false, the bool
 * default, until a caller sets them.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 再用户更改审核时校验实体对象
    /// </summary>
    public class UserInfoErrorEntity : ObservableObject
    {
        /// <summary>
        /// Every setter here calls RaisePropertyChanged unconditionally, so assigning a flag its
        /// current value still raises the call.
        /// </summary>
        public bool User_ID
        {
            get { return _User_ID; }
            // The string passed must match the property name exactly, including case. If a
            // property is renamed and its string is not, the notification carries the old name.
            set { _User_ID = value; RaisePropertyChanged("User_ID"); }
        }

        public bool User_Code
        {
            get { return _User_Code; }
            set { _User_Code = value; RaisePropertyChanged("User_Code"); }
        }

        public bool User_Name
        {
            get { return _User_Name; }
            set { _User_Name = value; RaisePropertyChanged("User_Name"); }
        }

        public bool gender
        {
            get { return _gender; }
            // gender and the other lower-case properties pass lower-case names, matching their
            // declarations as written.
            set { _gender = value; RaisePropertyChanged("gender"); }
        }

        public bool User_LogName
        {
            get { return _User_LogName; }
            set { _User_LogName = value; RaisePropertyChanged("User_LogName"); }
        }

        public bool User_Pwd
        {
            get { return _User_Pwd; }
            // Like every member here, this holds only a true or false flag for the field, never
            // the password text.
            set { _User_Pwd = value; RaisePropertyChanged("User_Pwd"); }
        }

        /// <summary>
        /// 角色ID
        /// </summary>
        public bool Role_ID
        {
            get { return _Role_ID; }
            // Role_ID and Role_Name are separate flags. Setting one leaves the other unchanged, so
            // a caller flagging both fields must set each one.
            set { _Role_ID = value; RaisePropertyChanged("Role_ID"); }
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        public bool Role_Name
        {
            get { return _Role_Name; }
            set { _Role_Name = value; RaisePropertyChanged("Role_Name"); }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public bool birthday
        {
            get { return _birthday; }
            // This is a flag about the birth date field, not a date value, like the other
            // date-named properties.
            set { _birthday = value; RaisePropertyChanged("birthday"); }
        }

        /// <summary>
        /// 学术职称ID
        /// </summary>
        public bool dpcode_ID
        {
            get { return _dpcode_ID; }
            // dpcode_ID and dpname are also independent, each with its own field and notification.
            set { _dpcode_ID = value; RaisePropertyChanged("dpcode_ID"); }
        }

        /// <summary>
        /// 学术职称
        /// </summary>
        public bool dpname
        {
            get { return _dpname; }
            set { _dpname = value; RaisePropertyChanged("dpname"); }
        }

        /// <summary>
        /// 入社日期
        /// </summary>
        public bool rs_date
        {
            get { return _rs_date; }
            // rs_date and rz_date are two distinct flags. Their names differ by a single letter,
            // so check which one a binding names.
            set { _rs_date = value; RaisePropertyChanged("rs_date"); }
        }

        /// <summary>
        /// 行政职务
        /// </summary>
        public bool headship
        {
            get { return _headship; }
            set { _headship = value; RaisePropertyChanged("headship"); }
        }

        /// <summary>
        /// 离社日期
        /// </summary>
        public bool rz_date
        {
            get { return _rz_date; }
            set { _rz_date = value; RaisePropertyChanged("rz_date"); }
        }

        /// <summary>
        /// 职务
        /// </summary>
        public bool title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("title"); }
        }

        /// <summary>
        /// 单位电话
        /// </summary>
        public bool tel_work
        {
            get { return _tel_work; }
            // The three telephone flags (work, home, mobile) change independently of each other.
            set { _tel_work = value; RaisePropertyChanged("tel_work"); }
        }

        /// <summary>
        /// 住宅电话
        /// </summary>
        public bool tel_home
        {
            get { return _tel_home; }
            set { _tel_home = value; RaisePropertyChanged("tel_home"); }
        }

        /// <summary>
        /// 手机
        /// </summary>
        public bool tel_mobile
        {
            get { return _tel_mobile; }
            set { _tel_mobile = value; RaisePropertyChanged("tel_mobile"); }
        }

        /// <summary>
        /// 联系邮箱
        /// </summary>
        public bool email
        {
            get { return _email; }
            // email follows the same store-then-notify order as the others. The field is written
            // before the call.
            set { _email = value; RaisePropertyChanged("email"); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public bool details
        {
            get { return _details; }
            // details is the last flag. Setting it notifies only under "details".
            set { _details = value; RaisePropertyChanged("details"); }
        }

        /// <summary>
        /// Backing fields for the properties above. In the shown code each is read and written only
        /// through its property, so every change goes through RaisePropertyChanged.
        /// </summary>
        private bool _User_ID;
        private bool _User_Code;
        private bool _User_Name;
        private bool _gender;
        private bool _User_LogName;
        private bool _User_Pwd;
        private bool _Role_ID;
        private bool _Role_Name;
        private bool _birthday;
        private bool _dpcode_ID;
        private bool _dpname;
        private bool _rs_date;
        private bool _headship;
        private bool _rz_date;
        private bool _title;
        private bool _tel_work;
        private bool _tel_home;
        private bool _tel_mobile;
        private bool _email;
        private bool _details;


    }
}
