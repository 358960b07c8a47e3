/*
 * Defines a plain row object with seven string properties. Each setter stores its value and then
 * raises the inherited NotifyPropertyChanged with the property name, and none validates or
 * normalizes its input.
 */
namespace Entities.MatchingDocuments
{
    /// <summary>
    /// Row of table DzGhsCmname: a supplier commodity name of the purchase declaration (seller, name, type, unit, short name, file id).
    /// </summary>
    public class DzGhsCmname : ParentClass
    {
        #region model
        private string _WFSB_ID;
        private string _xfswsbh;
        /// <summary>
        /// _cmname and _CMNAME are separate fields whose names differ only in case. Setting one
        /// leaves the other untouched, and any consumer that matches names case-insensitively
        /// cannot tell the two properties apart.
        /// </summary>
        private string _cmname;
        private string _CMNAME;
        private string _CMTYPE;
        private string _cmunit;
        private string _ZDYJC;

        public string WFSB_ID
        {
            get { return _WFSB_ID; }
            set { _WFSB_ID = value; NotifyPropertyChanged("WFSB_ID"); }
        }
        public string xfswsbh
        {
            get { return _xfswsbh; }
            set { _xfswsbh = value; NotifyPropertyChanged("xfswsbh"); }
        }
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }
        public string CMNAME
        {
            get { return _CMNAME; }
            set { _CMNAME = value; NotifyPropertyChanged("CMNAME"); }
        }
        public string CMTYPE
        {
            get { return _CMTYPE; }
            set { _CMTYPE = value; NotifyPropertyChanged("CMTYPE"); }
        }
        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }
        /// <summary>
        /// ZDYJC, like the other properties, notifies on every assignment, including reassigning
        /// the same value.
        /// </summary>
        public string ZDYJC
        {
            get { return _ZDYJC; }
            set { _ZDYJC = value; NotifyPropertyChanged("ZDYJC"); }
        }
        #endregion model
    }
}
