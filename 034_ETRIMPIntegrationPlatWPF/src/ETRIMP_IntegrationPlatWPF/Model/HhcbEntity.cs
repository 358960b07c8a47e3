/*
 * Holds one row of check-table data, four strings and one bool flag, as a model object for
 * binding. Although it derives from ObservableObject, none of its setters raises change
 * notification; each only stores the value in its backing field.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 核查表_检查_核查表
    /// </summary>
    public class HhcbEntity : ObservableObject
    {
        /// <summary>
        /// 立项单号
        /// </summary>
        public string ldlp_no
        {
            get { return this._ldlp_no; }
            // A binding shows the value it read when it first read the property; later assignments
            // here are not pushed to the view.
            set { this._ldlp_no = value; }
        }
        private string _ldlp_no;

        /// <summary>
        /// 活动代码
        /// </summary>
        public string cmcode
        {
            get { return this._cmcode; }
            set { this._cmcode = value; }
        }
        private string _cmcode;

        /// <summary>
        /// 项目名称
        /// </summary>
        public string cmname
        {
            get { return this._cmname; }
            set { this._cmname = value; }
        }
        private string _cmname;

        /// <summary>
        /// 核查表
        /// </summary>
        public string hhcb
        {
            get { return this._hhcb; }
            set { this._hhcb = value; }
        }
        private string _hhcb;

        /// <summary>
        /// 是否为高风险代码
        /// </summary>
        public bool isHigh
        {
            get { return this._isHigh; }
            set { this._isHigh = value; }
        }
        /// <summary>
        /// Defaults to false, and the string fields default to null, until a caller assigns them.
        /// </summary>
        private bool _isHigh;
    }
}
