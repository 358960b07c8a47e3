/*
 * Holds one true/false marker per named item of a batch-review record, for binding. Each property
 * is a bool backed by its own private field that starts false, and each setter stores the value
 * and then calls RaisePropertyChanged with the property's name. No member reads another, so
 * properties can be set in any order, and every assignment notifies, even when the new value
 * equals the old one.
 */
using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    /// 处理进口料件功能-进料备案-批量审核-信息是否有误实体类
    /// </summary>
    public class JLBAIsErrorEntity : ObservableObject
    {
        //声波编码
        private bool _sb_ym;
        /// <summary>
        /// The string passed to RaisePropertyChanged is a literal that repeats the property name
        /// exactly, including its lower-case underscore form, so a rename must change both to keep
        /// the raised name equal to the property's own.
        /// </summary>
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                // The field is written before the notification is raised, so a handler that reads
                // sb_ym back during that call already sees the new value.
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }

        //申报单位编码
        private bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
        }

        //经营企业编码
        private bool _hgdjc_no;
        public bool hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                RaisePropertyChanged("hgdjc_no");
            }
        }

        //申报国别的ID
        private bool _bicode_ID;
        public bool bicode_ID
        {
            get { return _bicode_ID; }
            set
            {
                _bicode_ID = value;
                RaisePropertyChanged("bicode_ID");
            }
        }

        //申报国别
        private bool _bicode;
        public bool bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
                RaisePropertyChanged("bicode");
            }
        }

        //申报国别名称
        private bool _biname;
        public bool biname
        {
            get { return _biname; }
            set
            {
                _biname = value;
                RaisePropertyChanged("biname");
            }
        }

        //进口总金额
        private bool _jhjk_amt;
        /// <summary>
        /// Though its comment names an amount, this is a bool, so it can only mark the amount and
        /// never hold it; the same holds for the code, name and year properties here.
        /// </summary>
        public bool jhjk_amt
        {
            get { return _jhjk_amt; }
            set
            {
                _jhjk_amt = value;
                RaisePropertyChanged("jhjk_amt");
            }
        }

        //出口总金额
        private bool _jhck_amt;
        public bool jhck_amt
        {
            get { return _jhck_amt; }
            set
            {
                _jhck_amt = value;
                RaisePropertyChanged("jhck_amt");
            }
        }
        //是否需要登记分批
        private bool _jhfpl;
        /// <summary>
        /// jhfpl also appears in JLBGIsErrorEntity, where its comment describes a total fee rather
        /// than a batching choice; the two classes share the name but have no common base beyond
        /// ObservableObject.
        /// </summary>
        public bool jhfpl
        {
            get { return _jhfpl; }
            set
            {
                _jhfpl = value;
                RaisePropertyChanged("jhfpl");
            }
        }

        //备案年度
        private bool _ba_year;
        public bool ba_year
        {
            get { return _ba_year; }
            set
            {
                _ba_year = value;
                RaisePropertyChanged("ba_year");
            }
        }

        //备注
        private bool _note;
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
        }

        //声波标志
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }

        //上海标志
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }

        //标识页签
        private bool _bsy;
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
        }

        //返回备案料号值
        private bool _rsv_str;
        public bool rsv_str
        {
            get { return _rsv_str; }
            set
            {
                _rsv_str = value;
                RaisePropertyChanged("rsv_str");
            }
        }

        //是否在订单界面？
        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }

        /// <summary>
        /// Unlike the other backing fields, upbool has an explicit initializer, but false is also
        /// the default for an uninitialised bool field, so it starts in the same state as every
        /// other property.
        /// </summary>
        private bool upbool = false;
        /// <summary>
        /// 批量修改无料号选中
        /// </summary>
        public bool Upbool
        {
            get { return (upbool); }
            set
            {
                upbool = value;
                // The raised name is "Upbool" with a capital U, matching this property rather than
                // the lower-case field.
                RaisePropertyChanged("Upbool");
            }
        }
    }
}
