/*
 * Holds one boolean flag for each field named in the summaries below. Each flag is exposed as a
 * property whose setter stores the value in a private backing field and then calls
 * RaisePropertyChanged, inherited from ObservableObject, with the property's own name as a string,
 * so bound views can refresh. The class never decides when a flag becomes true or false. Callers
 * assign the flags and anything bound to the properties reacts. No setter compares the old and new
 * values, so every assignment raises a notification.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Inherits RaisePropertyChanged from ObservableObject, and every setter below depends on it to
    /// notify bound controls.
    /// </summary>
    public class gnysdzErrorEntity : ObservableObject
    {
        #region 实体字段
        /// <summary>
        /// Each backing field is named after its property with a 1 appended and starts as false,
        /// since bool defaults to false, so a new instance has every flag cleared.
        /// </summary>
        private bool gnysdz_id1;
        private bool ckht_id1;
        private bool tdh1;
        private bool ht_mc1;
        private bool sjr1;
        private bool kcgs1;
        private bool sjxx1;
        private bool blh1;
        private bool fhr1;
        private bool fhdz1;
        private bool shr1;
        private bool shdz1;
        private bool zhd1;
        private bool mdd1;
        private bool jbr1;
        private bool jb_date1;
        private bool op_user1;
        private bool op_date1;
        private bool tz_user1;
        private bool tz_date1;
        private bool note1;
        private bool fj_name1;
        private bool xmht_id1;
        private bool xmht_no1;
        #endregion
        #region 获取set方法
        /// <summary>
        /// 内勤导入失败显示
        /// </summary>
        public bool gnysdz_id
        {
            get { return gnysdz_id1; }
            // The string literal must match the property name exactly; if they differ, bindings to
            // gnysdz_id go stale with no compile error.
            set { gnysdz_id1 = value; RaisePropertyChanged("gnysdz_id"); }
        }
        /// <summary>
        /// 客户订单号
        /// </summary>
        public bool ckht_id
        {
            get { return ckht_id1; }
            // The notification fires on every assignment, even when setting false over false, so a
            // view redraws whenever callers reset flags.
            set { ckht_id1 = value; RaisePropertyChanged("ckht_id"); }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        public bool tdh
        {
            get { return tdh1; }
            set { tdh1 = value; RaisePropertyChanged("tdh"); }
        }
        /// <summary>
        /// 货物名称
        /// </summary>
        public bool ht_mc
        {
            get { return ht_mc1; }
            set { ht_mc1 = value; RaisePropertyChanged("ht_mc"); }
        }
        /// <summary>
        /// 上传人
        /// </summary>
        public bool sjr
        {
            get { return sjr1; }
            // Renaming sjr requires changing this literal too, or bound controls stop updating.
            set { sjr1 = value; RaisePropertyChanged("sjr"); }
        }
        /// <summary>
        /// 装柜公司
        /// </summary>
        public bool kcgs
        {
            get { return kcgs1; }
            set { kcgs1 = value; RaisePropertyChanged("kcgs"); }
        }
        /// <summary>
        /// 上传人邮箱
        /// </summary>
        public bool sjxx
        {
            get { return sjxx1; }
            // The field is assigned before the event is raised, so handlers that read sjxx during
            // the notification see the new value.
            set { sjxx1 = value; RaisePropertyChanged("sjxx"); }
        }
        /// <summary>
        /// 报关号
        /// </summary>
        public bool blh
        {
            get { return blh1; }
            set { blh1 = value; RaisePropertyChanged("blh"); }
        }
        /// <summary>
        /// 发货人
        /// </summary>
        public bool fhr
        {
            get { return fhr1; }
            set { fhr1 = value; RaisePropertyChanged("fhr"); }
        }
        /// <summary>
        /// 发货地址
        /// </summary>
        public bool fhdz
        {
            get { return fhdz1; }
            set { fhdz1 = value; RaisePropertyChanged("fhdz"); }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        public bool shr
        {
            get { return shr1; }
            // Follows the same order as the other setters: store first, then notify with the
            // literal "shr".
            set { shr1 = value; RaisePropertyChanged("shr"); }
        }
        /// <summary>
        /// 收货地址
        /// </summary>
        public bool shdz
        {
            get { return shdz1; }
            set { shdz1 = value; RaisePropertyChanged("shdz"); }
        }
        /// <summary>
        /// 装货港
        /// </summary>
        public bool zhd
        {
            get { return zhd1; }
            set { zhd1 = value; RaisePropertyChanged("zhd"); }
        }
        /// <summary>
        /// 目的地
        /// </summary>
        public bool mdd
        {
            get { return mdd1; }
            set { mdd1 = value; RaisePropertyChanged("mdd"); }
        }
        /// <summary>
        /// 经办人
        /// </summary>
        public bool jbr
        {
            get { return jbr1; }
            set { jbr1 = value; RaisePropertyChanged("jbr"); }
        }
        /// <summary>
        /// 经办时间
        /// </summary>
        public bool jb_date
        {
            get { return jb_date1; }
            // jb_date is a flag like the others, so the setter takes true or false, not a date
            // value.
            set { jb_date1 = value; RaisePropertyChanged("jb_date"); }
        }
        /// <summary>
        /// 操作人
        /// </summary>
        public bool op_user
        {
            get { return op_user1; }
            set { op_user1 = value; RaisePropertyChanged("op_user"); }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        public bool op_date
        {
            get { return op_date1; }
            set { op_date1 = value; RaisePropertyChanged("op_date"); }
        }
        /// <summary>
        /// 跟踪人
        /// </summary>
        public bool tz_user
        {
            get { return tz_user1; }
            set { tz_user1 = value; RaisePropertyChanged("tz_user"); }
        }
        /// <summary>
        /// 跟踪时间
        /// </summary>
        public bool tz_date
        {
            get { return tz_date1; }
            set { tz_date1 = value; RaisePropertyChanged("tz_date"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public bool note
        {
            get { return note1; }
            // Setting note to the same value twice raises two change notifications.
            set { note1 = value; RaisePropertyChanged("note"); }
        }
        /// <summary>
        /// 附件名称
        /// </summary>
        public bool fj_name
        {
            get { return fj_name1; }
            set { fj_name1 = value; RaisePropertyChanged("fj_name"); }
        }
        /// <summary>
        /// 项目合同编号/保险投保单号
        /// </summary>
        public bool xmht_id
        {
            get { return xmht_id1; }
            // The literal "xmht_id" ties this setter to bindings on that property name, so it must
            // change along with any rename.
            set { xmht_id1 = value; RaisePropertyChanged("xmht_id"); }
        }
        /// <summary>
        /// 项目合同名称/保险公司
        /// </summary>
        public bool xmht_no
        {
            get { return xmht_no1; }
            // xmht_no is the last flag; a new field needs a backing bool and a setter that raises
            // its own exact name.
            set { xmht_no1 = value; RaisePropertyChanged("xmht_no"); }
        }
        #endregion
    }
}
