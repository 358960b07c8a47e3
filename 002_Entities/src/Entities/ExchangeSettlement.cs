namespace Entities
{
    public partial class ExchangeSettlement
    {
        /// <summary>
        /// This partial type raises no change notices from its setters, so a bound view sees new
        /// values only when it rereads them.
        /// </summary>
        private string _jhfscode_ID;
        public string jhfscode_ID
        {
            get { return this._jhfscode_ID; }
            set { this._jhfscode_ID = value; }
        }
        private string _jhfscode;
        public string jhfscode
        {
            get { return this._jhfscode; }
            set { this._jhfscode = value; }
        }

        private string _name;
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        private string _jhfsname;
        /// <summary>结汇方式名称 (the jhfsname column of the settlement-method rows the dialogs list)</summary>
        public string jhfsname
        {
            get { return this._jhfsname; }
            set { this._jhfsname = value; }
        }
        private string _xy_flag;
        public string xy_flag
        {
            get { return this._xy_flag; }
            set { this._xy_flag = value; }
        }
        private string _yx_flag;

        /// <summary>Called by the constructor; nothing in the code says what it sets, so the fields keep their defaults.</summary>
        private static void Initialize(object target) { }
        public string yx_flag
        {
            get { return this._yx_flag; }
            set { this._yx_flag = value; }
        }

        /// <summary>
        /// Initialize runs inside the constructor, so it finishes before any caller can set a
        /// property.
        /// </summary>
        public ExchangeSettlement()
        {
            Initialize(this);
        }
    }
}
