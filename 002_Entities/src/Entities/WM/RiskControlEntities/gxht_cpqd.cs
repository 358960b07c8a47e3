using System;
using Entities;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 合同产品清单
    /// </summary>
    public class gxht_cpqd : ParentClass
    {
        /// <summary>
        /// 序号
        /// </summary>		
        [Property("Key")]
        public string gxht_cpqd_id
        {
            // The notification name is the storage name "gxht_cpqd_id", not "ItemId". Every setter
            // here raises the underscore-free field name rather than the property name, so
            // listeners must key on those names. A rename must change both together.
            get
            {
                return _gxht_cpqd_id;
            }

            // The setter notifies even when the same value is assigned again. No equality check is
            // made before raising the change.
            set
            {
                _gxht_cpqd_id = value;
                NotifyPropertyChanged("gxht_cpqd_id");
            }
        }
        /// <summary>
        /// 合同ID
        /// </summary>		
        public string gxht_id
        {
            // The contract this line belongs to. Nothing here checks that it is set or that it
            // matches an existing contract.
            get
            {
                return _gxht_id;
            }

            set
            {
                _gxht_id = value;
                NotifyPropertyChanged("gxht_id");
            }
        }

        /// <summary>
        /// 品名
        /// </summary>		
        public string cmname
        {
            get
            {
                return _cmname;
            }

            set
            {
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }
  /// <summary>
        /// 规格型号
        /// </summary>		
        public string ggxh
        {
            get
            {
                return _ggxh;
            }

            set
            {
                _ggxh = value;
                NotifyPropertyChanged("ggxh");
            }
        }

        /// <summary>
        /// 计量单位
        /// </summary>		
        public string unitcode
        {
            get
            {
                return _unitcode;
            }

            set
            {
                _unitcode = value;
                NotifyPropertyChanged("unitcode");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>		
        public decimal qnt
        {
            get
            {
                return _qnt;
            }

            // Setting qnt does not recompute je. je is stored on its own and is never
            // derived here from quantity times price.
            set
            {
                _qnt = value;
                NotifyPropertyChanged("qnt");
            }
        }
          /// <summary>
        /// 单价
        /// </summary>		
        public decimal pri
        {
            get
            {
                return _pri;
            }

            // Changing the price leaves je unchanged. For example, 3 × 10.50 would need je
            // set to 31.50 separately.
            set
            {
                _pri = value;
                NotifyPropertyChanged("pri");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>		
        public decimal je
        {
            get
            {
                return _je;
            }

            // je is held as entered. It may disagree with qnt × pri unless the
            // caller keeps them aligned.
            set
            {
                _je = value;
                NotifyPropertyChanged("je");
            }
        }
        public string op_user
        {
            get
            {
                return _op_user;
            }

            set
            {
                _op_user = value;
                NotifyPropertyChanged("op_user");
            }
        }
        /// <summary>
        /// A null value means no operation date has been recorded. Unlike TaxRecord's audit times,
        /// this is a real nullable DateTime.
        /// </summary>
        public DateTime? op_date
        {
            get
            {
                return _op_date;
            }

            set
            {
                _op_date = value;
                NotifyPropertyChanged("op_date");
            }
        }
        public string tz_user
        {
            get
            {
                return _tz_user;
            }

            set
            {
                _tz_user = value;
                NotifyPropertyChanged("tz_user");
            }
        }
        public DateTime? tz_date
        {
            get
            {
                return _tz_date;
            }

            set
            {
                _tz_date = value;
                NotifyPropertyChanged("tz_date");
            }
        }

        public string note
        {
            get
            {
                return _note;
            }

            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }
        public string cmcode
        {
            get
            {
                return _cmcode;
            }

            set
            {
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }
        /// <summary>
        /// Free-form string flag. The class enforces no allowed set of values.
        /// </summary>
        public string fx_flag
        {
            get
            {
                return _fx_flag;
            }

            set
            {
                _fx_flag = value;
                NotifyPropertyChanged("fx_flag");
            }
        }
        /// <summary>
        /// Stored as text under "gzjb". No range or ordering of levels is checked here.
        /// </summary>
        public string gzjb
        {
            get
            {
                return _gzjb;
            }

            set
            {
                _gzjb = value;
                NotifyPropertyChanged("gzjb");
            }
        }
        /// <summary>
        /// Both validity bounds may be null, and the class does not check that st_date is on or
        /// before end_date.
        /// </summary>
        public DateTime? st_date
        {
            get
            {
                return _st_date;
            }

            set
            {
                _st_date = value;
                NotifyPropertyChanged("st_date");
            }
        }
        public DateTime? end_date
        {
            get
            {
                return _end_date;
            }

            set
            {
                _end_date = value;
                NotifyPropertyChanged("end_date");
            }
        }
        public string djyy
        {
            get
            {
                return _djyy;
            }

            set
            {
                _djyy = value;
                NotifyPropertyChanged("djyy");
            }
        }
        /// <summary>
        /// Decimal fields default to 0 and the other fields default to null until they are
        /// assigned.
        /// </summary>
        private string _gxht_cpqd_id;
    private string _gxht_id;       
    private string _cmname;
         
    private string _ggxh;
    private string _unitcode;
    private decimal _qnt;
     private decimal _pri;
    private decimal _je;
    private string _op_user;
    private DateTime? _op_date;
    private string _tz_user;
    private DateTime? _tz_date;
    private string _note;
    private string _cmcode;
    private string _fx_flag;
    private string _gzjb;
    private DateTime? _st_date;
    private DateTime? _end_date;
    private string _djyy;
    }
}
