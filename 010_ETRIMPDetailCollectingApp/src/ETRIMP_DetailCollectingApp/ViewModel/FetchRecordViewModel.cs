/*
 * Exports the records a user has checked to an Excel file and shows where the file went.
 * FetchRecordData stores the selection, the source table, the table name and the declare
 * year-month, and sets the prompt text. SubmitCommand resolves a dated export folder through
 * GetDataExportPath, then runs Export on a background task guarded by IsTask. Export stamps the
 * year-month onto each record, turns the records into a table shaped like the source table, and
 * writes it through ExcelHelper. It then clears the selection and opens the fly panel showing the
 * result path.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using TorvoNix;
using WelveLio;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class FetchRecordViewModel:ObservableObject
    {
        #region 变量
        /// <summary>
        /// Set by GetDataExportPath to the dated folder, then overwritten by Export with the path
        /// that DataOutput returns.
        /// </summary>
        private string dataExportPath;  //数据导出路径
        private string dataExportPathText;  //数据导出路径
        private ExcelHelper excelHelper;
        private bool flyPanelIsOpen;
        /// <summary>
        /// True while an export task runs, so SubmitCommandExecute ignores repeated clicks.
        /// </summary>
        public bool IsTask;
        /// <summary>
        /// Table whose layout ToDesignateTable uses to shape the exported rows.
        /// </summary>
        private DataTable SourceDataTable;
        private ObservableCollection<Selected> selectedData;
        /// <summary>
        /// Expected as yyyyMM, because Export appends "01" and parses the result with "yyyyMMdd";
        /// empty means no declare month.
        /// </summary>
        public string sb_ym;
        private string fetchTextPoint;
        
        private string tableName;
        #endregion
        #region 属性
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
        //数据导出路径
        public string DataExportPath
        {
            get
            {
                return dataExportPath;
            }
            set
            {
                dataExportPath = value;
                RaisePropertyChanged("DataExportPath");
            }
        }
        //数据导出路径
        public string DataExportPathText
        {
            get
            {
                return dataExportPathText;
            }
            set
            {
                dataExportPathText = value;
                RaisePropertyChanged("DataExportPathText");
            }
        }
        //Excel类实例
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created once from whatever dataExportPath holds at first access; later path
                // changes do not rebuild the cached instance.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(dataExportPath);
                }
                return excelHelper;
            }
            set
            {
                excelHelper = value;
            }
        }
        //取数据飞出来的界面展开
        public bool FlyPanelIsOpen
        {
            get
            {
                return flyPanelIsOpen;
            }
            set
            {
                flyPanelIsOpen = value;
                RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        //取数据
        public string FetchTextPoint
        {
            get
            {
                return fetchTextPoint;
            }
            set
            {
                fetchTextPoint = value;
                RaisePropertyChanged("FetchTextPoint");
            }
        }
        #endregion

        /// <summary>
        /// 获取导出数据
        /// </summary>
        /// <param name="selectData">勾选数据</param>
        /// <param name="dt">数据源</param>
        /// <param name="tableName">表名</param>
        /// <param name="sbym">申报年月</param>
        public void FetchRecordData(ObservableCollection<Selected> selectData, DataTable dt, string tableName, string sbym)
        {
            //拿到勾选的数据
            selectedData = selectData;
            // Kept as the same collection reference the caller passed, so the Clear in Export also
            // empties the caller's collection.
            SourceDataTable = dt;
            this.TableName = tableName;
            sb_ym = sbym;
            FetchTextPoint = string.Format("已选择{0}条数据，请选择导出路径。", selectedData.Count);
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        public void Export()
        {
            //导出到Excel的数据
            DataTable targetTable = new DataTable();
            // The declare system type decides the concrete record class: hwck_ba for the customs
            // type and ckba_info otherwise. Each cast throws InvalidCastException if a record is
            // of the other class.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
            {
                foreach (Selected xwCkbaHeader in selectedData)
                {
                    if (!string.IsNullOrEmpty(sb_ym))
                    {
                        ((hwck_ba)xwCkbaHeader).sb_ym = sb_ym;
                        ((hwck_ba)xwCkbaHeader).sb_date = DateTime.ParseExact(sb_ym + "01", "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                        ((hwck_ba)xwCkbaHeader).ba_date = DateTime.ParseExact(sb_ym + "01", "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
                // Records are converted only after the dates are stamped, so the stamped values
                // reach the exported rows.
                targetTable = new DataBizLogic().ToDesignateTable<Selected>(selectedData.ToList(), SourceDataTable);
            }
            else
            {
                //插入时间
                foreach (Selected wmCkbaInfo in selectedData)
                {
                    // For example, sb_ym "202403" becomes "20240301", so sb_date and ba_date are
                    // both set to 1 March 2024.
                    if (!string.IsNullOrEmpty(sb_ym))
                    {
                        ((ckba_info)wmCkbaInfo).sb_ym = sb_ym;
                        ((ckba_info)wmCkbaInfo).sb_date = DateTime.ParseExact(sb_ym + "01", "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                        ((ckba_info)wmCkbaInfo).ba_date = DateTime.ParseExact(sb_ym + "01", "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
                targetTable = new DataBizLogic().ToDesignateTable<Selected>(selectedData.ToList(), SourceDataTable);
            }

            // With no year-month, the records are left unstamped and these three columns are
            // blanked. The target table must contain GDS, MEMO and VERIFY, or the indexer throws.
            if (string.IsNullOrEmpty(sb_ym))
            {
                //未指定申报年月时清空以下列
                foreach (DataRow item in targetTable.Rows)
                {
                    item["GDS"] = "";
                    item["MEMO"] = "";
                    item["VERIFY"] = "";
                }
            }
            #region 导出数据
            // TableName is passed through to DataOutput, and its returned path is what the fly
            // panel displays and what the open-directory command later uses.
            dataExportPath = ExcelHelper.DataOutput(targetTable, TableName, true);
            // Clearing the selection means a second Export without a new FetchRecordData call
            // exports no records.
            selectedData.Clear();
            FlyPanelIsOpen = true;
            DataExportPathText = dataExportPath;
            #endregion
        }

        //获得导出路径
        public string GetDataExportPath()
        {
            try
            {
                CommonXmlManager commXml = new CommonXmlManager();  //相关路径配置
                // The configured root may or may not end with a backslash; both forms below lead
                // to the same dated folder.
                string strExpotPath = (string)commXml.GetExportPath();
                string fullPath;
                if (string.IsNullOrEmpty(strExpotPath))
                {
                    // An empty string tells SubmitCommandExecute to stop. The exception path
                    // returns null, which is treated the same way.
                    return "";
                }

                // For example, a root of C:\Export on 1 March 2024 gives the suffix \20240301 and
                // the folder C:\Export\20240301.
                string strSuffix = "\\" + DateTime.Now.ToString("yyyyMMdd");
                //已是当天的目录则直接使用
                if (strExpotPath.EndsWith(strSuffix))
                {
                    // A root that already ends in today's folder is returned as is, without
                    // checking that it exists.
                    dataExportPath = strExpotPath;
                    return strExpotPath;
                }
                if (strExpotPath.EndsWith("\\"))
                {
                    fullPath = strExpotPath + DateTime.Now.ToString("yyyyMMdd");
                }
                else
                {
                    fullPath = strExpotPath + strSuffix;
                }
                //目录不存在时需要创建
                if (!Directory.Exists(fullPath))
                {
                    DirectoryInfo Path = new DirectoryInfo(fullPath);
                    Path.Create();
                }
                dataExportPath = fullPath;
                return fullPath;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        #region 命令
        public ICommand SubmitCommand//确认导出
        {
            get
            {
                return new RelayCommand<Window>(SubmitCommandExecute);
            }
        }
        private void SubmitCommandExecute(Window window)
        {
            try
            {
                // IsTask is set only inside the task, so this check blocks a click only once an
                // earlier task has started running.
                if (IsTask)
                {
                    return;
                }
                // Besides the check, this call also sets dataExportPath, which ExcelHelper uses if
                // it is first created during Export.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                //执行保存Excel操作
                Task taskSave = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    IsTask = true;
                    try
                    {
                        Export();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                    finally
                    {
                        // Reset in finally so a failed export does not leave further submits
                        // blocked.
                        IsTask = false;
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Covers a failure to start the task, so the flag is not left set.
                IsTask = false;
            }
        }

        public ICommand ExportDriectoryOpen
        {
            get
            {
                // Each get builds a new command instance; the command has no CanExecute state to
                // share between instances.
                return new RelayCommand(ExportDriectoryOpenExecute);
            }
        }
        //打开导出目录
        private void ExportDriectoryOpenExecute()
        {
            // Opens the path last set by Export or by GetDataExportPath.
            ExcelHelper.OpenExcelFiles(DataExportPath);
        }
        #endregion
        //取消按钮
        public ICommand FinishedCommand
        {
            get
            {
                // Setting DialogResult closes a window shown with ShowDialog and reports false to
                // the caller; a null window is ignored.
                return new RelayCommand<Window>(
                    w => { if (w != null) { w.DialogResult = false; } });
            }
        }
        /// <summary>
        /// Starts with empty values and an empty selection, so Export before FetchRecordData has no
        /// records to write.
        /// </summary>
        public FetchRecordViewModel()
        {
            sb_ym = string.Empty;
            dataExportPath = string.Empty;
            dataExportPathText = string.Empty;
            fetchTextPoint = "";
            selectedData = new ObservableCollection<Selected>();
            SourceDataTable = new DataTable();
        }
    }
}
