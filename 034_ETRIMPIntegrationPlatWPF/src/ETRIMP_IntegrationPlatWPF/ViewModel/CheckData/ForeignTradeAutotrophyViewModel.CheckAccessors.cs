/*
 * Provides static helpers that take untyped object arguments, cast them to a concrete type, and
 * then read a member, set a member or forward a call. It also holds the task body that runs a data
 * check. The nested CheckTaskContext pairs a view model with its own CancellationTokenSource. Its
 * RunCheck waits for the view model's pending tasks, registers the current task, and runs a count
 * query or a status check depending on the declaration status. On failure it shows a red error
 * ball, and it then hands over to LedgerCheck. Two cancellation sources are involved: the
 * context's TokenSource and the shared CheckDataBase.CancellationToken.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using ETRIMP_IntegrationPlatWPF.Model;
using EvmeBex;
using DradaZo;
using Entities;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using Entities.SC.RiskControlEnttities;
using DetailEntities.WM;
using ETRIMP_Common;
using Microsoft.Win32;
using System.IO.Compression;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 智能报单数据查验界面
    /// </summary>
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Each helper is marked NoInlining, so the JIT keeps it as a separate call. Every one uses
        /// a direct cast, so an argument of the wrong runtime type throws InvalidCastException. A
        /// null value passed where a string is expected is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInfoCmcode(object entity, object value)
        {
            ((SerialNumberToRepeatEntity)entity).InfoCmcode = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right)
        {
            // Uses the instance string.Equals, which compares ordinally. A null left operand
            // throws NullReferenceException, while a null right operand simply gives false, so
            // ("a", null) returns false but (null, "a") throws.
            return ((string)left).Equals((string)right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryTableDataSet(object logic, object arg1, object arg2, object arg3, object arg4)
        {
            // The four arguments are cast to string in the order given and passed positionally, so
            // callers must supply them in the logic method's parameter order. The result is handed
            // back typed as object, and the caller must cast it back.
            return ((IntelligentReportDataCheckLogic)logic).QueryTableDataSet((string)arg1, (string)arg2, (string)arg3, (string)arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SelectTssbDataSbNo(object logic, object arg)
        {
            // Forwards a single string argument to SelectTssbDataSb_no and returns its result as
            // object, leaving any exception from the query to propagate to the caller.
            return ((IntelligentReportDataCheckLogic)logic).SelectTssbDataSb_no((string)arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UpdateOrderQksmSbNo(object logic, object arg1, object arg2, object arg3, object arg4)
        {
            // Like QueryTableDataSet, this passes four strings positionally to
            // Update_OrderQksm_sbno. Swapping two arguments would not be caught at compile time
            // because every parameter here is object.
            return ((IntelligentReportDataCheckLogic)logic).Update_OrderQksm_sbno((string)arg1, (string)arg2, (string)arg3, (string)arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            // Returns local time, not UTC, so values differ across machines in different time
            // zones.
            return DateTime.Now;
        }

        /// <summary>
        /// The setter casts the value to string, so passing a boxed number or a DateTime throws
        /// rather than converting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNowDateTime(object viewModel, object value)
        {
            ((DateOfDeclarationViewModel)viewModel).NowDateTime = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNowNum(object viewModel, object value)
        {
            ((DateOfDeclarationViewModel)viewModel).NowNum = (string)value;
        }

        /// <summary>
        /// Works on any FrameworkElement. Setting DataContext makes child bindings resolve against
        /// the given object, and WPF generally expects this to be done on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataContext(object element, object value)
        {
            ((FrameworkElement)element).DataContext = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNowDateTime(object viewModel)
        {
            // Returns the property typed as object. Callers comparing it with another value should
            // cast it back to string first so that string equality rather than reference equality
            // is used.
            return ((DateOfDeclarationViewModel)viewModel).NowDateTime;
        }

        /// <summary>
        /// Writes Sbym on the IntegrationPlatViewModel passed in; the value must be a string or
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSbym(object viewModel, object value)
        {
            ((IntegrationPlatViewModel)viewModel).Sbym = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNowNum(object viewModel)
        {
            return ((DateOfDeclarationViewModel)viewModel).NowNum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSbpc(object viewModel, object value)
        {
            ((IntegrationPlatViewModel)viewModel).Sbpc = (string)value;
        }

        /// <summary>
        /// The MatchingTemp readers that follow return string-like fields as object. The numeric
        /// ones (ck_qnt, usd_amt, usd_hl, yb_amt, se, ts_amt) and kpdate keep their decimal or
        /// DateTime return type, so no boxing happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYwNo(object item)
        {
            return ((MatchingTemp)item).yw_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGhfnsNo(object item)
        {
            return ((MatchingTemp)item).ghfns_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLdlpNo(object item)
        {
            return ((MatchingTemp)item).ldlp_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMatchingCmcode(object item)
        {
            return ((MatchingTemp)item).cmcode;
        }

        /// <summary>
        /// Reads cmcode from cmdy_info rather than MatchingTemp; passing a MatchingTemp here throws
        /// InvalidCastException even though both types have a cmcode member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCmdyInfoCmcode(object item)
        {
            return ((cmdy_info)item).cmcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTzCmcode(object item)
        {
            return ((MatchingTemp)item).tz_cmcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommodityCmcode(object item)
        {
            return ((CommodityCode)item).cmcode;
        }

        /// <summary>
        /// The export and purchase readers are separate because ExportDetailDeclarationEntity and
        /// PurchaseDetailDeclarationEntity are distinct types. An entity of one type cannot be
        /// passed to the other's reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportFlag(object item)
        {
            return ((ExportDetailDeclarationEntity)item).flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportSbYm(object item)
        {
            return ((ExportDetailDeclarationEntity)item).sb_ym;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportSbPc(object item)
        {
            return ((ExportDetailDeclarationEntity)item).sb_pc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPurchaseFlag(object item)
        {
            return ((PurchaseDetailDeclarationEntity)item).flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPurchaseSbYm(object item)
        {
            return ((PurchaseDetailDeclarationEntity)item).sb_ym;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPurchaseSbPc(object item)
        {
            return ((PurchaseDetailDeclarationEntity)item).sb_pc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKzlx(object item)
        {
            return ((EnterpriseKZEntity)item).kzlx;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDpcode(object item)
        {
            return ((MatchingTemp)item).dpcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMatchingSbYm(object item)
        {
            return ((MatchingTemp)item).sb_ym;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMatchingSbPc(object item)
        {
            return ((MatchingTemp)item).sb_pc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMatchingInvNo(object item)
        {
            return ((MatchingTemp)item).inv_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCmname(object item)
        {
            return ((MatchingTemp)item).cmname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHgcmname(object item)
        {
            return ((MatchingTemp)item).hgcmname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSbcmname(object item)
        {
            return ((MatchingTemp)item).sbcmname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCmunit(object item)
        {
            return ((MatchingTemp)item).cmunit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYwlxcode(object item)
        {
            return ((MatchingTemp)item).ywlxcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYwlx(object item)
        {
            return ((MatchingTemp)item).ywlx;
        }

        /// <summary>
        /// Declared as decimal, so the value comes back unboxed and can be used in arithmetic
        /// without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetCkQnt(object item)
        {
            return ((MatchingTemp)item).ck_qnt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetUsdAmt(object item)
        {
            return ((MatchingTemp)item).usd_amt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetUsdHl(object item)
        {
            return ((MatchingTemp)item).usd_hl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHgdjcNo(object item)
        {
            return ((MatchingTemp)item).hgdjc_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYbBz(object item)
        {
            return ((MatchingTemp)item).yb_bz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetYbAmt(object item)
        {
            return ((MatchingTemp)item).yb_amt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCjType(object item)
        {
            return ((MatchingTemp)item).cj_type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSz(object item)
        {
            return ((MatchingTemp)item).sz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFpcodeId(object item)
        {
            return ((MatchingTemp)item).fpcode_ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFpDm(object item)
        {
            return ((MatchingTemp)item).fp_dm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZyfpNo(object item)
        {
            return ((MatchingTemp)item).zyfp_no;
        }

        /// <summary>
        /// Returns the DateTime field as it is stored, with no time-zone conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetKpdate(object item)
        {
            return ((MatchingTemp)item).kpdate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNote(object item)
        {
            return ((MatchingTemp)item).note;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetSe(object item)
        {
            return ((MatchingTemp)item).se;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetMatchingTsAmt(object item)
        {
            return ((MatchingTemp)item).ts_amt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCheckType(object item)
        {
            return ((SLGLJC)item).checkType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnState(object item)
        {
            return ((ColumnTemp)item).ColumnState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportSbNo(object item)
        {
            return ((ExportDetailDeclarationEntity)item).sb_no;
        }

        /// <summary>
        /// Keeps the InfoTableNames enum type on the return value instead of object, so callers can
        /// switch on it directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static InfoTableNames GetInfoTableName(object entity)
        {
            return ((SerialNumberToRepeatEntity)entity).InfoTableName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportInvNo(object item)
        {
            return ((ExportDetailDeclarationEntity)item).inv_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDlzmNo(object item)
        {
            return ((ExportDetailDeclarationEntity)item).dlzm_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            // Reads Length after a cast, so a null argument throws NullReferenceException instead
            // of returning 0.
            return ((string)text).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportCmcode(object item)
        {
            return ((ExportDetailDeclarationEntity)item).cmcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInfoErrorStatus(object entity)
        {
            return ((SerialNumberToRepeatEntity)entity).InfoErrorStatus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIsFxFlag(object item)
        {
            return ((risk_fxxx)item).isFxFlag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGzjb(object item)
        {
            return ((risk_fxxx)item).gzjb;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetPurchaseTsAmt(object item)
        {
            return ((PurchaseDetailDeclarationEntity)item).ts_amt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowSwitcher()
        {
            // Takes no argument because it reads the static WindowSwitcher on ObservableObject;
            // the result is passed to SwitchWindow as its first argument.
            return ObservableObject.WindowSwitcher;
        }

        /// <summary>
        /// Casts the switcher to HomeWindowSwitcher and calls Do with the two strings in order. Any
        /// object obtained from GetWindowSwitcher must therefore be of that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SwitchWindow(object switcher, object arg1, object arg2)
        {
            ((HomeWindowSwitcher)switcher).Do((string)arg1, (string)arg2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextColor(object ball)
        {
            return ((BallInformationDataBase)ball).TextColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCancelOrDeclare(object viewModel)
        {
            return ((IntegrationPlatViewModel)viewModel).CancelOrDeclare;
        }

        /// <summary>
        /// Triggers SelectData on the given WinQACheckViewModel and returns nothing, so any outcome
        /// is visible only through that view model's state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SelectQACheckData(object viewModel)
        {
            ((WinQACheckViewModel)viewModel).SelectData();
        }

        /// <summary>
        /// 开始查验
        /// </summary>
        private sealed partial class CheckTaskContext
        {
            /// <summary>
            /// Cancellation source owned by this particular check run, as opposed to the shared
            /// CheckDataBase.CancellationToken. It is checked around each query, and it is the one
            /// passed on to LedgerCheck.
            /// </summary>
            public CancellationTokenSource TokenSource;

            /// <summary>
            /// The view model whose balls, task list, status and query logic RunCheck reads and
            /// updates.
            /// </summary>
            public ForeignTradeAutotrophyViewModel ViewModel;

            /// <summary>
            /// Runs one check pass. The order matters: earlier tasks are awaited first, then this
            /// task is registered, and only then are the queries issued, so two runs do not query
            /// at the same time.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void RunCheck()
            {
                // Result of the declaration count query; it stays 0 unless the YsbDeclare branch
                // runs.
                int count = default(int);
                ObservableCollection<BallInformationDataBase> observableCollection = null;
                // Marks the first ball as running and green, and sets the progress bar to 15,
                // before any waiting begins.
                ViewModel.ChangeBallActionAndColor(ViewModel.BallEntity1, ActionEnum.Go, BallColorEnum.Green);
                SetProgressValue(IntegrationPlatViewModel.instance, 15.0);
                try
                {
                    // Waits for pending tasks only when the list is non-empty. Any exception they
                    // raise is swallowed by the empty catch below, so a failed earlier run does
                    // not stop this one.
                    if (GetTaskCount(ViewModel.WaitTaskingList) > 0)
                    {
                        WaitAllTasks(GetTaskArray(ViewModel.WaitTaskingList));
                    }
                }
                catch (Exception)
                {
                }
                // Checks the shared CheckDataBase.CancellationToken, not TokenSource. If another
                // part of the screen cancelled checking while this run was waiting, the run ends
                // without touching the task list.
                if (IsCancellationRequested(CheckDataBase.CancellationToken))
                {
                    return;
                }
                // The list is cleared before the current task is added. Afterwards it holds
                // exactly this run's task, which the next run will wait on.
                ClearTasks(ViewModel.WaitTaskingList);
                ViewModel.WaitTaskingList.Add(ViewModel.CurrentTask);
                try
                {
                    // Only the YsbDeclare and 笔笔归戈审批通过 statuses issue a query. Any other status
                    // skips straight to LedgerCheck.
                    if (ViewModel.dataBeforeDeclarationStatus == DataBeforeDeclarationStatus.YsbDeclare)
                    {
                        // TokenSource is checked both before and after each query, so a
                        // cancellation that arrives during a slow query still prevents its result
                        // from being acted on.
                        if (IsCancellationRequested(TokenSource))
                        {
                            return;
                        }
                        count = QueryDeclareCount(ViewModel.CheckLogic, ViewModel.DateOfIssue, ViewModel.Batch);
                        if (IsCancellationRequested(TokenSource))
                        {
                            return;
                        }
                        // A count of 0 or less is treated as an error. For example, if count is 0,
                        // the shared token is cancelled, the first ball turns red, and progress is
                        // reset to 0.
                        if (count <= 0)
                        {
                            // Cancelling the shared token here affects other work that checks
                            // CheckDataBase.CancellationToken, including the next RunCheck, which
                            // would return at its first shared-token check.
                            CancelToken(CheckDataBase.CancellationToken);
                            // Replaces the ball's ItemsSource with a new collection holding one
                            // red entry built from CatchErrorMsg, so earlier entries disappear
                            // rather than having the error appended.
                            observableCollection = new ObservableCollection<BallInformationDataBase>();
                            observableCollection.Add(ViewModel.NewBallInformation(ViewModel.CatchErrorMsg, "", BallColorEnum.Red, null));
                            ViewModel.BallEntity1.ItemsSource = observableCollection;
                            ViewModel.ChangeBallActionAndColor(ViewModel.BallEntity1, ActionEnum.Finish, ViewModel.SetBallColor(ViewModel.BallEntity1, BallColorEnum.Red));
                            SetProgressValue(IntegrationPlatViewModel.instance, 0.0);
                            // The prompt and log texts come from GetResourceString by numeric key.
                            // The same keys are used in the exception handler below, so both
                            // failure paths show the same messages.
                            SetPromptMessage(IntegrationPlatViewModel.instance, GetResourceString(184532));
                            WriteErrorLog(new Exception((string)GetResourceString(187228)), GetResourceString(187278));
                        }
                    }
                    else if (ViewModel.dataBeforeDeclarationStatus == DataBeforeDeclarationStatus.笔笔归戈审批通过)
                    {
                        if (IsCancellationRequested(TokenSource))
                        {
                            return;
                        }
                        // Runs the status check with the same DateOfIssue and Batch arguments as
                        // the count query. No result is read back here.
                        ExecuteStatusCheck(ViewModel.CheckLogic, ViewModel.DateOfIssue, ViewModel.Batch);
                        if (IsCancellationRequested(TokenSource))
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception after this run's own TokenSource was cancelled is treated as
                    // part of the cancellation. The run ends without showing an error or reaching
                    // LedgerCheck.
                    if (IsCancellationRequested(TokenSource))
                    {
                        return;
                    }
                    // Repeats the error display used when the count is 0 or less, but logs the
                    // caught exception itself instead of a newly built one.
                    CancelToken(CheckDataBase.CancellationToken);
                    ObservableCollection<BallInformationDataBase> errorCollection = new ObservableCollection<BallInformationDataBase>();
                    errorCollection.Add(ViewModel.NewBallInformation(ViewModel.CatchErrorMsg, "", BallColorEnum.Red, null));
                    ViewModel.BallEntity1.ItemsSource = errorCollection;
                    ViewModel.ChangeBallActionAndColor(ViewModel.BallEntity1, ActionEnum.Finish, ViewModel.SetBallColor(ViewModel.BallEntity1, BallColorEnum.Red));
                    SetProgressValue(IntegrationPlatViewModel.instance, 0.0);
                    SetPromptMessage(IntegrationPlatViewModel.instance, GetResourceString(184532));
                    WriteErrorLog(ex, GetResourceString(187278));
                }
                // Reached after either branch, after the count error path and after the exception
                // handler, because none of those paths returns. LedgerCheck receives this run's
                // TokenSource rather than the shared token.
                ViewModel.LedgerCheck(TokenSource);
            }
        }
    }
}
