/*
 * Runs a customs-declaration confirmation as a step sequence held in CheckBgdItem (the last step
 * reached) and CheckBgdStatus (its outcome). DataDataConfirmation first retries the step recorded
 * as failed, then loops, running the step after the current one until a step reports Error or
 * Proceed or 操作完成 is reached. CheckFlag is the first step: it queries export statistics and stops
 * with Error, leaving CheckBgdItem at 数据检查, when any row fails. The same status fields are shared
 * with methods defined elsewhere on the class, such as BelongsYears, DataCoverage and
 * DataProcessing.
 */
using System;
using TelriRix.Model;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;
using System.Collections.Generic;
using System.Windows.Threading;
using MiroMex;
using ElraDor.ResourceDic.Helper;
using System.Linq;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 数据确认
        /// </summary>
        public void DataDataConfirmation()
        {
            // Any exception from a step is caught here, so the recorded step and an Error status
            // stay in place for the next call to retry.
            try
            {
                // Error means the step named by CheckBgdItem failed, so that same step is run
                // again rather than the next one.
                if (CheckBgdStatus == CheckBgdStatus.Error)
                {
                    switch (CheckBgdItem)
                    {
                        // Both 空 and 数据检查 rerun CheckFlag, because CheckFlag sets the item to 数据检查
                        // before it can fail.
                        case CheckBgdItem.空:
                        case CheckBgdItem.数据检查:
                            CheckFlag();
                            break;
                        case CheckBgdItem.所属年月:
                            BelongsYears();
                            break;
                        // The processing step sets Proceed first, so a failure or a pause inside
                        // it leaves the loop below stopped at 数据处理.
                        case CheckBgdItem.数据处理:
                            //数据处理
                            IsOpen_FlyBelongYearMonth = false;
                            IsOpen_FlyDataProcessing = false;
                            CheckBgdItem = CheckBgdItem.数据处理;
                            CheckBgdStatus = CheckBgdStatus.Proceed;
                            ShowDataConfirmText = "当前数据不能进行入库操作！";
                            // When isSetDataCoverage is set, DataCoverage is skipped and
                            // processing continues directly.
                            if (isSetDataCoverage)
                            {
                                IsOpen_FlyDataProcessing = false;
                                CheckBgdStatus = CheckBgdStatus.Proceed;
                            }
                            else
                            {
                                DataCoverage();
                            }
                            // Deal_Hl and DataProcessing run only if DataCoverage did not report
                            // Error.
                            if (CheckBgdStatus != CheckBgdStatus.Error)
                            {
                                Deal_Hl();
                                DataProcessing();
                                isSetDataCoverage = false;
                            }
                            break;
                        case CheckBgdItem.操作完成:
                            //成功
                            CheckBgdItem = CheckBgdItem.操作完成;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            SetItemState(ItemState.提示);
                            isSetDataCoverage = false;
                            break;
                    }
                }
                // The loop also stops on Proceed. A step that leaves Proceed in place ends this
                // call, and it is resumed only through some other path.
                while (CheckBgdStatus != CheckBgdStatus.Error
                    && CheckBgdStatus != CheckBgdStatus.Proceed
                    && CheckBgdItem != CheckBgdItem.操作完成)
                {
                    switch (CheckBgdItem)
                    {
                        // Each case runs the step that follows the current item. For example, from
                        // 空 CheckFlag runs; on Succeed the item is 数据检查, so the next pass runs
                        // BelongsYears.
                        case CheckBgdItem.空:
                            CheckFlag();
                            break;
                        case CheckBgdItem.数据检查:
                            BelongsYears();
                            break;
                        // This step follows 所属年月 and repeats the processing branch above. Unlike
                        // that branch, it does not clear isSetDataCoverage.
                        case CheckBgdItem.所属年月:
                            //数据处理
                            IsOpen_FlyBelongYearMonth = false;
                            IsOpen_FlyDataProcessing = false;
                            CheckBgdItem = CheckBgdItem.数据处理;
                            CheckBgdStatus = CheckBgdStatus.Proceed;
                            ShowDataConfirmText = "当前数据不能进行入库操作！";
                            if (isSetDataCoverage)
                            {
                                IsOpen_FlyDataProcessing = false;
                                CheckBgdStatus = CheckBgdStatus.Proceed;
                            }
                            else
                            {
                                DataCoverage();
                            }
                            if (CheckBgdStatus != CheckBgdStatus.Error)
                            {
                                Deal_Hl();
                                DataProcessing();
                            }
                            break;
                        // After processing, only the final state is recorded, with no further
                        // work.
                        case CheckBgdItem.数据处理:
                            //成功
                            CheckBgdItem = CheckBgdItem.操作完成;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            SetItemState(ItemState.提示);
                            isSetDataCoverage = false;
                            break;
                        // An unrecognised item restarts the sequence from 空.
                        default:
                            CheckBgdItem = CheckBgdItem.空;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The warning state and Error status mark this step for a retry on the next call.
                SetItemState(ItemState.警示);
                CheckBgdStatus = CheckBgdStatus.Error;
            }
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        public void CheckFlag()
        {
            try
            {
                // The step is recorded as 数据检查 before any query runs, so an exception or failed
                // check leaves the retry pointing back at CheckFlag.
                IsOpen_FlyDataChecked = false;
                CheckBgdItem = CheckBgdItem.数据检查;
                CheckBgdStatus = CheckBgdStatus.Proceed;
                ShowDataConfirmText = "检测数据是否有效...";
                //填充条件
                var pararmsCollection = new Dictionary<string, List<string>>();
                // The filter key depends on the mode: Cargo passes waybill IDs and Product passes
                // product GUIDs to the same query. Any other mode leaves confirmExports as it was.
                switch (_cargoOrProduct)
                {
                    case Inquire.Cargo:
                        {
                            pararmsCollection.Add(
                                 "WaybillInfoIDList",
                                 _customsDeclarationCopy.Select(t => t.WaybillInfoID).ToList()
                                );
                            confirmExports = declarationQuery.GetTable<CustomsDeclarationForExportDataConfirm>("f_CustomsDeclarationForExport_Stat", pararmsCollection);
                            break;
                        }
                    case Inquire.Product:
                        {
                            pararmsCollection.Add(
                                 "ProductIDList",
                                 _customsDeclarationCopy.Select(t => t.ProductGuid).ToList()
                                );
                            confirmExports = declarationQuery.GetTable<CustomsDeclarationForExportDataConfirm>("f_CustomsDeclarationForExport_Stat", pararmsCollection);
                            break;
                        }
                }

                // A single row matching IsTypeAOrB fails the whole check.
                if (confirmExports.Where(m => IsTypeAOrB(m)).Count() > 0)
                {
                    IsOpen_FlyDataChecked = true;
                    SetItemState(ItemState.警示);
                    CheckBgdStatus = CheckBgdStatus.Error;
                    return;
                }
                // CheckRatesing runs only when no row carries a NotPassTips message. Otherwise the
                // check fails.
                if ((confirmExports.Where(m => !string.IsNullOrEmpty(m.NotPassTips)).Count() <= 0))
                {
                    CheckRatesing();
                }
                else
                {
                    IsOpen_FlyDataChecked = true;
                    SetItemState(ItemState.警示);
                    CheckBgdStatus = CheckBgdStatus.Error;
                    return;
                }
                // A non-empty ComboBoxCollections_HL after CheckRatesing also fails the check. An
                // empty or null collection lets it continue.
                if (ComboBoxCollections_HL != null && ComboBoxCollections_HL.Count != 0)
                {
                    IsOpen_FlyDataChecked = true;
                    SetItemState(ItemState.警示);
                    CheckBgdStatus = CheckBgdStatus.Error;
                    return;
                }
                ComboBoxCollections_DBF = new ObservableCollection<t_dbfcode_info>(declarationQuery.GetTableInfo<t_dbfcode_info>("t_dbfcode_info"));
                Action action = RebuildConfirmations;
                // BeginInvoke queues RebuildConfirmations on the dispatcher and does not wait for
                // it. Succeed is therefore set before the rebuild runs.
                newDispatcher.BeginInvoke(action, new object[0]);
                CheckBgdStatus = CheckBgdStatus.Succeed;
                SetItemState(ItemState.提示);
                return;
            }
            catch (Exception ex)
            {
                // The exception is wrapped and rethrown so that DataDataConfirmation's handler
                // records the Error status.
                throw new Exception(ex.ToString(), ex);
            }
        }
    }
}
