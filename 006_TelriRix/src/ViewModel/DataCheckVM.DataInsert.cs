/*
 * Turns the confirmed export records in confirmExports into a batch of SQL insert statements, one
 * per record, into DataConfirmLDLP11, DataConfirmLDLP15 or DataConfirmLDLP17 according to each
 * record's declare type, and runs the batch through declarationQuery.UserDefineExecute. The column
 * layout depends on whether GlobalSystemParam.CurrentSBVersionType is NWLD: that branch stamps one
 * shared ldlp number on type 11 rows, while the other stamps the month's last day and the year.
 * Filing numbers start from each table's stored maximum, which is read again whenever the declare
 * type changes, and are then stepped by Calculation_sbno for every record. Only when the batch
 * succeeds are the per-type counts applied and InsertDataAction run through newDispatcher.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 插入数据到数据库
        /// </summary>
        /// <returns></returns>
        public bool InsertData()
        {
            // Any exception while building or running the batch ends in false with no UI update.
            // Examples are a yearMonth shorter than six characters, a null DeclareType or an empty
            // maximum table.
            try
            {
                // Counters for types 11, 15 and 17 go up as each statement is built. They are only
                // pushed to the owner after the batch succeeds, so a failed run leaves the
                // displayed counts unchanged.
                BgdCountUpdater counts = new BgdCountUpdater();
                counts.Owner = this;
                counts.SequenceA = 0;
                counts.SequenceB = 0;
                counts.SequenceC = 0;
                List<string> sqlList = new List<string>();
                // This is the starting filing number. It stays in use only if the first declare
                // type's maximum query returns no dataset or no table.
                string no = Convert.ToString(RM.GetValue("DataConfirmLdlp_No"));
                // Holds the two-digit declare type whose maximum was last read. It starts empty,
                // so the first record always triggers a read.
                string tempSbno_Mark = string.Empty;

                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.NWLD)
                {
                    // One ldlp number serves the whole batch. The four digits after the century in
                    // yearMonth are joined as text with Get_Max_Ldlp_No's result, then parsed and
                    // incremented. For "202405" and a result of 3 this gives "24053", then 24054.
                    // Only type 11 rows use it.
                    string ldlpNo = (Convert.ToInt32(yearMonth.Substring(2, 4) + Get_Max_Ldlp_No("DataConfirmLdlp_MaxNo", yearMonth)) + 1).ToString();
                    // This ordering decides how often the maximum is re-read below, since a read
                    // happens at every change of declare type between neighbouring records.
                    confirmExports = confirmExports.OrderBy(x => GetExportSortKey(x)).ToList();
                    foreach (CustomsDeclarationForExportDataConfirm item in confirmExports)
                    {
                        // With coverage on, a record whose EmsNo matches an entry in DuplicateData
                        // is reconfirmed, and that entry's Sbno row is pointed at this
                        // declaration. Only the first match is used, and the record is still
                        // inserted below.
                        if (DuplicateData.Count > 0 && IsDataCoverage)
                        {
                            if (DuplicateData.Where(x => x.EmsNo.Equals(item.EmsNo)).Count() > 0)
                            {
                                CustomsDeclarationForInsertDbfTable singleModel = DuplicateData.Where(x => x.EmsNo.Equals(item.EmsNo)).ToList()[0];
                                if (singleModel != null)
                                {
                                    UpdateDataConfirmLogic(item, true);
                                    // The update is queued ahead of this record's insert, so it
                                    // comes first in the batch.
                                    sqlList.Add(declarationQuery.UpdateTempTableBySbno(singleModel.Sbno, item.DeclarationNo, singleModel.SbDate, yearMonth));
                                }
                            }
                        }

                        // Padding makes "1" and "01" the same type. A change of type triggers a
                        // fresh read of the target table's maximum filing number for yearMonth.
                        if (tempSbno_Mark != item.DeclareType.PadLeft(2, '0'))
                        {
                            string tabName = string.Empty;
                            // GetTabName fills tabName through the ref argument and returns the
                            // type value passed to the maximum query.
                            string tabType = GetTabName(item.DeclareType.PadLeft(2, '0'), ref tabName);
                            using (System.Data.DataSet ds = declarationQuery.GetMaxSbNoFromExData(tabName, yearMonth, tabType))
                            {
                                if (ds != null && ds.Tables.Count > 0)
                                {
                                    // The first cell of the first row holds the maximum, padded to
                                    // four digits. For example, 7 becomes "0007" and a DBNull
                                    // becomes "0000". A table with no rows throws here, and the
                                    // method returns false.
                                    no = Convert.ToString(ds.Tables[0].Rows[0][0]).PadLeft(4, '0');
                                }
                                tempSbno_Mark = item.DeclareType.PadLeft(2, '0');
                            }
                        }
                        // Every record, including the first of a type, takes the number
                        // Calculation_sbno derives from the previous one, so the stored maximum
                        // serves only as the starting point.
                        no = Calculation_sbno(no);

                        StringBuilder strSql = new StringBuilder();
                        // Declare types other than 11, 15 and 17 match no case. The builder stays
                        // empty, yet its empty text and the UpdateSBNO statement are still queued,
                        // and the filing number has already advanced.
                        switch (item.DeclareType.PadLeft(2, '0'))
                        {
                            case "11":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP11");
                                strSql.AppendFormat(" (");
                                strSql.AppendFormat("A1,A2,A3,A4,A6,A7,A9,A10,A11,A12,A13,A14,A15,A16,A17,A18,A21,A40,");
                                // isReady adds the invoice columns A45 and A46 before A44. Their
                                // values are appended at the matching position below, so the
                                // column and value lists stay aligned at 19 or 21 entries.
                                if (isReady)
                                {
                                    strSql.AppendFormat("A45,A46,");
                                }

                                strSql.AppendFormat("A44");
                                strSql.AppendFormat(" )values(");
                                // Text values go through SqlText for quote doubling. Numeric and
                                // date values are placed between quotes as formatted by
                                // AppendFormat with the current culture.
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                // Every type 11 row in this batch gets the same ldlpNo.
                                strSql.AppendFormat("'{0}',", ldlpNo);
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.ContractNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmcode));
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmname));
                                strSql.AppendFormat("'{0}',", item.UsdAmount);
                                strSql.AppendFormat("'{0}',", item.UsdRate);
                                strSql.AppendFormat("'{0}',", item.RmbAmount);
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}',", SqlText(item.DestinationCountry));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.TransportMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.PortCode));
                                if (isReady)
                                {
                                    strSql.AppendFormat("'{0}',", SqlText(item.InvoiceNo));
                                    strSql.AppendFormat("'{0}',", SqlText(item.InvoiceDate));
                                }

                                // toDateText fills A44, the last column, which comes after the
                                // optional invoice pair.
                                strSql.AppendFormat("'{0}'", toDateText);
                                strSql.AppendFormat(");");
                                counts.SequenceA++;
                                break;
                            case "15":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP15");
                                strSql.AppendFormat(" (");
                                strSql.AppendFormat("K1,K2,K3,K4,K7,K8,K9,K10,K11,K12,K13,K14,K15,K16,K17,K19,K20,K21,K22");
                                strSql.AppendFormat(" )values(");
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                // K2 is always the constant '1'.
                                strSql.AppendFormat("'1',");
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                // K7 joins yearMonth and the padded number: "202405" and "0012"
                                // give "2024050012".
                                strSql.AppendFormat("'{0}{1}',", yearMonth, no);
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.InvoiceNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.InvoiceDate));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.Currency));
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}',", item.UsdAmount);
                                strSql.AppendFormat("'{0}',", item.UsdRate);
                                strSql.AppendFormat("'{0}',", item.RmbAmount);
                                strSql.AppendFormat("'{0}',", SqlText(item.Specification));
                                strSql.AppendFormat("'{0}',", SqlText(item.Remark));
                                strSql.AppendFormat("'{0}'", item.YbAmount);
                                strSql.AppendFormat(");");
                                counts.SequenceB++;
                                break;
                            case "17":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP17");
                                strSql.AppendFormat(" (");
                                strSql.AppendFormat("L1,L2,L3,L4,L6,L7,L9,L10,L11,L12,L13,L14,L15");
                                strSql.AppendFormat(" )values(");
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                strSql.AppendFormat("'{0}{1}',", yearMonth, no);
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.ProductName));
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmname));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.Currency));
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}'", item.UsdAmount);
                                strSql.AppendFormat(");");
                                counts.SequenceC++;
                                break;
                        }
                        sqlList.Add(strSql.ToString());
                        // This marks the source record by Cdid. The value passed comes from
                        // GetContent("DataConfirmLdlp_Max") + 1, evaluated for each record, not
                        // from no or ldlpNo.
                        sqlList.Add(declarationQuery.UpdateSBNO(item.Cdid, Convert.ToString(GetContent("DataConfirmLdlp_Max") + 1)));
                    }
                }
                else
                {
                    // dt1 to dt3 give the last day of the yearMonth month. For example, "202402"
                    // gives 2024-02-01, then 2024-03-01, then 2024-02-29.
                    DateTime dt1 = Convert.ToDateTime(yearMonth.Substring(0, 4) + "-" + yearMonth.Substring(4, 2) + "-01");
                    DateTime dt2 = dt1.AddMonths(1);
                    DateTime dt3 = dt2.AddDays(-1);
                    // Keeps records of one declare type together, so each table's maximum is read
                    // once and its filing numbers then count up without repeats.
                    confirmExports = confirmExports.OrderBy(x => x.DeclareType.PadLeft(2, '0')).ToList();
                    foreach (CustomsDeclarationForExportDataConfirm item in confirmExports)
                    {
                        // This is the same coverage step as in the NWLD branch, but the update is
                        // built by UpdateExportTempTableBySbno.
                        if (DuplicateData.Count > 0 && IsDataCoverage)
                        {
                            if (DuplicateData.Where(x => x.EmsNo.Equals(item.EmsNo)).Count() > 0)
                            {
                                CustomsDeclarationForInsertDbfTable singleModel = DuplicateData.Where(x => x.EmsNo.Equals(item.EmsNo)).ToList()[0];
                                if (singleModel != null)
                                {
                                    UpdateDataConfirmLogic(item, true);
                                    sqlList.Add(declarationQuery.UpdateExportTempTableBySbno(singleModel.Sbno, item.DeclarationNo, singleModel.SbDate, yearMonth));
                                }
                            }
                        }

                        if (tempSbno_Mark != item.DeclareType.PadLeft(2, '0'))
                        {
                            string tabName = string.Empty;
                            string tabType = GetTabName(item.DeclareType.PadLeft(2, '0'), ref tabName);
                            using (System.Data.DataSet ds = declarationQuery.GetMaxSbNoFromExData(tabName, yearMonth, tabType))
                            {
                                if (ds != null && ds.Tables.Count > 0)
                                {
                                    no = Convert.ToString(ds.Tables[0].Rows[0][0]).PadLeft(4, '0');
                                }
                                tempSbno_Mark = item.DeclareType.PadLeft(2, '0');
                            }
                        }
                        no = Calculation_sbno(no);

                        StringBuilder strSql = new StringBuilder();
                        switch (item.DeclareType.PadLeft(2, '0'))
                        {
                            case "11":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP11");
                                strSql.AppendFormat(" (");
                                // There are 24 columns here. Unlike the NWLD layout, A4 holds the
                                // month's last day, A6 holds the year, and there is no toDateText
                                // column.
                                strSql.AppendFormat("A1,A2,A3,A4,A6,A7,A8,A9,A10,A11,A12,A13,A14,A15,A16,A17,A18,A21,A24,A31,A38,A40,A41,A42");
                                if (isReady)
                                {
                                    // The leading comma is needed because the base column list has
                                    // no trailing comma. The invoice values at the end follow the
                                    // same pattern.
                                    strSql.AppendFormat(",A45,A46");
                                }

                                strSql.AppendFormat(" )values(");
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                strSql.AppendFormat("'{0}',", dt3.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", yearMonth.Substring(0, 4));
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", item.YbAmount);
                                strSql.AppendFormat("'{0}',", item.YbRate);
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmcode));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}',", item.UsdAmount);
                                strSql.AppendFormat("'{0}',", item.UsdRate);
                                strSql.AppendFormat("'{0}',", item.RmbAmount);
                                strSql.AppendFormat("'{0}',", item.UnitPrice);
                                strSql.AppendFormat("'{0}',", SqlText(item.Brand));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.Specification));
                                strSql.AppendFormat("'{0}',", SqlText(item.PortCode));
                                strSql.AppendFormat("'{0}',", item.TaxRate);
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmname));
                                strSql.AppendFormat("'{0}',", SqlText(item.Currency));
                                // SerialNo closes the base value list. It is quoted but not passed
                                // through SqlText.
                                strSql.AppendFormat("'{0}'", item.SerialNo);
                                if (isReady)
                                {
                                    strSql.AppendFormat(",'{0}',", SqlText(item.InvoiceNo));
                                    strSql.AppendFormat("'{0}'", SqlText(item.InvoiceDate));
                                }

                                strSql.AppendFormat(");");
                                counts.SequenceA++;
                                break;
                            case "15":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP15");
                                strSql.AppendFormat(" (");
                                // This writes to DataConfirmLDLP15 with L-prefixed columns, where
                                // the NWLD layout uses K-prefixed ones, while the values keep the
                                // same order.
                                strSql.AppendFormat("L1,L2,L3,L4,L6,L7,L9,L10,L11,L12,L13,L14,L16,L17,L18,L20,L21,L22,L23");
                                strSql.AppendFormat(" )values(");
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                strSql.AppendFormat("'1',");
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                strSql.AppendFormat("'{0}{1}',", yearMonth, no);
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.InvoiceNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.InvoiceDate));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.Currency));
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}',", item.UsdAmount);
                                strSql.AppendFormat("'{0}',", item.UsdRate);
                                strSql.AppendFormat("'{0}',", item.RmbAmount);
                                strSql.AppendFormat("'{0}',", SqlText(item.Specification));
                                strSql.AppendFormat("'{0}',", SqlText(item.Remark));
                                strSql.AppendFormat("'{0}'", item.YbAmount);
                                strSql.AppendFormat(");");
                                counts.SequenceB++;
                                break;
                            case "17":
                                strSql.AppendFormat("insert into ");
                                strSql.AppendFormat("DataConfirmLDLP17");
                                strSql.AppendFormat(" (");
                                // This list includes L8 and stops at L14, so from TradeMode on
                                // each value lands one column earlier than in the NWLD layout.
                                strSql.AppendFormat("L1,L2,L3,L4,L6,L7,L8,L9,L10,L11,L12,L13,L14");
                                strSql.AppendFormat(" )values(");
                                strSql.AppendFormat("'{0}',", Guid.NewGuid().ToString("D"));
                                strSql.AppendFormat("'{0}',", yearMonth);
                                strSql.AppendFormat("'{0}',", no);
                                strSql.AppendFormat("'{0}{1}',", yearMonth, no);
                                strSql.AppendFormat("'{0}',", item.LjDate.ToString("yyyy-MM-dd"));
                                strSql.AppendFormat("'{0}',", SqlText(item.DeclarationNo));
                                strSql.AppendFormat("'{0}',", SqlText(item.TradeMode));
                                strSql.AppendFormat("'{0}',", SqlText(item.ProductName));
                                strSql.AppendFormat("'{0}',", SqlText(item.Cmname));
                                strSql.AppendFormat("'{0}',", SqlText(item.Unit));
                                strSql.AppendFormat("'{0}',", SqlText(item.Currency));
                                strSql.AppendFormat("'{0}',", item.Quantity);
                                strSql.AppendFormat("'{0}'", item.UsdAmount);
                                strSql.AppendFormat(");");
                                counts.SequenceC++;
                                break;
                        }
                        sqlList.Add(strSql.ToString());
                        sqlList.Add(declarationQuery.UpdateSBNO(item.Cdid, Convert.ToString(GetContent("DataConfirmLdlp_Max") + 1)));
                    }
                }

                bool isExecute = false;
                // An empty batch, as when confirmExports has no records, counts as success. The UI
                // step below then still runs with all counts at zero.
                if (sqlList.Count > 0)
                {
                    // All statements, including coverage updates and UpdateSBNO calls, are passed
                    // in one call in the order they were queued.
                    isExecute = declarationQuery.UserDefineExecute(sqlList);
                }
                else
                {
                    isExecute = true;
                }

                if (isExecute)
                {
                    //更新UI显示
                    Action act = new Action(counts.ApplyBgdCounts);
                    // Counts are applied before InsertDataAction runs. Both go through
                    // newDispatcher, one after the other.
                    newDispatcher.Invoke(act);
                    Action act1 = new Action(InsertDataAction);
                    newDispatcher.Invoke(act1);
                }

                return isExecute;
            }
            catch (Exception)
            {
                // Only false is reported. Statements built before the exception are dropped with
                // sqlList and never passed to UserDefineExecute.
                return false;
            }
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal. Convert.ToString turns null into an
        /// empty string, and each single quote is doubled, so it's becomes it''s.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
