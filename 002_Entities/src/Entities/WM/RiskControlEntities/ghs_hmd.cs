using System;
using Entities;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 纳税人登记
    /// </summary>
    public class ghs_hmd : ParentClass
    {
        #region 成员变量
        /// <summary>
        /// Data record for a taxpayer registration. As in the bill of lading record, change notices
        /// use the field name without the underscore, so setting nsrdj_no reports "nsrdj_no" and
        /// setting nsrxydj reports "nsrxydj".
        /// </summary>
        private string _ghs_id;
        /// <summary>
        ///登记ID
        /// </summary>
        [Property("Key")]
        public string ghs_id
        {
            get { return _ghs_id; }
            set
            {
                _ghs_id = value;
                // The notice is raised after the store and on every set, whether or not the value
                // changed.
                NotifyPropertyChanged("ghs_id");
            }
        }


        private string _nsrdj_no;
        /// <summary>
        ///纳税人登记号
        /// </summary>
        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }


        private string _nsrmc;
        /// <summary>
        ///纳税人名称
        /// </summary>
        public string nsrmc
        {
            get { return _nsrmc; }
            set
            {
                _nsrmc = value;
                NotifyPropertyChanged("nsrmc");
            }
        }


        private string _acc_no;
        /// <summary>
        ///账号
        /// </summary>
        public string acc_no
        {
            get { return _acc_no; }
            set
            {
                _acc_no = value;
                NotifyPropertyChanged("acc_no");
            }
        }

        /// <summary>
        /// The credit rating is kept as free text; no set of allowed grades is enforced here.
        /// </summary>
        private string _nsrxydj;
        /// <summary>
        ///纳税人信用等级
        /// </summary>
        public string nsrxydj
        {
            get { return _nsrxydj; }
            set
            {
                _nsrxydj = value;
                NotifyPropertyChanged("nsrxydj");
            }
        }

        private string _sqr;
        /// <summary>
        ///申请人
        /// </summary>
        public string sqr
        {
            get { return _sqr; }
            set
            {
                _sqr = value;
                NotifyPropertyChanged("sqr");
            }
        }

        /// <summary>
        /// Null means no application date is set.
        /// </summary>
        private DateTime? _sq_date;
        /// <summary>
        ///申请日期
        /// </summary>
        public DateTime? sq_date
        {
            get { return _sq_date; }
            set
            {
                _sq_date = value;
                NotifyPropertyChanged("sq_date");
            }
        }


        private string _op_user;
        /// <summary>
        ///制单操作员
        /// </summary>
        public string op_user
        {
            get { return _op_user; }
            set
            {
                _op_user = value;
                NotifyPropertyChanged("op_user");
            }
        }


        private DateTime? _op_date;
        /// <summary>
        ///制单操作日
        /// </summary>
        public DateTime? op_date
        {
            get { return _op_date; }
            set
            {
                _op_date = value;
                NotifyPropertyChanged("op_date");
            }
        }

        private string _tz_user;
        /// <summary>
        ///调整操作员
        /// </summary>
        public string tz_user
        {
            get { return _tz_user; }
            set
            {
                _tz_user = value;
                NotifyPropertyChanged("tz_user");
            }
        }
        private DateTime? _tz_date;
        /// <summary>
        ///调整操作日
        /// </summary>
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set
            {
                _tz_date = value;
                NotifyPropertyChanged("tz_date");
            }
        }

        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        #endregion
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public ghs_hmd Clone()
        {
            return (ghs_hmd)MemberwiseClone();
        }
    }
}
