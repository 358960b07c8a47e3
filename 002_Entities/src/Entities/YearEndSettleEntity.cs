/*
 * Holds a row of ten untyped text values, Column1 to Column10, each stored in a matching private
 * field. The properties do no parsing or checking, so any meaning given to a column comes from the
 * code that fills and reads it. The constructor uses reflection to set all ten fields to an empty
 * string before use.
 */
using System.Reflection;

namespace Entities
{
    public class YearEndSettleEntity
    {
        /// <summary>
        /// Each field is read and written only through the property of the same number; for
        /// example, Column3 reads and writes column3.
        /// </summary>
        private string column1;
        private string column2;
        private string column3;
        private string column4;
        private string column5;
        private string column6;
        private string column7;
        private string column8;
        private string column9;
        private string column10;
        /// <summary>
        /// Setters store the value as given, so assigning null here brings back the null that the
        /// constructor replaced.
        /// </summary>
        public string Column1
        {
            get
            {
                return this.column1;
            }

            set
            {
                this.column1 = value;
            }
        }

        public string Column2
        {
            get
            {
                return this.column2;
            }

            set
            {
                this.column2 = value;
            }
        }

        public string Column3
        {
            get
            {
                return this.column3;
            }

            set
            {
                this.column3 = value;
            }
        }

        public string Column4
        {
            get
            {
                return this.column4;
            }

            set
            {
                this.column4 = value;
            }
        }

        public string Column5
        {
            get
            {
                return this.column5;
            }

            set
            {
                this.column5 = value;
            }
        }

        public string Column6
        {
            get
            {
                return this.column6;
            }

            set
            {
                this.column6 = value;
            }
        }

        public string Column7
        {
            get
            {
                return this.column7;
            }

            set
            {
                this.column7 = value;
            }
        }

        public string Column8
        {
            get
            {
                return this.column8;
            }

            set
            {
                this.column8 = value;
            }
        }

        public string Column9
        {
            get
            {
                return this.column9;
            }

            set
            {
                this.column9 = value;
            }
        }

        public string Column10
        {
            get
            {
                return this.column10;
            }

            set
            {
                this.column10 = value;
            }
        }

        /// <summary>
        /// The reflection loop runs once per new instance, and with ten string fields it makes ten
        /// SetValue calls, each writing string.Empty.
        /// </summary>
        public YearEndSettleEntity()
        {
            FieldInfo[] fis = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in fis)
            {
                // Because the comparison is on the exact type, a field typed as object or any
                // other type would keep its default value.
                if (fi.FieldType == typeof(string))
                {
                    fi.SetValue(this, string.Empty);
                }
            }

        }
    }
}
