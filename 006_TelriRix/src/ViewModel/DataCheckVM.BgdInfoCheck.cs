/*
 * Runs the background-information check on the export declarations selected in the data-check
 * view. CheckBgdExist drives it: it shows the check as in progress, verifies the CA password,
 * picks declarations either from the in-memory copy (cargo mode) or by a table query (product
 * mode), and gathers one line per declaration into a CheckBatchState. It then passes those lines
 * to BgdXXInfoETax or BgdXXInfo. BgdXXInfo sends the lines to downloadService.BgdExistQuery in
 * chunks, turns each JSON result into update statements, and runs them. UpdataFlag reloads the
 * declarations and sets a column on those that match a code. The methods share the declarations
 * field and the CheckBgdStatus, ShowResultText and hasErrorState state.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ResourceDic.Helper;
using MiroMex;
using TelriRix.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region 背景结果检测
        /// <summary>
        /// 背景检测结果状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdataFlag()
        {
            // Reloads the selected declarations from the table, matched by the key that fits cargo
            // or product mode and, with the WelviZo switch on, also by the check messages.
            Dictionary<string, List<string>> parameters = new Dictionary<string, List<string>>();
            List<string> whereList = null;
            string orderBy = string.Empty;
            Dictionary<string, object> updateColumnValues = null;
            // Any _cargoOrProduct value other than Cargo or Product leaves declarations as it was
            // before this call, and the filter below then works on that older list.
            switch (_cargoOrProduct)
            {
                case TelriRix.Model.Inquire.Cargo:
                    // The key values come from ReadObjectText2 applied to each entry of
                    // _customsDeclarationCopy, one value per copied declaration.
                    parameters.Add((string)GetResourceString(18924), _customsDeclarationCopy.Select<Entities.CustomsDeclaration.CustomsDeclarationForExport, string>(ReadObjectText2).ToList());
                    if (GetIsWelviZoSwitch())
                        parameters.Add((string)GetResourceString(42336), checkMessages);
                    declarations =
                      declarationQuery.GetTableAsDetails<Entities.CustomsDeclaration.CustomsDeclarationForExport>((string)GetResourceString(43740), (string)GetResourceString(26682), parameters);
                    break;
                case TelriRix.Model.Inquire.Product:
                    // Product mode filters on a different resource key and builds its values with
                    // ReadObjectString instead of ReadObjectText2.
                    parameters.Add((string)GetResourceString(2542), _customsDeclarationCopy.Select<Entities.CustomsDeclaration.CustomsDeclarationForExport, string>(ReadObjectString).ToList());
                    if (GetIsWelviZoSwitch())
                        parameters.Add((string)GetResourceString(42336), checkMessages);
                    declarations =
                      declarationQuery.GetTableAsDetails<Entities.CustomsDeclaration.CustomsDeclarationForExport>((string)GetResourceString(43740), (string)GetResourceString(26682), parameters);
                    break;
            }
            // Only reloaded declarations that pass IsMatchingCode are kept, each projected to a
            // string by ReadRawText for the update's filter list.
            whereList = declarations.Where(IsMatchingCode).Select<Entities.CustomsDeclaration.CustomsDeclarationForExport, string>(ReadRawText).ToList();
            // When nothing matches, the update call is skipped entirely, so an empty filter list
            // never reaches UpdateTableInfo.
            if (whereList.Count > 0)
            {
                // orderBy takes the same resource key that cargo mode filters on, and it is passed
                // as the third argument of UpdateTableInfo.
                orderBy = (string)GetResourceString(18924);
                updateColumnValues = new Dictionary<string, object>();
                // A single column is set, with the resource value passed as an object and not cast
                // to string.
                updateColumnValues.Add((string)GetResourceString(16258), GetResourceString(16232));
                declarationQuery.UpdateTableInfo((string)GetResourceString(26682), updateColumnValues, orderBy, whereList);
            }
        }
        #endregion

        #region 背景资料检测
        /// <summary>
        /// 背景资料检测
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckBgdExist()
        {
            Dictionary<string, List<string>> parameters = null;
            bool checkSucceeded;
            try
            {
                // This instance holds the password-check message and later serves as the batch's
                // ErrorBox.
                var caPasswordCheck = new CaPasswordCheck();
                CheckBgdItem = CheckBgdItem.信息检测;
                CheckBgdStatus = CheckBgdStatus.Proceed;
                ShowCheckText = "正在检测";
                // The in-progress status and text are set before the pause of
                // checkSleepMilliseconds.
                System.Threading.Thread.Sleep(checkSleepMilliseconds);
                // The message is preset here and passed by ref, so BizCheckCaPwd can replace it
                // with its own text.
                caPasswordCheck.Message = (string)GetResourceString(43800);
                if (!checkPlatformProcessing.BizCheckCaPwd(true, ref caPasswordCheck.Message))
                {
                    // The message box is shown through the dispatcher because this method checks
                    // backgroundWorker and runs off the UI thread.
                    App.Current.Dispatcher.Invoke(new Action(caPasswordCheck.ShowMessage), new object[0]);
                    CheckBgdStatus = CheckBgdStatus.ErrorState;
                    SetItemState(ItemState.Normal);
                    ShowResultText = caPasswordCheck.Message;
                    hasErrorState = true;
                    CaculateUsdAmt(true);
                    return;
                }
                var inquire = _cargoOrProduct;
                switch (inquire)
                {
                    case TelriRix.Model.Inquire.Cargo:
                        {
                            // Which declarations are checked depends on the WelviZo switch: they are
                            // either filtered by matching code or by the excluded codes.
                            if (!GetIsWelviZoSwitch())
                                declarations = _customsDeclarationCopy.Where(IsMatchingCodeEntry).ToList();
                            else
                                declarations = _customsDeclarationCopy.Where(IsInExcludedCodes).ToList();
                            break;
                        }
                    case TelriRix.Model.Inquire.Product:
                        {
                            // Product mode reads from the table and does not use the copy. Key
                            // values come from ReadRawValue, and the status filter holds two
                            // values: an empty string and a resource value.
                            parameters = new Dictionary<string, List<string>>();
                            parameters.Add((string)GetResourceString(2542), _customsDeclarationCopy.Select<Entities.CustomsDeclaration.CustomsDeclarationForExport, string>(ReadRawValue).ToList());
                            List<string> statusValues = new List<string>();
                            statusValues.Add("");
                            statusValues.Add((string)GetResourceString(17656));
                            parameters.Add((string)GetResourceString(24136), statusValues);
                            if (GetIsWelviZoSwitch())
                                parameters.Add((string)GetResourceString(42336), checkMessages);
                            declarations =
                              declarationQuery.GetTableAsDetails<Entities.CustomsDeclaration.CustomsDeclarationForExport>((string)GetResourceString(43840), (string)GetResourceString(26682), parameters);
                            break;
                        }
                }
                // With no declarations the check counts as succeeded, and no remote query is made.
                if (declarations.Count > 0)
                {
                    var batch = new CheckBatchState();
                    batch.ErrorBox = caPasswordCheck;
                    batch.Lines = new List<string>();
                    // AddExportLine runs once for each declaration and fills batch.Lines, which
                    // becomes the request list for the check methods.
                    declarations.ToList().ForEach(batch.AddExportLine);
                    checkSucceeded = false;
                    // A pending cancellation returns before any remote query, without changing the
                    // status.
                    if (backgroundWorker.CancellationPending) return;
                    if (IsETaxDeclare())
                        checkSucceeded = BgdXXInfoETax(batch.Lines);
                    else
                        checkSucceeded = BgdXXInfo(batch.Lines);
                    // On failure the method returns at once. BgdXXInfo has already set the error
                    // state and called CaculateUsdAmt before it returns false.
                    if (!checkSucceeded) return;
                    if (IsSelnoLixEnabled())
                        SelnoLixAIUpdBgdInfo();
                    CaculateUsdAmt(true);
                }
                else
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    SetItemState(ItemState.DisPress);
                    if (IsSelnoLixEnabled())
                        SelnoLixAIUpdBgdInfo();
                    CaculateUsdAmt(true);
                }
            }
            catch (System.Exception err)
            {
                // The error is logged and the item is reset to Normal. It is then rethrown
                // wrapped, with the full text of the original exception as the new message.
                Common.SaveLog(err, "背景检查出错");
                SetItemState(ItemState.Normal);
                CheckBgdStatus = CheckBgdStatus.Error;
                throw new System.Exception(err.ToString(), err);
            }
        }
        #endregion

        #region 查询出报关单与背景资料关系的总表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BgdXXInfo(List<string> list)
        {
            // The same row is handed to every context in this method, in both the chunk loop and
            // the final query. Its Key and Value are never cleared between chunks.
            DataCheckRow row = new DataCheckRow();
            row.Key = string.Empty;
            row.Value = string.Empty;
            while (list.Count > GlobalSystemParam.BgdInfoDetectMaxCount)
            {
                var rangeList = list.GetRange(0, GlobalSystemParam.BgdInfoDetectMaxCount);
                Dictionary<string, string> BgdCheckModel = downloadService.BgdExistQuery(rangeList);
                #region 异常返回
                // An exception result stops the whole check. Updates already run for earlier
                // chunks stay in place.
                if (BgdCheckModel.ContainsKey("Exception"))
                {
                    CheckBgdStatus = CheckBgdStatus.ErrorState;
                    SetItemState(ItemState.Normal);
                    ShowResultText = BgdCheckModel["Exception"];
                    hasErrorState = true;
                    CaculateUsdAmt(true);
                    return false;
                }
                #endregion

                var existCheck = new ExistCheckContext();
                existCheck.row = row;
                // The CkResult entry holds a JSON array of BgdExistCheckEntity records, one list
                // per chunk.
                var jsonArray = JsonConvert.DeserializeObject<List<Entities.BgdExistCheckEntity>>(BgdCheckModel["CkResult"]);
                List<string> BgdCheckModelSql = new List<string>();
                existCheck.errorList = new StringBuilder();

                // CheckBgdNoExists runs on each entity and has the shared row and a fresh
                // errorList available through the context.
                jsonArray.ForEach(existCheck.CheckBgdNoExists);

                if (!String.IsNullOrEmpty(row.Key))
                {
                    // The trailing comma is trimmed before the accumulated numbers are passed with
                    // the success-list key literal. Row.Value below gets the error-list key.
                    BgdCheckModelSql.Add(downloadService.GetUpdateXXJCSql(row.Key.TrimEnd(','), @"""ckSuccessList"":"));
                }
                if (!String.IsNullOrEmpty(row.Value))
                {
                    BgdCheckModelSql.Add(downloadService.GetUpdateXXJCSql(row.Value.TrimEnd(','), @"""ckErrorList"":"));
                }
                // pendingNo is reset before the second pass over the entities. A status update is
                // added only if AppendBgdNo leaves it non-empty.
                existCheck.pendingNo = string.Empty;
                jsonArray.ForEach(existCheck.AppendBgdNo);
                if (!String.IsNullOrEmpty(existCheck.pendingNo))
                {
                    BgdCheckModelSql.Add(downloadService.GetUpdateSbztSql(existCheck.pendingNo.TrimEnd(',')));
                }

                // The extra status update needs all three conditions: CIQ2000MODE, a non-empty
                // error list, and the IsUpdateSBZT option parsing as true. If parsing fails, it
                // stays false.
                if ((GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CIQ2000MODE) && !String.IsNullOrEmpty(existCheck.errorList.ToString()))
                {
                    bool IsUpdateSBZT = false;
                    bool.TryParse(new ElraDor.Model.OptionXmlCommon().GetXmlElementValue(@"IsUpdateSBZT"), out IsUpdateSBZT);
                    if (IsUpdateSBZT)
                    {
                        BgdCheckModelSql.Add(downloadService.GetSetUpdateSbztSql(existCheck.errorList.ToString().TrimEnd(','), @"""ckErrorList"":"));
                    }
                }

                // The statements for a chunk run together, before the chunk is removed from the
                // list.
                downloadService.ExecuteNonQueryDataList(BgdCheckModelSql);
                // Removing the processed chunk shrinks the list, so the loop ends once no more
                // than the maximum is left.
                list.RemoveRange(0, GlobalSystemParam.BgdInfoDetectMaxCount);

            }
            // The remainder, or the whole list if it never exceeded the maximum, is sent in one
            // last query.
            var BgdCheckModel2 = downloadService.BgdExistQuery(list);
            #region 异常返回
            if (BgdCheckModel2.ContainsKey("Exception"))
            {
                CheckBgdStatus = CheckBgdStatus.ErrorState;
                SetItemState(ItemState.Normal);
                ShowResultText = BgdCheckModel2["Exception"];
                hasErrorState = true;
                CaculateUsdAmt(true);
                return false;
            }
            #endregion
            // The final query uses a second context type with builder in place of errorList,
            // following the same steps as the loop.
            var existCheck2 = new SecondExistCheckContext();
            existCheck2.row = row;
            var jsonArray2 = JsonConvert.DeserializeObject<List<Entities.BgdExistCheckEntity>>(BgdCheckModel2["CkResult"]);
            List<string> BgdCheckModelSql2 = new List<string>();
            existCheck2.builder = new StringBuilder();

            jsonArray2.ForEach(existCheck2.CheckBgdNoExistsSecond);

            if (!String.IsNullOrEmpty(row.Key))
            {
                BgdCheckModelSql2.Add(downloadService.GetUpdateXXJCSql(row.Key.TrimEnd(','), @"""ckSuccessList"":"));
            }
            if (!String.IsNullOrEmpty(row.Value))
            {
                BgdCheckModelSql2.Add(downloadService.GetUpdateXXJCSql(row.Value.TrimEnd(','), @"""ckErrorList"":"));
            }
            existCheck2.pendingNo = string.Empty;
            jsonArray2.ForEach(existCheck2.AppendPendingNo);
            if (!String.IsNullOrEmpty(existCheck2.pendingNo))
            {
                BgdCheckModelSql2.Add(downloadService.GetUpdateSbztSql(existCheck2.pendingNo.TrimEnd(',')));
            }

            if ((GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CIQ2000MODE) && !String.IsNullOrEmpty(existCheck2.builder.ToString()))
            {
                bool IsUpdateSBZT = false;
                bool.TryParse(new ElraDor.Model.OptionXmlCommon().GetXmlElementValue(@"IsUpdateSBZT"), out IsUpdateSBZT);
                if (IsUpdateSBZT)
                {
                    BgdCheckModelSql2.Add(downloadService.GetSetUpdateSbztSql(existCheck2.builder.ToString().TrimEnd(','), @"""ckErrorList"":"));
                }
            }

            downloadService.ExecuteNonQueryDataList(BgdCheckModelSql2);
            // Success is set only after the last batch of statements has run.
            CheckBgdStatus = CheckBgdStatus.Succeed;
            SetItemState(ItemState.DisPress);
            return true;
        }
        #endregion
    }
}
