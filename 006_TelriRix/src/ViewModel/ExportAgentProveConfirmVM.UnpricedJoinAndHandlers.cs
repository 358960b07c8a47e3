/*
 * Checks foreign-fee rows (kjdl_info) against HlCodeEntity exchange-rate entries and handles the
 * code-check dialog's flow. Pair predicates flag a row as unpriced when its date formatted to
 * month text equals the rate's sb_ym, the currencies match and the row's stored rate is zero or
 * negative. Handlers check imported rates and saved commodity codes, then set IndexOfCheck and
 * restart the shared backgroundWorker so the background check resumes. The closing helpers take
 * object arguments, cast them to BackgroundWorker, Dispatcher or string types, and forward the
 * call.
 */
using TelriRix.Model;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using HlPairJoin;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 代理费确认
    /// </summary>
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {

        #region 汇率匹配

        /// <summary>
        /// Tests the USD rate column: the currency must equal the fixed code text from resource
        /// 16856, not a currency field of the row. A row with usd_hl of 0 or -1 in the matching
        /// month counts as unpriced, while 6.5 does not.
        /// </summary>
        private static bool IsUsdUnpriced(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym
                && pair.GetValue().bicode == Resources2.CryptoHelper.DecryptPayloadText(16856)
                && pair.GetKey().usd_hl <= 0m;
        }

        /// <summary>
        /// Builds a new tuple from the same key and value, so the caller gets a separate pair
        /// object.
        /// </summary>
        private static KeyValueTuple<kjdl_info, HlCodeEntity> CopyPair(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        /// <summary>
        /// Ignores info and returns the whole exchangeRates collection, so each row is paired with
        /// every rate entry and the unpriced predicates do the filtering.
        /// </summary>
        private IEnumerable<HlCodeEntity> SelectHlCodes(kjdl_info info)
        {
            return exchangeRates;
        }

        /// <summary>
        /// Casts untyped arguments into a typed pair; an argument of the wrong type makes the cast
        /// throw.
        /// </summary>
        private static KeyValueTuple<kjdl_info, HlCodeEntity> CreatePairFromBoxed(object info, object hlCode)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>((kjdl_info)info, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// Same month test as the USD check, but the currency comes from the row's yf_bz and the
        /// rate tested is yf_hl.
        /// </summary>
        private static bool IsYfUnpriced(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym
                && pair.GetKey().yf_bz == pair.GetValue().bicode
                && pair.GetKey().yf_hl <= 0m;
        }

        private static KeyValueTuple<kjdl_info, HlCodeEntity> ClonePair(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        /// <summary>
        /// Like SelectHlCodes, returns every rate entry regardless of the row passed in.
        /// </summary>
        private IEnumerable<HlCodeEntity> SelectAllHlCodes(kjdl_info info)
        {
            return exchangeRates;
        }

        private static KeyValueTuple<kjdl_info, HlCodeEntity> CreatePairFromObjects(object info, object hlCode)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>((kjdl_info)info, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// Month, currency and rate test for the bf_bz / bf_hl columns.
        /// </summary>
        private static bool IsBfUnpriced(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym
                && pair.GetKey().bf_bz == pair.GetValue().bicode
                && pair.GetKey().bf_hl <= 0m;
        }

        private static KeyValueTuple<kjdl_info, HlCodeEntity> DuplicatePair(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetHlCodeList(kjdl_info info)
        {
            return exchangeRates;
        }

        private static KeyValueTuple<kjdl_info, HlCodeEntity> CreateTypedPair(object info, object hlCode)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>((kjdl_info)info, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// Month, currency and rate test for the zf_bz / zf_hl columns.
        /// </summary>
        private static bool IsZfUnpriced(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym
                && pair.GetKey().zf_bz == pair.GetValue().bicode
                && pair.GetKey().zf_hl <= 0m;
        }

        private static KeyValueTuple<kjdl_info, HlCodeEntity> ReplicatePair(KeyValueTuple<kjdl_info, HlCodeEntity> pair)
        {
            return new KeyValueTuple<kjdl_info, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        #endregion

        #region 代理费确认

        /// <summary>
        /// 导入汇率数据
        /// </summary>
        private void CheckHlCodes()
        {
            // The error field is cleared first, so a message from an earlier attempt cannot block
            // this one.
            hlCheckErrorText = "";
            // The first rate that converts to zero or less sets the message and ends the loop;
            // later rows are not checked.
            foreach (var item in ComboBoxCollections_HL)
            {
                if (Convert.ToDecimal(item.BR_Hl) <= 0)
                {
                    HlCheckErrowText = "处罚耻辱留后，折算汇率缺失，请重新导入申报年月的所有折算汇率单证进行商品编码校验!";
                    break;
                }
            }
            // If the error field holds any text, nothing is inserted and the worker is not
            // restarted.
            if (hlCheckErrorText.Length > 0)
            {
                return;
            }

            // InsertHLData counts zero or more as success; only a negative result is reported as
            // missing tax-line rates.
            if (InsertHLData() >= 0)
            {
                IsHaveHlCheck = true;
                IsOpen_FlyExchangeRate = false;
                // RunWorkerAsync throws InvalidOperationException if the worker is still busy, so
                // this resumes the check only after the previous run has ended.
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                HlCheckErrowText = "税费行汇率缺失，请导入HL单证！";
            }
        }

        /// <summary>
        /// 保存商品编码校验结果并继续后台校验
        /// </summary>
        private void SaveAndRefreshCmcode()
        {
            try
            {
                // Both the save check and the data update must succeed before the check moves on;
                // each failure shows its own message and leaves the flyout open.
                if (SaveCheck())
                {
                    if (UpdateCmcodeData())
                    {
                        IsOpen_FlyCommodityCode = false;
                        // Moves the view to tab index 2 and marks that the check resumes at stage
                        // 2 before the worker starts again.
                        SelectedIndex = 2;
                        SelectItemState = ItemState.Enabled;
                        CheckCmcodeType();
                        IndexOfCheck = 2;
                        backgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, (string)GetResourceString(16922), default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "发生异常，程序无法继续正常执行！", default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and also shown to the user, and the worker is not
                // restarted.
                CommonFunctions.WriteExceptionLog(ex, "发生异常，程序无法继续正常执行！");
                ETRIMP_MessageBoxWPF.Show(null, "发生异常，程序无法继续正常执行！", default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
            }
        }

        /// <summary>
        /// 关闭税费退款界面，继续后台校验
        /// </summary>
        private void CloseTaxRebatePanel()
        {
            try
            {
                // Closes the panel and resumes the background check from stage 2; errors are only
                // logged, with no message box.
                IsOpen_FlyTaxRebate = false;
                IndexOfCheck = 2;
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, (string)GetResourceString(17010));
            }
        }
        #endregion

        #region 通用

        #region 命令

        /// <summary>
        /// 关闭本界面
        /// </summary>
        /// <param name="obj"></param>
        private void CloseWithCancel(Window obj)
        {
            // CancelAsync only requests a stop, and throws if WorkerSupportsCancellation is false.
            // Once the request succeeds, CancellationPending is true, so the worker is disposed
            // next.
            backgroundWorker.CancelAsync();
            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.Dispose();
            }
            if (obj != null)
            {
                // Setting DialogResult closes a window opened with ShowDialog and returns false to
                // its caller.
                obj.DialogResult = false;
            }
        }
        /// <summary>
        /// 关闭本界面
        /// </summary>
        /// <param name="obj"></param>
        private void CloseWithConfirm(Window obj)
        {
            // Unlike the cancel path, no cancel is requested here; the worker is disposed only if
            // a cancel was already pending.
            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.Dispose();
            }
            if (obj != null)
            {
                obj.DialogResult = true;
            }
        }

        #endregion

        #region 事件
        /// <summary>
        /// 选择商品编码后，同步到同一料号下尚未填写编码的行
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCmcodeOnClick(ExCommandParameter obj)
        {
            try
            {
                // Only left-button clicks are handled; other buttons leave every row unchanged.
                MouseButtonEventArgs e = (MouseButtonEventArgs)obj.EventArgs;
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                DependencyObject dependObj = e.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element to find the ComboBoxItem that
                // was hit; a click outside any item reaches the root and does nothing.
                while (dependObj != null)
                {
                    if (dependObj is ComboBoxItem)
                    {
                        // The ComboBox's DataContext is the row being edited, and the item's
                        // DataContext is the chosen code entry.
                        CustomsDeclarationForCheckCmcode obj2 = (CustomsDeclarationForCheckCmcode)((ComboBox)GetCommandParameter(obj)).DataContext;
                        object e2 = (dependObj as ComboBoxItem).DataContext;
                        if (obj2 != null)
                        {
                            foreach (var item in CollectionsKzm_Cmcode)
                            {
                                // Only rows with the same btmaterial and an empty Kzm_code3 get
                                // the value. With rows A (M1, empty), B (M1, filled) and C (M2,
                                // empty), picking on A updates only A. Row B keeps its code.
                                if (item.btmaterial == obj2.btmaterial && string.IsNullOrEmpty(item.Kzm_code3))
                                {
                                    SetCmcodeValue(item, e2);
                                }
                            }
                        }
                        // Stops after the first ComboBoxItem found, so nested items are not
                        // handled twice.
                        break;
                    }
                    dependObj = VisualTreeHelper.GetParent(dependObj);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, (string)GetResourceString(17036));
            }
        }
        #endregion

        #endregion

        #region 辅助方法

        /// <summary>
        /// Returns the resource text as object; callers cast it to string.
        /// </summary>
        internal static object GetResourceString(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        /// <summary>
        /// target must be an ObservableObject and propertyName a string, or the cast throws.
        /// </summary>
        internal static void RaisePropertyChangedOn(object target, object propertyName)
        {
            ((ObservableObject)target).RaisePropertyChanged((string)propertyName);
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// These worker helpers cast their first argument to BackgroundWorker; a non-worker
        /// argument throws InvalidCastException.
        /// </summary>
        internal static void SetWorkerReportsProgress(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerReportsProgress = value;
        }

        internal static void SetWorkerSupportsCancellation(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerSupportsCancellation = value;
        }

        /// <summary>
        /// Adds handlers with += and never removes them, so calling this twice runs the handler
        /// twice per event.
        /// </summary>
        internal static void AddWorkerDoWork(object worker, object handler)
        {
            ((BackgroundWorker)worker).DoWork += (DoWorkEventHandler)handler;
        }

        internal static void AddWorkerProgressChanged(object worker, object handler)
        {
            ((BackgroundWorker)worker).ProgressChanged += (ProgressChangedEventHandler)handler;
        }

        internal static void AddWorkerRunCompleted(object worker, object handler)
        {
            ((BackgroundWorker)worker).RunWorkerCompleted += (RunWorkerCompletedEventHandler)handler;
        }

        internal static void RunWorkerAsync2(object worker)
        {
            ((BackgroundWorker)worker).RunWorkerAsync();
        }

        internal static object GetCurrentApplication()
        {
            return Application.Current;
        }

        internal static object GetDispatcher(object dispatcherObject)
        {
            return ((DispatcherObject)dispatcherObject).Dispatcher;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread and returns
        /// its result; args must be an object array matching the delegate's parameters.
        /// </summary>
        internal static object InvokeOnDispatcher(object dispatcher, object method, object args)
        {
            return ((Dispatcher)dispatcher).Invoke((Delegate)method, (object[])args);
        }

        internal static void CancelWorker(object worker)
        {
            ((BackgroundWorker)worker).CancelAsync();
        }

        internal static bool IsWorkerCancellationPending(object worker)
        {
            return ((BackgroundWorker)worker).CancellationPending;
        }

        internal static void DisposeComponent(object component)
        {
            ((Component)component).Dispose();
        }

        /// <summary>
        /// Works only on a Collection&lt;HLModelEntity&gt;; any other collection type throws on the
        /// cast.
        /// </summary>
        internal static int GetHlModelCount(object collection)
        {
            return ((Collection<HLModelEntity>)collection).Count;
        }

        internal static object GetFocusDayOf(object option)
        {
            return ((ElraDor.Model.OptionXmlCommon)option).GetFocusDay();
        }

        internal static bool IsNullOrEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// PadLeft never shortens text, so padding "7" to width 2 with '0' gives "07" but "123"
        /// stays "123".
        /// </summary>
        internal static object PadLeftText(object text, int totalWidth, char paddingChar)
        {
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        internal static void LogException(object ex, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)ex, (string)message);
        }

        internal static int GetPairCount(object list)
        {
            return ((List<Collections2.CodePair<string, string>>)list).Count;
        }

        /// <summary>
        /// The check may run only when IsInternetConnected reports a connection.
        /// </summary>
        internal static bool CanRunCheck()
        {
            return IsInternetConnected();
        }

        internal static bool TextEquals(object text, object other)
        {
            // string.Equals(string) compares ordinally and is case-sensitive; a null text throws
            // NullReferenceException.
            return ((string)text).Equals((string)other);
        }

        #endregion

    }
}
