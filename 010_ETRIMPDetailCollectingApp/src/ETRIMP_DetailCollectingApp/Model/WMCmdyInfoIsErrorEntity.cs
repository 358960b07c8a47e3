using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// 无目商品详细验证实体类
    /// </summary>
    public class WMCmdyInfoIsErrorEntity : ObservableObject
    {
        #region 字段
        /// <summary>
        ///烟名
        /// </summary>
        private bool sb_ym_field;
        /// <summary>
        /// 烟名
        /// </summary>
        public bool sb_ym
        {
            // Every flag starts as false because the constructor assigns nothing, so a new
            // instance shows no errors until a check sets them.
            get { return sb_ym_field; }
            // The setter raises the event on every assignment, even when the value is unchanged,
            // so writing false over false still makes bound controls re-read the flag.
            set { sb_ym_field = value; RaisePropertyChanged("sb_ym"); }
        }
        /// <summary>
        /// 产地
        /// </summary>
        private bool sb_pc_field;
        /// <summary>
        /// 产地
        /// </summary>
        public bool sb_pc
        {
            get { return sb_pc_field; }
            // The string passed to RaisePropertyChanged must match the property name exactly. If
            // the property is renamed without changing the string, the screen stops refreshing
            // this field and no compile error appears.
            set { sb_pc_field = value; RaisePropertyChanged("sb_pc"); }
        }
        /// <summary>
        /// 样本编号
        /// </summary>
        private bool sb_no_field;
        /// <summary>
        /// 样本编号
        /// </summary>
        public bool sb_no
        {
            get { return sb_no_field; }
            set { sb_no_field = value; RaisePropertyChanged("sb_no"); }
        }
        /// <summary>
        /// 部位号
        /// </summary>
        private bool bgd_no_field;
        /// <summary>
        /// 包柜单
        /// </summary>
        public bool bgd_no
        {
            get { return bgd_no_field; }
            // The notification string here is "bgd_no", the property name, not the backing field
            // name. Bindings use this name.
            set { bgd_no_field = value; RaisePropertyChanged("bgd_no"); }
        }
        /// <summary>
        /// 无目头硬盘
        /// </summary>
        private bool dlzm_no_field;
        /// <summary>
        /// 条料盘
        /// </summary>
        public bool dlzm_no
        {
            get { return dlzm_no_field; }
            set { dlzm_no_field = value; RaisePropertyChanged("dlzm_no"); }
        }
        /// <summary>
        /// 样本时间
        /// </summary>
        private bool sb_date_field;
        /// <summary>
        /// 样本时间
        /// </summary>
        public bool sb_date
        {
            get { return sb_date_field; }
            set { sb_date_field = value; RaisePropertyChanged("sb_date"); }
        }
        /// <summary>
        /// 取样时间
        /// </summary>
        private bool lj_date_field;
        /// <summary>
        /// 取样时间
        /// </summary>
        public bool lj_date
        {
            get { return lj_date_field; }
            set { lj_date_field = value; RaisePropertyChanged("lj_date"); }
        }
        /// <summary>
        /// 存放仓库代码
        /// </summary>
        private bool cmcode_field;
        /// <summary>
        /// 存放仓库代码
        /// </summary>
        public bool cmcode
        {
            get { return cmcode_field; }
            // The code flag and the name flag for the store are separate. Flagging one does not
            // flag the other.
            set { cmcode_field = value; RaisePropertyChanged("cmcode"); }
        }
        /// <summary>
        /// 存放仓库名称
        /// </summary>
        private bool cmname_field;
        /// <summary>
        /// 存放仓库名称
        /// </summary>
        public bool cmname
        {
            get { return cmname_field; }
            set { cmname_field = value; RaisePropertyChanged("cmname"); }
        }
        /// <summary>
        /// 批次号
        /// </summary>
        private bool tsl_field;
        /// <summary>
        /// 批次号
        /// </summary>
        public bool tsl
        {
            get { return tsl_field; }
            set { tsl_field = value; RaisePropertyChanged("tsl"); }
        }
        /// <summary>
        /// 调整原仓库代码
        /// </summary>
        private bool tz_cmcode_field;
        /// <summary>
        /// 调整原仓库代码
        /// </summary>
        public bool tz_cmcode
        {
            get { return tz_cmcode_field; }
            // This is kept apart from cmcode, so an adjustment error does not mark the original
            // store field.
            set { tz_cmcode_field = value; RaisePropertyChanged("tz_cmcode"); }
        }
        /// <summary>
        /// 调整原仓库名称
        /// </summary>
        private bool tz_cmname_field;
        /// <summary>
        /// 调整原仓库名称
        /// </summary>
        public bool tz_cmname
        {
            get { return tz_cmname_field; }
            set { tz_cmname_field = value; RaisePropertyChanged("tz_cmname"); }
        }
        /// <summary>
        /// 调整新批次号
        /// </summary>
        private bool tz_tsl_field;
        /// <summary>
        /// 调整新批次号
        /// </summary>
        public bool tz_tsl
        {
            get { return tz_tsl_field; }
            set { tz_tsl_field = value; RaisePropertyChanged("tz_tsl"); }
        }

        /// <summary>
        /// 凭证号/备注
        /// </summary>
        private bool note_field;

        /// <summary>
        /// 凭证号/备注
        /// </summary>
        public bool note
        {
            get { return note_field; }
            set { note_field = value; RaisePropertyChanged("note"); }
        }
        /// <summary>
        /// 样本信息(错误flag)
        /// </summary>
        private bool sb_flag_field;
        /// <summary>
        /// 样本信息(错误flag)
        /// </summary>
        public bool sb_flag
        {
            get { return sb_flag_field; }
            // This group flag is stored apart from the per-field flags. Setting it does not set or
            // clear the fields it covers, so callers keep the two in step themselves.
            set { sb_flag_field = value; RaisePropertyChanged("sb_flag"); }
        }
        /// <summary>
        /// 制卷信息(错误flag)
        /// </summary>
        private bool sh_flag_field;
        /// <summary>
        /// 制卷信息(错误flag)
        /// </summary>
        public bool sh_flag
        {
            get { return sh_flag_field; }
            // Same as sb_flag: this is independent of the field flags, and one notification is
            // raised for this property only.
            set { sh_flag_field = value; RaisePropertyChanged("sh_flag"); }
        }
        /// <summary>
        /// 硬记录信息(错误flag)
        /// </summary>
        private bool flag_field;
        /// <summary>
        /// 硬记录信息(错误flag)
        /// </summary>
        public bool flag
        {
            get { return flag_field; }
            // Clearing this flag does not reset any field flag. Each field must be cleared
            // separately before an entry counts as error-free.
            set { flag_field = value; RaisePropertyChanged("flag"); }
        }
        /// <summary>
        /// 商标信息(错误flag)
        /// </summary>
        private bool bsy_field;
        /// <summary>
        /// 商标信息(错误flag)
        /// </summary>
        public bool bsy
        {
            get { return bsy_field; }
            // This is a group flag like the ones above, and it changes no other property when
            // assigned.
            set { bsy_field = value; RaisePropertyChanged("bsy"); }
        }
        /// <summary>
        /// 是否Up的
        /// </summary>
        private bool Upbool_field;
        /// <summary>
        /// 是否Up
        /// </summary>
        public bool Upbool
        {
            get { return Upbool_field; }
            // This holds no error state of its own. It is notified like the others, so bound views
            // update whenever it is assigned.
            set { Upbool_field = value; RaisePropertyChanged("Upbool"); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public WMCmdyInfoIsErrorEntity()
        {
        }
        #endregion
    }
}
