/*
 * Handles the data-check dialog's commands and supplies the small static helpers those handlers
 * call. Every command handler changes view-model state first and then starts the one shared
 * backgroundWorker, so that state is in place before the worker runs. isBusy2 ties two handlers
 * together: UpdateCheckStatus sets it and shows the check grid, and ResetCheckView either switches
 * back to the confirm grid and clears it, or closes the window when it is already clear. The
 * static helpers cast their object arguments to concrete types and forward to .NET, WPF or project
 * members.
 */
using DetailEntities.SC;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using TelriRix.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        //--背景操作
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelAndClose(Window e)
        {
            // CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation was
            // set to true, which SetWorkerSupportsCancellation can do.
            CancelWorkerAsync(backgroundWorker);
            // The worker is disposed only once a cancellation request is recorded on it, and the
            // window is closed whatever the outcome.
            if (IsCancellationPending(backgroundWorker))
            {
                DisposeComponent(backgroundWorker);
            }
            if (e != null)
            {
                // Setting DialogResult closes a window opened with ShowDialog and gives ShowDialog
                // a false result; on a window not shown as a dialog it throws.
                e.DialogResult = new bool?(false);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveDataCheck()
        {
            try
            {
                // An empty checkCode returns at once: nothing is saved, the worker is not started
                // and BtnSaveClickIsEnable is left as it is.
                if (IsTextEmpty(checkCode))
                {
                    return;
                }
                // UpdateDbfCode runs on the calling thread and must finish before the worker is
                // started.
                UpdateDbfCode();
                // RunWorkerAsync throws if the worker is still busy, and the catch below handles
                // that case too.
                StartWorkerAsync(backgroundWorker);
            }
            catch (Exception ex)
            {
                // After any failure the save button is enabled again, so the user can retry once
                // the error is shown.
                BtnSaveClickIsEnable = true;
                ShowErrorMessage(ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunOnDispatcher()
        {
            // Dispatcher.Invoke is synchronous: the calling thread waits until LaunchWithParameter
            // has finished on newDispatcher's thread.
            Action handler = LaunchWithParameter;
            // The argument array is empty because the Action takes no parameters.
            InvokeOnDispatcher(newDispatcher, handler, new object[0]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LaunchWithParameter()
        {
            object[] array = new object[1];
            // The value from GetParameterHL is the only argument passed on to the started app.
            array[0] = GetParameterHL();
            // The target is the text GetResourceString returns for id 49214, cast to string.
            StartApp((string)GetResourceString(49214), array);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartWorker()
        {
            StartWorkerAsync(backgroundWorker);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleCmcodeSelection(ExCommandParameter e)
        {
            try
            {
                // The cast throws InvalidCastException for any event args that are not
                // MouseButtonEventArgs; the outer catch logs that exception.
                MouseButtonEventArgs mouseButtonEventArgs = (MouseButtonEventArgs)GetCommandEventArgs(e);
                // Only left-button clicks pick a value; every other button leaves the data
                // unchanged.
                if (GetChangedButton(mouseButtonEventArgs) != MouseButton.Left)
                {
                    return;
                }
                // The walk starts at the element that was actually clicked and climbs through its
                // parents until it reaches a ComboBoxItem. A click outside any item runs out of
                // parents and changes nothing.
                DependencyObject dependencyObject = GetOriginalSource(mouseButtonEventArgs) as DependencyObject;
                while (dependencyObject != null)
                {
                    if (dependencyObject is ComboBoxItem)
                    {
                        // The sender's DataContext is the row being edited, and the clicked item's
                        // DataContext is the value chosen for it.
                        CustomsDeclarationForCheckCmcode customsDeclarationForCheckCmcode = (CustomsDeclarationForCheckCmcode)GetDataContext((ComboBox)GetCommandSender(e));
                        object obj = GetDataContext((ComboBoxItem)dependencyObject);
                        // A row without a DataContext ends the search without changing anything.
                        if (customsDeclarationForCheckCmcode == null)
                        {
                            break;
                        }
                        IEnumerator<CustomsDeclarationForCheckCmcode> enumerator = CollectionsKzm_Cmcode.GetEnumerator();
                        try
                        {
                            // A value is written to every entry that has the same invalid code as
                            // the clicked row and no effective code yet. For example, with entries
                            // A (invalid X, effective empty), B (invalid X, effective Y) and C
                            // (invalid Z, effective empty), a click on a row whose invalid code is
                            // X updates only A.
                            while (MoveNext2(enumerator))
                            {
                                CustomsDeclarationForCheckCmcode current = enumerator.Current;
                                if (!TextEquals(GetCheckCmcodeInvalid(current), GetCheckCmcodeInvalid(customsDeclarationForCheckCmcode)))
                                {
                                    continue;
                                }
                                if (!IsTextEmpty(GetCmcodeEffective(current)))
                                {
                                    continue;
                                }
                                ApplyCmcodeSelection(current, obj);
                            }
                            // Once the nearest ComboBoxItem has been handled, this break leaves
                            // the outer walk, so ancestors further up are never examined.
                            break;
                        }
                        finally
                        {
                            // The enumerator is disposed in finally, as foreach would do, even
                            // when ApplyCmcodeSelection throws.
                            if (enumerator != null)
                            {
                                DisposeEnumerator(enumerator);
                            }
                        }
                    }
                    // The walk moves up through GetParentObject and ends when it returns null.
                    dependencyObject = (DependencyObject)GetParentObject(dependencyObject);
                }
            }
            catch (Exception e2)
            {
                // Failures are logged with a message taken from resource id 17036 and are not
                // shown to the user.
                LogException(e2, (string)GetResourceString(17036));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetCheckView(Window e)
        {
            // When isBusy2 is clear, no check is in progress, so this handler closes the window
            // with a false result and starts no work.
            if (!isBusy2)
            {
                if (e != null)
                {
                    e.DialogResult = new bool?(false);
                }
                return;
            }
            // This restores the confirm view: the confirm grid is shown, the check grid is hidden
            // and the flyout is closed.
            grdDataConfirmVisibility = Visibility.Visible;
            grdDataCheckVisibility = Visibility.Hidden;
            IsOpen_FlyAchieve = false;
            IsCheckData = false;
            StartWorkerAsync(backgroundWorker);
            // isBusy2 is cleared only after the start succeeds. If the worker is still busy and
            // the start throws, isBusy2 stays true and the next call returns to the confirm view
            // again.
            isBusy2 = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCheckStatus()
        {
            // Setting isBusy2 makes a later ResetCheckView go back to the confirm view instead of
            // closing the window.
            isBusy2 = true;
            grdDataConfirmVisibility = Visibility.Hidden;
            grdDataCheckVisibility = Visibility.Visible;
            IsCheckData = true;
            IsOpen_FlyDataChecked = false;
            // The selected item and the status are reset to CheckBgdItem.空 and Wait before the
            // worker starts, so results from an earlier run are not carried over.
            CheckBgdItem = CheckBgdItem.空;
            CheckBgdStatus = CheckBgdStatus.Wait;
            StartWorkerAsync(backgroundWorker);
        }

        /// <summary>
        /// 核对单据 点击事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartCheckIfNeeded()
        {
            // The worker starts only when CheckCkmx returns true; otherwise the click does
            // nothing.
            if (CheckCkmx())
            {
                StartWorkerAsync(backgroundWorker);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestartCheck()
        {
            // IsCheckData is cleared before the start so the new run begins without the check mode
            // set.
            IsCheckData = false;
            StartWorkerAsync(backgroundWorker);
        }

        /// <summary>
        /// 设置总覆盖
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MarkCoverageSet()
        {
            // isSetDataCoverage is set here and never cleared in this method, so it stays true for
            // any later run until other code resets it.
            isSetDataCoverage = true;
            StartWorkerAsync(backgroundWorker);
        }

        /// <summary>
        /// 保存对象数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExecuteUserDefinedChecks()
        {
            try
            {
                // With null or empty tdcodeModels no statements are built, but the worker is still
                // started below.
                if (tdcodeModels != null && CountTdcodeModels(tdcodeModels) > 0)
                {
                    // The collector gathers statements across all models so they can be executed
                    // together in one call.
                    BgdIdCollector collector = new BgdIdCollector();
                    collector.Owner = this;
                    collector.Statements = new List<string>();
                    foreach (DataCheckTdcodeModel item in tdcodeModels)
                    {
                        List<string> ckbgdIdList = item.ckbgdIdList;
                        // For each model, its flag decides whether the update or the clear-update
                        // statement is added for every id in its ckbgdIdList.
                        if (GetTdcodeFlag(item))
                        {
                            ckbgdIdList.ForEach(collector.AddUpdate);
                        }
                        else
                        {
                            ckbgdIdList.ForEach(collector.AddClearUpdate);
                        }
                        // The flag is passed as bool.ToString(), so the stored text is "True" or
                        // "False".
                        EditTdcode(new OptionXmlCommon(), GetTdCode(item), GetTdcodeFlag(item).ToString());
                    }
                    // The statements run only when at least one was collected, and they finish
                    // before the worker starts.
                    if (collector.Statements.Count() > 0)
                    {
                        declarationQuery.UserDefineExecute(collector.Statements);
                    }
                }
                StartWorkerAsync(backgroundWorker);
            }
            catch (Exception ex)
            {
                // This handles failures the same way as SaveDataCheck: the save button is enabled
                // again and the full exception text is shown.
                BtnSaveClickIsEnable = true;
                ShowErrorMessage(ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceString(int id)
        {
            // Returns the text that Resources2.CryptoHelper gives for the numeric id; callers cast
            // the result to string.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RaisePropertyChangedOn(object target, object propertyName)
        {
            ((ObservableObject)target).RaisePropertyChanged((string)propertyName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            // A null argument throws NullReferenceException, and a non-string argument throws
            // InvalidCastException.
            return ((string)text).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubString(object text, int startIndex, int length)
        {
            // For example, "ABCDE" with 1 and 3 gives "BCD"; a range running past the end throws
            // ArgumentOutOfRangeException.
            return ((string)text).Substring(startIndex, length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal ParseDecimal(object text)
        {
            // The parsing and any fallback for bad input are left entirely to
            // CommonFunctions.ToDecimal.
            return CommonFunctions.ToDecimal((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLessThan(decimal left, decimal right)
        {
            return left < right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGreaterThan(decimal left, decimal right)
        {
            return left > right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            // This is local time, not UTC.
            return DateTime.Now;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal IntToDecimal(int value)
        {
            // The int converts to decimal implicitly and exactly.
            return value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNumericChar(char value)
        {
            // char.IsNumber also accepts non-ASCII numeric characters such as '²' or '½', not only
            // the digits 0 to 9.
            return char.IsNumber(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // String concatenation treats a null operand as an empty string.
            return ((string)first) + ((string)second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunLibraryInitializer()
        {
            AppBootstrap.Bootstrap.Warmup();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentDispatcher()
        {
            // Returns the dispatcher of the calling thread, creating one if that thread has none.
            return Dispatcher.CurrentDispatcher;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetIsWelviZoSwitch()
        {
            return GlobalSystemParam.IsWelviZoSwitch;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringsDiffer(object left, object right)
        {
            // The != operator on strings compares values ordinally, so "a" and "A" differ.
            return (string)left != (string)right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWorkerReportsProgress(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerReportsProgress = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWorkerSupportsCancellation(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerSupportsCancellation = value;
        }

        /// <summary>
        /// DoWork handlers run on a thread-pool thread, so they must not touch UI elements
        /// directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDoWorkHandler(object worker, object handler)
        {
            ((BackgroundWorker)worker).DoWork += ((DoWorkEventHandler)handler);
        }

        /// <summary>
        /// ProgressChanged fires only when WorkerReportsProgress is true. It and RunWorkerCompleted
        /// are raised on the synchronization context captured when the worker was started.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddProgressChangedHandler(object worker, object handler)
        {
            ((BackgroundWorker)worker).ProgressChanged += ((ProgressChangedEventHandler)handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddRunWorkerCompletedHandler(object worker, object handler)
        {
            ((BackgroundWorker)worker).RunWorkerCompleted += ((RunWorkerCompletedEventHandler)handler);
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException while the worker is busy, which matters
        /// because every handler above starts the same worker.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartWorkerAsync(object worker)
        {
            ((BackgroundWorker)worker).RunWorkerAsync();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentApplication()
        {
            // Application.Current is null when no WPF Application object exists.
            return Application.Current;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDispatcher(object dispatcherObject)
        {
            return ((DispatcherObject)dispatcherObject).Dispatcher;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeOnDispatcher(object dispatcher, object method, object args)
        {
            // The call blocks until the delegate returns and passes back the delegate's return
            // value.
            return ((Dispatcher)dispatcher).Invoke((Delegate)method, (object[])args);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CancelWorkerAsync(object worker)
        {
            ((BackgroundWorker)worker).CancelAsync();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCancellationPending(object worker)
        {
            // This becomes true after CancelAsync on a worker that supports cancellation.
            return ((BackgroundWorker)worker).CancellationPending;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeComponent(object component)
        {
            ((Component)component).Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetHlValue(object entity)
        {
            return ((HLModelEntity)entity).HlValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DecimalEquals(decimal left, decimal right)
        {
            // Decimal equality compares numeric value, so 1.0m equals 1.00m.
            return left == right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNext2(object enumerator)
        {
            // The generic enumerator is advanced through the non-generic IEnumerator interface.
            return ((IEnumerator)enumerator).MoveNext();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SleepThread(int milliseconds)
        {
            // Blocks the calling thread; on the UI thread the window stops responding for that
            // time.
            Thread.Sleep(milliseconds);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDeclarationCount(object list)
        {
            return ((List<deqckmx_info>)list).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBgdNo2(object info)
        {
            return ((deqckmx_info)info).bgd_no;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendString(object builder, object value)
        {
            // Append returns the same builder, so calls can be chained.
            return ((StringBuilder)builder).Append((string)value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHwlxCode(object info)
        {
            return ((deqckmx_info)info).hwlxcode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBuilderLength(object builder)
        {
            return ((StringBuilder)builder).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitString(object text, object separators)
        {
            // A null or empty separator array splits on whitespace.
            return ((string)text).Split((char[])separators);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBusinessTypeName(object code)
        {
            return ((BusinessTypeCode)code).ywlxname;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RemoveChars(object builder, int startIndex, int length)
        {
            // Removing a range that runs past the builder's length throws
            // ArgumentOutOfRangeException.
            return ((StringBuilder)builder).Remove(startIndex, length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetInvoiceNo(object info)
        {
            return ((deqckmx_info)info).inv_no;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceString(object text, object oldValue, object newValue)
        {
            // Every occurrence is replaced by ordinal comparison; an empty oldValue throws
            // ArgumentException.
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBtsSp(object info)
        {
            return ((deqckmx_info)info).btssp;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetYbAmount(object info)
        {
            return ((deqckmx_info)info).yb_amt;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetUsdRate(object info)
        {
            return ((deqckmx_info)info).usd_hl;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetYbRate(object info)
        {
            return ((deqckmx_info)info).yb_hl;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatArgs(object format, object args)
        {
            // Throws FormatException when the format refers to an index beyond the argument array.
            return string.Format((string)format, (object[])args);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetExportCount(object collection)
        {
            return ((System.Collections.Generic.ICollection<CustomsDeclarationForExport>)collection).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThree2(object first, object second, object third)
        {
            // Null arguments are treated as empty strings.
            return string.Concat(first, second, third);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetHlModelCount(object collection)
        {
            return ((System.Collections.ObjectModel.Collection<HLModelEntity>)collection).Count;
        }
    }
}
