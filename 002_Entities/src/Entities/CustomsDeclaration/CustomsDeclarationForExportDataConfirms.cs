/*
 * Carries a wider record built on CustomsDeclarationForExport, adding decimal amounts and
 * quantities, string codes and names, and one bool flag. Each property reads and writes its own
 * private field directly, with no validation, rounding or cross-field checks, so any consistency
 * between values such as the sums and amounts has to come from the caller. Unlike the other
 * entities alongside it, this class declares no constructor, so nothing here replaces null strings
 * with empty ones.
 */
namespace Entities.CustomsDeclaration
{
    public class CustomsDeclarationForExportDataConfirms : CustomsDeclarationForExport
    {
        /// <summary>
        /// The decimal fields start at 0, so a reader cannot tell an unset amount from a real zero.
        /// </summary>
        private decimal sumZf;
        private decimal sumBf;
        private decimal sumYf;
        private decimal sumYfQnt;
        private decimal quantity;
        /// <summary>
        /// Nothing in this class assigns the string fields, so they start as null, and code that
        /// concatenates or compares them should allow for null.
        /// </summary>
        private string biCode;
        private decimal rmbAmount;
        private string zsslValue;
        private decimal tslValue;
        private decimal ztsceValue;
        private decimal tsAmount;
        private string cmUnit;
        private decimal fobAmount;
        private string tzCmCode;
        private string tzCmName;
        /// <summary>
        /// dataCoverage starts false and is exposed through isDataCoverage, whose name does not
        /// follow the pattern of the field.
        /// </summary>
        private bool dataCoverage;
        private string ldlpNo;
        private decimal cjzjValue;
        private string bgdValue;
        /// <summary>
        /// The getter and setter pass values straight through, so negative or very large decimal
        /// values are stored exactly as given.
        /// </summary>
        public decimal sum_zf
        {
            get
            {
                return this.sumZf;
            }

            set
            {
                this.sumZf = value;
            }
        }

        public decimal sum_bf
        {
            get
            {
                return this.sumBf;
            }

            set
            {
                this.sumBf = value;
            }
        }

        public decimal sum_yf
        {
            get
            {
                return this.sumYf;
            }

            set
            {
                this.sumYf = value;
            }
        }

        /// <summary>
        /// sum_yf_qnt has its own field, separate from sum_yf, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public decimal sum_yf_qnt
        {
            get
            {
                return this.sumYfQnt;
            }

            set
            {
                this.sumYfQnt = value;
            }
        }

        public decimal qnt
        {
            get
            {
                return this.quantity;
            }

            set
            {
                this.quantity = value;
            }
        }

        public string bicode
        {
            get
            {
                return this.biCode;
            }

            set
            {
                this.biCode = value;
            }
        }

        /// <summary>
        /// rmb_amt and fob_amt are independent fields, and nothing here converts one into the
        /// other.
        /// </summary>
        public decimal rmb_amt
        {
            get
            {
                return this.rmbAmount;
            }

            set
            {
                this.rmbAmount = value;
            }
        }

        /// <summary>
        /// zssl is stored as a string while tsl beside it is a decimal, so the two are neither
        /// compared nor converted here.
        /// </summary>
        public string zssl
        {
            get
            {
                return this.zsslValue;
            }

            set
            {
                this.zsslValue = value;
            }
        }

        public decimal tsl
        {
            get
            {
                return this.tslValue;
            }

            set
            {
                this.tslValue = value;
            }
        }

        public decimal ztsce
        {
            get
            {
                return this.ztsceValue;
            }

            set
            {
                this.ztsceValue = value;
            }
        }

        public decimal ts_amt
        {
            get
            {
                return this.tsAmount;
            }

            set
            {
                this.tsAmount = value;
            }
        }

        public string cmunit
        {
            get
            {
                return this.cmUnit;
            }

            set
            {
                this.cmUnit = value;
            }
        }

        public decimal fob_amt
        {
            get
            {
                return this.fobAmount;
            }

            set
            {
                this.fobAmount = value;
            }
        }

        public string tz_cmcode
        {
            get
            {
                return this.tzCmCode;
            }

            set
            {
                this.tzCmCode = value;
            }
        }

        public string tz_cmname
        {
            get
            {
                return this.tzCmName;
            }

            set
            {
                this.tzCmName = value;
            }
        }

        /// <summary>
        /// isDataCoverage only stores the flag, and nothing in this class reads it to change other
        /// values.
        /// </summary>
        public bool isDataCoverage
        {
            get
            {
                return this.dataCoverage;
            }

            set
            {
                this.dataCoverage = value;
            }
        }

        public string ldlp_no
        {
            get
            {
                return this.ldlpNo;
            }

            set
            {
                this.ldlpNo = value;
            }
        }

        public decimal cjzj
        {
            get
            {
                return this.cjzjValue;
            }

            set
            {
                this.cjzjValue = value;
            }
        }

        /// <summary>
        /// bgd accepts any string, including null or empty, and no format is checked.
        /// </summary>
        public string bgd
        {
            get
            {
                return this.bgdValue;
            }

            set
            {
                this.bgdValue = value;
            }
        }
    }
}
