/*
 * Support members of the summary-sheet write panel. The command handlers mostly forward to the
 * panel's working methods. The properties hold values the invoice-notice page sets before calling
 * LoadData. The helpers check amount tips, match invoices by code and number, total what has
 * already been reversed, and write typed text into the current detail row by reflection. Updates
 * that touch bound collections go through the UI Dispatcher. Small nested classes forward logging
 * to LogHelper and convert amounts to words.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using LogHelper = ElraDor.LogTools.LogHelper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// Members of the summary-sheet (red-letter) write panel that its pieces and the invoice-notice page use and
    /// none of the pieces declares: the obfuscated fields, the command handlers, the values the page hands over
    /// (MailNO, tzdclass, MailType, HZD_NO), LoadData/OK, and small helpers written from their callers.
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel
    {
        /// <summary>已生成汇总单编号列表（引号括起、逗号分隔）</summary>
        private string _quotedHzdNos = string.Empty;
        /// <summary>保存过的金额/红字数量，按明细或商品名</summary>
        private readonly Dictionary<string, decimal> _savedAmounts = new Dictionary<string, decimal>();
        /// <summary>红字发票录入状态（按发票代码号码添加红字发票）</summary>
        private bool _isAddMode;

        /// <summary>
        /// Backing field for id_display, which raises its own change notice.
        /// </summary>
        private bool _idDisplay;
        /// <summary>序号列是否显示</summary>
        public bool id_display
        {
            get { return _idDisplay; }
            set { _idDisplay = value; RaisePropertyChanged("id_display"); }
        }

        /// <summary>申报单号（页面传入）</summary>
        public string MailNO { get; set; }
        /// <summary>通知单类别（页面传入）</summary>
        public string tzdclass { get; set; }
        /// <summary>申报方式（页面传入）</summary>
        public string MailType { get; set; }
        /// <summary>选中的申报单号列表（引号括起、逗号分隔，页面传入）</summary>
        public string HZD_NO { get; set; }

        /// <summary>读取汇总明细（后台进行）</summary>
        public void LoadData()
        {
            // The page sets MailNO, tzdclass, MailType and HZD_NO before calling this, and Initial
            // does all the reading.
            Initial();
        }

        /// <summary>打开或关闭填写浮层</summary>
        public void OK(bool open)
        {
            // Passing true shows the panel and false hides it.
            FlyoutIsOpen = open;
        }

        #region 命令方法

        private void OnTextChanged(ExCommandParameter param)
        {
            OnDetailTextChanged(param);
        }

        private void OnBtnOK(object parameter)
        {
            WriteConfirmHzd();
        }

        private void FpSelectionChanged()
        {
            // Detail data is fetched only when an invoice row is selected, so clearing the
            // selection does nothing.
            if (SelectFpDetailItem != null) GetFpDetailData();
        }

        /// <summary>删除一条汇总明细并重算合计</summary>
        private void DeleteKpGlxx(object parameter)
        {
            // Parameters that aren't a kp_tzd_glxx are ignored; CalcAmt runs after Remove so the
            // totals exclude the removed row.
            kp_tzd_glxx glxx = parameter as kp_tzd_glxx;
            if (glxx == null) return;
            DeclarationsHzdCollection.Remove(glxx);
            CalcAmt();
        }

        private void AddFpRow(ExCommandParameter param)
        {
            ExecutehandledatagridCommand(param);
        }

        private void DeleteFpRow(object parameter)
        {
            ExecuteDeleteFpCommand(parameter);
        }

        private void ReturnCommand()
        {
            ExecuteCloseCommand();
        }

        /// <summary>清空后读取汇总单及其明细</summary>
        private void InitialWork()
        {
            // Invoke blocks until ClearData finishes on the UI thread, so SelectData always starts
            // from cleared collections.
            Application.Current.Dispatcher.Invoke(new Action(ClearData));
            SelectData();
        }

        #endregion

        #region 辅助方法

        /// <summary>红字发票代码号码检查（同 getZsxmDm：有错误时为 true）</summary>
        private bool CheckRedInvoiceCode(out object result)
        {
            return getZsxmDm(out result);
        }

        /// <summary>明细有金额提示（输入有误）时记为错误，callBackValue 为第一条有误明细</summary>
        private void CheckHzdItem(kp_tzd_glxx item, ref bool flag, ref object callBackValue)
        {
            // The flag is only ever set to true, so a caller can run this over many rows and keep
            // the result. callBackValue keeps the first bad row: for rows A (no tips), B (je_tip)
            // and C (hsje_tip) it ends as B.
            if (!string.IsNullOrEmpty(item.je_tip) || !string.IsNullOrEmpty(item.hsje_tip))
            {
                flag = true;
                if (callBackValue == null) callBackValue = item;
            }
        }

        /// <summary>发票代码+号码相同</summary>
        private static bool IsSameInvoice(FpDetailInfo fp, string fpdmFphm)
        {
            // Code and number are joined with no separator, so fpdm "0440" with fphm "1234"
            // matches "04401234".
            return (fp.fpdm + fp.fphm) == fpdmFphm;
        }

        /// <summary>该发票中当前明细已冲红的金额</summary>
        private decimal GetUsedAmount(FpDetailInfo fp)
        {
            // Returns 0 when the invoice has no detail list or no row is current. Otherwise it
            // sums kp_hcje over the rows whose kp_uuid equals the current row's, so rows of 30 and
            // 20 give 50.
            if (fp.glxxList == null || SelectItemKp_tzd == null) return 0m;
            return fp.glxxList.Where(g => g.kp_uuid == SelectItemKp_tzd.kp_uuid).Sum(g => g.kp_hcje);
        }

        /// <summary>重算合计（界面线程）</summary>
        private void CalcTotal()
        {
            // Invoke waits for CalcAmt to finish on the UI thread before returning.
            Application.Current.Dispatcher.Invoke(new Action(CalcAmt));
        }

        /// <summary>把输入框的值写入当前明细的同名列</summary>
        private void SetDetailValue(string propertyName, string text)
        {
            // Unknown names, read-only properties and a missing current row leave the row
            // unchanged.
            if (SelectItemKp_tzd == null || string.IsNullOrEmpty(propertyName)) return;
            var property = typeof(kp_tzd_glxx).GetProperty(propertyName);
            if (property == null || !property.CanWrite) return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // Text is trimmed and converted with the invariant culture, so a decimal column takes
            // "12.50" as 12.50. Text the converter can't parse makes it throw.
            object value = string.IsNullOrWhiteSpace(text) ? null : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text.Trim());
            // Blank text on a non-nullable value type gets that type's default (0 for decimal),
            // whereas a nullable column gets null.
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
            {
                value = Activator.CreateInstance(type);
            }
            property.SetValue(SelectItemKp_tzd, value, null);
        }

        /// <summary>汇总单的发票信息及其明细</summary>
        private void AddFpDetailInfo(kp_hzd hzd, IList<kp_tzd_glxx> glxxList, List<FpDetailInfo> fpDetailList)
        {
            // fp_no/fphm and fp_dm/fpdm carry the same values, so IsSameInvoice can match on
            // fpdm+fphm. glxxList keeps only the rows with this sheet's kp_hzd_id.
            fpDetailList.Add(new FpDetailInfo
            {
                kp_hzd_id = hzd.kp_hzd_id,
                kp_hzd_bh = hzd.kp_hzd_bh,
                fp_no = hzd.fp_no,
                fp_dm = hzd.fp_dm,
                fpdm = hzd.fp_dm,
                fphm = hzd.fp_no,
                kp_date = hzd.kp_date,
                glxxList = glxxList.Where(g => g.kp_hzd_id == hzd.kp_hzd_id).ToList()
            });
        }

        /// <summary>发票列表显示，关闭等待，重算合计</summary>
        private void BindFpDetailInfo(List<FpDetailInfo> fpDetailList)
        {
            // The new collection replaces the old one rather than being merged, and the wait image
            // is turned off before the totals are recalculated.
            DeclarationsFpDetailCollection = new ObservableCollection<FpDetailInfo>(fpDetailList);
            WaitImgWriteHzd = false;
            CalcAmt();
        }

        #endregion

        private static class ClientLoggerHelper
        {
            public static void WpfExceptionWriteLog(Exception ex, string message)
            {
                LogHelper.WriteLog(ex, message);
            }
        }

        private static class DebugLogger
        {
            public static void WriteLog(string message)
            {
                LogHelper.WriteLog(message);
            }
        }

        private static class DataConvert
        {
            /// <summary>金额转人民币大写</summary>
            public static string ConvertToAmountString(string amount)
            {
                double d;
                // The amount is parsed with the current culture; text that doesn't parse yields an
                // empty string instead of an exception.
                return double.TryParse(amount, out d) ? RmbChangeClass.CmycurD(d) : string.Empty;
            }
        }

        private static class EntityStatusFields
        {
            /// <summary>新增状态（与汇总单语句的 "1" 相同）</summary>
            public const string AddStatus = "1";
        }
    }
}
