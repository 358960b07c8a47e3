/*
 * Describes one manifest declaration item in the same shape as Declare, but with BagTypeWM as its
 * bag type and a DbfName that can be changed later. Six constructors fill different subsets of the
 * fields. Any field a constructor skips keeps its default: null for strings, the data set and form
 * names, 0 for num, false for scFlag and the enum's zero value for type and bagType. So only the
 * two constructors that set scFlag produce items flagged as message format.
 */
using System;
using System.Data;

namespace ETRIMP_BusinessLogic
{
    public class DeclareWM
    {
        /// <summary>
        /// 申报舱单数据(重构)
        /// </summary>
        public DeclareWM(string tabName, string tabMean, DataSet ds, string[] frmName = null)
        {
            // dbfName stays null here, and type, bagType and scFlag keep their defaults.
            this.tabName = tabName;
            this.tabMean = tabMean;
            this.ds = ds;
            frmNames = frmName;
        }
        /// <summary>
        /// 申报舱单数据(重构)
        /// </summary>
        public DeclareWM(string dbfName, string tabName, string tabMean, DataSet ds, DeclareType type, bool scFlag = true, string[] frmName = null, BagTypeWM bType = BagTypeWM.NON)
        {
            this.dbfName = dbfName;
            this.tabName = tabName;
            this.tabMean = tabMean;
            this.ds = ds;
            this.type = type;
            frmNames = frmName;
            bagType = bType;
            // Here the caller chooses the flag, with true as the default; the overload below
            // always sets true.
            this.scFlag = scFlag;
        }
        /// <summary>
        /// 【重构】
        /// </summary>
        public DeclareWM(string dbfName, string tabName, string tabMean)
        {
            // ds and frmNames stay null, and scFlag stays false.
            this.dbfName = dbfName;
            this.tabName = tabName;
            this.tabMean = tabMean;
        }
        /// <summary>
        /// 申报舱单数据
        /// </summary>
        public DeclareWM()
        {
            // Gives empty strings instead of null for the two names, but tabMean is left null.
            this.dbfName = "";
            this.tabName = "";
            this.ds = null;
        }
        //重构
        public DeclareWM(string dbfName, string tabName, string tabMean, string[] frmName = null)
        {
            // No data set is attached, so Ds reads null until it is assigned.
            this.dbfName = dbfName;
            this.tabName = tabName;
            this.tabMean = tabMean;
            frmNames = frmName;
        }
        public DeclareWM(string dbfName, string tabName, string tabMean, DataSet ds, string[] frmName = null, BagTypeWM bType = BagTypeWM.NON)
        {
            // Unlike the overload with a kind parameter, this one never sets type, so Type reads
            // the enum's default value.
            this.dbfName = dbfName;
            this.tabName = tabName;
            this.tabMean = tabMean;
            this.ds = ds;
            frmNames = frmName;
            bagType = bType;
            scFlag = true;
        }
        private string dbfName;
        private string tabName;
        private string tabMean;
        private DataSet ds;
        private DeclareType type;
        private int num;
        private bool scFlag;//标记是否是报文格式（表体表头）
        private string[] frmNames;
        //Declare类型体积重量用BagType，体积重量舱单用BagTypeWM
        private BagTypeWM bagType;

        public string DbfName { get { return dbfName; } set { dbfName = value; } }
        public string TabName { get { return tabName; } }
        public string TabMean { get { return tabMean; } set { tabMean = value; } }
        public DataSet Ds { get { return ds; } set { ds = value; } }
        public DeclareType Type { get { return type; } }
        public int Num { get { return num; } set { num = value; } }
        public bool ScFlag { get { return scFlag; } set { scFlag = value; } }
        public string[] FrmName { get { return frmNames; } set { frmNames = value; } }
        public BagTypeWM BagType { get { return bagType; } set { bagType = value; } }
    }
}
