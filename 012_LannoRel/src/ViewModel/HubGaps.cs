// Written for the build: the members of the invoice hub (InvoiceViewModel), the guidance tab
// (GuidanceOfInvoiceViewModel), its export-invoice list (DkfpExportViewModel) and its invoice
// display (DkfpDisplayDataViewModel) that the first-commit pieces call and that stand in no piece.
// Each does the plainest work its callers and names imply; see the notes beside each.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;
using ElraDor.Model;
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel
    {
        /// <summary>The guidance tab's hints: reloads its lists and names its template type.</summary>
        private readonly GuidanceInvoiceHints _guidanceHints = new GuidanceInvoiceHints();

        /// <summary>An entity-field entry is exported when its IsExport attribute is on.</summary>
        private static bool IsExportColumn(Dictionary<string, string> field)
        {
            return IsOn(field, "IsExport");
        }

        /// <summary>An entity-field entry is shown when its IsVisible attribute is on.</summary>
        private static bool IsVisibleColumn(Dictionary<string, string> field)
        {
            return IsOn(field, "IsVisible");
        }

        private static bool IsOn(Dictionary<string, string> field, string key)
        {
            string value;
            return field.TryGetValue(key, out value) && (value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>True when none of the ticked VAT invoices is an e-invoice (e-invoices carry a check code).</summary>
        private static bool IsCheckE(VatInvoiceViewModel vatInvoices)
        {
            return vatInvoices.SelectedDC.Values.All(v => string.IsNullOrEmpty(v.jym));
        }

        /// <summary>The batch-document menu shows when the constructor allowed it.</summary>
        private void InitBatchMenu()
        {
            BatchDocumentsVisibility = _hasInitBatchMenu ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OpenOptionExecute()
        {
            new WPF_Options().ShowDialog();
        }
    }

    /// <summary>The guidance tab's hint holder the hub calls _guidanceHints.</summary>
    internal sealed class GuidanceInvoiceHints
    {
        internal string TemplateType { get { return DownloadTemplateVMRes.guidanceFP; } }

        internal void GetMainHintsList()
        {
            if (GuidanceOfInvoiceViewModel.instance == null) return;
            GuidanceOfInvoiceViewModel.instance.DkfpExportViewModels.QueryData();
        }
    }

    internal static class TheCompanyBaseInformation
    {
        internal static class EntityString
        {
            internal const string EntityNamespace = "Entities";
        }
    }

    internal static class EntityString
    {
        internal const string MatchingRelationship = "InvoiceEntities";
    }

    /// <summary>The period a date-filter text names: "开始~结束" (yyyy-MM-dd), or one day.</summary>
    internal static class DateRangeItem
    {
        internal static (DateTime begin, DateTime end) GetSelectedDateTime(string text)
        {
            string[] parts = (text ?? string.Empty).Split('~');
            DateTime begin = DateTime.Parse(parts[0].Trim());
            DateTime end = parts.Length > 1 ? DateTime.Parse(parts[1].Trim()) : begin;
            return (begin, end);
        }
    }

    /// <summary>The import dialogs' shared column sets: no shared duplicate-check columns; the program's own bookkeeping columns are not read from the file.</summary>
    internal static class CommonFun
    {
        internal static void CreateFilterColumn(Dictionary<string, string> condition)
        {
            condition.Clear();
        }

        internal static void CreatePassColumn(List<string> passColumns)
        {
            passColumns.Clear();
            passColumns.Add("Selected");
            passColumns.Add("AddTime");
            passColumns.Add("UpdateTime");
        }
    }

    /// <summary>The kind of guidance invoicing (e.g. 证书申报) chosen on the guidance tab.</summary>
    public class GuidanceInvoiceSetting
    {
        public string Kind { get; set; }
    }

    public partial class GuidanceOfInvoiceViewModel
    {
        public GuidanceInvoiceSetting GuidanceInvoice { get; set; } = new GuidanceInvoiceSetting();

        private bool _isAllSelected;
        /// <summary>Ticked rows are kept by the three-part key (all selected) or the two-part key.</summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>the import dialogs read customer/commodity columns as client (true) or supplier (false) columns</summary>
        public bool IsClientOrSupplier { get; set; } = true;

        private bool _isAutoInvoiceEnabled;
        /// <summary>Automatic invoicing is on when no tax device is registered.</summary>
        public bool IsAutoInvoiceEnabled
        {
            get { return _isAutoInvoiceEnabled; }
            set { _isAutoInvoiceEnabled = value; RaisePropertyChanged("IsAutoInvoiceEnabled"); }
        }

        public void SetAutoInvoiceEnabled(bool enabled)
        {
            IsAutoInvoiceEnabled = enabled;
        }
    }

    /// <summary>Column groups of the entity-field list (jizlx).</summary>
    public enum TheJizlx
    {
        不可用作重复报销 = 0,
        可用作重复报销按计入列导出 = 1
    }

    public partial class DkfpExportViewModel
    {
        /// <summary>Tax-device key and device name shown on each row.</summary>
        public string KEYUF { get; set; }

        public string DevName { get; set; }

        /// <summary>The KCHBH of the certificate invoice being printed.</summary>
        private string printingKchbh = string.Empty;

        public string QueryDateBegin { get; set; }

        private int vmIndex;

        /// <summary>AutoExport or ManualExport, set by the hub from the tax device.</summary>
        public string ExportMode { get; private set; }

        public void SetExportMode(string mode)
        {
            ExportMode = mode;
        }

        /// <summary>The company declares with agent certificates (代理证明) when its settings say so.</summary>
        public bool IsHaveDlzm
        {
            get { return ZdkpSysinf.Count > 0 && ZdkpSysinf.First().qyxx_flag == "1"; }
        }

        private void HanldException(Exception e, string message = null)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, message ?? string.Empty);
            if (!string.IsNullOrEmpty(message))
            {
                Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, message)));
            }
        }

        private static string ColumnText(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        /// <summary>After a page is loaded: the wait bar closes and the first row is selected.</summary>
        private void RefreshDeclarationView()
        {
            ProgressShow.Close();
            if (CollectionsDkfp.Count > 0)
            {
                CollectionsDkfpSelected = CollectionsDkfp.First();
            }
        }

        private void RefreshDeclarationZzView()
        {
            RefreshDeclarationView();
        }

        /// <summary>Ticks or unticks every shown row under the key CheckBoxChanged keeps it by.</summary>
        private void CheckAllExecute()
        {
            foreach (var row in CollectionsDkfp)
            {
                row.Selected = IsAllSelected;
                string key = RowKey(row);
                if (IsAllSelected)
                {
                    SelectedDC[key] = row;
                }
                else
                {
                    SelectedDC.Remove(key);
                }
            }
        }

        private string RowKey(Selected row)
        {
            var fp = row as GuidanceInvoiceCkbgdFpModel;
            if (fp != null)
            {
                return fp.bgd_no + HiddenString(13140) + fp.fp_no + HiddenString(13140) + fp.file_name;
            }
            var zz = (GuindanceInvoiceCkbgdFpZzModel)row;
            return zz.bgd_no + HiddenString(13140) + zz.fp_no;
        }

        private void UpdateAllSelectedState()
        {
            CheckSelectDc();
        }

        /// <summary>Deletes the declaration-invoice rows of the ticked rows after the user confirms.</summary>
        private void DeleteData()
        {
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择需要删除的发票！");
                return;
            }
            if (ETRIMP_MessageBoxWPF.Show(null, "是否确认删除选中的[" + SelectedDC.Count + "]条记录?", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo) != true)
            {
                return;
            }
            try
            {
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    _invoice.DeleteDeclarationInvoices("ckbgd_fp", SelectedDC.Values.Cast<GuidanceInvoiceCkbgdFpModel>().SelectMany(m => m.GuidanceInvoiceList).Select(r => r.ckbgd_ID).ToList());
                }
                else
                {
                    _invoice.DeleteDeclarationInvoices("ckbgd_fpzz", SelectedDC.Values.Cast<GuindanceInvoiceCkbgdFpZzModel>().SelectMany(m => m.GuidanceZzInvoiceList).Select(r => r.ckbgd_fpzz.ckbgd_ID).ToList());
                }
                QueryData(false);
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                HanldException(ex, "删除数据失败！");
            }
        }

        /// <summary>The remark command (CustomRemarkCommand in .Commands): DetailExecute in .ExportImportFilter opens the custom-remark window for the ticked rows.</summary>
        private void DoCustomRemarkCommand()
        {
            DetailExecute();
        }

        private void DoUserDefinedNoteCommand()
        {
            DoCustomRemarkCommand();
        }

        /// <summary>Brings the customer and commodity information of the pending declarations up to date, then reloads.</summary>
        private void DoCmcodeUpdateCommand()
        {
            if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
            {
                UpdateBgdDataPt(true);
            }
            else
            {
                UpdateBgdDataZz(true);
            }
            QueryData(false);
        }

        /// <summary>Archives (归档) the ticked rows: their declaration-invoice rows are flagged archived.</summary>
        private void ExeGd()
        {
            try
            {
                _invoice.ArchiveDeclarationInvoices(SelectedDC.Values.OfType<GuidanceInvoiceCkbgdFpModel>().SelectMany(m => m.GuidanceInvoiceList).Select(r => r.ckbgd_ID).ToList());
            }
            catch (Exception ex)
            {
                HanldException(ex, "归档失败！");
            }
        }
    }

    public partial class DkfpDisplayDataViewModel
    {
        // The dispatcher actions of the loads, in the order their twins stand in .GridHandlers.
        private void CallShowWaitImg() { ShowWaitImg(); }
        private void CallShowWaitImgAgain() { ShowWaitImgAgain(); }
        private void CallHideWaitImg() { HideWaitImg(); }
        private void CallMergeDkfpRows() { MergeDkfpRows(); }
        private void CallSelectFirstItem() { SelectFirstItem(); }
        private void CallMergeDkfpRowsAgain() { MergeDkfpRowsAgain(); }
        private void CallSelectFirstItemAgain() { SelectFirstItemAgain(); }
        private void CallIfChecked() { IfChecked(); }

        /// <summary>One shown invoice per group of declaration rows sharing an invoice (code, number).</summary>
        private void RefreshGridViewInfinite(IGrouping<string, GuidanceInvoiceCkbgd> group, DataTable dtSys, List<fkdw_fp> khInfo)
        {
            var first = group.First();
            var model = new GuidanceInvoiceCkbgdFpModel
            {
                GuidanceInvoiceList = group.ToList(),
                InvoiceCode = first.fp_dm,
                InvoiceNo = first.fp_no,
                Fpzz_hm = group.Key,
                bgd_no = first.bgd_no,
                fp_no = first.fp_no,
                BgdNoShow = first.bgd_no,
                NxdNoShow = first.nx_no,
                KhNameShow = first.khname,
                Fp_NoShow = first.fp_no
            };
            Application.Current.Dispatcher.Invoke(new Action(() => CollectionsDkfp.Add(model)));
        }

        private void RefreshGridViewInfinite<TKey>(IGrouping<TKey, ckbgd_fpzz> group, DataRow drSys)
        {
            var first = group.First();
            var model = new GuindanceInvoiceCkbgdFpZzModel
            {
                GuidanceZzInvoiceList = group.Select(r => (CkbgdFpzzModel)r).ToList(),
                fpzz_dm = first.fpzz_dm,
                fpzz_hm = first.FPHM,
                bgd_no = first.bgd_no,
                fp_no = first.fp_no,
                BgdNoShow = first.bgd_no,
                Jnhydname = first.jnhydname,
                Mdd = first.mdd,
                HtNo = first.ht_no,
                TotalAmt = group.Sum(r => r.amt).ToString()
            };
            Application.Current.Dispatcher.Invoke(new Action(() => CollectionsDkfp.Add(model)));
        }
    }
}
