/*
 * Holds one record of text fields and a single flag as a mutable object. Every property setter
 * stores the value in its backing field and then calls NotifyPropertyChanged with that property's
 * name as a string literal. The setters do not compare the old and new values, so every assignment
 * raises the notification, even when the value is unchanged. Nothing is validated or converted, so
 * null, empty or malformed text is stored exactly as given.
 */
using System;

namespace Entities
{
    /// <summary>
    /// 单位评价表
    ///表名：BS_UnitEvaluateInfo
    ///</summary>
    public class MenuItemInfo : ParentClass
    {   
              
        /// <summary>
        /// The backing fields below are written only by their matching property setters. Assigning
        /// a field directly skips the change notification. The string passed to
        /// NotifyPropertyChanged must match the property name exactly, so renaming a property
        /// without updating its literal would report the old name.
        /// </summary>
        private string _Id;
        private string _Caption;
        private string _Note;
        /// <summary>
        /// Holds query text exactly as assigned; nothing here parses, checks or runs it.
        /// </summary>
        private string _Query;
        private string _DisCol;
        private string _DisName;
        private string _ModeName;
        private string _Keyword;
        private string _Version;
        private string _ShowHelp;
        private string _ExtraText;
        /// <summary>
        /// This is the only non-string field, so it starts as false until IsStart is set, while
        /// every string field starts as null.
        /// </summary>
        private bool _IsStart;
        /// <summary>
        /// Score is kept as text, so any numeric use needs parsing by the caller, and an empty or
        /// non-numeric value passes through unchanged.
        /// </summary>
        private string _Score;
        private string _SubGroup;
        private string _AddUserID;
        /// <summary>
        /// AddTime and UpdateTime are plain strings rather than DateTime, so their format is
        /// whatever the writer supplies, and they are never compared or converted here.
        /// </summary>
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        /// <summary>
        ///编码
        /// </summary>
        public string Id { get { return _Id; } set { _Id = value; NotifyPropertyChanged("Id"); } }
               
        /// <summary>
        ///指标名称
        /// </summary>
        public string Caption { get { return _Caption; } set { _Caption = value; NotifyPropertyChanged("Caption"); } }
               
        /// <summary>
        ///指标描述
        /// </summary>
        public string Note { get { return _Note; } set { _Note = value; NotifyPropertyChanged("Note"); } }
               
        /// <summary>
        ///取自数据库的SQL查询语句
        /// </summary>
        public string Query { get { return _Query; } set { _Query = value; NotifyPropertyChanged("Query"); } }
               
        /// <summary>
        ///显示列
        /// </summary>
        public string DisCol { get { return _DisCol; } set { _DisCol = value; NotifyPropertyChanged("DisCol"); } }
               
        /// <summary>
        ///显示名称
        /// </summary>
        public string DisName { get { return _DisName; } set { _DisName = value; NotifyPropertyChanged("DisName"); } }
               
        /// <summary>
        ///模板名称
        /// </summary>
        public string ModeName { get { return _ModeName; } set { _ModeName = value; NotifyPropertyChanged("ModeName"); } }
               
        /// <summary>
        ///关键词
        /// </summary>
        public string Keyword { get { return _Keyword; } set { _Keyword = value; NotifyPropertyChanged("Keyword"); } }
               
        /// <summary>
        ///评价对象类型
        /// </summary>
        public string Version { get { return _Version; } set { _Version = value; NotifyPropertyChanged("Version"); } }
               
        /// <summary>
        ///参考周期
        /// </summary>
        public string ShowHelp { get { return _ShowHelp; } set { _ShowHelp = value; NotifyPropertyChanged("ShowHelp"); } }
               
        /// <summary>
        ///指标解释
        /// </summary>
        public string ExtraText { get { return _ExtraText; } set { _ExtraText = value; NotifyPropertyChanged("ExtraText"); } }
               
        /// <summary>
        ///指标状态
        /// </summary>
        public bool IsStart { get { return _IsStart; } set { _IsStart = value; NotifyPropertyChanged("IsStart"); } }
               
        /// <summary>
        ///该评价对象参考权重
        /// </summary>
        public string Score { get { return _Score; } set { _Score = value; NotifyPropertyChanged("Score"); } }
               
        /// <summary>
        ///子类分组
        /// </summary>
        public string SubGroup { get { return _SubGroup; } set { _SubGroup = value; NotifyPropertyChanged("SubGroup"); } }
               
        /// <summary>
        ///批准人
        /// </summary>
        public string AddUserID { get { return _AddUserID; } set { _AddUserID = value; NotifyPropertyChanged("AddUserID"); } }
               
        /// <summary>
        ///批准时间
        /// </summary>
        public string AddTime { get { return _AddTime; } set { _AddTime = value; NotifyPropertyChanged("AddTime"); } }
               
        /// <summary>
        ///更新人
        /// </summary>
        public string UpdateUserID { get { return _UpdateUserID; } set { _UpdateUserID = value; NotifyPropertyChanged("UpdateUserID"); } }
               
        /// <summary>
        ///更新时间
        /// </summary>
        public string UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }
    }
}
