/*
 * Exposes the view model's UI commands and the work behind several of them. Each command property
 * is expression-bodied, so every read builds a fresh RelayCommand wrapping a private handler.
 * LoadDeclarations fetches one page of rows, binds it on the UI thread and re-ticks rows
 * remembered in checkedRows. DeleteDataList and CancelSbWM change data through BxXF1raFo2 and go
 * through the dispatcher whenever they show a dialog or touch UI state. The small WaitImg helpers
 * set the shared WaitImg flag, and LoadDeclarations brackets its work with them.
 */
using ElraDor.Helper;
using Entities;
using DetailEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ElraDor;
using System.Linq;
using CylaVio;
using System.Security.Principal;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows.Input;
using System.Runtime.Serialization.Json;
using System.Resources;
using WelveLio;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using TorvoNix;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        #region 命令定义
        /// <summary>
        /// Gets the SearchItemSelectionChangedCommand
        /// </summary>
        public RelayCommand SearchItemSelectionChangedCommand => new RelayCommand(new Action(IoJQmqRJSP));

        /// <summary>
        /// Gets the BtnRefreshCommand
        /// </summary>
        public RelayCommand BtnRefreshCommand => new RelayCommand(new Action(dcXQnv8CHZ));

        /// <summary>
        /// Gets the BtnAddCommand
        /// </summary>
        public RelayCommand BtnAddCommand => new RelayCommand(new Action(P2QQloCV1N));

        /// <summary>
        /// Gets the BtnModifyCommand
        /// </summary>
        public RelayCommand BtnModifyCommand => new RelayCommand(new Action(xjnQzKLnPM));

        /// <summary>
        /// Gets the BtnDeleteCommand
        /// </summary>
        public RelayCommand BtnDeleteCommand => new RelayCommand(new Action(WZOFtk9Px1));

        /// <summary>
        /// Gets the BtnImportCommand
        /// </summary>
        public RelayCommand BtnImportCommand => new RelayCommand(new Action(qGiF2dbO2J));

        /// <summary>
        /// Gets the BtnExportCommand
        /// </summary>
        public RelayCommand BtnExportCommand => new RelayCommand(new Action(yPdFuxnJQ9));

        /// <summary>
        /// Gets the IsBottomClickCommand
        /// </summary>
        public RelayCommand IsBottomClickCommand => new RelayCommand(new Action(duBF62tHhO));

        /// <summary>
        /// Gets the CheckTableCommand
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand => new RelayCommand<RadioButton>(new Action<RadioButton>(gftFgmbrJC));

        /// <summary>
        /// Gets the DataGridDeclaration_SourceUpdatedBgd
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd => new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(ITpF8hIxPA));

        /// <summary>
        /// Gets the DataGridSBDoubleClickCommand
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand => new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(ocvFjqRGtx));

        /// <summary>
        /// Gets the CheckAll
        /// </summary>
        public RelayCommand CheckAll => new RelayCommand(new Action(B5vFUjXVRB));

        /// <summary>
        /// Gets the PageCurrentChanged
        /// </summary>
        public RelayCommand PageCurrentChanged => new RelayCommand(new Action(ASEFL2lB0F));

        /// <summary>
        /// Gets the BtnNOSortCommand
        /// </summary>
        public RelayCommand BtnNOSortCommand => new RelayCommand(new Action(xVlFZh2mvL));

        /// <summary>
        /// Gets the BtnDoCalculationCommand
        /// </summary>
        public RelayCommand BtnDoCalculationCommand => new RelayCommand(new Action(MlvFAPNATf));

        /// <summary>
        /// Gets the btnBgdQuery_Click
        /// </summary>
        public ICommand btnBgdQuery_Click => new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(DXOFVl7ahJ));

        /// <summary>
        /// Gets the AdvancedFilterCommand
        /// </summary>
        public ICommand AdvancedFilterCommand => new RelayCommand(new Action(nxNFNwbxrA));

        /// <summary>
        /// Gets the EmptyFilter_OnMouseLeftButtonDown
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown => new RelayCommand(new Action(HMfFWOXKVw));

        /// <summary>
        /// Gets the DataGridDeclaration_SourceUpdatedLeftShow
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedLeftShow => new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(K8UFvBHMQ8));

        /// <summary>
        /// Gets the CheckAllLeftShow
        /// </summary>
        public RelayCommand CheckAllLeftShow => new RelayCommand(new Action(uZ3FTUIZv2));

        /// <summary>
        /// Gets the DataCancellationCommand
        /// </summary>
        public RelayCommand DataCancellationCommand => new RelayCommand(new Action(h1lFsNWvRI));

        /// <summary>
        /// Gets the BtnCancelSbCommand
        /// </summary>
        public RelayCommand BtnCancelSbCommand => new RelayCommand(new Action(isDFkHsNfl));
        #endregion
        #region 命令实现

        /// <summary>
        /// 执行实现
        /// </summary>
        /// <param name="e">e参数</param>
        /// <returns>返回结果</returns>
        private static bool IsNotNull(object e) => !IsNull(e);

        /// <summary>
        /// 执行实现
        /// </summary>
        /// <param name="e">e参数</param>
        /// <returns>返回结果</returns>
        private static bool HasValue(object e) => !IsNull(e);

        /// <summary>
        /// 执行实现
        /// </summary>
        /// <param name="e">e参数</param>
        /// <returns>返回结果</returns>
        private static string GetQueryName(object e) => ((ConstQuery)e).Name;

        /// <summary>
        /// 执行实现
        /// </summary>
        private void LoadDeclarations()
        {
            try
            {
                // BeginInvoke followed by Wait blocks this method until the UI thread has run
                // ShowWaitImg, so the indicator is on before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImg), new object[0]).Wait();
                // The page size is reset to 80 on every load, overwriting any earlier value;
                // together with PageCurrent it selects the slice requested from QueryExecute_WM.
                PageSize = 80;
                // Out target for the count produced by QueryExecute_WM.
                var ExecuteCount = 0;
                // Starts empty, so for the Nspecial system type the grid is bound to an empty
                // collection instead of keeping the previous rows.
                var declarations = new ObservableCollection<DetailEntities.Selected>();
                // Only version types other than Nspecial run the query.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.Nspecial)
                {
                    //调用
                    declarations = QueryExecute_WM(InputCollection(), PageSize, PageCurrent, out ExecuteCount);
                }
                //绑定数据集
                Application.Current.Dispatcher.Invoke(new Action(() => { DeclarationsCollection = declarations; }));
                var list = DeclarationsCollection.ToList();
                // checkedRows holds ticks from earlier pages or loads, keyed by _seleckey. With no
                // stored ticks, every row on the new page stays unticked.
                if (checkedRows.Count > 0)
                {
                    foreach (var item in list)
                    {
                        // Example: a row ticked on page 1 comes back ticked after the user moves
                        // to page 2 and returns, because its key is still in checkedRows.
                        if (checkedRows.Keys.Contains(item._seleckey()))
                        {
                            item._selected(true);
                        }
                    }
                }
                // Runs only after the stored ticks have been applied to the new rows.
                PX6Q89jjSC();
                // Invoke is synchronous, so the indicator is off before this method returns.
                Application.Current.Dispatcher.Invoke(new Action(HideWaitImg));
            }
            catch (Exception ex)
            {
                // Any failure in the query, the binding or the re-ticking lands here; the
                // exception and a HiddenString value are passed to fORVAL5uUXUKSmDp1X0, and the
                // method does not rethrow.
                fORVAL5uUXUKSmDp1X0(ex, HiddenString(41906));
                // Clears the indicator on the error path so it does not stay visible;
                // DeclarationsCollection may still hold whatever was bound before the failure.
                Application.Current.Dispatcher.Invoke(new Action(HideWaitImgOnError));
            }
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteDataList()
        {
            try
            {
                // Runs on the UI thread before the selection list is read, so sqlStatements is
                // checked only after that call returns.
                Application.Current.Dispatcher.Invoke(new Action(qjjQ5jM7Lk));
                // A null or empty sqlStatements means nothing was collected, so
                // DeleteDataListEntityName is not called.
                if (sqlStatements == null) { return; }
                if (sqlStatements.Count == 0) { return; }
                // The whole list is handed over in one call.
                BxXF1raFo2.DeleteDataListEntityName(sqlStatements);
                return;
            }
            catch (Exception ex)
            {
                fORVAL5uUXUKSmDp1X0(ex, HiddenString(6662));
                // Unlike LoadDeclarations, this path rethrows a new exception with the original as
                // its inner exception, so callers must catch it.
                throw new System.Exception((string)HiddenString(7412), ex);
            }
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        /// <param name="sb_ym">sb_ym参数</param>
        /// <param name="sb_pc">sb_pc参数</param>
        /// <returns>返回结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CancelSbWM(string sb_ym, string sb_pc)
        {
            try
            {
                // RecordSql returns a count for the formatted condition built from sb_ym; a
                // positive count means the user is asked before continuing.
                var IsCancelPermission = BxXF1raFo2.RecordSql((string)HiddenString(7272), string.Format((string)HiddenString(41546), sb_ym));
                if (IsCancelPermission > 0)
                {
                    var IsCancel = false;
                    // The message box must run on the UI thread; IsCancel becomes true when the
                    // returned button text is anything other than Ok.
                    Application.Current.Dispatcher.Invoke(new Action(() => { IsCancel = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(14110), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK) != ElraDor.WPFWindow.Buttons.Ok.ToString(); }));
                    if (IsCancel)
                    {
                        // Returns before any data check or statement is built.
                        return false;
                    }
                }
                // The keys of this dictionary drive CheckTZData, GetSbDataCount and the loop
                // below.
                var TSCode = new Dictionary<string, string>()
                {
                     { (string)HiddenString(35372), (string)HiddenString(50580) },
                     { (string)HiddenString(6938), (string)HiddenString(50420) },
                     { (string)HiddenString(7004), (string)HiddenString(50352) },
                     { (string)HiddenString(7030), (string)HiddenString(50374) }
                };
                // When CheckTZData reports true, the method shows a message and stops without
                // building statements.
                var IsTZ = BxXF1raFo2.CheckTZData(TSCode.Keys.ToList(), sb_ym, sb_pc);
                if (IsTZ)
                {
                    // The delegate is created once, cached in VjOoP2xjnZ and reused on later
                    // calls.
                    if (VjOoP2xjnZ == null)
                    {
                        VjOoP2xjnZ = new Action(mk3QCrrFXn);
                    }
                    Application.Current.Dispatcher.Invoke(VjOoP2xjnZ);
                    return false;
                }
                // A count of zero means there is nothing to cancel for this sb_ym and sb_pc pair.
                var SbDataCount = BxXF1raFo2.GetSbDataCount(TSCode.Keys.ToList(), sb_ym, sb_pc);
                if (SbDataCount == 0)
                {
                    // Cached delegate, created on first need, like VjOoP2xjnZ above.
                    if (PyPo0EPmaf == null)
                    {
                        PyPo0EPmaf = new Action(jwjQw4FQZm);
                    }
                    Application.Current.Dispatcher.Invoke(PyPo0EPmaf);
                    return false;
                }
                // Statements are only collected here; nothing is executed until the single
                // ExcuteSql call near the end.
                List<string> eventList = new List<string>();
                // Each key adds exactly one statement: keys equal to one of the listed
                // HiddenString values use the overload taking a rewritten key plus the key; every
                // other key uses the overload with the true flag.
                foreach (var item in TSCode)
                {
                    if ((string)HiddenString(6722) == item.Key)
                    {
                        eventList.Add(BxXF1raFo2.UpdateSql(item.Key.Replace((string)HiddenString(36192), (string)HiddenString(36180)), item.Key, sb_ym, sb_pc));
                        continue;
                    }
                    if ((string)HiddenString(35372) == item.Key)
                    {
                        eventList.Add(BxXF1raFo2.UpdateSql(item.Key.Replace((string)HiddenString(36192), (string)HiddenString(36180)), item.Key, sb_ym, sb_pc));
                        continue;
                    }
                    if ((string)HiddenString(6838) == item.Key)
                    {
                        eventList.Add(BxXF1raFo2.UpdateSql(item.Key.Replace((string)HiddenString(36192), (string)HiddenString(36180)), item.Key, sb_ym, sb_pc));
                        continue;
                    }
                    if ((string)HiddenString(20372) == item.Key)
                    {
                        eventList.Add(BxXF1raFo2.UpdateSql(item.Key.Replace((string)HiddenString(36192), (string)HiddenString(36180)), item.Key, sb_ym, sb_pc));
                        continue;
                    }
                    if ((string)HiddenString(20318) == item.Key)
                    {
                        eventList.Add(BxXF1raFo2.UpdateSql(item.Key.Replace((string)HiddenString(36192), (string)HiddenString(36180)), item.Key, sb_ym, sb_pc));
                        continue;
                    }
                    eventList.Add(BxXF1raFo2.UpdateSql(item.Key, sb_ym, sb_pc, true));
                }
                // Tables[0] of a query filtered by both sb_ym and sb_pc; its rows are walked
                // below.
                var unDoDt = (DataTable)BxXF1raFo2.GetUndoListQueryList((string)HiddenString(35372), string.Format((string)HiddenString(41572), sb_ym, sb_pc), "").Tables[0];
                // The second argument is the plain concatenation, for example sb_ym "X1" and sb_pc
                // "2" give "X12".
                eventList.Add(BxXF1raFo2.UpdateSql((string)HiddenString(35372), string.Concat(sb_ym, sb_pc)));
                foreach (DataRow dr in unDoDt.Rows)
                {
                    // Read as text; a DBNull cell gives an empty string and is skipped by the
                    // length check.
                    var rg = dr[(string)HiddenString(6588)].ToString();
                    // The value needs more than 18 characters; shorter ones are skipped, which
                    // also keeps Substring(0, 10) and Substring(10) within range.
                    if (rg == null || rg.Length <= 18)
                    {
                        continue;
                    }
                    // Splits the value after its tenth character, so a 20-character value becomes
                    // two 10-character parts; these calls run per row before the batched
                    // statements execute.
                    XxouVAL8mYOmUE2Vghc(BxXF1raFo2, rg.Substring(0, 10), rg.Substring(10), dr[(string)HiddenString(2190)].ToString());
                }
                // Success only when ExcuteSql reports a result greater than zero; a zero result
                // returns false, the same as a refusal.
                var IsRet = BxXF1raFo2.ExcuteSql(eventList) > 0;
                return IsRet;


            }
            catch (Exception ex)
            {
                // Any exception yields false after being passed to fORVAL5uUXUKSmDp1X0, so callers
                // cannot tell a failure from an early refusal.
                fORVAL5uUXUKSmDp1X0(ex, HiddenString(49534));
                return false;
            }

        }

        /// <summary>
        /// 执行实现
        /// </summary>
        /// <param name="e">e参数</param>
        /// <returns>返回结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckCanModify(Selected e)
        {
            // Both properties are read by reflection from the runtime type; each must exist and
            // hold a non-null value, otherwise the call throws, since this method has no try
            // block.
            Type type = e.GetType();
            if (kkLVYILmyluTfRq4StE(BxXF1raFo2, type.GetProperty((string)HiddenString(9890)).GetValue(e, null).ToString(), type.GetProperty((string)HiddenString(10024)).GetValue(e, null).ToString()) > 0)
            {
                // Shown directly rather than through the dispatcher, so this method has to be
                // called on the UI thread.
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(10038), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            // A result of zero or less allows the change.
            return true;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void ShowWaitImg()
        {
            // Called on the UI thread through the dispatcher so the bound flag changes where the
            // view expects it.
            WaitImg = true;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void HideWaitImg()
        {
            WaitImg = false;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void HideWaitImgOnError()
        {
            // Used on the failure path of LoadDeclarations; it has the same effect as HideWaitImg.
            WaitImg = false;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void BeginWaiting()
        {
            // Same effect as ShowWaitImg.
            WaitImg = true;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void EndWaiting()
        {
            // Same effect as HideWaitImg.
            WaitImg = false;
        }

        /// <summary>
        /// 执行实现
        /// </summary>
        private void ResetWaitImg()
        {
            // Same effect as HideWaitImg; it clears the flag whatever its current value.
            WaitImg = false;
        }
        #endregion
    }
}
