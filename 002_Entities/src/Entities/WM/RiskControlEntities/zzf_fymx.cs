/*
 * Holds one row of the zzf_fymx table as a bindable object: five decimal amounts, a zyfp_no string
 * and the zzf_fymx_id key. Each setter stores the value and raises NotifyPropertyChanged under the
 * property's own name. The public TableName constant lets callers name the table without repeating
 * the text.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// zzf_fymx 表的行
    /// </summary>
    public class zzf_fymx : ParentClass
    {
        #region model
        /// <summary>
        /// The decimal fields start at 0 rather than null, so an amount that was never set reads as
        /// zero.
        /// </summary>
        private decimal _je;
        private decimal _pri;
        private decimal _qnt;
        private decimal _se;
        private decimal _sl;
        private string _zyfp_no;
        private string _zzf_fymx_id;
        #endregion

        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public decimal pri { get { return _pri; } set { _pri = value; this.NotifyPropertyChanged("pri"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
        [Property("Key")]
        public string zzf_fymx_id { get { return _zzf_fymx_id; } set { _zzf_fymx_id = value; this.NotifyPropertyChanged("zzf_fymx_id"); } }
    

        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "zzf_fymx";
    }
}
