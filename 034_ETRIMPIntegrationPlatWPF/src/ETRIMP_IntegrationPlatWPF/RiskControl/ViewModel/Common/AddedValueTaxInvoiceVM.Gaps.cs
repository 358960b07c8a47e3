/*
 * Supplies the remaining members of the VAT invoice form's view model: backing fields, handlers
 * bound to its commands, and small helpers for validation, number formatting, logging and calls on
 * the UI thread. Most handlers forward to CalcByChangedField, CalcAmt, CheckValue or SaveSubmit.
 * An edit in the detail grid therefore recalculates the changed row first and the totals after it.
 * Ticked rows are tracked in SelectedDC, keyed by gl_dh, which drives deletion and the select-all
 * flag. SimpleDataInit maps button tags onto the base view model's visibility properties, and the
 * file also declares the notification type enum, a ForEach extension and the stock-in lookup for
 * an export declaration row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using LogHelper = ElraDor.LogTools.LogHelper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// Members of the invoice form that its pieces use and none of them declares: the obfuscated backing
    /// fields, the command handlers its command properties name, and the small helpers its pieces call,
    /// written from their callers.
    /// </summary>
    public partial class AddedValueTaxInvoiceVM
    {
        private string _jshjDx;
        private string _kp_hzd_no;
        private string _kp_tzd_id;
        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity _errorEntity;
        private string _gfName;
        private string _gf_nsrdj_no;
        private string _ghsName;
        private string _ghs_Nsrdj_no;
        private bool AxR6DE4mrkh;
        private bool klR6DkRP23P;
        private bool Aqe6Dvxnvvv;
        private bool DOx6Dg7Q4Tr;
        private bool KYS6DR5BP1M;
        private bool QbS6DtSKP9m;
        private Dictionary<string, string> _declarationColumns;
        private Dictionary<string, Dictionary<string, object>> _entityXml;
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;
        private bool _isAllSelected;

        /// <summary>
        /// 保存时提交的开票明细
        /// </summary>
        private ObservableCollection<kp_tzd_glxx> tzd_list;

        /// <summary>
        /// 界面按钮显示标记
        /// </summary>
        private SimpleDataInit _simpleDataInitValue;
        /// <summary>
        /// Created on first read and reused afterwards, so every tag set through it acts on this
        /// same view model.
        /// </summary>
        protected SimpleDataInit _simpleDataInit
        {
            get { return _simpleDataInitValue ?? (_simpleDataInitValue = new SimpleDataInit(this)); }
        }

        /// <summary>
        /// 字段定义（attributesforbiu.xml）中的实体名：增值税发票
        /// </summary>
        public string QueryTableName { get { return "zzsfp"; } }

        private bool _IsEditable;
        /// <summary>
        /// 明细是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get { return _IsEditable; }
            // The change notification is raised on every set, even when the value does not change.
            set { _IsEditable = value; RaisePropertyChanged("IsEditable"); }
        }

        #region 命令方法

        /// <summary>全选/全不选：按 IsAllSelected 勾选或清空全部明细</summary>
        private void t_CheckAll()
        {
            // The select action runs on a background task. IsAllSelected is read when the task is
            // created, so a later toggle does not change this run.
            Task.Factory.StartNew(CreateSelectDeclarationsAction(IsAllSelected));
        }

        /// <summary>删除勾选的明细并重算合计</summary>
        private void t_BtnDelete()
        {
            // With nothing ticked, a tip is shown and no row is touched.
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择申报数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // The rows are matched by reference through Contains, so only the exact objects in the
            // selection are removed.
            List<kp_tzd_glxx> selected = SelectedDC.Values.ToList();
            // A new collection is assigned instead of removing rows in place. CalcAmt then totals
            // the remaining rows, and ClearCheckBox drops the selection, whose rows are gone.
            DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(DeclarationsCollection.Where(b => !selected.Contains(b)).ToList());
            CalcAmt();
            ClearCheckBox();
        }

        /// <summary>修改勾选的一条明细</summary>
        private void t_BtnModify(object window)
        {
            ModifyDetails(window);
        }

        /// <summary>明细窗口的保存</summary>
        private void t_BtnSave2(Window window)
        {
            QueryOK(window);
        }

        /// <summary>明细窗口的取消</summary>
        private void t_BtnCancel2(Window window)
        {
            CloseWindow(window);
        }

        /// <summary>输入框失去焦点：校验并重算</summary>
        private void p_LostFocus(ExCommandParameter param)
        {
            DataGridItemChanged(param);
        }

        /// <summary>
        /// 表格单元格编辑后：以被编辑的行为当前行，按编辑的字段重算金额、税额、价税合计及退税额，再重算合计
        /// </summary>
        private void DataGridDeclaration_SourceUpdated_Causing(ExCommandParameter param)
        {
            // Each step tolerates null, so an event that is not a binding transfer on a
            // kp_tzd_glxx row just returns.
            DataTransferEventArgs args = param == null ? null : param.EventArgs as DataTransferEventArgs;
            FrameworkElement target = args == null ? null : args.TargetObject as FrameworkElement;
            kp_tzd_glxx row = target == null ? null : target.DataContext as kp_tzd_glxx;
            if (row == null) return;
            // The binding path names the edited field; without a path there is nothing to
            // recalculate.
            BindingExpression binding = BindingOperations.GetBindingExpression(target, args.Property);
            if (binding == null || binding.ParentBinding.Path == null) return;
            // The value is read from the edited control's property and passed on as text, or as
            // null.
            object value = target.GetValue(args.Property);
            // The edited row becomes the current row first, so the recalculation applies to the
            // row the user changed rather than to an earlier selection.
            BottomDoubleSelectItemKp_tzd = row;
            CalcByChangedField(binding.ParentBinding.Path.Path, value == null ? null : value.ToString());
            CalcAmt();
        }

        #endregion

        #region 辅助方法

        /// <summary>校验当前明细（错误写入 DataGridOneItemsSource）</summary>
        private void LoadDataGridOne()
        {
            CheckAllValue();
        }

        /// <summary>校验输入框的值（字段定义见 _filedsInfo）</summary>
        private bool exCommand_ValidangTextChange(object viewModel, string filedName, string value, bool isShowErro, ObservableObject errorEntity, bool isCheckDecimalZero)
        {
            return CheckValue(filedName, value, isShowErro, errorEntity, isCheckDecimalZero);
        }

        /// <summary>输入框的值改变后：按改变的字段重算当前明细及合计</summary>
        private void AfterTextChanged(string propertyName, string value)
        {
            // The order matters: the row is recalculated before the totals, so the totals include
            // its new values.
            CalcByChangedField(propertyName, value);
            CalcAmt();
        }

        /// <summary>按勾选字典刷新全选标记</summary>
        private void RefreshSelected()
        {
            // This is true only when the list has rows and every row's gl_dh is in SelectedDC. An
            // empty list, or any row with a null gl_dh, gives false; 3 rows with 2 ticked also
            // gives false.
            IsAllSelected = DeclarationsCollection != null && DeclarationsCollection.Count > 0
                && DeclarationsCollection.All(r => r.gl_dh != null && SelectedDC.ContainsKey(r.gl_dh));
        }

        /// <summary>保存增值税发票：提交的明细为当前列表，再保存并提交</summary>
        private void US_AddedValueTaxInvoice()
        {
            // Every row of the list shown in the grid goes into tzd_list, and only then does
            // SaveSubmit write it.
            foreach (kp_tzd_glxx item in DeclarationsCollection)
            {
                tzd_list.Add(item);
            }
            SaveSubmit();
        }

        /// <summary>操作异常写入日志</summary>
        protected void OprateLogger(Exception ex, string operation)
        {
            LogHelper.WriteLog(ex, operation);
        }

        #endregion

        /// <summary>按钮标记</summary>
        protected enum ButtonTag { SaveTag, CominueAddTag, CloseTag, ExportTag }

        /// <summary>
        /// 界面按钮的显示：保存、保存并继续、关闭对应基类的 SaveVisibility / SaveAndContinueVisibility /
        /// CancelVisibility；导出与记录按钮的标记保存在 Tags 中。
        /// </summary>
        protected class SimpleDataInit
        {
            private readonly AddUpdBaseVM _vm;
            /// <summary>
            /// Keeps the last value set for each tag, including ExportTag, which has no visibility
            /// property of its own.
            /// </summary>
            public readonly Dictionary<ButtonTag, bool> Tags = new Dictionary<ButtonTag, bool>();
            public bool RecordButtonVisible { get; private set; }

            public SimpleDataInit(AddUpdBaseVM vm)
            {
                _vm = vm;
            }

            public void SetButtonTag(ButtonTag tag, bool visible)
            {
                Tags[tag] = visible;
                // A false value collapses the button, so it also takes no layout space.
                Visibility v = visible ? Visibility.Visible : Visibility.Collapsed;
                switch (tag)
                {
                    case ButtonTag.SaveTag: _vm.SaveVisibility = v; break;
                    case ButtonTag.CominueAddTag: _vm.SaveAndContinueVisibility = v; break;
                    // ExportTag matches no case, so it is only recorded in Tags.
                    case ButtonTag.CloseTag: _vm.CancelVisibility = v; break;
                }
            }

            public void LoadRecordButtonVisibleTag(bool visible)
            {
                RecordButtonVisible = visible;
            }
        }

        /// <summary>字段定义的语言节点</summary>
        private static class WhErConstant
        {
            public const string Key_ZzsfnGXProperty = "WM";
        }

        /// <summary>异常日志的程序名</summary>
        private static class GlobalValue
        {
            public const string LOG_ERROR_PATH = "ETRIMP_IntegrationPlatWPF";
        }

        private static class Logger
        {
            public static void Error(string source, Exception ex)
            {
                LogHelper.WriteLog(source, ex);
            }
        }

        /// <summary>在界面线程上执行</summary>
        private static class WaiterHelper
        {
            public static void Handle(Action action)
            {
                // Calls the action directly when no Application exists or when already on the UI
                // thread. Otherwise it marshals the call synchronously and waits for it to finish.
                if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        /// <summary>程序名（入口程序集名）</summary>
        private static class WpfHelper
        {
            public static string GetProName()
            {
                System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
                // Returns an empty string when there is no entry assembly.
                return entry == null ? string.Empty : entry.GetName().Name;
            }
        }

        /// <summary>金额格式（两位小数）</summary>
        private static class StaticMethod
        {
            public static string DoubleReservedDigitToString(string value)
            {
                decimal d;
                // Text that does not parse comes back unchanged. Numbers are rounded with the
                // default to-even rule and both parse and format use the current culture; for
                // example, "2.345" gives "2.34" and "7" gives "7.00".
                return decimal.TryParse(value, out d) ? Math.Round(d, 2).ToString("0.00") : value;
            }
        }

        /// <summary>金额转人民币大写</summary>
        private static class Utils
        {
            public static string NumberConvertToChinese(string value)
            {
                double d;
                // Text that does not parse gives an empty string; "150.5" gives 壹佰伍拾元伍角整.
                return double.TryParse(value, out d) ? ETRIMP_IntegrationPlatWPF.RiskControl.Model.RmbChangeClass.CmycurD(d) : string.Empty;
            }
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// 开票汇总通知单类型（红字发票的汇总通知单与综合单；保存时其名称写入汇总单）
    /// </summary>
    public enum NotificationTypeEnums
    {
        /// <summary>
        /// The member names themselves are the text written to the summary, so renaming a member
        /// changes the stored value.
        /// </summary>
        红字不抵扣开票汇总通知单,
        红字不抵扣开票汇总综合,
        红字发票数量汇总通知单,
        红字发票数量汇总综合
    }

    /// <summary>
    /// Lets any sequence be walked with ForEach; a List&lt;T&gt; still uses its own instance
    /// method.
    /// </summary>
    internal static class EnumerableForEachExtensions
    {
        /// <summary>对集合的每一项执行 action</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }

    /// <summary>
    /// 出口报关单行在数据库中关联的入库单（rkd_bgd，按报关单号 bgd_no）；无记录时为空的入库单
    /// </summary>
    public static class CkbgdEntityExtensions
    {
        /// <summary>
        /// Looks up rkd_bgd rows whose bgd_no equals the row's bgd_no, passed as a ? parameter; a
        /// null bgd_no is sent as empty text.
        /// </summary>
        public static ParentClass GetEntityFromDB(this ckbgd row)
        {
            // the parameterised read is local (008 has no server-aware read with values)
            IList<rkd_bgd> list = new EvmeBex.DataOperate().SqlQuery<rkd_bgd>("select * from rkd_bgd where bgd_no = ?", new[] { row.bgd_no ?? string.Empty });
            // Only the first match is used. A null or empty result yields a new empty rkd_bgd, so
            // callers always get an object.
            return list != null && list.Count > 0 ? list[0] : new rkd_bgd();
        }
    }
}
