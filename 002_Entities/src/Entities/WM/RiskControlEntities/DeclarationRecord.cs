/*
 * Stores one record's columns as twenty-three string properties, each saving its field and then
 * calling the inherited NotifyPropertyChanged with its own name. Every value is text, including
 * ones such as KCE and JSHJ_DX. So no parsing, rounding or validation happens here, and unset
 * members read null. The class has no methods, so it imposes no order of calls.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 报关单行
    /// </summary>
    public class DeclarationRecord : ParentClass
    {
        #region model
        private string _BZ;
        private string _FHR;
        private string _FPHM_HM;
        private string _FPZL_DM;
        private string _FPZL_MC;
        /// <summary>
        /// _FP_DM and _FP_HM sit next to _FPHM_HM as three separate strings. Setting one leaves the
        /// others unchanged.
        /// </summary>
        private string _FP_DM;
        private string _FP_HM;
        private string _GMF_NSRMC;
        private string _GMF_NSRSBH;
        private string _GMF_YHZH;
        private string _JKQXL;
        private string _JSHJ_DX;
        /// <summary>
        /// _KCE is kept as a string, so arithmetic on it needs a parse by the caller, and an empty
        /// value is not treated as zero.
        /// </summary>
        private string _KCE;
        /// <summary>
        /// _SBURL holds whatever text is assigned. The class does not check that the text is well
        /// formed.
        /// </summary>
        private string _SBURL;
        private string _SKR;
        private string _XSF_DH;
        private string _XSF_DZ;
        private string _XSF_NSRMC;
        private string _XSF_NSRSBH;
        private string _XSF_YHZH;
        private string _ZFBS;
        private string _ZRZ;
        private string _ZYSPMC;
        #endregion

        /// <summary>
        /// Each setter assigns the field before notifying, so a listener that reads the property
        /// during the notification already sees the new value.
        /// </summary>
        public string BZ { get { return _BZ; } set { _BZ = value; this.NotifyPropertyChanged("BZ"); } }
        public string FHR { get { return _FHR; } set { _FHR = value; this.NotifyPropertyChanged("FHR"); } }
        public string FPHM_HM { get { return _FPHM_HM; } set { _FPHM_HM = value; this.NotifyPropertyChanged("FPHM_HM"); } }
        public string FPZL_DM { get { return _FPZL_DM; } set { _FPZL_DM = value; this.NotifyPropertyChanged("FPZL_DM"); } }
        public string FPZL_MC { get { return _FPZL_MC; } set { _FPZL_MC = value; this.NotifyPropertyChanged("FPZL_MC"); } }
        public string FP_DM { get { return _FP_DM; } set { _FP_DM = value; this.NotifyPropertyChanged("FP_DM"); } }
        public string FP_HM { get { return _FP_HM; } set { _FP_HM = value; this.NotifyPropertyChanged("FP_HM"); } }
        public string GMF_NSRMC { get { return _GMF_NSRMC; } set { _GMF_NSRMC = value; this.NotifyPropertyChanged("GMF_NSRMC"); } }
        /// <summary>
        /// The GMF_ and XSF_ columns mirror each other by name, but each is its own field, and
        /// nothing here compares or copies them.
        /// </summary>
        public string GMF_NSRSBH { get { return _GMF_NSRSBH; } set { _GMF_NSRSBH = value; this.NotifyPropertyChanged("GMF_NSRSBH"); } }
        public string GMF_YHZH { get { return _GMF_YHZH; } set { _GMF_YHZH = value; this.NotifyPropertyChanged("GMF_YHZH"); } }
        public string JKQXL { get { return _JKQXL; } set { _JKQXL = value; this.NotifyPropertyChanged("JKQXL"); } }
        public string JSHJ_DX { get { return _JSHJ_DX; } set { _JSHJ_DX = value; this.NotifyPropertyChanged("JSHJ_DX"); } }
        public string KCE { get { return _KCE; } set { _KCE = value; this.NotifyPropertyChanged("KCE"); } }
        public string SBURL { get { return _SBURL; } set { _SBURL = value; this.NotifyPropertyChanged("SBURL"); } }
        public string SKR { get { return _SKR; } set { _SKR = value; this.NotifyPropertyChanged("SKR"); } }
        public string XSF_DH { get { return _XSF_DH; } set { _XSF_DH = value; this.NotifyPropertyChanged("XSF_DH"); } }
        public string XSF_DZ { get { return _XSF_DZ; } set { _XSF_DZ = value; this.NotifyPropertyChanged("XSF_DZ"); } }
        public string XSF_NSRMC { get { return _XSF_NSRMC; } set { _XSF_NSRMC = value; this.NotifyPropertyChanged("XSF_NSRMC"); } }
        public string XSF_NSRSBH { get { return _XSF_NSRSBH; } set { _XSF_NSRSBH = value; this.NotifyPropertyChanged("XSF_NSRSBH"); } }
        public string XSF_YHZH { get { return _XSF_YHZH; } set { _XSF_YHZH = value; this.NotifyPropertyChanged("XSF_YHZH"); } }
        /// <summary>
        /// ZFBS is free text. No member maps it to a bool or limits the values it may hold.
        /// </summary>
        public string ZFBS { get { return _ZFBS; } set { _ZFBS = value; this.NotifyPropertyChanged("ZFBS"); } }
        public string ZRZ { get { return _ZRZ; } set { _ZRZ = value; this.NotifyPropertyChanged("ZRZ"); } }
        public string ZYSPMC { get { return _ZYSPMC; } set { _ZYSPMC = value; this.NotifyPropertyChanged("ZYSPMC"); } }
    }
}
