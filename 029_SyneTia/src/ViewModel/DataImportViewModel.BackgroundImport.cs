/*
 * Runs an import of already-parsed rows into the database on a BackgroundWorker, with the target
 * entity class chosen by the current declaration system type and by AsEntity's runtime class name.
 * StartImport sets up the worker and resets the counters. DoWork loads the entity property map
 * into kh3qlfKydd before calling ImportExcelData. Getct turns importedDataItems into a DataTable,
 * gives each row a new GUID key, drops excluded columns, and compares rows with existing records
 * in the file's ss_ym range. It then deletes the replaced records and inserts the new ones.
 * successCount, failCount and importErrors are shared with workerImportData_Completed, which shows
 * either the error text or the counts.
 */
using CertificationEntities.SC;
using CertificationEntities.WM;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 数据导入页面ViewModel
    /// </summary>
    public partial class DataImportViewModel : ElraDor.Helper.ObservableObject
    {
        #region 绑定文件
        /// <summary>
        /// 按申报系统类型和实体类名选择导入的实体
        /// </summary>
        private void ImportByEntityType()
        {
            // Only these two system types are handled; under any other type, or a class name not
            // listed, nothing is imported and the counters are left as they are.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
            {
                // The case label matches AsEntity's runtime class name, so T is the type whose
                // list Getct expects importedDataItems to be.
                switch (AsEntity.GetType().Name)
                {
                    case "ProcessingOfMaterialsExemptionCertificateEntity":
                        Getct<ProcessingOfMaterialsExemptionCertificateEntity>();
                        break;
                    case "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity":
                        Getct<ProcessingOfMaterialsExemptionCertificateToWriteOffEntity>();
                        break;
                    case "ReturnShipmentBackTaxesCertificateEntity":
                        Getct<ReturnShipmentBackTaxesCertificateEntity>();
                        break;
                    case "EntrustExportCertificateEntity":
                        Getct<EntrustExportCertificateEntity>();
                        break;
                    case "DelegateExportCertificateEntity":
                        Getct<DelegateExportCertificateEntity>();
                        break;
                    case "ExportGoodsToDomesticSalesCertificateEntity":
                        Getct<ExportGoodsToDomesticSalesCertificateEntity>();
                        break;
                    case "DeclarationOfTaxExemptionForExportCigarettesEntity":
                        Getct<DeclarationOfTaxExemptionForExportCigarettesEntity>();
                        break;
                    case "DutyFreePurchaseCigarettesEntity":
                        Getct<DutyFreePurchaseCigarettesEntity>();
                        break;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
            {
                // Same dispatch for the manufacturing entity classes; the names are used exactly
                // as the classes are named.
                switch (AsEntity.GetType().Name)
                {
                    case "ckts_sb_wmqyjljgmymszmsqb":
                        Getct<ckts_sb_wmqyjljgmymszmsqb>();
                        break;
                    case "ckts_sb_lljgmymshxzmsqb":
                        Getct<ckts_sb_lljgmymshxzmsqb>();
                        break;
                    case "tgbs_info":
                        Getct<tgbs_info>();
                        break;
                    case "wtck_info":
                        Getct<wtck_info>();
                        break;
                    case "kjdl_info":
                        Getct<kjdl_info>();
                        break;
                    case "jyhx_info":
                        Getct<jyhx_info>();
                        break;
                    case "zyjy_info":
                        Getct<zyjy_info>();
                        break;
                }
            }
        }

        /// <summary>
        /// 导入实体数据
        /// </summary>
        private void Getct<T>()
        {
            //获取当前类名
            string EntityName = AsEntity.GetType().Name;
            try
            {
                // Only failCount is reset here; successCount is reset by StartImport before the
                // worker runs.
                failCount = 0;
                // Holds one entry per row to insert. The key is the row's new GUID string and the
                // value maps each kept column name to its value.
                Dictionary<string, Dictionary<string, object>> actdic = new Dictionary<string, Dictionary<string, object>>();
                // Collects the primary-key values of existing records that the new rows replace,
                // so they can be deleted in one batch after the loop.
                List<string> SCHLlist = new List<string>();
                // This cast throws when importedDataItems is not an IList<T> for the T chosen by the
                // caller. The catch below then reports a failed import.
                IList<T> dataItemLists = (IList<T>)importedDataItems;
                //主键字段名
                string ColumnName = new CertificationCollectingBizLogic().GetEntityColums(kh3qlfKydd, AsEntity.GetType().Name).First().Key;
                // The DataTable is disposed when this block ends. The delete and insert below use
                // only actdic and SCHLlist, which are built inside it.
                using (DataTable data = CommonFunctions.ToDataTable(dataItemLists))
                {
                    List<Tuple<string, QueryCondition, object>> whereList = new List<Tuple<string, QueryCondition, object>>();
                    //区间重新查询已存在DB的数据
                    DataTable data1 = null;
                    // For jyhx_info and the export-cigarette exemption entity, no existing data is
                    // queried and data1 stays null; the same two names take the plain insert
                    // branch inside the row loop.
                    if (AsEntity.GetType().Name.Equals("jyhx_info") == false && AsEntity.GetType().Name.Equals("DeclarationOfTaxExemptionForExportCigarettesEntity") == false)
                    {
                        // Compute returns DBNull on an empty table, which becomes an empty string
                        // and then bounds the range query.
                        // The range is the certificates' period ss_ym (the one every certificate entity labels ss_ym):
                        // KSSJ and JSSJ, the start and end of the invoice records this body was written for, stand in
                        // no certificate.
                        string minh = data.Compute("Min(ss_ym)", null).ToString();
                        // Example: rows whose ss_ym values are 202301 and 202303 give the bounds
                        // 202301 and 202303, so only existing records in that closed range are
                        // loaded.
                        string maxh = data.Compute("Max(ss_ym)", null).ToString();
                        whereList.Add(new Tuple<string, QueryCondition, object>("ss_ym", QueryCondition.GreaterThanOrEqual, minh));
                        whereList.Add(new Tuple<string, QueryCondition, object>("ss_ym", QueryCondition.LessThanOrEqual, maxh));
                        //查询已存数据
                        data1 = RDfqAFDwWw.QueryDataDtWitnTuple(krBqrfyHbQ.GetTableNameByEntityName(EntityName), whereList.ToArray());
                        // For these two entities, one imported row that matches any existing
                        // record on FPDM, FPHM and KPZT aborts the whole import before any row is
                        // written.
                        if (AsEntity.GetType().Name.Equals("tgbs_info") || AsEntity.GetType().Name.Equals("ReturnShipmentBackTaxesCertificateEntity"))
                        {
                            // Pairs every existing row with every imported row, so the work grows
                            // with the product of the two counts; Field<string> throws if a column
                            // is not a string column, and the catch below handles that.
                            var dataRowEnumerable = from data2 in data1.AsEnumerable()
                                                    from dataRowa in data.AsEnumerable()
                                                    where (data2.Field<string>("FPDM") == dataRowa.Field<string>("FPDM")
                                                    && data2.Field<string>("FPHM") == dataRowa.Field<string>("FPHM")
                                                    && data2.Field<string>("KPZT") == dataRowa.Field<string>("KPZT"))
                                                    select dataRowa;
                            //导入的字段中存在重复的纪录
                            if (dataRowEnumerable.Count() > 0)
                            {
                                BorderThicknessVisibility = Visibility.Collapsed;
                                // -1 marks a failed import. The text appended to importErrors makes
                                // the completed handler show the error instead of counts.
                                successCount = -1;
                                importErrors.Append("已存在重复记录，请检查数据合法性从新导入！");
                                ImportDataErrowString = importErrors.ToString();
                                IsOpenFlyImportDataErrow = true;
                                VBXUJktYR = false;
                                return;
                            }
                        }

                    }
                    // For each row, builds the column map to write, then decides whether to insert
                    // it, replace an existing record, or count it as a failure.
                    foreach (DataRow row in data.Rows)
                    {

                        Dictionary<string, object> dics = new Dictionary<string, object>();
                        foreach (DataColumn dc in data.Columns)
                        {
                            if (dc.ColumnName == ColumnName)
                            {
                                // The key is overwritten before the row's key is read for actdic,
                                // so both the stored key and the dictionary key are the fresh
                                // GUID, not the file's value.
                                row[ColumnName] = Guid.NewGuid( );
                            }
                            // The slashes make this an exact whole-name match; a column named CPZB
                            // does not match, because "/CPZB/" is not in the string.
                            if ("/T_SC_CPZB_INFO/".Contains("/" + dc.ColumnName.ToUpper() + "/"))
                            {
                                continue;
                            }

                            if (ueQqf6wOUX.Contains(dc.ColumnName))
                            {
                                // Columns listed in ueQqf6wOUX are blanked in the row itself, so
                                // the blank value is what gets written and compared later.
                                row[dc] = "";
                            }
                            if (AsEntity.GetType().Name == "tgbs_info" && "SCMC" == dc.ColumnName.ToUpper())
                            {
                                // SCMC is left out of the written map for tgbs_info only.
                                continue;
                            }
                            // Excluded columns stay in the row, so they can still take part in the
                            // duplicate filter if zcIqXdchXw names them; they are only left out of
                            // the written map.
                            if (dc.ColumnName.ToUpper() != "FORINT" && dc.ColumnName.ToUpper() != "ASSIGN" && "/TJZBYTCLJZB_INFO/ATTAJZB_INFO/ATTACHCBB_INFO/".Contains("/" + dc.ColumnName.ToUpper() + "/") == false
                                && "/SBZT/SJBDZT/".Contains("/" + dc.ColumnName.ToUpper() + "/") == false)
                            {
                                if (dc.ColumnName.ToUpper() == "CPLBGUID")
                                {
                                    // Pads to at least two characters, so "5" becomes "05" and
                                    // "12" is unchanged; the padded value is also the one the
                                    // duplicate filter sees.
                                    row[dc] = row[dc].ToString().PadLeft(2, '0');
                                }
                                dics.Add(dc.ColumnName, row[dc]);
                            }

                        }
                        // These two entities have no duplicate check, so every row is counted as a
                        // success and queued for insert.
                        if (AsEntity.GetType().Name.Equals("jyhx_info") || AsEntity.GetType().Name.Equals("DeclarationOfTaxExemptionForExportCigarettesEntity"))
                        {
                            successCount = successCount + 1;
                            actdic.Add(row[ColumnName].ToString(), dics);
                        }
                        else
                        {
                            whereList.Clear();
                            // Builds a DataTable.Select filter from the comparison columns; single
                            // quotes inside values are doubled, so O'Brien is quoted as
                            // 'O''Brien'.
                            StringBuilder strSql = new StringBuilder("1=1");
                            foreach (var itm in zcIqXdchXw)
                            {
                                // SelectionChanged lists the compared columns as empty names: an empty name compares
                                // nothing (the row's own indexer refuses it)
                                if (string.IsNullOrEmpty(itm))
                                    continue;
                                // Each name must be a column of both the imported table and data1,
                                // otherwise the indexer or Select throws into the catch below.
                                strSql.AppendFormat("and {0} = '{1}'", itm, row[itm].ToString().Replace("'", "''"));
                                whereList.Add(new Tuple<string, QueryCondition, object>(itm, QueryCondition.Equal, row[itm].ToString()));
                            }
                            // data1 holds only existing rows whose ss_ym falls within the file's
                            // range, so a matching row outside that window is not seen and the new
                            // row counts as new.
                            DataRow[] aa = data1.Select(strSql.ToString());
                            if (aa != null && aa.Length > 0)
                            {
                                // In replace mode the first existing match is queued for deletion
                                // and the new row is inserted under a fresh key. Otherwise the row
                                // is only counted in failCount and not written.
                                if (this.IsConver)
                                {
                                    // Only the first matching record's key is queued; the delete
                                    // itself runs after the loop.
                                    SCHLlist.Add(aa[0][ColumnName].ToString());
                                    successCount = successCount + 1;
                                    actdic.Add(row[ColumnName].ToString(), dics);
                                }
                                else
                                {
                                    // A row that matches an existing record when replace mode is
                                    // off is skipped, and only failCount records it.
                                    failCount = failCount + 1;
                                }
                            }
                            else
                            {
                                successCount = successCount + 1;
                                actdic.Add(row[ColumnName].ToString(), dics);
                            }
                        }
                    }
                }

                // Cancellation is checked only after every row has been processed; when it is
                // pending, nothing is deleted or inserted.
                if (!this.importWorker.CancellationPending)
                {
                    if (SCHLlist.Count > 0)
                    {
                        // the delete takes the entity's table (InsertData maps the entity name itself)
                        krBqrfyHbQ.BatchDeleteExecute(krBqrfyHbQ.GetTableNameByEntityName(EntityName), ColumnName, SCHLlist);
                    }
                    if (actdic.Count > 0)
                    {
                        krBqrfyHbQ.InsertData(actdic, EntityName);
                    }
                    VBXUJktYR = false;
                }

                else
                {
                    // Returns without writing anything and without setting an error, so
                    // successCount keeps the rows counted in the loop.
                    this.importWorker.Dispose();
                    return;
                }

            }
            catch (Exception ex)
            {
                // Any exception from the cast, the key lookup, the queries or the writes ends
                // here. It sets the failure marker and adds error text for the completed handler.
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
                BorderThicknessVisibility = Visibility.Collapsed;

                successCount = -1;
                // importErrors is appended to, not cleared, so text added earlier in the same run
                // stays ahead of this message.
                importErrors.Append("导入失败！");
                importErrors.Append("请检察数据是否合法！");
                ImportDataErrowString = importErrors.ToString();
                IsOpenFlyImportDataErrow = true;
                VBXUJktYR = false;
            }
        }
        #endregion

        #region 公共事件
        /// <summary>
        /// 开始导入
        /// </summary>
        private void StartImport()
        {
            // The worker and its handlers are created once, so repeated calls do not attach the
            // handlers twice.
            if (this.importWorker == null)
            {
                //实例化线程
                this.importWorker = new BackgroundWorker();
                //设置可用于取消异步操作
                this.importWorker.WorkerSupportsCancellation = true;
                this.importWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
                this.importWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerImportData_Completed);
            }
            BorderThicknessVisibility = Visibility.Visible;
            // When HolqiufAx7 is visible, the flyout is opened instead of starting the worker.
            if (HolqiufAx7 != Visibility.Visible)
            {
                successCount = 0;
                failCount = 0;
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is still busy from an earlier run.
                this.importWorker.RunWorkerAsync();
            }
            else
            {
                //开启数据飞窗
                IsOpenFlyImportDataErrow = true;
            }
        }

        /// <summary>
        /// 线程执行任务
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The property map must be loaded before the import runs, because Getct reads
            // kh3qlfKydd through GetEntityColums to find the key column.
            this.kh3qlfKydd = new CertificationCollectingBizLogic().GetEntityProperty();
            ImportExcelData();
        }
        /// <summary>
        /// 任务完成后
        /// </summary>
        private void workerImportData_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // When DoWorkStop is set, this completion shows nothing, and the flag is reset so the
            // next run reports normally.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            BorderThicknessVisibility = Visibility.Collapsed;
            // Any error text takes priority over the counts; both failure paths that set
            // successCount to -1 also add text, so they end here.
            if (importErrors.Length > 0)
            {
                ErrowDetailVisibility = Visibility.Visible;
                ImportDataErrowString = importErrors.ToString();
                return;
            }
            FlyImportDataResult = true;

            if (failCount > 0)
            {
                // Example: 8 rows written and 2 skipped show "导入成功8条，失败2条".
                ImportDataRowsMsg = string.Format("导入成功{0}条，失败{1}条", successCount, failCount);
            }
            else
            {
                ImportDataRowsMsg = string.Format("导入成功{0}条", successCount);
            }
        }

        #endregion

        #region 数据绑定
        /// <summary>
        /// 获取下拉框的List对象
        /// </summary>
        public void ComboxCollectionItemNameFirst()
        {
            try
            {
                // Every item with a matching name is handled. If several match, SelectionChanged
                // runs once for each, and the last one stays as ComboxCollectionItem.
                foreach (ComboxModel item in ComboxCollection)
                {
                    if (item.Name == ComboxCollectionItemName)
                    {
                        //下拉框中的实体
                        ComboxCollectionItem = item;
                        SelectionChanged(ComboxCollectionItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the selection may be left unchanged with no message
                // to the user.
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
