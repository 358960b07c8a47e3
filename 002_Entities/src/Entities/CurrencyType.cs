/*
 * A currency entity whose code, name, flag and rate fields each store their value first and then
 * call NotifyPropertyChanged with their own name, so a listener that reads the property sees the
 * new value. MinRat and CurrMulMin share the bot_hl field, and MaxRat and CurrMulMax share top_hl.
 * The auto-properties at the end raise no notification.
 */
using System;

namespace Entities
{
    /// <summary>
    /// Summary description for CurrencyType
    /// </summary>
    public class CurrencyType : ParentClass
    {
        private string _bicode_ID;
        /// <summary>
        /// bicode_ID is the only member marked with this attribute.
        /// </summary>
        [Property("Key")]
        public string bicode_ID
        {
            set
            {
                _bicode_ID = value;
                NotifyPropertyChanged("bicode_ID");
            }
            get
            {
                return _bicode_ID;
            }
        }
        private string _bicode;
        public string bicode
        {
            set
            {
                _bicode = value;
                NotifyPropertyChanged("bicode");
            }
            get
            {
                return _bicode;
            }

        }

        private string _biname;
        public string biname
        {
            set
            {
                _biname = value;
                NotifyPropertyChanged("biname");
            }
            get
            {
                return _biname;
            }
        }

        /// <summary>
        /// Nothing ties bot_hl to top_hl or to new_hl. Each accepts any decimal and defaults to 0.
        /// </summary>
        private decimal _bot_hl;
        public decimal bot_hl
        {
            set
            {
                _bot_hl = value;
                NotifyPropertyChanged("bot_hl");
            }
            get
            {
                return _bot_hl;
            }
        }

        private decimal _top_hl;
        public decimal top_hl
        {
            set
            {
                _top_hl = value;
                NotifyPropertyChanged("top_hl");
            }
            get
            {
                return _top_hl;
            }
        }

        private decimal _new_hl;
        public decimal new_hl
        {
            set
            {
                _new_hl = value;
                NotifyPropertyChanged("new_hl");
            }
            get
            {
                return _new_hl;
            }
        }

        #region Currency Flag
        private String _flag;
        public String flag
        {
            set { _flag = value; NotifyPropertyChanged("flag"); }
            get { return _flag; }
        }
        #endregion

        // the names the SC export dialog (010 ModifyOrAddSCExportViewModel) reads: the code and the
        // rate bounds under its names, and the key-value rows (定金支付方式 …) it lists with them
        public string Bicode { get { return bicode; } set { bicode = value; } }
        /// <summary>
        /// If MinRat is set to 6.5, bot_hl is set and "bot_hl" is raised, so CurrMulMin also reads
        /// 6.5. No notification names "MinRat" itself.
        /// </summary>
        public decimal MinRat { get { return bot_hl; } set { bot_hl = value; } }
        public decimal MaxRat { get { return top_hl; } set { top_hl = value; } }
        /// <summary>
        /// These have the same storage as MinRat and MaxRat, so a write through either name changes
        /// both.
        /// </summary>
        public decimal CurrMulMin { get { return bot_hl; } set { bot_hl = value; } }
        public decimal CurrMulMax { get { return top_hl; } set { top_hl = value; } }
        /// <summary>
        /// Changes to these plain auto-properties are not announced through NotifyPropertyChanged.
        /// </summary>
        public string TypeName { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Inside this class's setters, value still means the incoming parameter, not this
        /// property.
        /// </summary>
        public decimal value { get; set; }
        public string detail { get; set; }
        public string BusinessType { get; set; }
    }
}
