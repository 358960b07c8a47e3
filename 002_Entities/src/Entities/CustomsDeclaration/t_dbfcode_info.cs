/*
 * Holds one record of a code, its short name, a target table name and a validity flag as plain
 * strings, and no property checks its value. The constructor fills the key when the object is
 * created, so every new instance has a distinct identifier before any property is set.
 */
using System;

namespace Entities.CustomsDeclaration
{
    ///<summary>
    ///报税关系
    ///</summary>
    public class t_dbfcode_info
    {
        private string dbfcode_IDField;
        private string dbfcodeField;
        private string dbfnameField;
        private string dbftableField;
        private string flagField;

        /// <summary>
        /// The key is Guid.NewGuid() in its default string form: 36 characters with hyphens.
        /// Assigning dbfcode_ID afterwards replaces it.
        /// </summary>
        public t_dbfcode_info() { dbfcode_ID = Guid.NewGuid().ToString(); }

        ///<summary>
        ///Key
        ///</summary>
        public string dbfcode_ID
        {
            get { return this.dbfcode_IDField; }
            set { this.dbfcode_IDField = value; }
        }

        ///<summary>
        ///code
        ///</summary>
        public string dbfcode
        {
            get { return this.dbfcodeField; }
            set { this.dbfcodeField = value; }
        }

        ///<summary>
        ///报关简称
        ///</summary>
        public string dbfname
        {
            get { return this.dbfnameField; }
            set { this.dbfnameField = value; }
        }

        ///<summary>
        ///对应表
        ///</summary>
        public string dbftable
        {
            get { return this.dbftableField; }
            set { this.dbftableField = value; }
        }

        ///<summary>
        ///有效标志
        ///</summary>
        public string flag
        {
            get { return this.flagField; }
            set { this.flagField = value; }
        }
    }
}
