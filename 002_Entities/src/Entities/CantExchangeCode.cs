/*
 * Holds four string values, bnshcode_ID, bnshcode, bnshname and zmcl, each a property over its own
 * private field with no checks. The constructor fills every string field with an empty string by
 * reflection, so a new instance reads "" rather than null until a setter runs.
 */
using System.Reflection;

namespace Entities
{
    public class CantExchangeCode
    {
        private string bnshCodeId;
        private string bnshCode;
        private string bnshName;
        private string zmclValue;
        public string bnshcode_ID
        {
            get
            {
                return this.bnshCodeId;
            }

            set
            {
                this.bnshCodeId = value;
            }
        }

        public string bnshcode
        {
            get
            {
                return this.bnshCode;
            }

            set
            {
                this.bnshCode = value;
            }
        }

        public string bnshname
        {
            get
            {
                return this.bnshName;
            }

            set
            {
                this.bnshName = value;
            }
        }

        public string zmcl
        {
            get
            {
                return this.zmclValue;
            }

            set
            {
                this.zmclValue = value;
            }
        }

        public CantExchangeCode()
        {
            // GetType() returns the runtime type, and the flags select both private and public
            // instance fields, which here are the four backing fields.
            FieldInfo[] fis = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in fis)
            {
                if (fi.FieldType == typeof(string))
                {
                    fi.SetValue(this, string.Empty);
                }
            }

        }
       
    }
}
