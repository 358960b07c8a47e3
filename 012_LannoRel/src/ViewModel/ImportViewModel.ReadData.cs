/*
 * Turns spreadsheet data into import rows and reports problems through the error text the view
 * shows. ReadData finds the first row with no blank cells, uses its values as column names, and
 * removes that row and every row above it. LoadImportData clears the previous error state and
 * imports the loaded sheets as the entity type chosen by _theCurrentEntityType. It then gathers
 * any import errors and stops early if there are any. For self-made invoices it joins the imported
 * rows to a detail table by "fpbs" and adds one FpzzItems entry per match on the UI thread.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.Windows; 
using WelveLio; 
using SeldaLix; 
using System.Collections.ObjectModel; 
using System.Data; 
using ElraDor.Helper; 
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    /// <summary> 
    /// 导入发票主类 
    /// </summary> 
    public partial class ImportViewModel : ObservableObject
    {
        #region 表头行处理 
        /// <summary> 
        /// 查找第一条完整的记录作为表头，用其内容重命名列，并移除该行及之前的行 
        /// </summary> 
        public void ReadData(DataTable dt)
        {
            // The check below must match at least one column name; if none matches, the table is
            // returned unchanged.
            bool check = false;
            bool isColor;
            DataRow errorRow;
            DataRow headerRow = null;
            // 定义一个泛型集合,来存储需要移除的行 
            List<int> errorIndex;
            object[] temp;
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.ColumnName.StartsWith(""))
                {
                    check = true;
                    break;
                }
            }
            if (!check)
            {
                return;
            }

            errorIndex = new List<int>();
            // Every scanned index is added before the blank-cell test, so the list ends up holding
            // the header row's own index as well. For example, if rows 0 and 1 have a blank cell
            // and row 2 has none, the list is {0,1,2}.
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                isColor = false;
                errorRow = dt.Rows[j];
                temp = errorRow.ItemArray;
                foreach (object str in temp)
                {
                    // Convert.ToString turns DBNull and null into an empty string, so missing
                    // cells count as blank too.
                    if (string.IsNullOrEmpty(Convert.ToString(str)))
                    {
                        isColor = true;
                        break;
                    }
                }
                errorIndex.Add(j);
                if (isColor)
                {
                    continue;
                }
                headerRow = errorRow;
                break;
            }
            // If no row is completely filled, nothing is renamed or removed.
            if (headerRow == null)
            {
                return;
            }

            // 用表头行的内容重命名列 
            foreach (DataColumn dc in dt.Columns)
            {
                // Each cell is read using the column's current name before that column is renamed.
                // If two header cells hold the same text, the rename throws a duplicate-name
                // exception.
                dc.ColumnName = headerRow[dc.ColumnName].ToString();
            }

            // 移除表头行及之前的行 
            foreach (var index in errorIndex)
            {
                // Removing index 0 once per list entry drops the header row and all rows above it.
                // With {0,1,2}, three rows are removed and the old row 3 becomes row 0.
                dt.Rows.RemoveAt(0);
            }
            // Commits the removals and marks the remaining rows as unchanged.
            dt.AcceptChanges();
        }
        #endregion

        #region 载入导入数据的事件
        private void LoadImportData()
        {
            try
            {
                // Clears the detail panel, the error text and the flyout state left over from any
                // earlier import.
                ErrowDetailVisibility = Visibility.Collapsed;
                ErrorBuilder.Clear();
                IsOpenFlyFpzz = false;

                IList<ExcelImportErrorInfo> errorMessageList = new List<ExcelImportErrorInfo>();

                // The using block disposes the shared sheet DataSet when the block ends, including
                // on the early return below.
                using (DataSet sheetData = ExcelHelpers.sheetData)
                {
                    if (sheetData != null && sheetData.Tables.Count > 0)
                    {
                        // Each supported type calls DataImport with its own entity type and a
                        // column list from BizLogic.GetEntityColums. The self-made invoice,
                        // customer and commodity cases pass IsClientOrSupplier; the others pass
                        // true. The empty cases leave ImportDataTable as it was.
                        switch (_theCurrentEntityType)
                        {
                            case TheCurrentEntityType.自制发票: ImportDataTable = DataImport<Entities.InvoiceEntities.ckbgd_fpzz>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, GuidanceOfInvoiceViewModel.instance.IsClientOrSupplier), ref errorMessageList); break;
                            case TheCurrentEntityType.出口发票: ImportDataTable = DataImport<Entities.InvoiceEntities.OutwardInvoice>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, true), ref errorMessageList); break;
                            case TheCurrentEntityType.增值税发票: ImportDataTable = DataImport<Entities.InvoiceEntities.VatInvoice>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, true), ref errorMessageList); break;
                            case TheCurrentEntityType.消费税票: ImportDataTable = DataImport<Entities.InvoiceEntities.ConsumptionTaxInvoice>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, true), ref errorMessageList); break;
                            case TheCurrentEntityType.进货分批单: ImportDataTable = DataImport<Entities.InvoiceEntities.BatchDocumentsInvoice>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, true), ref errorMessageList); break;
                            case TheCurrentEntityType.客户信息: ImportDataTable = DataImport<Entities.InvoiceEntities.fkdw_fp>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, GuidanceOfInvoiceViewModel.instance.IsClientOrSupplier), ref errorMessageList); break;
                            case TheCurrentEntityType.供货商信息: ImportDataTable = DataImport<Entities.WM.RiskControlEntities.ghs>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, true), ref errorMessageList); break;
                            case TheCurrentEntityType.商品信息: ImportDataTable = DataImport<Entities.InvoiceEntities.cmcode_fp>(sheetData, BizLogic.GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, LoginViewModel.GetLoginViewModel().CurrUser.usercode, GuidanceOfInvoiceViewModel.instance.IsClientOrSupplier), ref errorMessageList); break;
                            case TheCurrentEntityType.进口税单: break;
                            case TheCurrentEntityType.开票通知书: break;
                            case TheCurrentEntityType.指导开票: break;
                            case TheCurrentEntityType.待开发票: break;
                            case TheCurrentEntityType.发票查询: break;

                            default: break;
                        }
                    }
                    else
                    {
                        ErrorBuilder.Append("导入的发票excel中没有表数据");
                        this.IsImportSuccess = false;
                        return;
                    }
                }
                // errorMessageList is passed by ref, so DataImport may have replaced it; the null
                // check guards against that.
                if (errorMessageList != null)
                {
                    foreach (ExcelImportErrorInfo item in errorMessageList)
                    {
                        // A line break goes in before every message except the first, so each
                        // error sits on its own line.
                        if (ErrorBuilder.Length > 0)
                        {
                            ErrorBuilder.AppendLine();
                        }
                        ErrorBuilder.Append(item.ErrorColInfo);
                    }
                }
                // Any collected text, whether from missing tables or column errors, marks the
                // import as failed before any invoice rows are built.
                if (ErrorBuilder.Length > 0)
                {
                    this.IsImportSuccess = false;
                    return;
                }

                if (FpzzItems.Count > 0)
                {
                    // Sends the FpzzItems collection as it stands now, on the UI dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Messenger.Default.Send<ObservableCollection<Entities.InvoiceEntities.ckbgd_fpzz>>(FpzzItems);
                    }), new object[] { });
                }

                if (_theCurrentEntityType == TheCurrentEntityType.自制发票)
                {
                    using (DataTable dt_mx = DataLogic.ckbgd_fpzz_Mingxi())
                    {
                        if (dt_mx.Rows.Count > 0)
                        {
                            // Pairs each imported row with the detail rows that share its "fpbs"
                            // and keeps only pairs whose "cmcode" is not empty. Null invoice and
                            // tax numbers become "". For example, an fpbs with details A and B
                            // gives two entries.
                            var groupChildren = from b in ImportDataTable.AsEnumerable()
                                                from c in dt_mx.AsEnumerable().Where(c => c.Field<decimal>("fpbs") == b.Field<decimal>("fpbs"))
                                                where !string.IsNullOrEmpty(c.Field<string>("cmcode"))
                                                select new
                                                {
                                                    fpbs = b.Field<decimal>("fpbs").ToString(),
                                                    CurrencyCode = c.Field<string>("cmcode"),
                                                    Invoiceniimbercustoms = (c.Field<string>("Invoiceniimbercustoms") == null ? "" : c.Field<string>("Invoiceniimbercustoms")),
                                                    CommodityTaxNumber = (c.Field<string>("CommodityTaxNumber") == null ? "" : c.Field<string>("CommodityTaxNumber"))
                                                };

                            foreach (var xx in groupChildren)
                            {
                                // Invoke runs AddFpzz on the UI thread and waits for it to finish
                                // before the next entry.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    AddFpzz(xx.fpbs, xx.CurrencyCode, xx.Invoiceniimbercustoms, xx.CommodityTaxNumber);
                                }), new object[] { });
                            }

                            // Picks the imported rows that have no detail row at all, matched on
                            // "fpbs" as text, and gives them empty code fields. A row whose detail
                            // rows all have an empty "cmcode" fits neither this query nor the one
                            // above, so it gets no entry.
                            var groupChildren2 = ImportDataTable.AsEnumerable().GroupJoin(dt_mx.AsEnumerable(), y => y.Field<decimal>("fpbs").ToString(), z => z.Field<decimal>("fpbs").ToString(), (x, y) => new { a = x, b = y }).Where(xx => xx.b.FirstOrDefault() == null).Select(xx => new { fpbs = xx.a.Field<decimal>("fpbs").ToString(), CurrencyCode = "", Invoiceniimbercustoms = "", CommodityTaxNumber = "" });

                            foreach (var xx in groupChildren2)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    AddFpzz(xx.fpbs, xx.CurrencyCode, xx.Invoiceniimbercustoms, xx.CommodityTaxNumber);
                                }), new object[] { });
                            }
                        }
                        // The flyout is opened only when the two joins above, or earlier entries,
                        // left at least one item.
                        if (FpzzItems.Count > 0)
                        {
                            IsOpenFlyFpzz = true;
                        }
                    }
                }

                // Every path that reaches here leaves at least one entry, added by the
                // parameterless AddFpzz when the list is empty.
                if (FpzzItems.Count < 1)
                {
                    AddFpzz();
                }
            }
            catch (Exception ex)
            {
                // Adds a generic line after any earlier errors so the failure still shows in the
                // error text.
                if (ErrorBuilder.Length > 0)
                {
                    ErrorBuilder.AppendLine();
                }
                ErrorBuilder.Append("载入导入数据时发生错误!");
                this.IsImportSuccess = false;
                // The alert details hold the exception message and stack trace. For a
                // ReflectionTypeLoadException they also hold each distinct loader message, one per
                // line.
                MessageBoxHelper.AlertMsg("载入导入数据时发生错误,请查看详细错误信息!", "ErrorMessage:" + ex.Message + ";StackTrace:" + ex.StackTrace + ";ReflectionInfo:" + ((ex is System.Reflection.ReflectionTypeLoadException) ? string.Join("\n", ((System.Reflection.ReflectionTypeLoadException)ex).LoaderExceptions.Select(f => f.Message).Distinct().ToArray()) : ""), 12, 5);
            }
        }
        #endregion
    }
}
