/*
 * Holds one gw_gxht_fkd_cpqd row of four strings and three decimals, each set through a property
 * that stores the value and calls NotifyPropertyChanged with its name.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// gw_gxht_fkd_cpqd 表的行
    /// </summary>
    public class gw_gxht_fkd_cpqd : ParentClass
    {
        #region model
        private string _cmname;
        private string _ggxh;
        private string _gxht_fkd_cpqd_id;
        /// <summary>
        /// je is not computed from qnt and pri. With qnt 3 and pri 2.50, je stays at whatever was
        /// last assigned rather than 7.50, and for a new row that is 0.
        /// </summary>
        private decimal _je;
        private decimal _pri;
        private decimal _qnt;
        private string _unitcode;
        #endregion

        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string ggxh { get { return _ggxh; } set { _ggxh = value; this.NotifyPropertyChanged("ggxh"); } }
        public string gxht_fkd_cpqd_id { get { return _gxht_fkd_cpqd_id; } set { _gxht_fkd_cpqd_id = value; this.NotifyPropertyChanged("gxht_fkd_cpqd_id"); } }
        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public decimal pri { get { return _pri; } set { _pri = value; this.NotifyPropertyChanged("pri"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string unitcode { get { return _unitcode; } set { _unitcode = value; this.NotifyPropertyChanged("unitcode"); } }
    }
}
