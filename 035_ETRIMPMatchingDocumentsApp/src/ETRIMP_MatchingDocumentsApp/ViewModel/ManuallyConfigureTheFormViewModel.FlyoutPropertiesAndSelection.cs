/*
 * Holds the flyout, export and date-range state of the manual form-matching view, and the
 * selection and refresh logic for its customs-declaration (Bgd) and invoice (Fp) lists. Each
 * property setter stores its value and raises a change notification under the property's name, so
 * bound views update. SetFpOnline chooses which prepared invoice collection FpCollectionNew points
 * to. Refresh and the two select-all methods change the selection flags on the visible items. The
 * two SelectedCollection methods merge those flags into the accumulated collections
 * BgdAllCollection and invoices2, keyed by ckbgd_ID and InvoiceNumbe. Refresh and
 * InvokeOnUiThreadSafely2 hand the actual loading to a task started through StartTaskAction.
 */
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配单ViewBodel
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel: ObservableObject
    {
        /// <summary>
        /// 预科自定配单结果弹窗
        /// </summary>
        public bool IsOpenFlyOutZdpdResult
        {
            get { return isOpenFlyOutZdpdResult; }
            set
            {
                isOpenFlyOutZdpdResult = value;
                // None of these setters compare the old and new values, so assigning the same
                // value still raises the notification.
                this.RaisePropertyChanged("IsOpenFlyOutZdpdResult");
            }
        }

        /// <summary>
        /// 预科自定配单结果导出弹窗
        /// </summary>
        public bool IsOpenFlyOutZdpdExportResult
        {
            get { return isOpenFlyOutZdpdExportResult; }
            set
            {
                isOpenFlyOutZdpdExportResult = value;
                this.RaisePropertyChanged("IsOpenFlyOutZdpdExportResult");
            }
        }

        /// <summary>
        /// 预科自定配单结果导出的状态（成功/失败）
        /// </summary>
        public string ExportStatus
        {
            get { return exportStatus; }
            set
            {
                exportStatus = value;
                this.RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// 预科自定配单结果导出弹窗文本内容
        /// </summary>
        public string ExportText
        {
            get { return CkpWabtrTW; }
            set
            {
                // The value is kept in the field CkpWabtrTW, so code that writes that field
                // directly skips the ExportText notification.
                CkpWabtrTW = value;
                this.RaisePropertyChanged("ExportText");
            }
        }

        /// <summary>
        /// 预科自定配单结果导出->打开文件路径
        /// </summary>
        public string OpenExcelPath
        {
            get { return openExcelPath; }
            set
            {
                openExcelPath = value;
                this.RaisePropertyChanged("OpenExcelPath");
            }
        }

        /// <summary>
        /// 控制加载成功与失败图片的显示/隐藏
        /// </summary>
        public Visibility ResultPic
        {
            get { return resultPic; }
            set
            {
                resultPic = value;
                this.RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 控制预科自定配单导出提示区的显示/隐藏
        /// </summary>
        public Visibility ZdpdExportVisibility
        {
            get { return ddpdVisibility; }
            set
            {
                ddpdVisibility = value;
                this.RaisePropertyChanged("ZdpdExportVisibility");
            }
        }

        /// <summary>
        /// 控制预科自定配单导出GYS命令行的托运人名称GYS权限
        /// </summary>
        public bool IsEnableClick
        {
            get { return isDdpdLoaded; }
            set
            {
                isDdpdLoaded = value;
                this.RaisePropertyChanged("IsEnableClick");
            }
        }

        /// <summary>
        /// 预科自定配单结果导出->导出路径文本
        /// </summary>
        public string ExportDriectoryText
        {
            get { return ddpdRemark; }
            set
            {
                ddpdRemark = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        public Visibility GYSCommandVisibility
        {
            get { return _gYSCommandVisibility; }

            set
            {
                _gYSCommandVisibility = value;
                this.RaisePropertyChanged("GYSCommandVisibility");

            }
        }

        /// <summary>
        /// 报关单日期开始
        /// </summary>
        public string SDateText
        {
            get { return declarationPeriod; }

            set
            {
                declarationPeriod = value;
                this.RaisePropertyChanged("SDateText");

            }
        }

        /// <summary>
        /// 报关单日期结束
        /// </summary>
        public string EDateText
        {
            get { return RangeEnd; }
            set
            {
                RangeEnd = value;
                this.RaisePropertyChanged("EDateText");
            }
        }

        /// <summary>
        /// 导入Excel加载Excel数据所要显示的文本信息
        /// </summary>
        public string LoadText
        {
            get { return exportSearchText; }
            set
            {
                exportSearchText = value;
                this.RaisePropertyChanged("LoadText");
            }
        }

        /// <summary>
        /// 导入路径所输入的信息
        /// </summary>
        public string BrowseDataImportPathText
        {
            get { return browseDataImportPathText; }
            set
            {
                browseDataImportPathText = value;
                this.RaisePropertyChanged("BrowseDataImportPathText");
            }
        }

        /// <summary>
        /// 报关单列表
        /// </summary>
        public List<String> BgdExportCollection
        {
            get { return bgdExportList; }
            set
            {
                // Only replacing the list raises a notification; adding to or removing from the
                // existing List<String> in place does not.
                bgdExportList = value;
                this.RaisePropertyChanged("BgdExportCollection");
            }
        }

        /// <summary>
        /// 在线保理通 发票集合刷新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFpOnline()
        {
            try
            {
                // Outside this declaration way the method does nothing, and FpCollectionNew keeps
                // whatever it referred to before.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.在线申报)
                {
                    // Batch mode selects the Dbts collection, otherwise the Zyck collection;
                    // FpCollectionNew is repointed, not filled.
                    if (isBatchMode)
                    {
                        FpCollectionNew = FpCollectionNewDbts;
                    }
                    else
                    {
                        FpCollectionNew = FpCollectionNewZyck;
                    }

                    // This check runs after the batch choice, so the Zdpd collection overrides it
                    // whenever the current entity type is 自动配单. The null test keeps a null
                    // instance from being passed to GetCurrentEntityType.
                    if (MatchingDocumentsViewModel.instance != null && GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
                    {
                        FpCollectionNew = FpCollectionNewZdpd;
                    }
                }
            }
            catch (Exception exp)
            {
                // The exception is only logged, so a failure partway through leaves
                // FpCollectionNew at its last assigned collection.
                LogException(exp, "在线保理通 -- 配置表单 -- 发票集合刷新出错：");
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            // Both lists are flagged for refresh and both pagers are reset to page 1 before the
            // load is started, so the reload covers both lists from their first page.
            IsBgdRefreshNeeded = true;
            IsFpRefreshNeeded = true;

            PageCurrentBgd = 1;
            PageCurrentFp = 1;

            // The load runs on a started task, so Refresh returns without waiting for the data.
            InvokeOnUiThread();
        }

        /// <summary>
        /// 全选/取消全选报关单
        /// </summary>
        /// <param name="bl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethodBgd(bool bl)
        {
            try
            {
                if (BgdCollection != null)
                {
                    // ToList takes a snapshot and sets Selected on every item currently in
                    // BgdCollection. Selecting all does not add anything to BgdAllCollection; that
                    // happens in SelectedCollectionBgd.
                    BgdCollection.ToList().ForEach(p => p.Selected = bl);
                }

                if (!bl)
                {
                    // Deselecting all also empties the accumulated BgdAllCollection, including
                    // entries that are not in the current BgdCollection.
                    ClearExports(BgdAllCollection);
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, so the caller cannot tell whether any
                // flags were changed.
                WriteToConsole(ex);
            }
        }


        /// <summary>
        /// 全选/取消全选发票
        /// </summary>
        /// <param name="bl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethodFp(bool bl)
        {
            try
            {
                if (FpCollection != null)
                {
                    // Same snapshot approach as the customs-declaration version, using IsSelected
                    // on the invoices.
                    FpCollection.ToList().ForEach(p => p.IsSelected = bl);
                }

                if (!bl)
                {
                    // On deselect the accumulated invoices2 collection is emptied through
                    // ClearInvoices.
                    ClearInvoices(invoices2);
                }
            }
            catch (Exception ex)
            {
                WriteToConsole(ex);
            }
        }

        /// <summary>
        /// 选中单个报关单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedCollectionBgd()
        {
            //选中报关单
            if (exportDeclarations.Count > 0)
            {
                // Each declaration in exportDeclarations is matched against BgdAllCollection by
                // ckbgd_ID. Example: the accumulated IDs are A and B, and exportDeclarations holds
                // B unselected and C selected; B is removed, C is added, and the result is A and
                // C.
                foreach (Entities.CustomsDeclaration.CustomsDeclarationForExport item in exportDeclarations)
                {
                    int count = BgdAllCollection.Count(p => p.ckbgd_ID== item.ckbgd_ID);

                    // An item that is not yet accumulated is added only if it is selected. An item
                    // that is already present and still selected is not added again.
                    if (count <= 0)
                    {
                        if (item.Selected)//判断是否选中
                        {
                            BgdAllCollection.Add(item);
                        }
                    }
                    else if (!item.Selected)
                    {
                        // Only the first entry with the matching ID is removed. Afterwards the
                        // collection is rebuilt from the entries whose Selected flag is still
                        // true, which also drops any accumulated entries deselected elsewhere.
                        BgdAllCollection.Remove(BgdAllCollection.Where(p => p.ckbgd_ID == item.ckbgd_ID).ToList().First());
                    }
                }
            }

            // 排除掉取消选中的报关单
            this.BgdAllCollection = new ObservableCollection<Entities.CustomsDeclaration.CustomsDeclarationForExport>(BgdAllCollection.Where(p => p.Selected));
        }

        /// <summary>
        /// 选中单个发票
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedCollectionFp()
        {
            // This is the invoice counterpart of SelectedCollectionBgd. It merges invoices into
            // invoices2 by InvoiceNumbe, adding newly selected invoices and removing the first
            // match of each deselected one.
            if (invoices.Count > 0)
            {
                foreach (var item in invoices)
                {
                    int count = invoices2.Count(p => p.InvoiceNumbe == item.InvoiceNumbe);

                    if (count <= 0)
                    {
                        if (item.IsSelected)
                        {
                            invoices2.Add(item);
                        }
                    }
                    else if (!item.IsSelected)
                    {
                        // After the loop, invoices2 is reassigned directly as a field to a new
                        // collection holding only the selected invoices.
                        invoices2.Remove(invoices2.Where(p => p.InvoiceNumbe == item.InvoiceNumbe).ToList().First());
                    }
                }
            }

            // 排除掉取消选中的发票
            invoices2 = new ObservableCollection<Entities.MatchingDocuments.Invoice>(invoices2.Where(p => p.IsSelected));
        }

        /// <summary>
        /// 后台任务加载数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeOnUiThread()
        {
            // LoadAllData runs through StartTaskAction, using the factory from GetTaskFactory,
            // rather than on the calling thread.
            Action action = LoadAllData;
            StartTaskAction(GetTaskFactory(), action);
        }

        /// <summary>
        /// Starts ReloadBgdData the same way. If the calls in the try block throw, ClearImgWaitFlag
        /// is queued onto the application dispatcher with BeginInvoke and the exception is written
        /// to the console.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeOnUiThreadSafely2()
        {
            try
            {
                Action action = ReloadBgdData;

                StartTaskAction(GetTaskFactory(), action);
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    ClearImgWaitFlag();
                }), new object[0]);
                WriteToConsole(ex);
            }
        }
    }
}
