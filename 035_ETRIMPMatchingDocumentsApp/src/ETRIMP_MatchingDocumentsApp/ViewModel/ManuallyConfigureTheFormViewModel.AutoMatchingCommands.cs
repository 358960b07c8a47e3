/*
 * Partial view-model code for the matching form: command properties that wrap handler methods, a
 * worker-thread entry for matching, Excel export of error rows and unmatched book codes, creation
 * of a timestamped export folder, and import of declaration codes from a chosen Excel file. The
 * matching worker runs LoadMatchingData off the UI thread, so its state resets and export results
 * are pushed back through the application Dispatcher. The export folder path from
 * GetDataExportPath is stored in excelFilePath, which the lazily built ExcelHelper reads. Import
 * reads whatever file BrowseDataImportPath last put in BrowseDataImportPathText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using Entities;
using Entities.MatchingDocuments;
using ZalraRel;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {

        #region 属性

        #region 撤销匹配
        /// <summary>
        /// 重置非保税匹配状态
        /// </summary>
        private void ResetZdpdState()
        {
            // Returns the matching screen to its starting state: it closes both result flyouts and
            // the wait flyout, empties the collections, and sets the matching type back to
            // MTS_ZDPD_ZD. ThreadZdpd sends this to the Dispatcher and does not call it directly
            // from the worker thread.
            IsOpenFlyOutZdpdResult = false;
            IsOpenFlyOutZdpdExportResult = false;
            ExportDetailssZdpd.Clear();
            ImportDetailssZdpd.Clear();
            CollectionNew.Clear();
            ZdpdErrorData.Clear();
            Hhcblist.Clear();
            // Both match counters restart at zero, so totals from an earlier run do not carry into
            // the next one.
            ypdCount = 0;
            ddpdCount = 0;
            IsOpenFlyOutWait = false;
            SumValuesMatching = "";
            TheCurrentMatchingType = MatchingType.MTS_ZDPD_ZD;
        }

        /// <summary>
        /// 撤销匹配
        /// </summary>
        public ICommand CancelZdpdCommand
        {
            // Each read of these command properties builds a new RelayCommand, and the command
            // parameter must be a Window.
            get { return new RelayCommand<Window>(ResetSubmitState); }
        }
        #endregion 撤销匹配

        /// <summary>
        /// CheckedNew列数据源
        /// </summary>
        public ICommand DataGridDeclaration_SourceUpdatedZdpd
        {
            get { return new RelayCommand(UpdateAllSelectedState); }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAllZdpd
        {
            get { return new RelayCommand(StartNewImageLoad); }
        }

        /// <summary>
        /// 进入报关单序号 && 进入报关单商品项号 Event
        /// </summary>
        public ICommand BgdErrorTextChangedCommand
        {
            get { return new RelayCommand(ValidateBgdInput); }
        }

        /// <summary>
        /// 进入非保序号 && 进入非保商品项号 Event
        /// </summary>
        public ICommand FpErrorTextChangedCommand
        {
            get { return new RelayCommand(ValidateFpInput); }
        }

        /// <summary>
        /// 非保与保税匹配按钮
        /// </summary>
        public ICommand BtnZdpdCompanyCommand
        {
            get
            {
                // The Action delegate is created once and kept in btnZdpdCompanyAction, but each
                // read still wraps it in a new RelayCommand.
                if (btnZdpdCompanyAction == null)
                    btnZdpdCompanyAction = new Action(OpenSupplierMaintainWindow);
                return new RelayCommand(btnZdpdCompanyAction);
            }
        }



        /// <summary>
        /// 非保税匹配非保税进口导出按钮
        /// </summary>
        public ICommand ZNPDSucceedCommand
        {
            get { return new RelayCommand<MetroWindow>(InitializeWindowAndThread); }
        }

        /// <summary>
        /// 放弃非保税进口匹配
        /// </summary>
        public ICommand ZNPDCancelCommand
        {
            get { return new RelayCommand<Window>(CancelAndClose); }
        }

        /// <summary>
        /// 立即处理后的取消按钮
        /// </summary>
        public ICommand FinishedCommand
        {
            get { return new RelayCommand<Window>(CloseIfNoNewItems); }
        }


        /// <summary>
        /// 匹配多线程
        /// </summary>
        /// <param name="th"></param>
        public void ThreadZdpd(object th)
        {
            // The parameter is typed object so it fits a thread start routine, and it must be a
            // MetroWindow or the cast throws. Only ThreadAbortException is caught here, so any
            // other exception from LoadMatchingData leaves this method.
            try
            {
                LoadMatchingData((MetroWindow)th);
            }
            catch (ThreadAbortException) //线程强制关闭
            {
                // Dispatcher.Invoke is synchronous, so the aborting thread waits until the
                // UI-thread reset has finished.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ResetZdpdState));
            }
        }

        /// <summary>
        /// 浏览导入文件路径
        /// </summary>
        public ICommand BrowseDataImportPathCommand
        {
            // CanBrowseDataImportPath always returns true, so the browse command is always
            // enabled.
            get { return new RelayCommand(BrowseDataImportPath, CanBrowseDataImportPath); }
        }


        /// <summary>
        /// 非保税进口导出
        /// </summary>
        public ICommand ZDPDExportCommand
        {
            get { return new RelayCommand<Window>(ShowExportFlyout); }
        }

        /// <summary>
        /// 非保税打开文件导出
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get { return new RelayCommand<Window>(ExportToDirectory); }
        }


        /// <summary>
        /// 取消导出
        /// </summary>
        public ICommand ExportCancelCommand
        {
            get { return new RelayCommand<Window>(HandleExportCancel); }
        }

        /// <summary>
        /// 继续导出
        /// </summary>
        public ICommand ContinueCommand
        {
            get { return new RelayCommand(ResetAutoEvent); }
        }
        /// <summary>
        /// 非保税进口导出打开文件所在文件夹
        /// </summary>
        public ICommand ExportDriectoryOpenExport
        {
            get { return new RelayCommand<Window>(WatchTheFile); }
        }

        /// <summary>
        /// The helper is built only on first read, using excelFilePath as it is at that moment. A
        /// later change to excelFilePath, for example by GetDataExportPath, does not reach an
        /// existing instance unless the setter replaces it.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (null == excelHelper)
                    excelHelper = new ExcelHelper(excelFilePath);
                return excelHelper;
            }
            set { excelHelper = value; }
        }

        public ExcelHelper ExcelHelpers
        {
            get
            {
                // Unlike ExcelHelper, this builds a new helper on every read from the current
                // browseDataImportPathText and overwrites excelImportHelper, so Import always
                // reads the most recently browsed file.
                excelImportHelper = new ExcelHelper(browseDataImportPathText);
                return excelImportHelper;
            }
        }

        #endregion 属性

        #region 生成报关单明细Excel

        /// <summary>
        /// 生成报关单明细Excel
        /// </summary>
        private void ExportZdpdErrors()
        {
            try
            {
                // Builds a three-column table, one row per entry in ZdpdErrorData, writes it to
                // Excel, and hands the output location to exportState to apply on the UI thread.
                ExportStatusUpdater2 exportState = new ExportStatusUpdater2();
                exportState.Owner = this;
                DataTable dtExport = new DataTable();
                DataColumn dcDeclarationCode = new DataColumn();
                dcDeclarationCode.ColumnName = "bgdCode";
                dcDeclarationCode.Caption = "报关单号";
                dtExport.Columns.Add(dcDeclarationCode);
                DataColumn Column1 = new DataColumn();
                Column1.ColumnName = "bgdSerialNo";
                Column1.Caption = "序号";
                dtExport.Columns.Add(Column1);
                DataColumn dcCollect = new DataColumn();
                dcCollect.ColumnName = "价格因素";
                dcCollect.Caption = "价格因素";
                dtExport.Columns.Add(dcCollect);
                foreach (MatchingModifyNewModel entity in ZdpdErrorData)
                {
                    DataRow dataRow = dtExport.NewRow();
                    // When there is an item number, it is joined to the declaration number with a
                    // hyphen: bgd_no "A1" with spxh "3" gives "A1-3". Otherwise the declaration
                    // number is used alone.
                    if (!string.IsNullOrEmpty(entity.Bgd.spxh))
                    {
                        dataRow[dcDeclarationCode.ColumnName] = entity.Bgd.bgd_no + "-" + entity.Bgd.spxh;
                    }
                    else
                    {
                        dataRow[dcDeclarationCode.ColumnName] = entity.Bgd.bgd_no;//报关单号
                    }
                    // The column captioned as the serial number is filled from ht_no.
                    dataRow[Column1.ColumnName] = entity.Bgd.ht_no;
                    dataRow[dcCollect.ColumnName] = entity.ErrorReason;
                    dtExport.Rows.Add(dataRow);
                }
                dtExport.TableName = "exportlist";
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dtExport);
                // The return value of DataOutput is cast to string. A non-string result throws
                // here and goes to the catch block.
                exportState.ExportDirectory = (string)ExcelHelper.DataOutput(dataSet, "报关单匹配错误", true);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(exportState.ApplyExportState));
            }
            catch (Exception exception)
            {
                // On any failure the export state is reset on the UI thread, and the exception is
                // logged under the tag "ExportZbgd".
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ResetExportState));
                CommonFunctions.WriteExceptionLog(exception, "ExportZbgd");
            }
        }

        #endregion 生成报关单明细Excel

        #region 生成保税底账明细Excel

        /// <summary>
        /// 生成保税底账明细Excel
        /// </summary>
        private void ExportStringList(IEnumerable<string> obj)
        {
            try
            {
                // Writes one row per string in obj to a single book-number column. An empty
                // sequence gives a table with no data rows.
                ExportStringListState exportState = new ExportStringListState();
                exportState.Owner = this;
                DataTable dtExport = new DataTable();
                DataColumn dcDeclarationCode = new DataColumn();
                dcDeclarationCode.ColumnName = "bsdzdInBookID";
                dcDeclarationCode.Caption = "保税账册编号";
                dtExport.Columns.Add(dcDeclarationCode);
                foreach (string str in obj)
                {
                    DataRow dataRow = dtExport.NewRow();
                    dataRow[dcDeclarationCode.ColumnName] = str;
                    dtExport.Rows.Add(dataRow);
                }
                dtExport.TableName = "exportlist";
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dtExport);
                // Unlike ExportZdpdErrors, the DataOutput result is assigned without a cast.
                exportState.ExcelPath = ExcelHelper.DataOutput(dataSet, "保税账册编号匹配不到非保税账册编号", true);

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(exportState.ApplyExcelPath));
            }
            catch (Exception err)
            {
                // On failure the stored Excel path is cleared on the UI thread, and the error is
                // logged under "ExportZbsdzd".
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ClearOpenExcelPath));
                CommonFunctions.WriteExceptionLog(err, "ExportZbsdzd");
            }
        }

        #endregion 生成保税底账明细Excel

        #region 生成路径

        /// <summary>
        /// 生成文件导出路径及名称
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            // Returns "" when no export path is configured and null when any step throws, so
            // callers must handle both cases.
            try
            {
                ETRIMP_Common.CommonXmlManager commonXmlManager = new ETRIMP_Common.CommonXmlManager();

                string _DataExportPath = commonXmlManager.GetLongDataExportPath();

                if (string.IsNullOrEmpty(_DataExportPath))
                {
                    return "";
                }

                // The timestamp pattern begins with a space, so the folder name is a space
                // followed by year_month_day_hourminutesecond.
                string _tempDirecotry = "\\" + System.DateTime.Now.ToString(" yyyy_MM_dd_HHmmss");

                // A configured path that already ends with the current second's folder is reused
                // without creating anything. Because DateTime.Now is read again on each call, this
                // matches only within the same second.
                if (_DataExportPath.EndsWith(_tempDirecotry))
                {
                    excelFilePath = _DataExportPath;
                    return _DataExportPath;
                }

                string _fullExportDirecotry;
                // If the path ends in a backslash, only the timestamped name is appended.
                // Otherwise the backslash is added first, so both forms give the same kind of
                // folder path.
                if (_DataExportPath.EndsWith("\\"))
                {
                    _fullExportDirecotry = _DataExportPath + System.DateTime.Now.ToString(" yyyy_MM_dd_HHmmss");
                }
                else
                {
                    _fullExportDirecotry = _DataExportPath + _tempDirecotry;
                }

                // The folder is created only if it does not exist. excelFilePath is then set so
                // later exports can target it.
                if (!Directory.Exists(_fullExportDirecotry))
                {
                    DirectoryInfo _directoryInfo = new DirectoryInfo(_fullExportDirecotry);
                    _directoryInfo.Create();
                }

                excelFilePath = _fullExportDirecotry;
                return _fullExportDirecotry;
            }
            catch (Exception err)
            {
                // Any exception is written to the console and swallowed, so the caller sees null.
                Console.WriteLine(err);
                return null;
            }
        }

        #endregion 生成路径

        #region 浏览导入文件路径

        /// <summary>
        /// 浏览导入文件路径
        /// </summary>
        private void BrowseDataImportPath()
        {
            // The user picks a single file, with the filter text taken from the localized
            // "Excel2007Files" resource. Cancelling the dialog clears BrowseDataImportPathText
            // instead of keeping the earlier choice.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Filter = "Excel2007Files".UILanguage();
            if (dialog.ShowDialog() == true)
            { BrowseDataImportPathText = dialog.FileName; }
            else { BrowseDataImportPathText = ""; }
        }

        /// <summary>
        /// 浏览导入文件路径是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanBrowseDataImportPath()
        {
            return true;
        }
        #endregion 浏览导入文件路径

        #region 导入报关单序号和报关单商品序号/商品项号
        /// <summary>
        /// 导入报关单序号和报关单商品序号/商品项号
        /// </summary>
        /// <returns></returns>
        public bool Import()
        {
            try
            {
                // The collection is cleared before reading, so a failed import leaves it empty or
                // only partly filled, and Import returns false.
                BgdExportCollection.Clear();

                using (DataSet set = (DataSet)ExcelHelpers.ExcelImport(""))
                {
                    // Only the first table is read. Rows whose dcBgdCode is null or empty are
                    // skipped, and duplicate codes are added again. A missing dcBgdCode column
                    // throws and is caught below.
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        if ((row["dcBgdCode"] == null) || string.IsNullOrEmpty(row["dcBgdCode"].ToString()))
                        {
                            continue;
                        }
                        BgdExportCollection.Add(row["dcBgdCode"].ToString());
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "@@Async_15错误@@");

                return false;
            }
        }
        #endregion
        #region 找出当前待匹配
        /// <summary>
        /// 找出当前待匹配
        /// </summary>
        /// <returns></returns>
        private bool IsMatchingCandidate2(MatchingModifyNewModel entity)
        {
            // Matches rows that share the reference declaration number and whose IsldlpNoOnlyOne
            // flag is false. IsMatchingCandidateForCheck applies the same test.
            return entity.Bgd.bgd_no == ReferenceModel.Bgd.bgd_no && !entity.Bgd.IsldlpNoOnlyOne;
        }
        #endregion
        #region 找出当前待匹配且给半一单和半二单数据赋值
        /// <summary>
        /// 给当前待匹配数据赋值
        /// </summary>
        private void ApplySelectedItemValues(MatchingModifyNewModel entity)
        {
            // Copies both goods-type fields from the selected grid row onto entity, so
            // DgvSelectedItemBgd must be set before this is used.
            entity.Bgd.hwlxcode = DgvSelectedItemBgd.Bgd.hwlxcode;
            entity.Bgd.hwlx = DgvSelectedItemBgd.Bgd.hwlx;
        }
        #endregion
        #region 找出当前匹配
        /// <summary>
        /// 找出当前匹配
        /// </summary>
        /// <returns></returns>
        private bool IsMatchingCandidateForCheck(MatchingModifyNewModel entity)
        {
            return entity.Bgd.bgd_no == ReferenceModel.Bgd.bgd_no && !entity.Bgd.IsldlpNoOnlyOne;
        }
        #endregion
        /// <summary>
        /// True when the value, converted by SafeString, differs from the localized "All" resource
        /// text.
        /// </summary>
        private static bool IsNotNamedRow(object obj)
        {
            return (ConvertUtil.SafeString(obj) != UIResourceManager.GetString("All"));
        }
        private static bool IsNotTaggedRow(object obj)
        {
            // Treats the "All" resource as a comma-delimited list and returns false only when the
            // value appears wrapped in commas inside it. For example, if the resource were
            // ",a,b,", the value "a" gives false and "c" gives true.
            return !UIResourceManager.GetString("All").Contains("," + ConvertUtil.SafeString(obj) + ",");
        }
    }
}
