/*
 * Stores the images a skinnable window frame draws. Fixed areas such as the top, title, bottom and
 * dialog backgrounds get one Bitmap each, and each button gets an ActionImages set with a separate
 * image per pointer or focus state. MessageBoxImages groups one bitmap per message-box kind.
 * CertificateInfo and CertificateResult are plain string holders with no logic. None of these
 * classes load, copy or dispose images; they only keep references that callers assign and read
 * back.
 */
using System.Drawing;

namespace Entities.PlatFormEntities {
    /// <summary>
    /// 框架页面皮肤实体
    /// </summary>
    public class PlatformSkinEntity {
        #region 框架皮肤属性
        /// <summary>
        /// 框架顶部图片
        /// </summary>
        private Bitmap formTop;
        /// <summary>
        /// The backing field starts null and no default image is created, so drawing code must cope
        /// with a missing top bitmap until a skin assigns one.
        /// </summary>
        public Bitmap FormTop {
            get { return formTop; }
            set { formTop = value; }
        }

        /// <summary>
        /// 框架标题图片
        /// </summary>
        private Bitmap formTitle;
        public Bitmap FormTitle {
            get { return formTitle; }
            set { formTitle = value; }
        }

        /// <summary>
        /// 换肤按钮
        /// </summary>
        private ActionImages changeSkin = new ActionImages();
        /// <summary>
        /// The backing field starts as an empty ActionImages, so reading ChangeSkin.NormalImage
        /// never throws before a skin loads, but every Bitmap inside is still null; assigning null
        /// through this setter removes that guarantee.
        /// </summary>
        public ActionImages ChangeSkin {
            get { return changeSkin; }
            set { changeSkin = value; }
        }

        /// <summary>
        /// 帮助按钮
        /// </summary>
        private ActionImages help = new ActionImages();
        public ActionImages Help {
            get { return help; }
            set { help = value; }
        }

        /// <summary>
        /// 设置按钮
        /// </summary>
        private ActionImages setting = new ActionImages();
        public ActionImages Setting {
            get { return setting; }
            set { setting = value; }
        }

        /// <summary>
        /// 最小化按钮
        /// </summary>
        private ActionImages formMin = new ActionImages();
        /// <summary>
        /// Like every ActionImages property here, this returns the same instance on each read, so
        /// changing one of its images changes it for all holders of that reference.
        /// </summary>
        public ActionImages FormMin {
            get { return formMin; }
            set { formMin = value; }
        }

        /// <summary>
        /// 通告按钮
        /// </summary>
        private ActionImages formNotice = new ActionImages();
        public ActionImages FormNotice {
            get { return formNotice; }
            set { formNotice = value; }
        }

        /// <summary>
        /// 最大化按钮
        /// </summary>
        private ActionImages formMax = new ActionImages();
        public ActionImages FormMax {
            get { return formMax; }
            set { formMax = value; }
        }

        /// <summary>
        /// 正常按钮
        /// </summary>
        private ActionImages formNormal = new ActionImages();
        public ActionImages FormNormal {
            get { return formNormal; }
            set { formNormal = value; }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private ActionImages formClose = new ActionImages();
        public ActionImages FormClose {
            get { return formClose; }
            set { formClose = value; }
        }

        /// <summary>
        /// 企业信息按钮
        /// </summary>
        private ActionImages enterpriseInfo = new ActionImages();
        /// <summary>
        /// The button's image set and its background, EnterpriseInfoBackground below, are kept
        /// apart, so a skin can set one without the other.
        /// </summary>
        public ActionImages EnterpriseInfo {
            get { return enterpriseInfo; }
            set { enterpriseInfo = value; }
        }

        /// <summary>
        /// 企业框背景图
        /// </summary>
        private Bitmap enterpriseInfoBackground;
        public Bitmap EnterpriseInfoBackground {
            get { return enterpriseInfoBackground; }
            set { enterpriseInfoBackground = value; }
        }

        /// <summary>
        /// 框架底部图片
        /// </summary>
		private Bitmap formBottom;
        /// <summary>
        /// The fully qualified type is the same Bitmap type the using directive brings in, so this
        /// property behaves like the other Bitmap properties.
        /// </summary>
        public System.Drawing.Bitmap FormBottom {
            get { return formBottom; }
            set { formBottom = value; }
        }

        /// <summary>
        /// 留言按钮
        /// </summary>
        private ActionImages contactUs = new ActionImages();
        public ActionImages ContactUs {
            get { return contactUs; }
            set { contactUs = value; }
        }

        /// <summary>
        /// 留言框背景
        /// </summary>
        private Bitmap contactUsBackground;
        /// <summary>
        /// Starts null like the other single-bitmap properties; it is separate from the ContactUs
        /// button set above.
        /// </summary>
        public Bitmap ContactUsBackground {
            get { return contactUsBackground; }
            set { contactUsBackground = value; }
        }

        /// <summary>
        /// 参数设置按钮
        /// </summary>
        private ActionImages tabSetting = new ActionImages();
        public ActionImages TabSetting {
            get { return tabSetting; }
            set { tabSetting = value; }
        }

        /// <summary>
        /// 系统信息按钮
        /// </summary>
        private ActionImages tabSystemInfo = new ActionImages();
        public ActionImages TabSystemInfo {
            get { return tabSystemInfo; }
            set { tabSystemInfo = value; }
        }

        /// <summary>
        /// 保存设置按钮
        /// </summary>
        private ActionImages saveSetting = new ActionImages();
        public ActionImages SaveSetting {
            get { return saveSetting; }
            set { saveSetting = value; }
        }

        /// <summary>
        /// 浏览文件按钮
        /// </summary>
        private ActionImages browseFile = new ActionImages();
        /// <summary>
        /// The setter replaces the whole image set at once, so images taken from a previous set
        /// stay with that old instance.
        /// </summary>
        public ActionImages BrowseFile {
            get { return browseFile; }
            set { browseFile = value; }
        }

        /// <summary>
        /// 关于Trects框背景
        /// </summary>
        private Bitmap formAbout;
        /// <summary>
        /// Starts null; nothing here supplies a fallback background.
        /// </summary>
        public Bitmap FormAbout {
            get { return formAbout; }
            set { formAbout = value; }
        }

        /// <summary>
        /// 消息框图标
        /// </summary>
        public MessageBoxImages MessageBoxIcons;
        #endregion
    }

    /// <summary>
    /// 按钮图片集合
    /// </summary>
    public class ActionImages {
        /// <summary>
        /// 普通状态图片
        /// </summary>
        public Bitmap NormalImage;
        /// <summary>
        /// 鼠标经过状态图片
        /// </summary>
        public Bitmap MoveImage;
        /// <summary>
        /// 鼠标点击图片
        /// </summary>
        public Bitmap ClickImage;
        /// <summary>
        /// 鼠标图标
        /// </summary>
        public Bitmap IconImage;
        /// <summary>
        /// 鼠标获取焦点时图片
        /// </summary>
        public Bitmap FocusImage;
    }

    /// <summary>
    /// 消息框图片集合
    /// </summary>
    public class MessageBoxImages {
        /// <summary>
        /// 指示消息
        /// </summary>
        public Bitmap Information;
        /// <summary>
        /// 警告消息
        /// </summary>
        public Bitmap Hand;
        /// <summary>
        /// These images start null, and the skin entity's MessageBoxIcons field is never
        /// initialized either, so both the group and each image must be assigned before use.
        /// </summary>
        public Bitmap Question;
        public Bitmap Stop;
        public Bitmap Exclamation;
        public Bitmap Asterisk;
        /// <summary>
        /// Each field is independent: nothing ties Warning to Exclamation, or Error to Stop or
        /// Hand, so a skin that sets one leaves the others null.
        /// </summary>
        public Bitmap Warning;
        public Bitmap Error;
    }
    /// <summary>
    /// Holds two strings with no parsing or checks; end_date stays text, so any date comparison has
    /// to parse it first.
    /// </summary>
    public class CertificateInfo {
        public string end_date;
        /// <summary>
        /// This flag is a string, not a bool, so callers have to compare text values.
        /// </summary>
        public string sucessflag;
    }
    public class CertificateResult {
        public string yx_info_json;
        public string yx_serial;
        public string XttsRecord;
        public string XttsInfo;
        private string menuId;
        /// <summary>
        /// Wraps a private field with no validation, so it behaves like the public fields around
        /// it; only the member kind differs.
        /// </summary>
        public string menu_id {
            get { return menuId; }
            set { menuId = value; }
        }
        private string serialType;
        /// <summary>
        /// Same pass-through pattern as menu_id: it stores whatever string it is given, including
        /// null.
        /// </summary>
        public string serial_type {
            get { return serialType; }
            set { serialType = value; }
        }
        /// <summary>
        /// Like every member of this class, it starts null until assigned.
        /// </summary>
        public string verificationCode;
    }
}
