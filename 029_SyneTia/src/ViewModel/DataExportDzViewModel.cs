/*
 * Exports a caller-supplied list of metering-device records to an Excel file inside a per-day
 * folder, and exposes bindable status text and dialog commands. A caller passes either a shyd_fk
 * or a dzydfk_info collection plus a template DataTable to WPF_DataExport, which sorts the
 * records, sets the count text and calls Export. Export resolves the dated folder, then runs
 * DataExportProcess as a separate task; it copies the records into an empty clone of the template
 * via ToDesignateTable and hands the table to ExcelHelper.DataOutput. A continuation then
 * publishes exportPath and opens the flyout. exportPath is shared state: first the folder, then
 * whatever string DataExport returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DetailEntities.SC;
using ETRIMP_Common;
using WelveLio;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    public class DataExportDzViewModel : ObservableObject
    {
        /// <summary>
        /// Set by GetDataExportPath to the dated folder, then replaced by DataExport's return
        /// value; read by the lazy ExcelHelper getter and by ExportDriectoryOpen.
        /// </summary>
        private string exportPath = string.Empty;

        private string numDoubtfulPoint = "";

        private string tipsText = "";

        private bool isOpenFlyOpenFiles;

        private string _exportDriectoryText = "";

        private Visibility _dataGridVisibility;

        private string _exportStatus = "正在导出,请稍候...";

        private ObservableCollection<shyd_fk> _MDTExportFKCollection;

        private ObservableCollection<dzydfk_info> _DZExportFKCollection;

        private ExcelHelper excelHelper;

        private bool _isEnableClick = true;

        private System.Data.DataTable _TempTable;
        public void DataExportVM()
        {
        }

        public ObservableCollection<shyd_fk> MDTExportFKCollection
        {
            get
            {
                return _MDTExportFKCollection;
            }
            set
            {
                _MDTExportFKCollection = value;
            }
        }

        public ObservableCollection<dzydfk_info> DZExportFKCollection
        {
            get
            {
                return _DZExportFKCollection;
            }
            set
            {
                _DZExportFKCollection = value;
            }
        }

        public System.Data.DataTable TempTable
        {
            get
            {
                return _TempTable;
            }
            set
            {
                _TempTable = value;
            }
        }

        public ExcelHelper ExcelHelper
        {
            get
            {
                // The helper is built once, from the exportPath current at first access; later
                // changes to exportPath do not reach an existing helper.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(exportPath);
                }
                return excelHelper;
            }
            set { excelHelper = value; }
        }
        public string NumDoubtfulPoint
        {
            get { return numDoubtfulPoint; }
            set
            {
                numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }
        public string TipsText
        {
            get { return tipsText; }
            set
            {
                tipsText = value;
                RaisePropertyChanged("TipsText");
            }
        }
        public bool IsOpenFlyOpenFiles
        {
            get { return isOpenFlyOpenFiles; }
            set
            {
                isOpenFlyOpenFiles = value;
                RaisePropertyChanged("IsOpenFlyOpenFiles");
            }
        }
        public string ExportDriectoryText
        {
            get { return this._exportDriectoryText; }
            set
            {
                this._exportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// Backed by _dataGridVisibility; DataExport sets it to Collapsed when the export throws.
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return this._dataGridVisibility;
            }
            set
            {
                this._dataGridVisibility = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        public string ExportStatus
        {
            get
            {
                return this._exportStatus;
            }
            set
            {
                this._exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// DataExport sets this to false after a failed export.
        /// </summary>
        public bool IsEnableClick
        {
            get { return _isEnableClick; }
            set
            {
                _isEnableClick = value;
                RaisePropertyChanged("IsEnableClick");
            }
        }

        /// <summary>
        /// WPF上用于导出查询结果
        /// </summary>
        public void WPF_DataExport(ObservableCollection<shyd_fk> selectForExports, System.Data.DataTable tempTable)
        {
            // OrderBy produces a sorted copy, so the caller's collection keeps its order; the
            // count shown comes from the original, which has the same number of items.
            MDTExportFKCollection = new ObservableCollection<shyd_fk>(selectForExports.OrderBy(e => e.sb_no));
            TempTable = tempTable;
            NumDoubtfulPoint = "符合条件的计量装置:" + selectForExports.Count + "套";
            TipsText = this.NumDoubtfulPoint;
            this.Export();
        }

        /// <summary>
        /// WPF上用于导出查询结果
        /// </summary>
        public void WPF_DataExport(ObservableCollection<dzydfk_info> selectForExports, System.Data.DataTable tempTable)
        {
            // Only DZExportFKCollection is set here, but DataExport still uses
            // MDTExportFKCollection whenever that is non-null, so an earlier MDT call on this
            // instance takes priority.
            DZExportFKCollection = new ObservableCollection<dzydfk_info>(selectForExports.OrderBy(e => e.sb_no));
            TempTable = tempTable;
            NumDoubtfulPoint = "符合条件的计量装置:" + selectForExports.Count + "套";
            TipsText = this.NumDoubtfulPoint;
            this.Export();
        }

        public string DataExport()
        {
            try
            {
                DataTable tempTable;
                // Clone copies the template's columns without its rows, so the caller's TempTable
                // is never filled.
                if (MDTExportFKCollection != null)
                {
                    tempTable = this.ToDesignateTable(MDTExportFKCollection.ToList(), TempTable.Clone());
                }
                else
                {
                    tempTable = this.ToDesignateTable(DZExportFKCollection.ToList(), TempTable.Clone());
                }

                // The table filled here is an empty copy of the TempTable passed in by the caller,
                // so it carries the caller's column layout.
                return ExcelHelper.DataOutput(tempTable, "档案反馈.xls", true);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DataExport");
                this.ResultPic = System.Windows.Visibility.Collapsed;
                this.IsEnableClick = false;
                ExportStatus = "导出错误";
                // An exception whose message contains the word for memory returns the
                // out-of-memory tip; any other failure returns the general error tip.
                if (ex.Message.Contains("内存"))
                {
                    return GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    return GlobalSystemParam.ErrTipsText;
                }
            }
        }

        public string GetDataExportPath()
        {
            try
            {
                string exportRootPath = new CommonXmlManager().GetExportPath();

                if (string.IsNullOrEmpty(exportRootPath))
                {
                    return "";
                }
                else
                {
                    // For example, a configured root of D:\Export becomes D:\Export\ followed by
                    // today's date in yyyy-MM-dd form.
                    string dateDirectory = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                    // A root that already ends in today's folder is used as is, and no existence
                    // check or Create is done for it.
                    if (exportRootPath.EndsWith(dateDirectory))
                    {
                        this.exportPath = exportRootPath;
                        return exportRootPath;
                    }

                    string pathDirectory;
                    // Appending the bare date here avoids a doubled backslash when the root
                    // already ends in one.
                    if (exportRootPath.EndsWith("\\"))
                    {
                        pathDirectory = exportRootPath + DateTime.Now.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        pathDirectory = exportRootPath + dateDirectory;
                    }

                    if (!Directory.Exists(pathDirectory))
                    {
                        var dir = new DirectoryInfo(pathDirectory);
                        dir.Create();
                    }
                    this.exportPath = pathDirectory;
                    return pathDirectory;
                }
            }
            catch (Exception ex)
            {
                // Any failure yields null, which Export treats like an empty path and skips the
                // export.
                Console.WriteLine(ex);
                return null;
            }
        }

        private void DataExportProcess()
        {
            this.exportPath = DataExport();
        }

        /// <summary>
        /// Properties are read once from the first element's runtime type and reused for every row.
        /// Only properties whose name matches a column are copied; the rest are ignored. An empty
        /// list returns the table with no rows added.
        /// </summary>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            if (list.Count > 0)
            {
                PropertyInfo[] pitem = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow drItem = designateTable.NewRow();
                    foreach (PropertyInfo item in pitem)
                    {
                        if (designateTable.Columns.Contains(item.Name))
                        {
                            object obj = item.GetValue(list[i], null);
                            drItem[item.Name] = obj;
                        }
                        // Only properties typed exactly DateTime match here; a nullable DateTime
                        // has the type name Nullable`1 and keeps its raw value. Matching dates are
                        // overwritten as yyyy-MM-dd strings, so the template column must accept a
                        // string.
                        if (designateTable.Columns.Contains(item.Name) && item.PropertyType.Name == "DateTime")
                        {
                            DateTime times = Convert.ToDateTime(item.GetValue(list[i], null));
                            drItem[item.Name] = (object)times.ToString("yyyy-MM-dd");
                        }
                    }
                    designateTable.Rows.Add(drItem);
                }
            }

            return designateTable;
        }

        /// <summary>
        /// Exceptions inside the task never reach this catch; DataExport handles its own failures
        /// and reports them through its return value.
        /// </summary>
        public void Export()
        {
            Task t = null;
            try
            {
                if (string.IsNullOrEmpty(this.GetDataExportPath()))
                {
                    return;
                }
                else
                {
                    // Running the export as a task lets Export return before the file is written.
                    t = Task.Factory.StartNew(() =>
                    {
                        this.DataExportProcess();
                    });
                    // The continuation runs once the task ends, whether or not the export
                    // succeeded. It shows exportPath, which by then may hold an error tip rather
                    // than a path.
                    t.ContinueWith(r =>
                    {
                        ExportDriectoryText = exportPath;
                        IsOpenFlyOpenFiles = true;

                    });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public ICommand DataOutCommand
        {
            get
            {
                // A new command is built on every read. Each run re-exports the collections and
                // template already stored on this instance.
                return new RelayCommand(() =>
                {
                    Export();
                });
            }
        }

        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand<Window>(e =>

                {
                    // Opens whatever exportPath holds at that moment, then closes a dialog window
                    // by setting DialogResult to false.
                    ExcelHelper.OpenExcelFiles(exportPath);
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }

                });
            }
        }

        public ICommand FinishCommand
        {
            get
            {
                // Setting DialogResult closes a window shown with ShowDialog; a null window
                // parameter is ignored.
                return new RelayCommand<Window>(e => { if (e != null) { e.DialogResult = false; } });
            }
        }
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // Behaves the same as FinishCommand, but is typed as RelayCommand<Window> rather
                // than ICommand.
                return new RelayCommand<Window>(e => { if (e != null) { e.DialogResult = false; } });
            }
        }




    }

  
}
