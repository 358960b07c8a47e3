/*
 * Plain data holders for a skinned window and one flat record, with no loading, drawing or
 * disposal logic of their own. PlatformSkinEntity groups single bitmaps for form areas with
 * ActionImages sets for buttons and tabs, plus an optional MessageBoxImages set. ActionImages
 * keeps up to five state images per control, and MessageBoxImages keeps one bitmap per message
 * kind. EnterpriceRDBGEntity is an independent record of string properties and one DateTime.
 * Callers fill these objects and read them back, and nothing here checks what they store.
 */
using System;
using System.Drawing;

namespace Entities.PlatFormEntities
{
    /// <summary>
    /// PlatformSkinEntity有关的实体类
    /// </summary>
    public class PlatformSkinEntity
    {
        #region 平台皮肤图片缓存实体
        /// <summary>
        /// Each single Bitmap property starts null, so readers must check for null before drawing.
        /// The setter only swaps the reference, and nothing in this class disposes the bitmap it
        /// replaces.
        /// </summary>
        Bitmap _formTop = null;
        public Bitmap FormTop
        {
            get { return _formTop; }
            set { _formTop = value; }
        }
        Bitmap _formTitle = null;
        public Bitmap FormTitle
        {
            get { return _formTitle; }
            set { _formTitle = value; }
        }

        /// <summary>
        /// Every ActionImages property starts with its own fresh instance, so code like
        /// ChangeSkin.NormalImage never hits a null container. The bitmaps inside are still null
        /// until assigned. Setting the property to null removes that guarantee for later readers.
        /// </summary>
        ActionImages _changeSkin = new ActionImages();
        public ActionImages ChangeSkin
        {
            get { return _changeSkin; }
            set { _changeSkin = value; }
        }

        ActionImages _help = new ActionImages();
        public ActionImages Help
        {
            get { return _help; }
            set { _help = value; }
        }

        ActionImages _setting = new ActionImages();
        public ActionImages Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }

        ActionImages _formMin = new ActionImages();
        public ActionImages FormMin
        {
            get { return _formMin; }
            set { _formMin = value; }
        }

        ActionImages _formNotice = new ActionImages();
        public ActionImages FormNotice
        {
            get { return _formNotice; }
            set { _formNotice = value; }
        }

        ActionImages _formMax = new ActionImages();
        public ActionImages FormMax
        {
            get { return _formMax; }
            set { _formMax = value; }
        }

        ActionImages _formNormal = new ActionImages();
        public ActionImages FormNormal
        {
            get { return _formNormal; }
            set { _formNormal = value; }
        }

        ActionImages _formClose = new ActionImages();
        public ActionImages FormClose
        {
            get { return _formClose; }
            set { _formClose = value; }
        }

        ActionImages _enterpriseInfo = new ActionImages();
        public ActionImages EnterpriseInfo
        {
            get { return _enterpriseInfo; }
            set { _enterpriseInfo = value; }
        }

        /// <summary>
        /// This background bitmap starts null, unlike the EnterpriseInfo container above, which is
        /// always created.
        /// </summary>
        Bitmap _enterpriseInfoBackground = null;
        public Bitmap EnterpriseInfoBackground
        {
            get { return _enterpriseInfoBackground; }
            set { _enterpriseInfoBackground = value; }
        }

        /// <summary>
        /// Like FormTop, this stays null until a caller assigns it.
        /// </summary>
        Bitmap _formBottom = null;
        public Bitmap FormBottom
        {
            get { return _formBottom; }
            set { _formBottom = value; }
        }

        ActionImages _contactUs = new ActionImages();
        public ActionImages ContactUs
        {
            get { return _contactUs; }
            set { _contactUs = value; }
        }

        /// <summary>
        /// This follows the same rule as EnterpriseInfoBackground. ContactUs always has a
        /// container, but its background may be null.
        /// </summary>
        Bitmap _contactUsBackground = null;
        public Bitmap ContactUsBackground
        {
            get { return _contactUsBackground; }
            set { _contactUsBackground = value; }
        }

        /// <summary>
        /// The tab and dialog-button image sets follow the same pattern: each owns a separate
        /// ActionImages instance, so changing one never affects another.
        /// </summary>
        ActionImages _tabSetting = new ActionImages();
        public ActionImages TabSetting
        {
            get { return _tabSetting; }
            set { _tabSetting = value; }
        }

        ActionImages _tabSystemInfo = new ActionImages();
        public ActionImages TabSystemInfo
        {
            get { return _tabSystemInfo; }
            set { _tabSystemInfo = value; }
        }

        ActionImages _saveSetting = new ActionImages();
        public ActionImages SaveSetting
        {
            get { return _saveSetting; }
            set { _saveSetting = value; }
        }

        ActionImages _browseFile = new ActionImages();
        public ActionImages BrowseFile
        {
            get { return _browseFile; }
            set { _browseFile = value; }
        }

        /// <summary>
        /// The field starts null.
        /// </summary>
        Bitmap _formAbout = null;
        /// <summary>
        /// FormAbout is a single bitmap rather than an ActionImages set, so it has no per-state
        /// images.
        /// </summary>
        public Bitmap FormAbout
        {
            get { return _formAbout; }
            set { _formAbout = value; }
        }

        /// <summary>
        /// Unlike the ActionImages members, this is a public field that starts null. The container
        /// must be created before its bitmaps are assigned, because reading
        /// MessageBoxIcons.Information first throws NullReferenceException.
        /// </summary>
        public MessageBoxImages MessageBoxIcons = null;
        #endregion
    }

    /// <summary>
    /// These are state images for one control, exposed as public fields that all start null. A skin
    /// may fill only some of them, such as NormalImage and ClickImage, so callers must check each
    /// field they use.
    /// </summary>
    public class ActionImages
    {
        //正常状态下的图片
        public Bitmap NormalImage = null;

        //鼠标移动时的图片
        public Bitmap MoveImage = null;

        //鼠标单击时的图片
        public Bitmap ClickImage = null;

        //图标图标
        public Bitmap IconImage = null;

        //控件得到焦点时的图片
        public Bitmap FocusImage = null;
    }

    /// <summary>
    /// There is one bitmap per message kind, and every field starts null. The fields are
    /// independent, so assigning Warning does nothing to Exclamation, and Error does nothing to
    /// Stop.
    /// </summary>
    public class MessageBoxImages
    {
        public Bitmap Information = null;

        public Bitmap Hand = null;

        public Bitmap Question = null;

        public Bitmap Stop = null;

        public Bitmap Exclamation = null;

        public Bitmap Asterisk = null;

        public Bitmap Warning = null;

        public Bitmap Error = null;
    }
    /// <summary>
    /// A flat record whose properties each read and write one private field with no conversion. A
    /// new instance has every string null and sq_date equal to DateTime.MinValue.
    /// </summary>
    public class EnterpriceRDBGEntity
    {
        private string _rdbgId;
        private string _sbYm; 
        private DateTime _sqDate; 
        private string _sbNo; 
        private string _fieldName; 
        private string _fieldMean; 
        private string _fieldOld; 
        private string _fieldNew; 
        private string _fszl; 
        private string _note; 
        private string _sbFlag; 
        private string _shFlag; 
        private string _bsy; 
        private string _bgzdlx; 
        private string _flag; 
        /// <summary>
        /// AddTime and UpdateTime are held as strings, so no parsing or format check happens here.
        /// sq_date is the only value typed as DateTime.
        /// </summary>
        private string _addTime;
        private string _updateTime; 

        /// <summary>
        /// The setters store values exactly as given, with no trimming, length limit or null check,
        /// so null and empty strings are kept apart.
        /// </summary>
        public string rdbg_ID
        {
            get
            {
                return _rdbgId;
            }
            set
            {
                this._rdbgId = value;
            }
        }
        public string sb_ym
        {
            get
            {
                return _sbYm;
            }
            set
            {
                this._sbYm = value;
            }
        }

        /// <summary>
        /// Because DateTime is a value type, an unset record returns DateTime.MinValue here instead
        /// of null. Code that needs to know whether the date was set has to compare against that
        /// value.
        /// </summary>
        public DateTime sq_date
        {
            get { return _sqDate; }
            set
            {
                this._sqDate = value;
            }
        }

        public string sb_no
        {
            get
            {
                return _sbNo;
            }
            set
            {
                this._sbNo = value;
            }
        }

        public string field_name
        {
            get { return _fieldName; }
            set
            {
                this._fieldName = value;
            }
        }

        public string field_mean
        {
            get { return _fieldMean; }
            set
            {
                this._fieldMean = value;
            }
        }

        public string field_old
        {
            get { return _fieldOld; }
            set
            {
                this._fieldOld = value;
            }
        }
        public string field_new
        {
            get { return _fieldNew; }
            set
            {
                this._fieldNew = value;
            }
        }

        /// <summary>
        /// Like the other string properties, this keeps whatever text it receives and can be null.
        /// </summary>
        public string fszl
        {
            get { return _fszl; }
            set
            {
                this._fszl = value;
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
                this._note = value;
            }
        }

        public string sb_flag
        {
            get { return _sbFlag; }
            set
            {
                this._sbFlag = value;
            }
        }

        public string sh_flag
        {
            get
            {
                return _shFlag;
            }
            set
            {
                this._shFlag = value;
            }
        }

        public string bsy
        {
            get
            {
                return _bsy;
            }
            set
            {
                this._bsy = value;
            }
        }

        public string bgzdlx
        {
            get
            {
                return _bgzdlx;
            }
            set
            {
                this._bgzdlx = value;
            }
        }
        public string flag
        {
            get { return _flag; }
            set
            {
                this._flag = value;
            }
        }

        public string AddTime
        {
            get { return _addTime; }
            set
            {
                this._addTime = value;
            }
        }

        /// <summary>
        /// Assigning UpdateTime does not touch AddTime, and the reverse is also true. Each is only
        /// as current as the last caller made it.
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return _updateTime;
            }
            set
            {
                this._updateTime = value;
            }
        }
    }
}
