/*
 * Pairs a code string with a name string, each behind a pass-through property. The constructor
 * sets both backing fields to an empty string by reflection, so a fresh instance returns "" for
 * code and name until assigned.
 */
using System.Reflection;

namespace Entities
{
    public class ExemptionMode
    {
        private string codeValue;
        private string nameValue;
        public string code
        {
            get
            {
                return this.codeValue;
            }

            set
            {
                this.codeValue = value;
            }
        }

        public string name
        {
            get
            {
                return this.nameValue;
            }

            set
            {
                this.nameValue = value;
            }
        }

        public ExemptionMode()
        {
            FieldInfo[] fis = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in fis)
            {
                // Only fields whose type is exactly string are touched.
                if (fi.FieldType == typeof(string))
                {
                    fi.SetValue(this, string.Empty);
                }
            }

        }

    }
}
