/*
 * Carries one message record as a data object. Every property reads and writes a private backing
 * field and then passes its own name to the inherited NotifyPropertyChanged, so a listener hears
 * of each assignment, even one that repeats the current value. Three public fields sit beside the
 * string properties as separate storage, as does the nullable AddTime_1. Nothing copies values
 * between them, so callers keep any such pair in step themselves.
 */
using System;

namespace Entities
{
    /// <summary>
    /// push_msg 类
    /// </summary>
    public class push_msg : ParentClass
    {
        /// <summary>
        /// No constructor is declared, so a new object starts with every string backing field null.
        /// </summary>
        private string _msg_ID;
        private string _msg_no;
        private string _title;
        private string _content;
        private string _address;
        private string _area_code;
        private string _push_qylx;
        private string _push_flag;
        private string _level;
        private string _AddUserID;
        private string _AddTime;
        /// <summary>
        /// This field is nullable, so an absent time is null rather than DateTime.MinValue. It is
        /// stored apart from the string _AddTime, and the class never derives one from the other.
        /// </summary>
        private DateTime? _AddTime_1;
        private string _UpdateUserID;
        private string _UpdateTime;
        /// <summary>
        /// 消息ID标识
        /// </summary>
        public string msg_ID
        {
            get { return _msg_ID; }
            set { _msg_ID = value; NotifyPropertyChanged("msg_ID"); }
        }

        /// <summary>
        /// 消息编号
        /// </summary>
        public string msg_no
        {
            get { return _msg_no; }
            set { _msg_no = value; NotifyPropertyChanged("msg_no"); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            get { return _title; }
            set { _title = value; NotifyPropertyChanged("title"); }
        }
        
        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            get { return _content; }
            set { _content = value; NotifyPropertyChanged("content"); }
        }

        /// <summary>
        /// 链接地址
        /// </summary>
        public string address
        {
            get { return _address; }
            set { _address = value; NotifyPropertyChanged("address"); }
        }

        /// <summary>
        /// areaCode is a public field separate from area_code and its backing field. Assigning
        /// areaCode neither changes area_code nor raises any notification, and the reverse holds as
        /// well.
        /// </summary>
        public string areaCode;
        /// <summary>
        /// 区域码
        /// </summary>
        public string area_code
        {
            get { return _area_code; }
            set { _area_code = value; NotifyPropertyChanged("area_code"); }
        }

        /// <summary>
        /// Like areaCode, msgNo shares no storage with msg_no, so the two can hold different
        /// values.
        /// </summary>
        public string msgNo;

        /// <summary>
        /// pushQylx likewise shares no storage with push_qylx, and writing it notifies nobody.
        /// </summary>
        public string pushQylx;
        /// <summary>
        /// 消息类型
        /// </summary>
        public string push_qylx
        {
            get { return _push_qylx; }
            set { _push_qylx = value; NotifyPropertyChanged("push_qylx"); }
        }

        /// <summary>
        /// 处理状态
        /// </summary>
        public string push_flag
        {
            get { return _push_flag; }
            set { _push_flag = value; NotifyPropertyChanged("push_flag"); }
        }

        /// <summary>
        /// 功能点编号
        /// </summary>
        public string level
        {
            get { return _level; }
            set { _level = value; NotifyPropertyChanged("level"); }
        }


        /// <summary>
        /// 添加人
        /// </summary>
        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; NotifyPropertyChanged("AddUserID"); }
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; NotifyPropertyChanged("AddTime"); }
        }
        /// <summary>
        /// AddTime_1 exposes the nullable time beside the string AddTime. Setting one leaves the
        /// other as it was.
        /// </summary>
        public DateTime? AddTime_1
        {
            get { return _AddTime_1; }
            set { _AddTime_1 = value; NotifyPropertyChanged("AddTime_1"); }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; NotifyPropertyChanged("UpdateUserID"); }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        /// <summary>
        /// This value starts false and changes only through its setter. It is not computed from
        /// push_flag or any other field.
        /// </summary>
        bool _IsFontWeight = false;
        public bool IsFontWeight
        {
            get { return _IsFontWeight; }
            set { _IsFontWeight = value; NotifyPropertyChanged("IsFontWeight"); }
        }

    }
}
