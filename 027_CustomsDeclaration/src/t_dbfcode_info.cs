/*
 * Holds five string values for one record as plain get/set properties with no validation, defaults
 * or other logic, so every value, null included, is stored and returned exactly as given.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Security.Cryptography;



namespace Entities.CustomsDeclaration
{
    public class t_dbfcode_info
    {
        /// <summary>
        /// Stays null until the setter runs, since no constructor assigns it.
        /// </summary>
        private string _dbfcode_id;
        public string dbfcode_ID
        {
            get { return _dbfcode_id; }
            set { _dbfcode_id = value; }
        }

        private string _dbfcode;

        public string dbfcode
        {
            get { return _dbfcode; }
            set { _dbfcode = value; }
        }
        private string _dbfname;


        public string dbfname
        {
            get { return _dbfname; }
            set { _dbfname = value; }
        }
        private string _dbftable;

        public string dbftable
        {
            get { return _dbftable; }
            set { _dbftable = value; }
        }
        private string _flag;

        /// <summary>
        /// A string rather than a bool, so no fixed set of values is enforced here.
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
    }
}
