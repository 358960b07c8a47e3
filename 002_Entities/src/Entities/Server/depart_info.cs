/*
 * Holds one department record as a set of string properties on a ParentClass subclass. Each setter
 * stores the value in its private backing field. Every setter except depart_ID's then calls
 * NotifyPropertyChanged with the property's own name, so listeners learn of edits to all the other
 * fields.
 */
namespace Entities.Server
{
    /// <summary>
    /// 部门信息表
    /// </summary>
    public class depart_info : ParentClass
    {
        /// <summary>
        /// Backing field for depart_ID. The Property("Key") attribute sits on the public property,
        /// not on this field.
        /// </summary>
        private string depart_ID_;
        /// <summary>
        /// 部门ID
        /// </summary>
        [Property("Key")]
        public string depart_ID
        {
            get { return depart_ID_; }
            // Stores the value without calling NotifyPropertyChanged, so assigning the key alone
            // sends nothing to change listeners.
            set { depart_ID_ = value; }
        }

        private string dp_no_;
        /// <summary>
        /// 部门编号
        /// </summary>
        public string dp_no
        {
            get { return dp_no_; }
            // The name passed to NotifyPropertyChanged is a string literal that matches the
            // property. If the property is renamed, this literal must change too, or listeners
            // receive a name that matches no property.
            set { dp_no_ = value; NotifyPropertyChanged("dp_no"); }
        }

        private string dpname_;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string dpname
        {
            get { return dpname_; }
            set { dpname_ = value; NotifyPropertyChanged("dpname"); }
        }

        private string dp_func_;
        /// <summary>
        /// 部门职权
        /// </summary>
        public string dp_func
        {
            get { return dp_func_; }
            set { dp_func_ = value; NotifyPropertyChanged("dp_func"); }
        }

        private string dp_funcKey_;
        /// <summary>
        /// 部门职权关键字
        /// </summary>
        public string dp_funcKey
        {
            get { return dp_funcKey_; }
            set { dp_funcKey_ = value; NotifyPropertyChanged("dp_funcKey"); }
        }

        private string dp_Chinese_;
        /// <summary>
        /// 部门介绍
        /// </summary>
        public string dp_Chinese
        {
            get { return dp_Chinese_; }
            set { dp_Chinese_ = value; NotifyPropertyChanged("dp_Chinese"); }
        }

        private string AddUserID_;
        /// <summary>
        /// 录入人
        /// </summary>
        public string AddUserID
        {
            get { return AddUserID_; }
            set { AddUserID_ = value; NotifyPropertyChanged("AddUserID"); }
        }

        private string AddTime_;
        /// <summary>
        /// 录入时间
        /// </summary>
        public string AddTime
        {
            get { return AddTime_; }
            // AddTime is kept as a string, so no date parsing or format check happens here, and
            // whatever text is assigned is stored and announced unchanged.
            set { AddTime_ = value; NotifyPropertyChanged("AddTime"); }
        }

        private string UpdateUserID_;
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUserID
        {
            get { return UpdateUserID_; }
            set { UpdateUserID_ = value; NotifyPropertyChanged("UpdateUserID"); }
        }

        private string UpdateTime_;
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return UpdateTime_; }
            set { UpdateTime_ = value; NotifyPropertyChanged("UpdateTime"); }
        }

    }
}
