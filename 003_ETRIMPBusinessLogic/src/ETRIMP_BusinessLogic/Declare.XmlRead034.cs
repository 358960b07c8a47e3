// Written for the build: the names under which 034's audit-feedback XML read (AuditingFeedbackViewModel .2-.7) reads a
// Declare's data, name and count. Each reads the field the class already holds under that meaning.
using System.Data;

namespace ETRIMP_BusinessLogic
{
    public partial class Declare
    {
        private decimal total_BuShui;

        /// <summary>the data read from the result file</summary>
        public DataSet ReadSourceData { get { return ds; } set { ds = value; } }
        /// <summary>the data of the declaration</summary>
        public DataSet DeclareData { get { return ds; } }
        /// <summary>the audit result rows</summary>
        public DataSet Result { get { return ds; } }
        /// <summary>the table's display name (主表, 明细表, 单证 ...)</summary>
        public string PrintName { get { return tabMean; } }
        /// <summary>the name of the table the rows are written to</summary>
        public string PrintTableName { get { return tabName; } }
        /// <summary>the report's display name</summary>
        public string AppropriateName { get { return tabMean; } }
        /// <summary>the file (table code) the rows came from</summary>
        public string Blbh { get { return dbfName; } }
        /// <summary>the tax-office code of the declaration</summary>
        public string SWDM { get { return dbfName; } }
        /// <summary>the declaration number</summary>
        public string DeclareNo { get { return property.DeclareNo == null ? string.Empty : property.DeclareNo.ToString(); } }
        /// <summary>the declaration's kind</summary>
        public DeclareType IndustryCaliber { get { return type; } }
        /// <summary>the number of rows read</summary>
        public int DataCount { get { return num; } set { num = value; } }
        /// <summary>the number of rows read (0: the file held none)</summary>
        public int ShujId { get { return num; } set { num = value; } }
        /// <summary>the tax to be paid back that the result names</summary>
        public decimal Total_BuShui { get { return total_BuShui; } set { total_BuShui = value; } }
    }
}
