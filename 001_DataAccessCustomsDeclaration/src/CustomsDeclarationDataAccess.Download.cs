using System.Collections.Generic;
using System.Data;

namespace DataAccess_CustomsDeclaration
{
    /// <summary>
    /// Members MiroMex.CustomsDeclarationDownload passes downloaded declaration tables to. No column
    /// mapping shows in the code, so a row goes over under its own column names, keyed by its row
    /// number; isC (the declaration already stands, as the download's existence check reports)
    /// updates the stored rows instead of inserting them.
    /// </summary>
    public partial class CustomsDeclarationDataAccess
    {
        public int InsertCKTS(DataTable nrTable, bool isC)
        {
            return isC ? UpdateCKTS(CKDataTableToDic(nrTable)) : InsertCKTS(CKDataTableToDic(nrTable));
        }

        public int InsertOldCKTS(DataTable nrTable, bool isC)
        {
            return isC ? UpdateCKTS(CKOldDataTableToDic(nrTable)) : InsertCKTS(CKOldDataTableToDic(nrTable));
        }

        public int InsertJKTS(DataTable nrTable, bool isC)
        {
            return isC ? UpdateJKTS(JKDataTableToDic(nrTable)) : InsertJKTS(JKDataTableToDic(nrTable));
        }

        /// <summary>
        /// The AI download's declaration records (already keyed by declaration number and item), inserted
        /// as the download's other records are.
        /// </summary>
        public int InsertCKTSAI(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            return InsertCKTS(dicBgdSQL);
        }

        public Dictionary<string, Dictionary<string, object>> CKDataTableToDic(DataTable nrTable)
        {
            return DataTableToDic(nrTable, false);
        }

        /// <summary>
        /// The old-format table also carries the previous values in "old_" columns; they are not
        /// stored.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> CKOldDataTableToDic(DataTable nrTable)
        {
            return DataTableToDic(nrTable, true);
        }

        public Dictionary<string, Dictionary<string, object>> JKDataTableToDic(DataTable nrTable)
        {
            return DataTableToDic(nrTable, false);
        }

        /// <summary>
        /// 核注清单(未申报)中已引用的报关单: the declaration ids (column 申报单证编号) of the checklist
        /// head table T_SBOPT_INVT_H that MiroMex.UpdateBgdFlag has not flagged yet ([Bgd标记], the
        /// column its update sets to 1, is not 1).
        /// </summary>
        public DataSet GetWsbCkmxBgdId(bool isEditCbb)
        {
            return GetTable("select 申报单证编号 from T_SBOPT_INVT_H where coalesce([Bgd标记], 0) <> 1");
        }

        /// <summary>
        /// 核注清单(已申报)中已引用的报关单: the head rows UpdateBgdFlag has flagged ([Bgd标记]=1).
        /// </summary>
        public DataSet GetYsbCkmxBgdId(bool isEditCbb)
        {
            return GetTable("select 申报单证编号 from T_SBOPT_INVT_H where [Bgd标记] = 1");
        }

        private static Dictionary<string, Dictionary<string, object>> DataTableToDic(DataTable nrTable, bool skipOld)
        {
            Dictionary<string, Dictionary<string, object>> rows = new Dictionary<string, Dictionary<string, object>>();
            if (nrTable == null) return rows;
            for (int i = 0; i < nrTable.Rows.Count; i++)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (DataColumn column in nrTable.Columns)
                {
                    if (skipOld && column.ColumnName.StartsWith("old_")) continue;
                    row[column.ColumnName] = nrTable.Rows[i][column];
                }
                rows.Add(i.ToString(), row);
            }
            return rows;
        }
    }
}
