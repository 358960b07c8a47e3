/*
 * Support members of the invoice-notice page. The constructor creates every list and dictionary
 * the page fills. Command handlers forward to the page's query, upload, export, mail and
 * summary-sheet methods, and the refresh and summary-sheet commands run their work on thread-pool
 * tasks. Helpers turn ticked export declarations into notice lines, track uploaded notice numbers
 * and clear ticks. RfjeCode serializes one notice with its lines, supplier and contract to JSON.
 * Small nested and internal classes handle the menu node, re-querying after a save, logging, error
 * messages and output directories.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CylaVio;
using Entities;
using Entities.WM.RiskControlEntities;
using Newtonsoft.Json;
using LogHelper = ElraDor.LogTools.LogHelper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// Members of the invoice-notice page that its pieces use and none of them declares: the constructor that
    /// sets up its collections, the obfuscated backing fields, the command handlers its command properties
    /// name and the small helpers its pieces call, written from their callers.
    /// </summary>
    public partial class InvoiceNotificationViewModel
    {
        private ObservableCollection<kp_tzd_glxx> _declarationsCollectionBgd;
        private bool _ishzdAllSelected;
        private ObservableCollection<kp_hzd> _declarationsCollectionYscHzd;
        private bool _isYscHzdAllSelected;
        private bool _isyscAllSelected;
        /// <summary>
        /// The report helper and menu holder live as long as the page; the paged refresher is
        /// created on first use through ExoditedPageCollection.
        /// </summary>
        private readonly ReportHelper _reportHelper = new ReportHelper();
        private readonly RightPanelMenu _rightPanel = new RightPanelMenu();
        private PagedRefresher _pagedRefresher;

        public InvoiceNotificationViewModel()
        {
            instince = this;
            // Every collection and dictionary starts empty, so the first query or tick can add to
            // it directly. Some helpers below still recreate a collection when its settable
            // property has been set to null.
            KpTadData = new ObservableCollection<kp_tzd_glxx>();
            YscKpData = new List<string>();
            YscKpHzdData = new List<string>();
            Bgd_noSumQnt = new Dictionary<string, decimal>();
            SelectedhzdDC = new Dictionary<string, ParentClass>();
            SelectedYscHzdDC = new Dictionary<string, ParentClass>();
            SelectedyscDC = new Dictionary<string, kp_tzd>();
            DeclarationsSelectedhzdDC = new ObservableCollection<kp_tzd_glxx>();
            DeclarationsSelectedyscDC = new ObservableCollection<kp_tzd>();
            BottomCollectionGxht = new ObservableCollection<gxht>();
        }

        private bool _flyoutIsOpen;
        /// <summary>右侧浮层（生成通知单、填写汇总单）是否打开</summary>
        public bool FlyoutIsOpen
        {
            get { return _flyoutIsOpen; }
            set { _flyoutIsOpen = value; RaisePropertyChanged("FlyoutIsOpen"); }
        }

        private bool _isExpand;
        /// <summary>导出窗口是否展开列选择</summary>
        public bool IsExpand
        {
            get { return _isExpand; }
            set { _isExpand = value; RaisePropertyChanged("IsExpand"); }
        }

        #region 命令方法

        /// <summary>菜单：按菜单结点配置右侧页面</summary>
        private void DoSomethingStart(TreeViewItem item)
        {
            if (item != null) ConfigRightPanel(item);
        }

        /// <summary>刷新：后台查询申报单（查询中显示等待）</summary>
        private void DoSomethingRefreshRecord()
        {
            // StartNew returns at once and QueryDeclarations runs on a thread-pool thread.
            Task.Factory.StartNew(QueryDeclarations);
        }

        /// <summary>新生成销售单开票</summary>
        private void DoSomethingAddCreateDeclData(object window)
        {
            AddInvoiceNotification(window);
        }

        /// <summary>作废：删除该通知单已上传的开票数据，再刷新已上传列表</summary>
        private void DoSomethingDelete(kp_tzd item)
        {
            // The uploaded data is deleted before the list is read again, so the re-read list no
            // longer shows it.
            if (item == null) return;
            DeleteUploadedKpData(item.kp_tzd_no);
            SelectUploadedInvoice(null);
        }

        /// <summary>填写开票汇总单</summary>
        private void DoSomethingWriteHzdCommand(object parameter)
        {
            // OpenHzdWrite runs on a thread-pool thread, so the command returns before the panel
            // is ready.
            Task.Factory.StartNew(OpenHzdWrite);
        }

        /// <summary>导出</summary>
        private void DoSomethingExportCommand(object window)
        {
            ExportComm(window);
        }

        /// <summary>恢复：重新读取已上传的通知单列表</summary>
        private void DoSomethingBtnRecoverCommand()
        {
            SelectUploadedInvoice(null);
        }

        /// <summary>电邮</summary>
        private void DoSomethingEmailCommand()
        {
            SendMail();
        }

        /// <summary>汇总单页签切换：重新查询当前页</summary>
        private void DoSomethingTabHzdSelectionChangedCommand()
        {
            QueryData();
        }

        #endregion

        #region 辅助方法

        /// <summary>右侧菜单</summary>
        private RightPanelMenu GetRightPanel()
        {
            return _rightPanel;
        }

        /// <summary>按勾选的出口报关单生成开票通知明细</summary>
        private void FillKpTadData()
        {
            if (KpTadData == null) KpTadData = new ObservableCollection<kp_tzd_glxx>();
            foreach (ParentClass value in SelectedDC.Values)
            {
                // Values that aren't ckbgd, and ckbgd rows that aren't checked, are skipped.
                ckbgd bgd = value as ckbgd;
                if (bgd == null || !bgd.IsChecked) continue;
                // xh is padded to three digits, so seqno 7 becomes "007", while 1234 stays "1234".
                KpTadData.Add(new kp_tzd_glxx
                {
                    bgd_no = bgd.mailno,
                    xh = bgd.seqno.ToString("000"),
                    cmcode = bgd.cmcode,
                    cmname = bgd.spmc,
                    spsl = bgd.i_e_qnt,
                    Merge_Flag = bgd.Merge_Flag
                });
            }
        }

        /// <summary>记下已上传的通知单号</summary>
        private void AddYscKpData(string tzdNo)
        {
            if (YscKpData == null) YscKpData = new List<string>();
            // Empty numbers and numbers already listed are skipped, so the list holds each notice
            // number once.
            if (!string.IsNullOrEmpty(tzdNo) && !YscKpData.Contains(tzdNo)) YscKpData.Add(tzdNo);
        }

        /// <summary>确认选择：勾选的汇总明细放入已选列表</summary>
        private void LoadSelectedData()
        {
            if (DeclarationsSelectedhzdDC == null) DeclarationsSelectedhzdDC = new ObservableCollection<kp_tzd_glxx>();
            // OfType keeps only kp_tzd_glxx values, and the Contains check stops an item from
            // being added twice.
            foreach (kp_tzd_glxx item in SelectedhzdDC.Values.OfType<kp_tzd_glxx>())
            {
                if (!DeclarationsSelectedhzdDC.Contains(item)) DeclarationsSelectedhzdDC.Add(item);
            }
        }

        /// <summary>已上传列表的勾选全部取消</summary>
        private void clearCheckBox()
        {
            if (DeclarationsCollectionYsc == null) return;
            // Only the rows' BSelected flags change; the selection dictionaries are left as they
            // are.
            foreach (kp_tzd item in DeclarationsCollectionYsc)
            {
                item.BSelected = false;
            }
        }

        /// <summary>打印勾选的开票通知单（报表文件放在程序目录 Report 下）</summary>
        private void PrintTzd()
        {
            // The path ends in Report\KpTzd under the program's base directory.
            PrintInvoiceReport(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report", "KpTzd"));
        }

        /// <summary>勾选取消并清空勾选字典</summary>
        private void ClearIsSelected(Dictionary<string, ParentClass> selected)
        {
            // Every item is unticked before Clear, because once the dictionary is cleared it no
            // longer reaches them.
            foreach (ParentClass item in selected.Values)
            {
                item.IsChecked = false;
            }
            selected.Clear();
        }

        /// <summary>保存后重新分页读取当前页</summary>
        private PagedRefresher ExoditedPageCollection
        {
            // Created on first read and kept for the page's lifetime.
            get { return _pagedRefresher ?? (_pagedRefresher = new PagedRefresher(this)); }
        }

        private void ExceptionDeal(Exception ex, string source)
        {
            LogHelper.WriteLog(source, ex);
        }

        private void ShowErrorMessage(Exception ex, string message)
        {
            LogHelper.WriteLog(message, ex);
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(message);
        }

        /// <summary>读出的购销合同交给生成通知单的浮层，并关闭等待</summary>
        private void Getgxht(IList<gxht> gxhtList)
        {
            // A null list is replaced by an empty one, so the panel always gets a list. The wait
            // image is cleared only after the panel has been given the contracts.
            ShowCreateFlyout(gxhtList ?? new List<gxht>());
            WaitImg = false;
        }

        private void RefreshHzdSelection()
        {
            checkHzdAllStatement();
        }

        private void RefreshYscHzdSelection()
        {
            checkYscHzdAllStatement();
        }

        private void RefreshYscSelection()
        {
            checkYscAllStatement();
        }

        /// <summary>
        /// 通知单的核对数据（通知单、明细、供货商、合同，按 strFrmt 的 JSON 格式设置）；该通知单没有明细时为 null
        /// </summary>
        private string RfjeCode(string strFrmt, kp_tzd tzd, IList<kp_tzd_glxx> glxx, IList<ghs> ghsList, IList<gxht> gxhtList)
        {
            // Only the lines whose kp_tzd_id equals the notice's are kept; tzd must not be null
            // when glxx has rows.
            List<kp_tzd_glxx> lines = glxx == null ? new List<kp_tzd_glxx>() : glxx.Where(g => g.kp_tzd_id == tzd.kp_tzd_id).ToList();
            if (lines.Count == 0) return null;
            var data = new
            {
                tzd,
                lines,
                ghs = ghsList == null ? null : ghsList.FirstOrDefault(g => g.ghs_id == tzd.ghs_id),
                gxht = gxhtList == null ? null : gxhtList.FirstOrDefault(g => g.gxht_no == tzd.gxht_no)
            };
            // The JSON has the properties tzd, lines, ghs and gxht. Any non-empty strFrmt gives
            // indented output, and a null or empty one gives compact output.
            return JsonConvert.SerializeObject(data, string.IsNullOrEmpty(strFrmt) ? Formatting.None : Formatting.Indented);
        }

        #endregion

        /// <summary>右侧菜单：记下并选中当前菜单结点</summary>
        private class RightPanelMenu
        {
            public TreeViewItem SelectedMenu { get; private set; }

            public void SetSelectedMenu(TreeViewItem item)
            {
                SelectedMenu = item;
                // Selecting the node in the tree keeps the view in step with the stored menu.
                if (item != null) item.IsSelected = true;
            }
        }

        /// <summary>保存或删除后按当前条件重新读取分页数据</summary>
        private class PagedRefresher
        {
            private readonly InvoiceNotificationViewModel _owner;

            public PagedRefresher(InvoiceNotificationViewModel owner)
            {
                _owner = owner;
            }

            public void PageModelSplit(Dictionary<string, ParentClass> changed)
            {
                // Every refresh re-runs the owner's QueryData with the page's current filters.
                _owner.QueryData();
            }
        }
    }

    /// <summary>日志</summary>
    internal static class UtilityHelper
    {
        public static void LogMessage(Type source, Exception ex)
        {
            LogHelper.WriteError(source, ex);
        }
    }

    /// <summary>出错提示</summary>
    internal static class CommonUtil
    {
        public static void ShowMessage(Exception ex, string action)
        {
            LogHelper.WriteLog(action, ex);
            // The error is logged at once, while BeginInvoke queues the message box on the UI
            // thread and returns without waiting; its text is action + "出错：" + the exception
            // message.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(action + "出错：" + ex.Message)));
        }
    }

    /// <summary>报表查询用的表名</summary>
    internal static class BaseTableName
    {
        public const string kp_tzd_glxx = "kp_tzd_glxx";
        public const string gxht = "gxht";
    }

    /// <summary>邮件附件等生成文件的目录设置</summary>
    internal class ConfigurationModel
    {
        public string DirectoryName { get; set; }
    }

    /// <summary>读取生成文件的目录设置：程序目录下的 Email 文件夹</summary>
    internal static class FormsDataOfflefix
    {
        public static object WPFGetConfigInfo()
        {
            // The path ends with a backslash, so callers can append a file name directly.
            return new ConfigurationModel { DirectoryName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Email") + "\\" };
        }
    }
}

namespace IxveTroform.Properties
{
    /// <summary>
    /// IxveTroform.Properties.Resources: the prompt texts the invoice-notice page reads; the resource file stands
    /// nowhere in the repository, so each text is written plainly from its name and its use.
    /// </summary>
    internal static class Resources
    {
        /// <summary>请选择一行</summary>
        public const string SearchALine = "请选择一行数据";
    }
}
