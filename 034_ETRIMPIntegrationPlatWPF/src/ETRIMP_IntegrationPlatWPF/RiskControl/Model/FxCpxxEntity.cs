/*
 * Observable row describing one product for risk display: its code, name and total amount, how
 * many enterprises it has at each of five risk levels, two flags for high and medium-high
 * enterprises, and amounts for categories A to E. Every setter stores the value and raises a
 * notification carrying the property name as a literal string, with no equality check, so
 * assigning the same value still refreshes bindings. No setter validates input or keeps the
 * counts, flags and category amounts consistent with one another or with je.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class FxCpxxEntity : ObservableObject
    {
        private string _cmcode;
        /// <summary>
        /// 产品编号
        /// </summary>
        public string cmcode
        {
            get { return _cmcode; }
            // Null is accepted and stored as is; the literal name must stay identical to the
            // property name for bindings to update.
            set { _cmcode = value;  RaisePropertyChanged("cmcode"); }
        }

        private string _cmname;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value;  RaisePropertyChanged("cmname"); }
        }

        private decimal _je;
        /// <summary>
        /// 产品总金额
        /// </summary>
        public decimal je
        {
            get { return _je; }
            // Decimal keeps the money amount exact in base ten, avoiding the rounding error a
            // double would add to sums.
            set { _je = value;  RaisePropertyChanged("je"); }
        }

        private int _high_fxqy_count;
        /// <summary>
        /// 高风险企业数量
        /// </summary>
        public int high_fxqy_count
        {
            get { return _high_fxqy_count; }
            // The five counts are independent ints; the code does not require them to be
            // non-negative or to sum to any total.
            set { _high_fxqy_count = value; RaisePropertyChanged("high_fxqy_count"); }
        }

        private int _medium_high_fxqy_count;
        /// <summary>
        /// 较高风险企业数量
        /// </summary>
        public int medium_high_fxqy_count
        {
            get { return _medium_high_fxqy_count; }
            set { _medium_high_fxqy_count = value; RaisePropertyChanged("medium_high_fxqy_count"); }
        }

        private int _medium_fxqy_count;
        /// <summary>
        /// 中风险企业数量
        /// </summary>
        public int medium_fxqy_count
        {
            get { return _medium_fxqy_count; }
            set { _medium_fxqy_count = value; RaisePropertyChanged("medium_fxqy_count"); }
        }

        private int _medium_low_fxqy_count;
        /// <summary>
        /// 较低风险企业数量
        /// </summary>
        public int medium_low_fxqy_count
        {
            get { return _medium_low_fxqy_count; }
            set { _medium_low_fxqy_count = value; RaisePropertyChanged("medium_low_fxqy_count"); }
        }

        private int _low_fxqy_count;
        /// <summary>
        /// 低风险企业数量
        /// </summary>
        public int low_fxqy_count
        {
            get { return _low_fxqy_count; }
            set { _low_fxqy_count = value; RaisePropertyChanged("low_fxqy_count"); }
        }

        private string _is_high_fx;
        /// <summary>
        /// 是否含高风险企业
        /// </summary>
        public string is_high_fx
        {
            get { return _is_high_fx; }
            // The flag is a string, not a bool, and its contents are stored without checking, so
            // whatever fills the row decides which values it holds.
            set { _is_high_fx = value;  RaisePropertyChanged("is_high_fx"); }
        }

        private string _is_medium_fx;
        /// <summary>
        /// 是否含较高风险企业
        /// </summary>
        public string is_medium_fx
        {
            get { return _is_medium_fx; }
            set { _is_medium_fx = value;  RaisePropertyChanged("is_medium_fx"); }
        }

        private decimal _je_A;
        /// <summary>
        /// 类别A总金额
        /// </summary>
        public decimal je_A
        {
            get { return _je_A; }
            // The five category amounts are separate fields; nothing here adds them up or compares
            // them with je.
            set { _je_A = value; RaisePropertyChanged("je_A"); }
        }

        private decimal _je_B;
        /// <summary>
        /// 类别B总金额
        /// </summary>
        public decimal je_B
        {
            get { return _je_B; }
            set { _je_B = value; RaisePropertyChanged("je_B"); }
        }

        private decimal _je_C;
        /// <summary>
        /// 类别C总金额
        /// </summary>
        public decimal je_C
        {
            get { return _je_C; }
            set { _je_C = value; RaisePropertyChanged("je_C"); }
        }

        private decimal _je_D;
        /// <summary>
        /// 类别D总金额
        /// </summary>
        public decimal je_D
        {
            get { return _je_D; }
            set { _je_D = value; RaisePropertyChanged("je_D"); }
        }

        private decimal _je_E;
        /// <summary>
        /// 类别E总金额
        /// </summary>
        public decimal je_E
        {
            get { return _je_E; }
            set { _je_E = value; RaisePropertyChanged("je_E"); }
        }
    }
}
