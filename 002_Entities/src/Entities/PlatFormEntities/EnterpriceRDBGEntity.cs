/*
 * Holds one environmental-credit enterprise daily change record as a plain data object: which
 * field changed, what it means, its old and new values, the report month and number, the flags,
 * the clerk and two timestamps. Every property reads or writes its private field directly, with no
 * validation, conversion or change notice, so callers get back exactly what they stored. Only the
 * constructor does work. It gives each new instance fresh GUID text as its ID and stamps AddTime
 * from the local clock. The two time columns are held as strings, while sq_date is a DateTime.
 */
using System;
using Entities.PlatFormEntities;
using Entities;
namespace Entities.PlatFormEntities
{
     /// <summary>
     /// 环保信用-环保信用企业日常变更信息数据新增实体，用于存放新增时传递的值
     /// </summary>
    public class EnterpriceRDBGEntity
    {
        #region 以下是表字段信息
        //环保信用企业日常变更ID
        private string _rdbg_ID;
        //命名用途：sb_ym
        //中文名称：上报年月
        //数据类型：NVARCHAR(50)
        private string _sb_ym;
        //命名用途：sq_date
        //中文名称：申请日期
        //数据类型：DATETIME
        private DateTime _sq_date;
        //命名用途：sb_no
        //中文名称：上报编号
        //数据类型：NVARCHAR(50)
        private string _sb_no;
        //命名用途：field_name
        //中文名称：变更字段名
        //数据类型：NVARCHAR(50)
        private string _field_name;
        //命名用途：field_mean
        //中文名称：变更字段含义
        //数据类型：NVARCHAR(50)
        private string _field_mean;
        //命名用途：field_old
        //中文名称：变更字段原值
        //数据类型：NVARCHAR(50)
        private string _field_old;
        //命名用途：field_new
        //中文名称：变更字段新值
        //数据类型：NVARCHAR(50)
        private string _field_new;
        //命名用途：fszl
        //中文名称：附件资料
        //数据类型：NVARCHAR(50)
        private string _fszl;
        //命名用途：note
        //中文名称：备注
        //数据类型：NVARCHAR(50)
        private string _note;
        //命名用途：sb_flag
        //中文名称：上报标记
        //数据类型：NVARCHAR(50)
        private string _sb_flag;
        //命名用途：sh_flag
        //中文名称：审核标记
        //数据类型：NVARCHAR(50)
        private string _sh_flag;
        //命名用途：bsy
        //中文名称：办事员
        //数据类型：NVARCHAR(50)
        private string _bsy;
        //命名用途：bgzdlx
        //中文名称：变更字段类型
        //数据类型：NVARCHAR(50)
        private string _bgzdlx;
        //命名用途：flag
        //中文名称：有效标记
        //数据类型：NVARCHAR(50)
        private string _flag;
        //命名用途：AddTime
        //中文名称：制表时间
        //数据类型：datetime
        private string _AddTime;
        //命名用途：UpdateTime
        //中文名称：更新时间
        //数据类型：datetime
        private string _UpdateTime;
        #endregion

        #region 属性
        /// <summary>
        ///环保信用企业日常变更ID
        /// </summary>
        public string rdbg_ID
        {
            get
            {
                // For a freshly built instance this is never null, because the constructor always
                // fills it. A caller can still replace it through the setter.
                return _rdbg_ID;
            }
            set
            {
                // Assigning here overwrites the generated GUID, so a caller can keep a key that
                // already exists. Nothing checks for empty, null or duplicate text.
                _rdbg_ID = value;
            }
        }
        /// <summary>
        ///上报年月
        /// </summary>
        public string sb_ym
        {
            get
            {
                return _sb_ym;
            }
            set
            {
                _sb_ym = value;
            }
        }
        /// <summary>
        ///申请日期
        /// </summary>
        public DateTime sq_date
        {
            get
            {
                // If never assigned, this returns DateTime's default of 0001-01-01 00:00:00,
                // because the constructor does not set it.
                return _sq_date;
            }
            set
            {
                _sq_date = value;
            }
        }
        /// <summary>
        ///上报编号
        /// </summary>
        public string sb_no
        {
            get
            {
                return _sb_no;
            }
            set
            {
                _sb_no = value;
            }
        }
        /// <summary>
        ///变更字段名
        /// </summary>
        public string field_name
        {
            get
            {
                return _field_name;
            }
            set
            {
                _field_name = value;
            }
        }
        /// <summary>
        ///变更字段含义
        /// </summary>
        public string field_mean
        {
            get
            {
                return _field_mean;
            }
            set
            {
                _field_mean = value;
            }
        }
        /// <summary>
        ///变更字段原值
        /// </summary>
        public string field_old
        {
            get
            {
                return _field_old;
            }
            set
            {
                // The old and new values are both kept as text whatever the changed field's own
                // type. bgzdlx is the separate property meant to carry that type.
                _field_old = value;
            }
        }
        /// <summary>
        ///变更字段新值
        /// </summary>
        public string field_new
        {
            get
            {
                return _field_new;
            }
            set
            {
                _field_new = value;
            }
        }
        /// <summary>
        ///附件资料
        /// </summary>
        public string fszl
        {
            get
            {
                return _fszl;
            }
            set
            {
                _fszl = value;
            }
        }
        /// <summary>
        ///备注
        /// </summary>
        public string note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }
        /// <summary>
        ///上报标记
        /// </summary>
        public string sb_flag
        {
            get
            {
                return _sb_flag;
            }
            set
            {
                // The flags are free strings, and nothing in this class limits them to a set of
                // allowed values.
                _sb_flag = value;
            }
        }
        /// <summary>
        ///审核标记
        /// </summary>
        public string sh_flag
        {
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
            }
        }
        /// <summary>
        ///办事员
        /// </summary>
        public string bsy
        {
            get
            {
                return _bsy;
            }
            set
            {
                _bsy = value;
            }
        }
        /// <summary>
        ///变更字段类型
        /// </summary>
        public string bgzdlx
        {
            get
            {
                return _bgzdlx;
            }
            set
            {
                _bgzdlx = value;
            }
        }
        /// <summary>
        ///有效标记
        /// </summary>
        public string flag
        {
            get
            {
                return _flag;
            }
            set
            {
                // An empty or null flag is stored as given. Any meaning given to particular values
                // is decided outside this class.
                _flag = value;
            }
        }
        /// <summary>
        ///制表时间
        /// </summary>
        public string AddTime
        {
            get
            {
                return _AddTime;
            }
            set
            {
                // Setting AddTime replaces the constructor's stamp with whatever text the caller
                // passes. No format check is made.
                _AddTime = value;
            }
        }
        /// <summary>
        ///更新时间
        /// </summary>
        public string UpdateTime
        {
            get
            {
                // Stays null until a caller sets it, because the constructor leaves it untouched.
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
            }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
          public EnterpriceRDBGEntity()
        {
            // Guid.NewGuid().ToString() yields the 36-character hyphenated form (groups of 8, 4,
            // 4, 4 and 12 hex digits), so each new instance starts with its own key.
            _rdbg_ID = Guid.NewGuid().ToString();
            // Reads the machine's local DateTime.Now and leaves the conversion to text to
            // QA_itemEntity.GetChinaDate. AddTime therefore reflects when the object was built,
            // not when it is saved.
            _AddTime = QA_itemEntity.GetChinaDate(DateTime.Now);
        }
    }
}
