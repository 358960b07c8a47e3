/*
 * Commands and lookup helpers for a risk-control tax data import view. A chosen file is loaded
 * into FileOpenData, either through ExcelDataReader or through OpenFile. The import runs CheckData
 * and then CreateFile in the background, and reports the static ErrorMsg when it finishes. Other
 * commands switch between the header and detail tabs, or confirm or close a dialog window. Each
 * Check method returns the first row of a code table whose given column matches a value.
 * GenHeadCode takes the last four characters of a stored procedure's result.
 */
using ElraDor.Helper;
using DradaZo;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using UTIL = ETRIMP_IntegrationPlatWPF.DeclarationCommonUtil;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Each get builds a new RelayCommand instance.
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // An empty or null path stops here with a prompt, and nothing is loaded.
                    LocalPath = Utility.FileHelper.OpenFileDialog("选择税收数据文件", 1);
                    if (string.IsNullOrEmpty(LocalPath))
                    {
                        AppMessageBox.ShowInfo("请选择文件路径", Application.Current.MainWindow);
                    }
                    else
                    {
                        string strFileExtName = System.IO.Path.GetExtension(LocalPath);
                        // The ExcelDataReader path is taken only when the extension is .xls in any
                        // letter case and the used range has more than 1048576 rows. Every other
                        // file, including .xlsx, goes to OpenFile.
                        if (".xls".Equals(strFileExtName, StringComparison.CurrentCultureIgnoreCase) && ExcelHelper.UsedRangeRowCount(LocalPath) > 1048576)
                        {
                            //如果文件大于104W，采用读取excel方式
                            DataTable dt = null;
                            var excelReader = new ExcelDataReader();
                            dt=excelReader.LoadDataTable(LocalPath,true);
                            this.FileOpenData = new DataView(dt);
                            if (this.FileOpenData != null)
                            {
                                // TotalCount and FileOpenPath are set only on this branch;
                                // OpenFile handles them for the other branch.
                                this.TotalCount = FileOpenData.Count;
                                this.FileOpenPath = LocalPath;
                            }
                        }
                        else
                        {
                            OpenFile(LocalPath);
                        }
                    }
                });
            }
        }

        public RelayCommand DataImportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The loading message is shown before the background work starts. Both
                    // completion callbacks clear it, so it never stays after success or failure.
                    OperMesg = "加载中...，请稍候";
                    UTIL.AsynExecute.Execute(() =>
                    {
                        // CheckData runs before CreateFile. Success is then judged only by whether
                        // the static ErrorMsg is empty, not by an exception.
                        CheckData();
                        CreateFile();
                    },
                  () =>
                  {
                      OperMesg = string.Empty;
                      if (string.IsNullOrEmpty(RCDataImportViewModel.ErrorMsg))
                          AppMessageBox.ShowInfo("导入成功", Application.Current.MainWindow);
                      else
                          MessageBox.Show(RCDataImportViewModel.ErrorMsg);
                  }, (ex) =>
                  {
                      // An exception from either step ends up here and shows only its message.
                      OperMesg = string.Empty;
                      AppMessageBox.ShowInfo(ex.Message, Application.Current.MainWindow);
                  });
                });
            }
        }

        /// <summary>
        /// An empty name returns false with an empty msg, so callers cannot tell it apart from a
        /// success by msg alone. A name with no match returns false with an error msg. A match
        /// returns true with the first matching row.
        /// </summary>
        public bool CheckWs(DataTable dt, string nsrmc, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            if (string.IsNullOrEmpty(nsrmc))
            {
                dr = null;
                return false;
            }
            // string.Equals(object) is true only when the cell holds a string with the same
            // characters. A DBNull or numeric cell never matches.
            var rows = dt.AsEnumerable().Where(t => nsrmc.Equals(t[WsKey])).ToList();
            if (rows != null && rows.Count() > 0)
            {
                dr = rows.First();
            }
            else
            {
                msg = "未找到此网商-" + nsrmc + "编码值";
                dr = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same lookup as CheckWs, but on the PAY_MODE_CODE_18 column.
        /// </summary>
        public bool CheckCjfs(DataTable dt, string cjfs, out string msg, out DataRow dr)
        {
            if (string.IsNullOrEmpty(cjfs))
            {
                msg = string.Empty;
                dr = null;
                return false;
            }
            var rows = dt.AsEnumerable().Where(t => cjfs.Equals(t["PAY_MODE_CODE_18"])).ToList();
            if (rows != null && rows.Count() > 0)
            {
                msg = string.Empty;
                dr = rows.First();
            }
            else
            {
                msg = "未找到此成交方式" + cjfs + "编码值";
                dr = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same lookup, on the DECLARE_CODE_32 column.
        /// </summary>
        public bool CheckJhfs(DataTable dt, string jhfscode, out string msg, out DataRow dr)
        {
            if (string.IsNullOrEmpty(jhfscode))
            {
                msg = string.Empty;
                dr = null;
                return false;
            }
            var rows = dt.AsEnumerable().Where(t => jhfscode.Equals(t["DECLARE_CODE_32"])).ToList();
            if (rows != null && rows.Count() > 0)
            {
                msg = string.Empty;
                dr = rows.First();
            }
            else
            {
                msg = "未找到此进出岛方式" + jhfscode + "编码值";
                dr = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same lookup, on the DECLARE_KIND_8 column.
        /// </summary>
        public bool CheckBnsh(DataTable dt, string bnshcode, out string msg, out DataRow dr)
        {
            if (string.IsNullOrEmpty(bnshcode))
            {
                msg = string.Empty;
                dr = null;
                return false;
            }
            var rows = dt.AsEnumerable().Where(t => bnshcode.Equals(t["DECLARE_KIND_8"])).ToList();
            if (rows != null && rows.Count() > 0)
            {
                msg = string.Empty;
                dr = rows.First();
            }
            else
            {
                msg = "未找到此币制代码" + bnshcode + "编码值";
                dr = null;
                return false;
            }
            return true;
        }

        private string GenHeadCode(string firstValue, string secondValue, string thirdValue)
        {
            // Null arguments become empty strings, and single quotes are doubled so each value
            // stays inside its SQL string literal.
            object obj = _riskControlBiz.GetTempTaxHeadCode(string.Format("exec proc_create_pre_implement '{0}','{1}','{2}'",
                (firstValue ?? string.Empty).Replace("'", "''"),
                (secondValue ?? string.Empty).Replace("'", "''"),
                (thirdValue ?? string.Empty).Replace("'", "''")));
            if (obj != null && obj.ToString().Length > 0)
            {
                // A result of four or fewer characters gives "0000". For example, "1234" gives
                // "0000", while "AB12345" gives "2345".
                if (obj.ToString().Length <= 4)
                {
                    return "0000";
                }
                else
                {
                    return obj.ToString().Substring(obj.ToString().Length - 4, 4).ToString();
                }
            }
            return "0000";
        }

        public RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Tab 1 is the detail view. The grid is enabled before the details are loaded.
                    TabIndex = 1;
                    IsEnabledGrid = true;
                    GetDetail();
                });
            }
        }

        public RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Tab 0 is the header view. The grid is disabled, and the header data is
                    // reloaded.
                    TabIndex = 0;
                    IsEnabledGrid = false;
                    GetHeader();
                });
            }
        }

        public ICommand BtnOkCommand
        {
            get
            {
                // The command parameter is passed to GenerateQtag as the owning Window.
                return new RelayCommand<Window>((window) => GenerateQtag(window));
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CloseWindow);
            }
        }
    }
}
