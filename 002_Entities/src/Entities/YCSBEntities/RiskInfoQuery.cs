/*
 * Holds the string values of one query row on a type that declares no base class. Every setter is
 * a plain store that notifies no one.
 */
using Entities;

namespace Entities.YCSBEntities
{
    public class RiskInfoQuery
    {
        private string _KEY;
        private string _VALUE;
        private string _FLAG;
        private string _TaxpayerId;

        public string KEY
        {
            get { return this._KEY; }
            set { this._KEY = value;}
        }
        public string VALUE
        {
            get { return this._VALUE; }
            set { this._VALUE = value;}
        }
        public string FLAG
        {
            get { return this._FLAG; }
            set { this._FLAG = value;}
        }
        public string NSRSBH
        {
            // NSRSBH reads and writes the field _TaxpayerId.
            get { return this._TaxpayerId; }
            set { this._TaxpayerId = value;}
        }
        private string _ghs_id;
        public string ghs_id
        {
            get { return this._ghs_id; }
            set { this._ghs_id = value;}
        }
        /// <summary>
        /// Unlike the other properties, NSRZH_ID uses an auto-implemented backing field.
        /// </summary>
        public string NSRZH_ID { get; set; }
     }
}
