/*
 * Holds one row of the user_info table as a data object derived from ParentClass, with each model
 * property backed by a private field. Most setters store the value and then call
 * NotifyPropertyChanged with the property's own name, so listeners are told about every
 * assignment. AddUserID, AddTime and the two trailing auto-properties raise no notification.
 * User_ID carries the Property("Key") attribute to mark the key column. No setter validates or
 * compares its input, so a null is stored as given.
 */
using System;

namespace Entities
{
    /// <summary>
    /// Entities for user_info表
    /// </summary>
    public class user_info: ParentClass
    {
        #region Model

        /// <summary>
        /// Each private field backs one property below, and each getter returns its field
        /// unchanged.
        /// </summary>
        private string _user_id;
        private string _user_code;
        private string _user_logname;
        private string _user_name;
        private string _gender;
        private string _user_pwd;
        private string _role_id;
        private string _role_name;
        /// <summary>
        /// birthday, rs_date and rz_date are non-nullable DateTime fields, so an unset date reads
        /// as DateTime.MinValue and there is no null to mark a missing date.
        /// </summary>
        private DateTime _birthday;
        private string _dpcode_id;
        private string _dpname;
        private string _depart_id;
        private DateTime _rs_date;
        private string _headship;
        private DateTime _rz_date;
        private string _title;
        private string _tel_work;
        private string _tel_home;
        private string _tel_mobile;
        private string _email;
        private string _details;
        private string _adduserid;
        /// <summary>
        /// _addtime and _updatetime hold times as strings, so this class does no date parsing or
        /// formatting.
        /// </summary>
        private string _addtime;
        private string _update_userid;
        private string _updatetime;
        private string _xtts_sd_id;

    
        /// <summary>
        /// 主键，用户信息表用户标识
        /// </summary>
        [Property("Key")]
        public string User_ID
        {
            set
            {
                _user_id = value; 
                // The notification runs after the field is assigned, so a handler that reads
                // User_ID already sees the new value. It fires on every set, even when the value
                // has not changed.
                NotifyPropertyChanged("User_ID"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get
            {
                return _user_id;
            }
        }
        /// <summary>
        /// 用户信息表用户编码
        /// </summary>
        public string User_Code {
            set{
                _user_code = value;
                // The name passed to NotifyPropertyChanged is a string literal that must match the
                // property name exactly, case included. If the property is renamed and the string
                // is not, listeners receive a name that no longer exists.
                NotifyPropertyChanged("User_Code"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _user_code;} 
        }
        /// <summary>
        /// 用户信息表登录名
        /// </summary>
        public string User_LogName {
            set{
                _user_logname = value;
                NotifyPropertyChanged("User_LogName"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _user_logname;} 
        }
        /// <summary>
        /// 用户信息表用户姓名
        /// </summary>
        public string User_Name {
            set{
                _user_name = value;
                NotifyPropertyChanged("User_Name"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _user_name;} 
        }
        /// <summary>
        /// 用户信息表성별
        /// </summary>
        public string gender {
            set{
                _gender = value;
                // The lowercase literal matches this property's lowercase name. Casing is mixed
                // across the class, so each literal follows its own property and not a common
                // pattern.
                NotifyPropertyChanged("gender"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _gender;} 
        }
        /// <summary>
        /// 用户信息表用户密码
        /// </summary>
        public string User_Pwd {
            set{
                _user_pwd = value;
                NotifyPropertyChanged("User_Pwd"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _user_pwd;} 
        }
        /// <summary>
        /// 用户信息表角色编码
        /// </summary>
        public string Role_ID {
            // Role_ID and Role_Name are set independently, and nothing here keeps the name in step
            // with the ID. A caller that changes one must set the other itself.
            set{
                _role_id = value;
                NotifyPropertyChanged("Role_ID"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _role_id;} 
        }
        /// <summary>
        /// 用户信息表角色描远
        /// </summary>
        public string Role_Name {
            set{
                _role_name = value;
                NotifyPropertyChanged("Role_Name"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _role_name;} 
        }
        /// <summary>
        /// 用户信息表生日
        /// </summary>
        public DateTime birthday {
            set{
                _birthday = value;
                NotifyPropertyChanged("birthday"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _birthday;} 
        }
        /// <summary>
        /// dpcode_ID, dpname, rs_date, rz_date, title and details have no summary, but they follow
        /// the same store-then-notify pattern as the documented properties.
        /// </summary>
        public string dpcode_ID {
            set{
                _dpcode_id = value;
                NotifyPropertyChanged("dpcode_ID"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _dpcode_id;} 
        }
        public string dpname {
            set{
                _dpname = value;
                NotifyPropertyChanged("dpname"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _dpname;} 
        }
        /// <summary>
        /// 用户信息表단위编码
        /// </summary>
        public string depart_ID {
            // depart_ID and dpcode_ID are separate fields with separate notifications, and setting
            // one does not touch the other.
            set{
                _depart_id = value;
                NotifyPropertyChanged("depart_ID"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _depart_id;} 
        }
        public DateTime rs_date {
            set{
                _rs_date = value;
                NotifyPropertyChanged("rs_date"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _rs_date;} 
        }
        /// <summary>
        /// 用户信息表직위
        /// </summary>
        public string headship {
            set{
                _headship = value;
                NotifyPropertyChanged("headship"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _headship;} 
        }
        public DateTime rz_date {
            set{
                _rz_date = value;
                NotifyPropertyChanged("rz_date"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _rz_date;} 
        }
        public string title {
            set{
                _title = value;
                NotifyPropertyChanged("title"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _title;} 
        }
        /// <summary>
        /// 用户信息表전화번호-직장
        /// </summary>
        public string tel_work {
            set{
                _tel_work = value;
                NotifyPropertyChanged("tel_work"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _tel_work;} 
        }
        /// <summary>
        /// 用户信息表전화번호-집
        /// </summary>
        public string tel_home {
            set{
                _tel_home = value;
                NotifyPropertyChanged("tel_home"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _tel_home;} 
        }
        /// <summary>
        /// 用户信息表전화번호-핸드폰
        /// </summary>
        public string tel_mobile {
            set{
                _tel_mobile = value;
                NotifyPropertyChanged("tel_mobile"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _tel_mobile;} 
        }
        /// <summary>
        /// 用户信息表이메일
        /// </summary>
        public string email {
            set{
                _email = value;
                NotifyPropertyChanged("email"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _email;} 
        }
        public string details {
            set{
                _details = value;
                NotifyPropertyChanged("details"); //通知UI属性改变，Statement語句更新依賴該行代碼 
            }
            get{ return _details;} 
        }
        public string AddUserID {
            set{
                // Unlike the model properties above, the AddUserID and AddTime setters raise no
                // notification, so changing them does not refresh the UI or the Statement update.
                _adduserid = value;
            }
            get{ return _adduserid;} 
        }
        public string AddTime {
            set{
                _addtime = value;
            }
            get{ return _addtime;} 
        }
        public string UpdateUserID {
            set{
                _update_userid = value;
                // UpdateUserID and UpdateTime do notify, unlike the Add pair, so listeners see it
                // when they are set on an existing record.
                NotifyPropertyChanged("UpdateUserID"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _update_userid;} 
        }
        public string UpdateTime {
            set{
                _updatetime = value;
                NotifyPropertyChanged("UpdateTime"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _updatetime;} 
        }
        /// <summary>
        /// XT_TS_SD
        /// </summary>
        public string XTTS_SD_ID {
            set{
                _xtts_sd_id = value;
                // XTTS_SD_ID is the last notifying property, and its literal uses the same
                // uppercase spelling as the property.
                NotifyPropertyChanged("XTTS_SD_ID"); //通知UI属性改变，Statement语句更新依赖该行代码 
            }
            get{ return _xtts_sd_id;} 
        }
        #endregion Model

        /// <summary>
        /// Company-link id and tax flag of the signed-in user, read from the login answer; not
        /// columns of user_info (plain properties, no statement update).
        /// </summary>
        public string cpygxid { get; set; }
        /// <summary>
        /// Both auto-properties stay null until they are assigned, and they have no private field
        /// of their own.
        /// </summary>
        public string swbs { get; set; }
    }
}
