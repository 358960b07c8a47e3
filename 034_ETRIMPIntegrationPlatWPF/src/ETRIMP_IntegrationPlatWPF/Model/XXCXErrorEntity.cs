/*
 * Holds one boolean per field name of a record, each exposed as a property whose setter stores the
 * value and then raises a change notification with that property's name, so any bound view
 * refreshes. Every backing field starts false. The constructor then passes the new instance to
 * ErrorFlags.SetAll with false twice, first through Init and then through CheckAllProperty.
 */
namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class XXCXErrorEntity: ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void Init()
        {
            ErrorFlags.SetAll(this, false);
        }
        /// <summary>
        /// Starts every field flag of the entity cleared, after Init.
        /// </summary>
        private static void CheckAllProperty(object entity)
        {
            // Being static and typed as object, it works only on the entity it is given, and the
            // constructor passes this.
            ErrorFlags.SetAll(entity, false);
        }


        /// <summary>
        /// Init runs before CheckAllProperty, and both make the same SetAll call with false on this
        /// instance, so the flags leave the constructor in whatever state that call sets.
        /// </summary>
        public XXCXErrorEntity()
        {
            Init();
            CheckAllProperty(this);
        }
        /// <summary>
        ///  申报月
        /// </summary>
        private bool _sb_ym = false;
        /// <summary>
        /// Each property below pairs with a private backing field of the same name with an
        /// underscore prefix, and the field's initializer gives it false before the constructor
        /// body runs.
        /// </summary>
        public bool sb_ym
        {
            get { return _sb_ym; }
            // The setter raises the notification on every assignment, even when the value is
            // unchanged. The string literal must match the property name exactly, or bound views
            // listening for sb_ym won't refresh.
            set { _sb_ym = value; RaisePropertyChanged("sb_ym"); }
        }
        /// <summary>
        ///  企业代码
        /// </summary>
        private bool _sb_pc = false;
        public bool sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; RaisePropertyChanged("sb_pc"); }
        }
        /// <summary>
        ///  修改次数
        /// </summary>
        private bool _sb_no = false;

        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }
        /// <summary>
        ///  地址、电话及联系人情况
        /// </summary>
        private bool _dzxx_type = false;

        public bool dzxx_type
        {
            get { return _dzxx_type; }
            set { _dzxx_type = value; RaisePropertyChanged("dzxx_type"); }
        }
        /// <summary>
        ///  正常索证索票数量和品种
        /// </summary>
        private bool _dzxx_name = false;

        public bool dzxx_name
        {
            get { return _dzxx_name; }
            set { _dzxx_name = value; RaisePropertyChanged("dzxx_name"); }
        }
        /// <summary>
        ///  湖州检验合格批次
        /// </summary>
        private bool _dzxx_no = false;

        public bool dzxx_no
        {
            get { return _dzxx_no; }
            set { _dzxx_no = value; RaisePropertyChanged("dzxx_no"); }
        }
        /// <summary>
        ///  湖州检验不合格批次
        /// </summary>
        private bool _dzxx_date = false;

        public bool dzxx_date
        {
            get { return _dzxx_date; }
            set { _dzxx_date = value; RaisePropertyChanged("dzxx_date"); }
        }
        /// <summary>
        ///  食品原辅料重大质量安全问题情况
        /// </summary>
        private bool _qr_flag = false;

        public bool qr_flag
        {
            get { return _qr_flag; }
            set { _qr_flag = value; RaisePropertyChanged("qr_flag"); }
        }
        /// <summary>
        ///  学校供餐学生人数
        /// </summary>
        private bool _xx_flag = false;

        public bool xx_flag
        {
            get { return _xx_flag; }
            set { _xx_flag = value; RaisePropertyChanged("xx_flag"); }
        }
        /// <summary>
        ///  索证索票情况说明
        /// </summary>
        private bool _note = false;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }
        /// <summary>
        ///  生成标志
        /// </summary>
        private bool _sb_flag = false;

        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }
        /// <summary>
        ///  审核标志
        /// </summary>
        private bool _flag = false;

        public bool flag
        {
            get { return _flag; }
            // The notification name "flag" must follow any rename of this property, as with every
            // setter here.
            set { _flag = value; RaisePropertyChanged("flag"); }
        }
        /// <summary>
        ///  上报标志
        /// </summary>
        private bool _rsv_flag = false;

        public bool rsv_flag
        {
            get { return _rsv_flag; }
            set { _rsv_flag = value; RaisePropertyChanged("rsv_flag"); }
        }
        /// <summary>
        ///  审核不合格批次
        /// </summary>
        private bool _bsy = false;

        public bool bsy
        {
            get { return _bsy; }
            set { _bsy = value; RaisePropertyChanged("bsy"); }
        }

        private bool _UpdateTime = false;

        /// <summary>
        /// UpdateTime is a bool here like every other member, not a time value, and it follows the
        /// same store-then-notify pattern.
        /// </summary>
        public bool UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); }
        }

    }
}
