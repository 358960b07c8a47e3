/*
 * Exposes the screen's toolbar, grid and window actions as ICommand properties, each wrapping a
 * handler method of this view model. The product and cargo mode handlers reset the paging control
 * to page 1, set CargoOrProduct and, for cargo mode, pick DeclarationSorting from the system type,
 * a stored option and the active filter items. DeleteSelectedDeclarations turns the keys in
 * SelectedDC into quoted strings shaped by that same mode before handing them to the query object.
 * The rest are small static adapters over row helpers and setters for the WaitImg flag.
 */
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.ViewModel;
using TelriRix.Model;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        /// <summary>
        /// 货品模式点击命令
        /// </summary>
        public ICommand ProductStyleCommand => new RelayCommand<ETRIMP_PagingControlWPF>(OnProductStyleClick);

        /// <summary>
        /// 货物模式命令
        /// </summary>
        public ICommand CargoStyleCommand => new RelayCommand<ETRIMP_PagingControlWPF>(OnCargoStyleClick);

        /// <summary>
        /// 双击行
        /// </summary>
        public ICommand DataGridLeftDoubleClickProductCommand => new RelayCommand<ExCommandParameter>(HandleDataGridDoubleClick);

        /// <summary>
        /// Every command property is expression-bodied, so each read of it builds a new
        /// RelayCommand around the same handler.
        /// </summary>
        public ICommand DownloadLogCommand => new RelayCommand(ShowDownloadLog);

        /// <summary>
        /// 根据查询的指令字段投影为界面需要的VM类
        /// </summary>
        public ICommand PageCurrentChanged => new RelayCommand(QueryCargoOrProduct);

        public ICommand MatchingDocumentCommand => new RelayCommand(OpenFirstApplication);

        /// <summary>
        /// 发票
        /// </summary>
        public ICommand InvoiceCommand => new RelayCommand(OpenSecondApplication);

        /// <summary>
        /// 详情
        /// </summary>
        public ICommand DetailCommand => new RelayCommand(OpenThirdApplication);

        /// <summary>
        /// 打开应用程序
        /// </summary>
        public void OpenApplication(string appName)
        {
            // Any exception from starting the process is caught here and reported, so a bad path
            // never leaves this method as an exception.
            try
            {

                // The name is passed straight to Process.Start, so it can be an executable path or
                // anything else the process API accepts for a single string.
                Process.Start(appName);
            }
            catch (Exception ex)
            {
                // The failure is logged with the name plus a looked-up suffix, and a warning tip
                // naming the same program is then shown to the user.
                LogException(ex, appName + LookupString(25440));
                MetroMessageHelper.ShowWarnningTip("该报关单请联系管理员设置应用程序路径ns" + appName + " 目前无法打开");
            }
        }

        /// <summary>
        /// 报关报检单打印
        /// </summary>
        public ICommand BgdPrintBtnClick => new RelayCommand(OpenFormat);

        /// <summary>
        /// 设置透明度
        /// </summary>
        public ICommand BtnOption_OnClick => new RelayCommand(OpenOptionSettings);

        /// <summary>
        /// 放大缩小 窗口命令
        /// </summary>
        public ICommand BtnMax_Click => new RelayCommand<Window>(UpdateWindowState);

        /// <summary>
        /// 最小化 窗口命令
        /// </summary>
        public ICommand Button_Click_Min => new RelayCommand<Window>(MinimizeWindow);


        /// <summary>
        /// 数据确认
        /// </summary>
        public ICommand btnCheckData_Click => new RelayCommand(SelectAllChecks);

        /// <summary>
        /// 数据确认
        /// </summary>
        public ICommand btnDataConfirm_Click => new RelayCommand(ClearAllChecks);



        /// <summary>
        /// 设置关联系统
        /// </summary>
        public ICommand BtnRelation_OnClick => new RelayCommand(ShowAllocationRelations);

        public ICommand BtnDown_Click => new RelayCommand(HandleImportDownload);

        /// <summary>
        /// 调用应用程序 开始海关申报
        /// </summary>
        public ICommand BtnExport_OnClick => new RelayCommand(DataExport);

        /// <summary>
        /// 调用进出口代理申报软件
        /// </summary>
        public ICommand BtnReadInCommand => new RelayCommand(OpenReadInDialog);

        /// <summary>
        /// 数据查询
        /// </summary>
        public ICommand btnQuery_Click => new RelayCommand(ApplyQuery);

        /// <summary>
        /// 高级筛选
        /// </summary>
        public ICommand AdvancedFilterCommand => new RelayCommand(OpenAdvancedFilter);

        /// <summary>
        /// TextBlock 鼠标左击事件
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown => new RelayCommand<ExCommandParameter>(OnListBoxItemClick);

        /// <summary>
        /// DataGrid 排序
        /// </summary>
        public ICommand DataGridDeclaration_Sorting => new RelayCommand<ExCommandParameter>(OnSortingChanged);

        /// <summary>
        /// 清空筛选
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown => new RelayCommand(ResetFilters);

        /// <summary>
        /// 数据更新
        /// </summary>
        public RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated => new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(OnDeclarationCheckedChanged);

        /// <summary>
        /// 批量修改
        /// </summary>
        public ICommand btnBatchModifying_Click => new RelayCommand(OpenBatchModifyDialog);

        /// <summary>
        /// 批量标记
        /// </summary>
        public RelayCommand CheckAll => new RelayCommand(ApplyAllSelection);

        /// <summary>
        /// Tab切换
        /// </summary>
        public ICommand TabSelectCommand => new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(UpdateVisibilities);

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand BtnDeleteCommand => new RelayCommand(ConfirmAndExportSelected);

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand btnBgdQuery_Click => new RelayCommand<ExCommandParameter>(ApplyBgdNoQuery);

        /// <summary>
        /// 待单明细-下载模板
        /// </summary>
        public ICommand DownloadTemplateCommand => new RelayCommand(OpenDownloadTemplateWindow);

        /// <summary>
        /// 供审核人员使用
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDownCommand => new RelayCommand<ExCommandParameter>(AddSelectedListItem);

        public ICommand InfoDetectCommand => new RelayCommand(OpenInformationDetection);

        /// <summary>
        /// 刷新界面查询条件
        /// </summary>
        public ICommand BtnRefreshCommand => new RelayCommand(RefreshFilterAndList);

        /// <summary>
        /// 海关下载
        /// </summary>
        public ICommand AICustomsDLCommand => new RelayCommand(OpenXtaiDeclarationDownload);



        /// <summary>
        /// 上传
        /// </summary>
        public ICommand XtaiUploadingCommand => new RelayCommand(OpenXtaiUploadWindow);

        ////===============================================================================

        /// <summary>
        /// 货品模式表格
        /// </summary>
        /// <param name="e"></param>
        private void OnProductStyleClick(ETRIMP_PagingControlWPF e)
        {
            // Paging goes back to page 1 before the mode changes, so the new mode starts from its
            // first page rather than the page index left by the other mode.
            SetPagingCurrentPage(e, 1);

            CargoOrProduct = Model.Inquire.Product;
        }

        /// <summary>
        /// 货物模式表格
        /// </summary>
        /// <param name="e"></param>
        private void OnCargoStyleClick(ETRIMP_PagingControlWPF e)
        {
            SetPagingCurrentPage(e, 1);

            CargoOrProduct = Inquire.Cargo;

            // Outside the user declaration system type, cargo mode always sorts by GLZT and skips
            // the option and filter checks below.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.用户)
            {
                DeclarationSorting = "GLZT";
                return;
            }

            var xml = new OptionXmlCommon();

            var isCargoFilterDefaultPage = xml.GetOneNodeInnertext("IsCargoFilterDefaultPage");//程序默认设置默认筛和保留筛选条件
            // An empty option leaves filterActive at its earlier value. A non-empty value that is
            // not a boolean makes bool.TryParse write false, so for example "yes" turns the stored
            // filter off.
            if (!IsTextEmpty(isCargoFilterDefaultPage))
            {
                bool.TryParse(isCargoFilterDefaultPage, out filterActive);
            }

            if (filterActive)
            {
                DeclarationSorting = "GLZT";
                return;
            }

            // Counts the filter list items that match the query text. One match is enough to keep
            // GLZT sorting, and zero matches clear the sorting to an empty string.
            var count = ListBoxItems.Where(ContainsQueryText).Count();
            if (count > 0)//不为0，选择里筛选器
            {
                DeclarationSorting = "GLZT";
                return;
            }

            DeclarationSorting = "";
        }

        /// <summary>
        /// 删除选中的报关单
        /// </summary>
        private void DeleteSelectedDeclarations()
        {
            List<string> ldbhs;
            // Product mode sends a single element holding every key. For keys A and B the builder
            // becomes 'A','B', which loses its trailing comma and is wrapped again as ''A','B''.
            if (CargoOrProduct == Model.Inquire.Product)
            {
                ldbhs = new List<string>();
                StringBuilder ldbh = new StringBuilder();
                foreach (KeyValuePair<string, CustomsDeclarationForExport> item in SelectedDC)
                {
                    ldbh.Append($"'{item.Key}',");
                }

                if (ldbh.Length > 0)
                {
                    ldbhs.Add($"'{ldbh.ToString(0, ldbh.Length - 1)}'");
                }
                else
                {
                    // With nothing selected in product mode the method returns before any delete
                    // call.
                    return;
                }
            }
            else
            {
                // Cargo mode sends one element per key, for example 'A' and 'B' for keys A and B.
                // An empty selection here still calls the delete with an empty list.
                ldbhs = new List<string>();
                foreach (KeyValuePair<string, CustomsDeclarationForExport> item in SelectedDC)
                {
                    ldbhs.Add($"'{item.Key}'");
                }
            }
            customerDeclarationQuery.DeleteHwcksbData(ldbhs);
        }

        /// <summary>
        /// Refreshing this screen means running the query for whichever mode, cargo or product, is
        /// current.
        /// </summary>
        public override void RefreshUI()
        {
            CargoOrProductQuery();
        }

        private void ResetSelection()
        {
            // The select-all flag is cleared before the filter value is applied again.
            IsAllSelected = false;
            SetQtbFilterValue();
        }

        /// <summary>
        /// These static adapters take a row as object and forward to another helper, so each one
        /// fits a one-argument delegate and can be passed as a method group.
        /// </summary>
        private static bool IsDeclarationRow(object e)
        {
            return StringContains(GetItemShowText(e), LookupString(958));
        }

        private bool IsNotSelectedItem(ListBoxItemClickWPF e)
        {
            return e != currentItem;
        }

        private static string AsString(object e)
        {
            return GetItemShowText(e);
        }

        private static decimal ToDecimal(object e)
        {
            return GetYbAmount(e);
        }

        /// <summary>
        /// Despite its name this returns the declaration-selected test for the row. IsNotNull and
        /// IsNotNullValue below return the negation of the same test.
        /// </summary>
        private static bool IsDbNull(object e)
        {
            return IsDeclarationSelected(e);
        }

        /// <summary>
        /// This returns the same GetYbAmount value as ToDecimal. Its return type is a plain
        /// decimal.
        /// </summary>
        private static decimal ToNullableDecimal(object e)
        {
            return GetYbAmount(e);
        }

        private static bool ContainsHeaderKey(Dictionary<string, string> e)
        {
            return e.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }

        /// <summary>
        /// The dictionary is indexed directly, so a missing key throws. Check ContainsHeaderKey
        /// first.
        /// </summary>
        private static bool IsHeaderValueSet(Dictionary<string, string> e)
        {
            return e[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }

        private static bool IsEmptyValue(object e)
        {
            return IsWindowActive(e);
        }

        private static string ToText(object e)
        {
            // The value from GetBgdNo is cast to string, so a non-string value throws instead of
            // being converted.
            return (string)GetBgdNo(e);
        }

        private static bool IsCustomsCodeValid(object e)
        {
            // Both tests must pass, and the second runs only when the first succeeds. The
            // looked-up text must contain the row's CjType value, not the reverse.
            return IsStringEqual(GetYfType(e), LookupString(4828)) && StringContains(LookupString(25802), GetCjType(e));
        }

        private void StartQuery()
        {
            ExecuteQueryInBackground();
        }

        private void ShowWaitImage()
        {
            // WaitImg is the flag the view binds its busy image to. HideWaitImage and
            // ClearWaitImage both set it back to false in the same way.
            WaitImg = true;
        }

        private void HideWaitImage()
        {
            WaitImg = false;
        }

        private void ClearWaitImage()
        {
            WaitImg = false;
        }

        private static bool IsNotNull(object e)
        {
            return !IsDeclarationSelected(e);
        }

        private static bool IsNotNullValue(object e)
        {
            return !IsDeclarationSelected(e);
        }
    }
}
