/*
 * Holds one cmcode_fp row as a bindable object. Each public property wraps a private field, and
 * most setters store the value and then call NotifyPropertyChanged, inherited from ParentClass,
 * with the property's own name, so a listener reads the new value when the notice arrives. The
 * cmcode_ID and yb_price setters store without a notice. The class has no logic beyond storage, so
 * callers may fill it in any order and each assignment stands on its own.
 */
namespace Entities.InvoiceEntities
{
    /// <summary>
    /// TableName: cmcode_fp
    /// </summary>
    public class cmcode_fp:ParentClass
    {
        /// <summary>
        /// cmcode_ID
        ///<summary>
        private string cmcode_ID_field;
        /// <summary>
        /// The row's key. Only this property and cmcode, cmname and ggxh carry a Property
        /// attribute; the rest have none. Its setter raises no change notice, so assigning a key
        /// does not reach listeners.
        /// </summary>
        [Property("Key")]
        public string cmcode_ID
        {
            get
            {
                return cmcode_ID_field;
            }
            set
            {
                cmcode_ID_field = value;
            }
        }


        /// <summary>
        /// cmcode
        ///<summary>
        private string cmcode_field;
        [Property("cmcode")]
        public string cmcode
        {
            get
            {
                return cmcode_field;
            }
            set
            {
                cmcode_field = value;
                // The string passed must equal the property name exactly. If the property is
                // renamed and this literal is not, listeners would watch a name that no longer
                // changes.
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// cmname
        ///<summary>
        private string cmname_field;
        [Property("cmname")]
        public string cmname
        {
            get
            {
                return cmname_field;
            }
            set
            {
                cmname_field = value;
                NotifyPropertyChanged("cmname");
            }
        }

        /// <summary>
        /// cmname1
        ///<summary>
        private string cmname1_field;
        /// <summary>
        /// Unlike cmcode and cmname just above, this property has no Property attribute.
        /// </summary>
        public string cmname1
        {
            get
            {
                return cmname1_field;
            }
            set
            {
                cmname1_field = value;
                NotifyPropertyChanged("cmname1");
            }
        }

        /// <summary>
        /// ggxh
        ///<summary>
        private string ggxh_field;
        [Property("ggxh")]
        public string ggxh
        {
            get
            {
                return ggxh_field;
            }
            set
            {
                ggxh_field = value;
                NotifyPropertyChanged("ggxh");
            }
        }

        /// <summary>
        /// cmunit
        ///<summary>
        private string cmunit_field;
        public string cmunit
        {
            get
            {
                return cmunit_field;
            }
            set
            {
                cmunit_field = value;
                NotifyPropertyChanged("cmunit");
            }
        }

        /// <summary>
        /// sl
        ///<summary>
        private decimal sl_field;
        /// <summary>
        /// A decimal, so an unset row reads 0 rather than null, and that cannot be told apart from
        /// an explicit zero.
        /// </summary>
        public decimal sl
        {
            get
            {
                return sl_field;
            }
            set
            {
                sl_field = value;
                NotifyPropertyChanged("sl");
            }
        }

        /// <summary>
        /// spbm
        ///<summary>
        private string spbm_field;
        public string spbm
        {
            get
            {
                return spbm_field;
            }
            set
            {
                spbm_field = value;
                NotifyPropertyChanged("spbm");
            }
        }

        /// <summary>
        /// qyspbm
        ///<summary>
        private string qyspbm_field;
        /// <summary>
        /// It is kept apart from spbm, and
        /// setting one leaves the other unchanged.
        /// </summary>
        public string qyspbm
        {
            get
            {
                return qyspbm_field;
            }
            set
            {
                qyspbm_field = value;
                NotifyPropertyChanged("qyspbm");
            }
        }

        /// <summary>
        /// UpdateTime
        ///<summary>
        private string UpdateTime_field;
        /// <summary>
        /// Held as a string, not a DateTime, so the class does no date parsing or checking; any
        /// text, including null, is stored as given.
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return UpdateTime_field;
            }
            set
            {
                UpdateTime_field = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// type
        ///<summary>
        private string type_field;
        public string type
        {
            get
            {
                return type_field;
            }
            set
            {
                type_field = value;
                NotifyPropertyChanged("type");
            }
        }

        /// <summary>
        /// yb_price
        ///<summary>
        private decimal yb_price_field;
        /// <summary>
        /// Defaults to 0. Like the key, its setter stores the value without a change notice.
        /// </summary>
        public decimal yb_price
        {
            get
            {
                return yb_price_field;
            }
            set
            {
                yb_price_field = value;
            }
        }


        /// <summary>
        /// From here to the end, the same store-then-notify pattern is written with one line per
        /// accessor. These fields use an underscore prefix instead of the _field suffix but behave
        /// the same way.
        /// </summary>
        private string _ckbgd_ID;
        public string ckbgd_ID
        {
            get { return _ckbgd_ID; }
            // No equality check comes before the notice, so assigning the same value again still
            // raises it.
            set { _ckbgd_ID = value; NotifyPropertyChanged("ckbgd_ID"); }
        }
        private string _fp_id;
        public string fp_id
        {
            get { return _fp_id; }
            set { _fp_id = value; NotifyPropertyChanged("fp_id"); }
        }
        private string _bgd_no;
        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }
        private string _nxd_no;
        public string nxd_no
        {
            get { return _nxd_no; }
            set { _nxd_no = value; NotifyPropertyChanged("nxd_no"); }
        }
        private string _spxh;
        public string spxh
        {
            get { return _spxh; }
            set { _spxh = value; NotifyPropertyChanged("spxh"); }
        }
        private string _khsh;
        public string khsh
        {
            get { return _khsh; }
            set { _khsh = value; NotifyPropertyChanged("khsh"); }
        }
        private string _khyhzh;
        public string khyhzh
        {
            get { return _khyhzh; }
            set { _khyhzh = value; NotifyPropertyChanged("khyhzh"); }
        }
        private string _khyhmc;
        public string khyhmc
        {
            get { return _khyhmc; }
            set { _khyhmc = value; NotifyPropertyChanged("khyhmc"); }
        }
    }
}
