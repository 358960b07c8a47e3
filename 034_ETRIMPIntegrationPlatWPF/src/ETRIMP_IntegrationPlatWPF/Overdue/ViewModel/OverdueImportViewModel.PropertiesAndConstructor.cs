/*
 * Backs the WPF overdue-import dialog: bindable properties drive visibility and status text, and
 * the CurrentTag setter picks the table names and panels for the kind of import. The user picks a
 * file, and ImportDataFile loads lookup dictionaries once, then runs the import on a reused
 * BackgroundWorker whose DoWork handler is Pnq6NuGsRmq. Errors collect in the shared StringBuilder
 * r0u6imB1E6p, and ImportWorkerCompleted reads it, along with the row counters t046i5tvgmT and
 * yXZ6i7lwDpa. On success it shows a lower-right popup and closes the dialog.
 */
using Microsoft.Win32;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        /// Each setter stores the value and raises PropertyChanged with no equality check, so
        /// assigning the same value still notifies the bindings.
        /// </summary>
        public bool IsConver
        {
            get { return quG6iGnC1cv; }
            set { quG6iGnC1cv = value; RaisePropertyChanged("IsConver"); }
        }
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return hSY6ioPcORY; }
            set { hSY6ioPcORY = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        public System.Windows.Visibility LbViewVisibility
        {
            get { return yu16isU7oAD; }
            set { yu16isU7oAD = value; RaisePropertyChanged("LbViewVisibility"); }
        }
        public bool IsConverVisible
        {
            get { return c8H6ieL7khO; }
            set { c8H6ieL7khO = value; RaisePropertyChanged("IsConverVisible"); }
        }
        public System.Windows.Visibility IsCheckVisibility
        {
            get { return Xfh6i3swMiu; }
            set { Xfh6i3swMiu = value; RaisePropertyChanged("IsCheckVisibility"); }
        }
        public string CurrentTag
        {
            get { return T3A6iDksH5c; }
            set
            {
                // The field is stored first, even for null or unrecognised tags; in those cases
                // the table names and visibility flags keep their previous values.
                T3A6iDksH5c = value;
                if (value != null)
                {
                    // Each case sets the pair hVa6iPUoJY4 / drT6i0A2F0J used for this import kind.
                    // Some cases toggle IsConverVisible and the rest collapse IsCheckVisibility;
                    // no case makes IsCheckVisibility visible again.
                    switch (value)
                    {
                        // These values match the constructor defaults, so a view that never sets
                        // CurrentTag behaves like a DataImport.
                        case "DataImport":
                            IsConverVisible = true;
                            hVa6iPUoJY4 = "单据已删除："; drT6i0A2F0J = "YwbTable0";
                            break;
                        case "TypeImport":
                            IsConverVisible = true;
                            hVa6iPUoJY4 = "SbTable1"; drT6i0A2F0J = "YwbTable1";
                            break;
                        case "StatusImport":
                            IsCheckVisibility = System.Windows.Visibility.Collapsed;
                            hVa6iPUoJY4 = "SbTable2"; drT6i0A2F0J = "YwbTable2";
                            break;
                        case "ImportTag3":
                            IsConverVisible = false;
                            hVa6iPUoJY4 = "SbTable3"; drT6i0A2F0J = "YwbTable3";
                            break;
                        case "ImportTag4":
                            IsConverVisible = false;
                            hVa6iPUoJY4 = "SbTable4"; drT6i0A2F0J = "YwbTable4";
                            break;
                        case "ImportTag5":
                            IsCheckVisibility = System.Windows.Visibility.Collapsed;
                            hVa6iPUoJY4 = "SbTable5"; drT6i0A2F0J = "YwbTable5";
                            break;
                        case "ImportTag6":
                            IsCheckVisibility = System.Windows.Visibility.Collapsed;
                            hVa6iPUoJY4 = "SbTable6"; drT6i0A2F0J = "YwbTable6";
                            break;
                        case "ImportTag7":
                            IsCheckVisibility = System.Windows.Visibility.Collapsed;
                            hVa6iPUoJY4 = "SbTable7"; drT6i0A2F0J = "YwbTable7";
                            break;
                    }
                }
            }
        }
        public string ErrowText { get { return dvr6iInkofD; } set { dvr6iInkofD = value; RaisePropertyChanged("ErrowText"); } }
        public string FilePath
        {
            get { return xS16ifh6iB8; }
            set { xS16ifh6iB8 = value; RaisePropertyChanged("FilePath"); }
        }
        public System.Windows.Visibility ImportErrowVisibility
        {
            get { return KGB6ilM89hJ; }
            set { KGB6ilM89hJ = value; RaisePropertyChanged("ImportErrowVisibility"); }
        }

        public bool FlyImportResultIsOpen
        {
            get { return XSq6irD3m3V; }
            set
            {
                this.XSq6irD3m3V = value;
                this.RaisePropertyChanged("FlyImportResultIsOpen");
            }
        }
        public bool FlyImportErrowIsOpen
        {
            get { return Dpi6iuZrOc4; }
            set
            {
                this.Dpi6iuZrOc4 = value;
                this.RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }
        public bool IsDataImportDelete
        {
            get { return VJS6ihlLlNF; }
            set
            {
                this.VJS6ihlLlNF = value;
                this.RaisePropertyChanged("IsDataImportDelete");
            }
        }
        public String ImportDataRowsMsg // 导入提示信息
        {
            get { return tlM6iVDuM7M; }
            set
            {
                tlM6iVDuM7M = value;
                this.RaisePropertyChanged("ImportDataRowsMsg");
            }
        }
        #region 方法构造
        public OverdueImportViewModel()
        {
            KGB6ilM89hJ = Visibility.Collapsed;
            // Kbq6igQ22Pb is true only when the global declaration-system version equals the 外网版
            // enum value.
            Kbq6igQ22Pb = CommonEnum.DeclareSystemType.外网版 == GlobalSystemParam.CurrentSBVersionType;
            c8H6ieL7khO = true;
            bYx6iL1GoZc = new List<string>();
            // Hidden rather than Collapsed keeps the progress bar's layout space reserved while it
            // is not shown.
            hSY6ioPcORY = Visibility.Hidden;
            r0u6imB1E6p = new StringBuilder();
            Yxf6iEWiyED = new OverDueLogic();
            LBL6ivjMLC6 = new Dictionary<string, DataTable>();
            WH76iKiwfqc = new List<string>();
            hVa6iPUoJY4 = "单据已删除：";
            drT6i0A2F0J = "YwbTable0";
            rwk6idgAjqP = new BatchModifying();
            // Starts as a one-element array holding an empty string, not as an empty array.
            hRW6ibM9m7J = new string[] { "" };
        }
        #endregion
        #region 方法
        /// <summary>
        /// 选择数据文件
        /// </summary>
        private void SelectDataFile()
        {
            ErrowText = "";
            // Any file type is accepted and only one file can be picked; the content is checked
            // later by the import worker.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            dialog.Multiselect = false;
            // FilePath is cleared before the dialog opens, so cancelling leaves it empty rather
            // than keeping the previous choice.
            FilePath = "";
            if (dialog.ShowDialog() == true)
            {
                FilePath = dialog.FileName;
            }
            else if (!String.IsNullOrEmpty(FilePath))
            {
                ErrowText = ""; ImportErrowVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 导入数据
        /// </summary>
        private void ImportDataFile()
        {
            // Both lookup dictionaries are fetched from OverDueLogic only on the first import and
            // are then reused for the life of this view model.
            if (Uwe6iXHjZuv == null)
            {
                Uwe6iXHjZuv = Yxf6iEWiyED.GetDzTypeDic();
            }
            if (aMd6i4aJqSr == null)
            {
                aMd6i4aJqSr = Yxf6iEWiyED.GetYqyyDic();
            }
            // The list of fields to skip is fetched again on every import, because it depends on
            // the current tag's value.
            WH76iKiwfqc = OverdueViewModel.instance.IsNotImportField(T3A6iDksH5c);
            if (pBK6iOXgctW == null)
            {
                // The worker is created and wired once. Creating it again on every call would
                // attach duplicate handlers to a new worker and lose the IsBusy guard below.
                pBK6iOXgctW = new BackgroundWorker();
                pBK6iOXgctW.WorkerReportsProgress = true;
                pBK6iOXgctW.WorkerSupportsCancellation = true;
                pBK6iOXgctW.DoWork += new DoWorkEventHandler(Pnq6NuGsRmq);
                pBK6iOXgctW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImportWorkerCompleted);
            }
            // A second click while an import runs is ignored instead of throwing, because
            // RunWorkerAsync on a busy worker raises InvalidOperationException.
            if (pBK6iOXgctW.IsBusy)
            {
                return;
            }
            // The error buffer is emptied before starting, so the completion handler sees only
            // this run's messages.
            r0u6imB1E6p.Clear();
            ErrowText = string.Empty;
            ImportErrowVisibility = System.Windows.Visibility.Collapsed;
            pBK6iOXgctW.RunWorkerAsync();
        }

        /// <summary>
        /// 执行导入到数据库操作
        /// </summary>
        private void ImportWorkerCompleted(object d, RunWorkerCompletedEventArgs e)
        {
            // If DoWorkStop was raised, the flag is reset for the next run and nothing else
            // happens: the progress bar, messages and window stay as they are.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            ProgressBarVisibility = Visibility.Hidden;

            #region 导入成功 or 失败，右下角显示导入结果窗口
            // Any text collected in r0u6imB1E6p counts as failure. It is shown in the error panel,
            // and the method returns before the popup or DialogResult, so the dialog stays open.
            if (r0u6imB1E6p.Length > 0)
            {
                ErrowText = r0u6imB1E6p.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            if (yXZ6i7lwDpa > 0)
            {
                // The success count is total minus skipped rows; for example, t046i5tvgmT = 100
                // and yXZ6i7lwDpa = 3 gives 97 imported and 3 not imported.
                this.ImportDataRowsMsg = string.Format("{0}条数据导入成功！《{1}》条有认定类型错误数据未导入！", t046i5tvgmT - yXZ6i7lwDpa, yXZ6i7lwDpa);
            }
            else//导入成功
            {
                this.ImportDataRowsMsg = string.Format("导入成功！(导入行数：{0})", t046i5tvgmT);
            }

            WinLowerRightMsg lowerRightMsgWindow = new WinLowerRightMsg(true);
            // The popup's DataContext is cast straight to LowerRightMsgViewModel, so that window
            // must set such a view model in its constructor.
            LowerRightMsgViewModel resultModel = (LowerRightMsgViewModel)lowerRightMsgWindow.DataContext;
            resultModel.Title = "导入信息";
            resultModel.MsgType = "ImportResult";
            resultModel.Content = ImportDataRowsMsg;
            resultModel.ShowCloseButton = false;
            lowerRightMsgWindow.Show();
            #endregion

            // In WPF, setting DialogResult closes a window opened with ShowDialog and throws if
            // the window was not shown modally.
            ThisWindow.DialogResult = true;
        }
        #endregion
    }
}
