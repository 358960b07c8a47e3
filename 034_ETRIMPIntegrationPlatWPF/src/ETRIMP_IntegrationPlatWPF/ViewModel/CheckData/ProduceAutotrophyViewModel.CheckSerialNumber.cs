/*
 * Checks or rebuilds the EntGNo serial numbers of several export-related tables for the current
 * DateOfIssue. When IsNoReport is false, it reads each table through
 * reportCheckLogic.GetInfoToXmlReport and turns every row into a SerialNumberToRepeatEntity. Each
 * entity goes into the shared infoCollections, and the method fails if any entry matches
 * IsSerialNumberRepeated or IsSerialNumberEmpty. Otherwise it sorts each table's rows, generates
 * successive serial numbers with GetNextSerialNumber, and runs one update statement per row
 * through a single ExcuteSql call. CreateBallInformation is a separate helper that fills a
 * BallInformationDataBase from its arguments.
 */
using ETRIMP_Common;
using ElraDor.Model;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 报关单出口明细数据上产品自动化考核检查实现类
    /// </summary>
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        // 检查逻辑
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckSerialNumber(bool checkBatchInfo)
        {
            // Returns true when the check passes, or when renumbering has nothing to write or its
            // update succeeds. Any exception is logged and turns into false. checkBatchInfo only
            // affects the checking path; the renumbering path always includes BatchInfoType.
            SerialNumberToRepeatEntity entity = null;
            List<string> sqlList;
            List<string> tableNames;
            bool result;
            try
            {
                sqlList = new List<string>();
                tableNames = new List<string>();
                // The list order is the order in which tables are read, so entities and update
                // statements are produced table by table in this order.
                tableNames.Add("InvImpList");
                tableNames.Add("FruitSuprList");
                tableNames.Add("InvImpNoPaidList");
                tableNames.Add("InvImpUDList");
                tableNames.Add("InvConvList");
                tableNames.Add("BatchInfoType");
                if (!IsNoReport)
                {
                    foreach (string tableName in tableNames)
                    {
                        // BatchInfoType is skipped unless checkBatchInfo is true; the other five
                        // tables are always read.
                        if (checkBatchInfo || tableName != "BatchInfoType")
                        {
                            // The defaults describe InvImpList (出口明细 with isExportDetail), and
                            // each case below overrides them. FruitSuprList and InvImpNoPaidList
                            // share 出口不能收汇.
                            InfoTableNames tableType = InfoTableNames.出口明细;
                            bool isExportDetail = false, isNoPaid = false, isBatchInfo = false;
                            switch (tableName)
                            {
                                case "InvImpList":
                                    isExportDetail = true;
                                    break;
                                case "InvImpUDList":
                                    tableType = InfoTableNames.离岸价差异;
                                    isExportDetail = true;
                                    break;
                                case "InvConvList":
                                    tableType = InfoTableNames.商品码调整;
                                    isExportDetail = true;
                                    break;
                                case "FruitSuprList":
                                case "InvImpNoPaidList":
                                    tableType = InfoTableNames.出口不能收汇;
                                    isNoPaid = true;
                                    break;
                                case "BatchInfoType":
                                    tableType = InfoTableNames.备案单证;
                                    isBatchInfo = true;
                                    break;
                            }
                            // The result is cast to DataTable, so any other object type throws and
                            // ends in the catch block with false. A null or empty table adds
                            // nothing.
                            DataTable table = (DataTable)reportCheckLogic.GetInfoToXmlReport(tableName, DateOfIssue, "0000");
                            try
                            {
                                if (table != null && table.Rows.Count > 0)
                                {
                                    foreach (DataRow row in table.Rows)
                                    {
                                        // A fresh entity is created per row, so infoCollections
                                        // gets one entry for every row of every table read.
                                        entity = new SerialNumberToRepeatEntity();
                                        entity.InfoTableName = tableType;
                                        if (tableName == "FruitSuprList")
                                        {
                                            entity.SupplyRemark = "";
                                        }
                                        else if (tableName == "InvImpNoPaidList")
                                        {
                                            entity.NoPaidRemark = "";
                                        }
                                        if (isExportDetail)
                                        {
                                            entity.DocumentNo = string.IsNullOrEmpty(row[""].ToString()) ? row[""].ToString() : row[""].ToString();
                                        }
                                        else if (isNoPaid)
                                        {
                                            entity.DocumentNo = row[""].ToString();
                                        }
                                        else if (isBatchInfo)
                                        {
                                            entity.DocumentNo = row[""].ToString();
                                        }
                                        // A DataRow gives DBNull rather than null for a missing
                                        // value, so this test passes and DBNull.ToString yields an
                                        // empty string. A table without an EntGNo column throws
                                        // instead.
                                        if (row["EntGNo"] != null)
                                        {
                                            entity.SerialNumber = row["EntGNo"].ToString();
                                        }
                                        if (tableName == "InvConvList")
                                        {
                                            entity.ConvertedGoodsNo = row[""].ToString();
                                        }
                                        // The label depends only on whether EntGNo has text: a row
                                        // holding "A01" is tagged 序号重复, while DBNull or empty is
                                        // tagged 序号为空. Which entries actually fail is decided by
                                        // the predicates below.
                                        if (row["EntGNo"] != null && row["EntGNo"].ToString() != "")
                                        {
                                            entity.NameOfInformationTable = InfoErrorStatus.序号重复.ToString();
                                        }
                                        else
                                        {
                                            entity.NameOfInformationTable = InfoErrorStatus.序号为空.ToString();
                                        }
                                        infoCollections.Add(entity);
                                    }
                                }
                            }
                            finally
                            {
                                // Disposing in finally releases the table even when a row lookup
                                // throws partway through.
                                if (table != null) table.Dispose();
                            }
                        }
                    }
                    // Both counts run over the whole of infoCollections, which this method never
                    // clears. A repeated or an empty serial number is each enough to fail.
                    if (infoCollections.Count(IsSerialNumberRepeated) > 0)
                    {
                        return false;
                    }
                    if (infoCollections.Count(IsSerialNumberEmpty) > 0)
                    {
                        return false;
                    }
                    return true;
                }

                // Only the two SortBy values shown set sortColumn; any other value leaves it as it
                // started.
                string sortColumn = "";
                switch (serialNumberSortBy)
                {
                    case SortBy.invNo:
                        sortColumn = "";
                        break;
                    case SortBy.ljDate:
                        sortColumn = "";
                        break;
                }
                string sort = string.Empty;
                string serialSort = string.Empty;
                foreach (string tableName in tableNames)
                {
                    // Reset for every table, because the generic path below can overwrite sort
                    // while handling the previous table.
                    sort = sortColumn;
                    if (tableName == "InvImpList")
                    {
                        SCSerialNumber serialNumberType;
                        // If the option value does not parse, TryParse leaves the default enum
                        // value. When no case matches, serialSort keeps string.Empty.
                        Enum.TryParse<SCSerialNumber>(new OptionXmlCommon().GetValue(""), out serialNumberType);
                        switch (serialNumberType)
                        {
                            case SCSerialNumber.WL:
                                serialSort = "";
                                break;
                            case SCSerialNumber.RQ:
                                serialSort = "";
                                break;
                            case SCSerialNumber.FPH:
                                serialSort = "";
                                break;
                            case SCSerialNumber.SCH:
                                serialSort = "";
                                break;
                        }
                        // InvImpList is read through its own query instead of GetTableData, and it
                        // is sorted by serialSort rather than sortColumn.
                        DataSet invImpSet = reportCheckLogic.GetInvImpListData(DateOfIssue);
                        try
                        {
                            if (invImpSet != null && invImpSet.Tables.Count > 0 && invImpSet.Tables[0].Rows.Count > 0)
                            {
                                if (invImpSet.Tables[0].Columns.Contains(""))
                                {
                                    serialSort = "" + serialSort;
                                }
                                invImpSet.Tables[0].DefaultView.Sort = serialSort;
                                // ToTable copies rows in view order, so the loop visits them
                                // sorted and serial numbers are assigned in that order.
                                DataTable sortedTable = invImpSet.Tables[0].DefaultView.ToTable();
                                try
                                {
                                    // Starting empty per table restarts numbering for each table.
                                    // Each GetNextSerialNumber call is fed the previous result:
                                    // three rows mean three chained calls starting from the empty
                                    // string.
                                    string serialNumber = "";
                                    foreach (DataRow row in sortedTable.Rows)
                                    {
                                        serialNumber = reportCheckLogic.GetNextSerialNumber(serialNumber);
                                        // The update locates the row by the first column of the
                                        // sorted table, so that column's value must identify the
                                        // row. Statements are only queued here; nothing is written
                                        // yet.
                                        sqlList.Add(reportCheckLogic.GetUpdateSerialNumberSql(tableName, serialNumber, sortedTable.Columns[0].ColumnName, row[0].ToString()));
                                    }
                                }
                                finally
                                {
                                    if (sortedTable != null) sortedTable.Dispose();
                                }
                            }
                            // continue skips the generic GetTableData step for InvImpList, while
                            // the finally block still disposes invImpSet.
                            continue;
                        }
                        finally
                        {
                            if (invImpSet != null) invImpSet.Dispose();
                        }
                    }
                    DataSet dataSet = reportCheckLogic.GetTableData(tableName, "" + DateOfIssue);
                    try
                    {
                        if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                        {
                            // BatchInfoType never uses sortColumn. For the other tables the column
                            // is dropped when the table lacks it, so DefaultView.Sort is not given
                            // an unknown column name.
                            if (tableName == "BatchInfoType")
                            {
                                sort = "";
                            }
                            else if (!dataSet.Tables[0].Columns.Contains(sort))
                            {
                                sort = "";
                            }
                            if (dataSet.Tables[0].Columns.Contains(""))
                            {
                                sort = "" + (sort.Length > 0 ? "" + sort : "");
                            }
                            // The sort is applied only when non-blank; otherwise the view keeps
                            // the table's own row order.
                            if (sort.Trim().Length > 0)
                            {
                                dataSet.Tables[0].DefaultView.Sort = sort;
                            }
                            DataTable sortedTable = dataSet.Tables[0].DefaultView.ToTable();
                            try
                            {
                                string serialNumber = "";
                                foreach (DataRow row in sortedTable.Rows)
                                {
                                    serialNumber = reportCheckLogic.GetNextSerialNumber(serialNumber);
                                    sqlList.Add(reportCheckLogic.GetUpdateSerialNumberSql(tableName, serialNumber, sortedTable.Columns[0].ColumnName, row[0].ToString()));
                                }
                            }
                            finally
                            {
                                if (sortedTable != null) sortedTable.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (dataSet != null) dataSet.Dispose();
                    }
                }
                // Statements from all tables run in one ExcuteSql call, and a result of zero or
                // less fails the method. When no table had rows, nothing is executed and the
                // result is true.
                if (sqlList.Count > 0)
                {
                    if (reportCheckLogic.ExcuteSql(sqlList) <= 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Failures from reading, casting, column lookup or the update all end here; each
                // is logged with the current method and reported as false.
                LogHelper.WriteLog(ex, MethodBase.GetCurrentMethod());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds a BallInformationDataBase from its arguments. BallColor is stored as the enum
        /// member's name through ToString, and ExportObject stays null when that optional argument
        /// is omitted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BallInformationDataBase CreateBallInformation(
            string infoSource, 
            string checkType, 
            BallColorEnum ballColor, 
            string exportObject = null)
        {
            BallInformationDataBase ballInformation = new BallInformationDataBase();
            ballInformation.InfoSource = infoSource;
            ballInformation.CheckType = checkType;
            ballInformation.BallColor = ballColor.ToString();
            ballInformation.ExportObject = exportObject;
            return ballInformation;
        }
    }
}
