/*
 * Runs the exemption-tax declaration and push flows on a worker thread, sending every UI change
 * through Application.Current.Dispatcher and waiting for it before going on. DeclareExemptionTax
 * submits the record through declarationProgressBizLogic.Zhuan_ZSSB. When IsSelnoLixEnabled is
 * true, it then uploads data and sends an instant message. UnitedAgentExemptionTax has no
 * declaration step and only pushes a message. If rows exist for the period, it attaches a file
 * exported with columns defined by LoadColumnExcel. Both flows read the shared currentRecord,
 * which ShowDoubtfulPointInfo can replace with SelectedDataItem before opening its dialog.
 */
using ElraDor.Helper;
using ZaltaVik.Model;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using Entities.YCSBEntities;
using System.Data;
using System.Threading;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 免缴税
    /// </summary>
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        /// <summary>
        /// Runs on a worker thread. Every UI change is marshalled through the dispatcher, and
        /// loading ends at the bottom, or just before the already-uploaded return.
        /// </summary>
        private void DeclareExemptionTax()
        {
            // BeginInvoke(...).Wait() blocks this worker thread until the dispatcher has run
            // BeginDeclareLoading. The loading state is therefore on screen before the 80 ms pause
            // and the declaration call that follow.
            Application.Current.Dispatcher.BeginInvoke(new Action(BeginDeclareLoading)).Wait();
            Thread.Sleep(80);
            try
            {
                string message = string.Empty;
                string errorInfo = string.Empty;
                // Zhuan_ZSSB works on currentRecord's GUID, ycsblsh_ID, ywlx, tabType, sb_ym and
                // sb_pc. A true result leads to the optional upload and messaging. A false result
                // leaves only the message text from its out parameter to show.
                if (declarationProgressBizLogic.Zhuan_ZSSB(currentRecord.GUID, currentRecord.ycsblsh_ID, currentRecord.ywlx, currentRecord.tabType, currentRecord.sb_ym, currentRecord.sb_pc, out message, out errorInfo))
                {
                    if (IsSelnoLixEnabled())
                    {
                        // The upload and the message below take the taxpayer, period and ycsb_id
                        // from SelectedDataItem, while the declaration above used currentRecord.
                        Dictionary<string, object> uploadResult = _platformProcessing.XtaiUploadMXToJaldaza(SelectedDataItem.skssqy_nsrsbh, SelectedDataItem.sbym, SelectedDataItem.ycsb_id, StringResources.HiddenStrings.Get(42102));
                        // When the upload result holds this key, the method ends loading and
                        // returns, so the finished tip, the screenshot capture and the requery
                        // are all skipped.
                        if (uploadResult.ContainsKey(StringResources.HiddenStrings.Get(894)))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(ShowDeclareUploadedTip));
                            Application.Current.Dispatcher.Invoke(new Action(EndDeclareLoading));
                            return;
                        }

                        // XtaiUpdataLoadingAmt is called with an empty second argument and the
                        // normal-enterprise export type. The returned dictionary gets the
                        // enterprise auth id and taxpayer id added, then is serialized to JSON as
                        // the message's custProp. If either key is already present, Add throws and
                        // the catch below handles it.
                        System.Collections.Generic.Dictionary<string, object> resultData = new PlatformProcessing().XtaiUpdataLoadingAmt(SelectedDataItem.skssqy_nsrsbh, "", ETRIMP_Common.CommonEnum.EnterpriseExportType.正常企业);
                        resultData.Add(StringResources.HiddenStrings.Get(42112), GlobalSystemParam.XTTSAISettings.EnterpriseAuthId);
                        resultData.Add(StringResources.HiddenStrings.Get(1332), SelectedDataItem.skssqy_nsrsbh);

                        WebCommAddDataMsgEntity webCommAddDataMsgEntity = new WebCommAddDataMsgEntity();
                        webCommAddDataMsgEntity.msgTitle = "";
                        webCommAddDataMsgEntity.custProp = JsonConvert.SerializeObject(resultData);

                        WebCommAddEntity webCommAddEntity = new WebCommAddEntity();
                        webCommAddEntity.msgType = StringResources.HiddenStrings.Get(42132);
                        webCommAddEntity.entId = GlobalSystemParam.XTTSAISettings.EntId;
                        webCommAddEntity.baseObj = GlobalSystemParam.XTTSAISettings.BaseObj;
                        webCommAddEntity.reqFormId = SelectedDataItem.ycsb_id;
                        webCommAddEntity.taxpayerId = SelectedDataItem.skssqy_nsrsbh;
                        webCommAddEntity.taxPeriod = SelectedDataItem.sbym;
                        // This flow sends code Msg15. UnitedAgentExemptionTax sends Msg13 or
                        // Msg14, depending on whether rows were exported.
                        webCommAddEntity.reqFormIndex = ETRIMP_Common.CommonEnum.SelnoLixAIMsgCode.Msg15.ToString();
                        webCommAddEntity.dataMsg = webCommAddDataMsgEntity;
                        webCommAddEntity.wfTitle = StringResources.HiddenStrings.Get(42144);
                        // The messaging result is not inspected here, so the finished tip below is
                        // shown whatever this call returns. Only an exception diverts to the error
                        // tip.
                        _platformProcessing.XtaiInstantMessaging(StringResources.HiddenStrings.Get(42164), webCommAddEntity);
                    }

                    // The finished tip is shown and waited on before the optional GetGDUrlPrint
                    // and MDTQuery, both of which run on this worker thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowDeclareFinishedTip)).Wait();
                    if (IsHaveDeclareTheScreenshots)
                    {
                        GetGDUrlPrint();
                    }
                    MDTQuery();
                }
                else
                {
                    // The text from Zhuan_ZSSB is shown as it came back. Neither the upload, the
                    // finished tip nor MDTQuery runs on this path.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => MessageDxWindow.Show(message))).Wait();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the declaration, upload or messaging calls is logged and
                // becomes the error tip. Execution then falls through to EndDeclareLoading, so
                // loading also ends on this path.
                ETRIMP_ControlLibrary.Helper.LoggerHelper.WriteLogError(ex, StringResources.HiddenStrings.Get(35828));
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowDeclareErrorTip)).Wait();
            }
            Application.Current.Dispatcher.Invoke(new Action(EndDeclareLoading));
        }

        /// <summary>
        /// Opens WinDoubtfulPointInfo as a modal dialog for one record with YDType.MDT, then reruns
        /// MDTQuery once it closes.
        /// </summary>
        private void ShowDoubtfulPointInfo()
        {
            WinDoubtfulPointInfo win = new WinDoubtfulPointInfo();

            DoubtfulPointInfoViewModel vm = new DoubtfulPointInfoViewModel();
            // Assigning SelectedDataItem to currentRecord changes shared state: later calls such
            // as UnitedAgentExemptionTax act on this record. With no selection, the previous
            // currentRecord is reused.
            if (this.SelectedDataItem != null)
            {
                currentRecord = SelectedDataItem;
            }
            vm.ycsblshInfo = currentRecord;
            vm.ycsb_id = currentRecord.ycsb_id;
            vm._ydType = YDType.MDT;
            win.DataContext = vm;

            // FirstOrDefault returns null when no window is active, and the dialog then opens
            // without an owner.
            win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);

            // ShowDialog blocks until the user closes the dialog, so MDTQuery runs only
            // afterwards.
            win.ShowDialog();

            this.MDTQuery();
        }

        private void UnitedAgentExemptionTax()
        {
            // As in DeclareExemptionTax, the worker waits until the push loading state has been
            // shown before pausing and starting work.
            Application.Current.Dispatcher.BeginInvoke(new Action(BeginPushLoading)).Wait();
            Thread.Sleep(80);
            try
            {
                // There is no declaration call in this flow. Every step depends on
                // IsSelnoLixEnabled and reads currentRecord rather than SelectedDataItem.
                if (IsSelnoLixEnabled())
                {
                    Dictionary<string, object> uploadResult = _platformProcessing.XtaiUploadMXToJaldaza(currentRecord.skssqy_nsrsbh, currentRecord.sbym, currentRecord.ycsb_id, StringResources.HiddenStrings.Get(43110));
                    // A marker key in the upload result means the data was already uploaded; the
                    // method ends the push loading state and returns.
                    if (uploadResult.ContainsKey(StringResources.HiddenStrings.Get(894)))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(ShowPushUploadedTip));
                        Application.Current.Dispatcher.Invoke(new Action(EndPushLoading));
                        return;
                    }

                    Dictionary<string, object> resultApiSelnoLix = null;
                    System.Collections.Generic.Dictionary<string, object> resultData = new PlatformProcessing().XtaiUpdataLoadingAmt(currentRecord.skssqy_nsrsbh, "", ETRIMP_Common.CommonEnum.EnterpriseExportType.正常企业);
                    resultData.Add(StringResources.HiddenStrings.Get(42112), GlobalSystemParam.XTTSAISettings.EnterpriseAuthId);
                    resultData.Add(StringResources.HiddenStrings.Get(1332), currentRecord.skssqy_nsrsbh);

                    // The rows for currentRecord.sbym decide the message. A non-empty list leads
                    // to an exported file and code Msg14, while a null or empty list sends code
                    // Msg13 with no attachment.
                    var ydXXList = declarationProgressBizLogic.GetSyncYDBySbym(currentRecord.sbym);
                    if (ydXXList != null && ydXXList.Count > 0)
                    {
                        DataTable dt = new DataTable();
                        // Each pair from LoadColumnExcel becomes one column, with the key as
                        // ColumnName and the value as Caption. This still-empty table is handed to
                        // GetExportYDPath together with the rows.
                        var columNamList = LoadColumnExcel();
                        foreach (KeyValuePair<string, string> item in columNamList)
                        {
                            dt.Columns.Add(new DataColumn() { ColumnName = item.Key, Caption = item.Value });
                        }

                        string generateFilePath = declarationProgressBizLogic.GetExportYDPath(ydXXList.ToList(), dt);
                        // When export yields no path, nothing is sent on this branch,
                        // resultApiSelnoLix stays null, and the failure tip is shown.
                        if (false == string.IsNullOrEmpty(generateFilePath))
                        {
                            // The five counters receive the row count, zero, the row count, zero
                            // and the row count; with 5 rows they hold 5, 0, 5, 0, 5. They are
                            // added before serialization so that they end up inside custProp.
                            resultData.Add(StringResources.HiddenStrings.Get(43120), ydXXList.Count);
                            resultData.Add(StringResources.HiddenStrings.Get(43134), 0);
                            resultData.Add(StringResources.HiddenStrings.Get(43154), ydXXList.Count);
                            resultData.Add(StringResources.HiddenStrings.Get(43176), 0);
                            resultData.Add(StringResources.HiddenStrings.Get(43202), ydXXList.Count);
                            WebCommAddDataMsgEntity webCommAddDataMsg = new WebCommAddDataMsgEntity();
                            webCommAddDataMsg.msgTitle = "";
                            webCommAddDataMsg.custProp = JsonConvert.SerializeObject(resultData);
                            var fjInfo = new Dictionary<string, object>();
                            webCommAddDataMsg.fjList = new List<WebCommFjEntity>();
                            // The whole exported file is read into memory and attached as one
                            // entry, named by its file name without the directory. Both streams
                            // are closed by the using blocks before the message is sent.
                            using (FileStream fs = new FileStream(generateFilePath, FileMode.Open, FileAccess.Read))
                            {
                                byte[] fileData = null;
                                using (BinaryReader br = new BinaryReader(fs))
                                {
                                    fileData = br.ReadBytes((Int32)fs.Length);
                                }
                                webCommAddDataMsg.fjList.Add(new WebCommFjEntity()
                                {
                                    fileText = Path.GetFileName(generateFilePath),
                                    fileObj = fileData
                                });
                            }

                            WebCommAddEntity webCommAddEntity = new WebCommAddEntity();
                            webCommAddEntity.msgType = StringResources.HiddenStrings.Get(42132);
                            webCommAddEntity.entId = GlobalSystemParam.XTTSAISettings.EntId;
                            webCommAddEntity.baseObj = GlobalSystemParam.XTTSAISettings.BaseObj;
                            webCommAddEntity.taxpayerId = currentRecord.skssqy_nsrsbh;
                            webCommAddEntity.reqFormId = currentRecord.ycsb_id;
                            webCommAddEntity.taxPeriod = currentRecord.sbym;
                            webCommAddEntity.reqFormIndex = ETRIMP_Common.CommonEnum.SelnoLixAIMsgCode.Msg14.ToString();
                            // The entity's own custProp is the empty fjInfo dictionary. The counts
                            // travel only inside the serialized custProp of dataMsg.
                            webCommAddEntity.custProp = fjInfo;
                            webCommAddEntity.dataMsg = webCommAddDataMsg;
                            webCommAddEntity.wfTitle = StringResources.HiddenStrings.Get(42144);
                            resultApiSelnoLix = _platformProcessing.XtaiInstantMessaging(StringResources.HiddenStrings.Get(42164), webCommAddEntity);
                        }
                    }
                    else
                    {
                        WebCommAddDataMsgEntity webCommAddDataMsg = new WebCommAddDataMsgEntity();
                        webCommAddDataMsg.msgTitle = "";
                        webCommAddDataMsg.custProp = JsonConvert.SerializeObject(resultData);

                        WebCommAddEntity webCommAddEntity = new WebCommAddEntity();
                        webCommAddEntity.msgType = StringResources.HiddenStrings.Get(42132);
                        webCommAddEntity.entId = GlobalSystemParam.XTTSAISettings.EntId;
                        webCommAddEntity.baseObj = GlobalSystemParam.XTTSAISettings.BaseObj;
                        webCommAddEntity.taxpayerId = currentRecord.skssqy_nsrsbh;
                        webCommAddEntity.reqFormId = currentRecord.ycsb_id;
                        webCommAddEntity.taxPeriod = currentRecord.sbym;
                        webCommAddEntity.reqFormIndex = ETRIMP_Common.CommonEnum.SelnoLixAIMsgCode.Msg13.ToString();
                        webCommAddEntity.dataMsg = webCommAddDataMsg;
                        webCommAddEntity.wfTitle = StringResources.HiddenStrings.Get(42144);
                        resultApiSelnoLix = _platformProcessing.XtaiInstantMessaging(StringResources.HiddenStrings.Get(42164), webCommAddEntity);
                    }

                    // Success is judged only by a marker key in the messaging response. A null
                    // response, as left by the branch with no export path, or a response without
                    // that key, shows the failure tip.
                    if (resultApiSelnoLix != null && resultApiSelnoLix.ContainsKey(StringResources.HiddenStrings.Get(858)))
                    {
                        //获取的申报截图
                        var shyd_fkList = declarationProgressBizLogic.GetYDNScreeshot(currentRecord.ycsb_id);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The success text joins a fixed prefix, the screenshot record's
                            // skssqy_mc, a second fixed string and its skssqy_nsrsbh. That record
                            // is fetched on the worker thread and read inside the dispatcher call.
                            string info = StringResources.HiddenStrings.Get(9642) + shyd_fkList.skssqy_mc + StringResources.HiddenStrings.Get(43478) + shyd_fkList.skssqy_nsrsbh;
                            MessageDxWindow.ShowSuccessMessage(StringResources.HiddenStrings.Get(43550), info);
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(ShowPushFailedTip));
                    }
                }
                // The loading state ends on both the success and failure paths, and also when
                // the messaging feature is disabled.
                Application.Current.Dispatcher.BeginInvoke(new Action(EndPushLoading)).Wait();
            }
            catch (Exception ex)
            {
                ETRIMP_ControlLibrary.Helper.LoggerHelper.WriteLogError(ex, StringResources.HiddenStrings.Get(35854));
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowPushErrorTip)).Wait();
                // The error path ends with EndPushLoadingOnError rather than EndPushLoading, after
                // the error tip has been shown and waited on.
                Application.Current.Dispatcher.Invoke(new Action(EndPushLoadingOnError));
            }
        }

        /// <summary>
        /// Builds the column map for the export table from LoadEntitiesDictionary. It keeps only
        /// rows whose first checked field equals a fixed value and whose other checked fields are
        /// not empty, and maps one field of each kept row to another.
        /// </summary>
        private Dictionary<string, string> LoadColumnExcel()
        {
            var data = new DeclarationProgressBizLogic().LoadEntitiesDictionary(StringResources.HiddenStrings.Get(36488), StringResources.HiddenStrings.Get(33876));
            Dictionary<string, string> d = new Dictionary<string, string>();
            // A null result yields an empty map, which leaves the export table with no columns.
            if (null != data)
            {
                var dataColumn = data.Values.Where(row => row[StringResources.HiddenStrings.Get(36534)] == StringResources.HiddenStrings.Get(43858) && row[StringResources.HiddenStrings.Get(33876)] != "" && row[StringResources.HiddenStrings.Get(32078)] != "" && row[StringResources.HiddenStrings.Get(33876)] != ""
                && row[StringResources.HiddenStrings.Get(34594)] != "");
                foreach (var item in dataColumn)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two kept rows
                    // with the same key field stop the build. In UnitedAgentExemptionTax that
                    // exception is caught, logged and shown as the push error tip.
                    d.Add(item[StringResources.HiddenStrings.Get(32078)], item[StringResources.HiddenStrings.Get(33876)]);
                }
            }
            return d;
        }
    }
}
