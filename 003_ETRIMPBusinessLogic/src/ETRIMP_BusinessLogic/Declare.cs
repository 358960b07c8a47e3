/*
 * Describes one declaration item: where its data comes from (the dbf and tab names), its note
 * text, its kind, its data set of rows, optional form names and a bag type. The constructor fills
 * these once; the names and the kind stay read-only after that, while the rest can be replaced
 * through setters. Several properties read the same field under other names. itemData repackages
 * the data set's tables as a plain array for callers that want tables rather than a DataSet.
 */
using System;
using System.Data;
using System.Linq;

namespace ETRIMP_BusinessLogic
{
    public partial class Declare
    {
        public Declare(string dbfName, string tabName,string tabMean,DataSet ds, DeclareType type, string[] frmName = null, BagType bType = BagType.NON)
        {
            this.dbfName = dbfName;
            this.tabName = tabName;
            this.tabMean = tabMean;
            this.ds = ds;
            this.type = type;
            frmNames = frmName;
            bagType = bType;
            // Every instance from this constructor starts with this flag true; only the ScFlag
            // setter can clear it.
            scFlag = true;                    
         }
        private string dbfName;
        private string tabName;
        private string tabMean;
        private DataSet ds;
        private DeclareType type;
        /// <summary>
        /// Not set by the constructor, so Num reads 0 until it is assigned.
        /// </summary>
        private int num;
        private string[] frmNames;
        private BagType bagType;
        //标记是否是报文格式（表体表头）
        private bool scFlag;

        public string DbfName { get { return dbfName; } }
        public string TabName { get { return tabName; } }
        public string TabMean { get { return tabMean; } set { tabMean = value; } }
        public DataSet Ds { get { return ds; } set { ds = value; } }
        public DeclareType Type { get { return type; } }
        public int Num { get { return num; } set { num = value; } }
        public string[] FrmName { get { return frmNames; } set { frmNames = value; } }
        public BagType BagType { get { return bagType; } set { bagType = value; } }
        public bool ScFlag { get { return scFlag; } set { scFlag = value; } } 
        /// <summary>
        /// Same field as Type and DataType, so all three always agree and are fixed at
        /// construction.
        /// </summary>
        public DeclareType DeclareType { get { return type; } }
        private string formClassName;
        private string table;
        private string pkKey;
        private string werCountKey;
        private int _priority;
        public string FormClassName { get { return formClassName; } set { formClassName = value; } }
        public string Table { get { return table; } set { table = value; } }
        public string PKKey { get { return pkKey; } set { pkKey = value; } }
        public string WerCountKey { get { return werCountKey; } set { werCountKey = value; } }
        public int priority { get { return _priority; } set { _priority = value; } }
        // The names 011's DeclarationDataLogic reads the same description under: the view/table (dbf name),
        // the field (tab name), the note or flag text (tab mean), the kind, and the rows of the data set.
        public string Header { get { return dbfName; } }
        public string FormItemName { get { return tabName; } }
        public string NoteID { get { return tabMean; } }
        public DeclareType DataType { get { return type; } }
        /// <summary>
        /// Builds a new wrapper and array on each read, so replacing array slots does not touch ds,
        /// but the DataTable objects are the data set's own. A null data set gives an empty array
        /// rather than null. Example: a set with two tables yields an array of length 2 in the
        /// set's table order.
        /// </summary>
        public DeclareItemData itemData { get { return new DeclareItemData { dataTable = ds == null ? new DataTable[0] : ds.Tables.Cast<DataTable>().ToArray() }; } }

        public class DeclareItemData
        {
            public DataTable[] dataTable;
        }
    }
}
