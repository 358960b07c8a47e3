/*
 * Handles the import dialog's commands and its starting state. The constructor sets the panels
 * hidden or collapsed, creates empty caches and collections, and sets two flags to true. Each
 * command property builds a new RelayCommand every time it is read and routes to a private
 * handler. DataImport refuses to start while the worker is busy or an input is missing, and
 * otherwise shows progress and calls ImportData. Cancel and skip both stop a busy worker and close
 * the window with DialogResult false, and skip then reloads base data through
 * PIMVerificationViewModel.instance.
 */
using ElraDor.Helper;
using TalviFen;
using Entities.SC.PIMVerificationEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Text;

namespace DalraRex.ViewModel
{
    /// <summary>
    ///文件导入ViewModel
    /// </summary>
    public partial class DataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Every field gets a starting value here, including two separate BizLogic instances and an
        /// empty string for FeedBackMaxSb_no, so the commands and GetMessage start from a known
        /// state.
        /// </summary>
        public DataImportViewModel()
        {
            k2QvN2P4qC = new BizLogic();
            ilovBS6D3n = new string[] { "核放单", "出区核放单" };//Excel文件单证类型(核放单、出区核放单)
            cPlvzPlIpv = Visibility.Hidden;
            entityNames = new List<string>();
            cDF9Y6jw0d = Visibility.Collapsed;
            ErrorBuilder = new StringBuilder();
            nf59I2kfFO = Visibility.Collapsed;
            partRowCache = new Dictionary<string, DataRow>();
            tFN9F56EKc = true;
            Lh495rNdoo = new BizLogic();
            IuN9bXUaoV = true;
            hfs97imO3I = Visibility.Collapsed;
            EVc9qlIw4y = new ObservableCollection<jltz_info>();
            FeedBackMaxSb_no = "";
        }

        /// <summary>
        /// Builds a text block by appending fixed tags and values in a fixed order. A new Guid is
        /// taken on each call, so two calls never return the same text. Any exception is caught and
        /// an empty string is returned. Example: with Consignee "" the fixed consignee message goes
        /// where the year tag would be, and the Officer and Consignee tags are still appended
        /// afterwards.
        /// </summary>
        private string GetMessage(jltz_info jltz)
        {


            try
            {
                StringBuilder strMessage = new StringBuilder();

                strMessage.Append("【FHD信息】");
                strMessage.Append("<ConsignerData pkeyguid=\"" + Guid.NewGuid() + "\" \\>");
                strMessage.Append("<ConsigneeData pkeyguid=\"" + Sb_ym + "\" \\>");
                strMessage.Append("<ConsigneeData pkeyguid=\"" + FeedBackMaxSb_no + "\" \\>");
                // The year element is added only when a consignee is present. When Consignee is
                // null or empty, the fixed text "收货人不能为空!" is appended instead.
                if (jltz.Consignee != null && jltz.Consignee != string.Empty)
                {
                    strMessage.Append("<ConsigneeData pkeyguid=\"" + year + "\" \\>");
                }
                else
                {
                    strMessage.Append("收货人不能为空!");
                }
                strMessage.Append("<ConsigneeData pkeyguid=\"" + jltz.Officer + "\" \\>");
                strMessage.Append("<ConsigneeData pkeyguid=\"" + jltz.Consignee + "<ConsigneeData pkeyguid=\"");
                strMessage.Append("【Excel信息】");


                return strMessage.ToString();

            }

            catch (Exception ex)
            {

            }
            return "";

        }
        #region 属性

        /// <summary>
        /// The command calls into PIMVerificationViewModel.instance, so that static instance must
        /// be set before the command runs.
        /// </summary>
        public ElraDor.Helper.RelayCommand CommandDownloadTemplate
        {
            get
            {
                return new RelayCommand(() => PIMVerificationViewModel.instance.DownloadImportExcelModel());
            }
        }
        /// <summary>
        /// 打开导入文件
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                // A new command object is returned on each read, so bindings that read the
                // property twice get two separate instances.
                return new RelayCommand(() => Find());
            }
        }

        public RelayCommand DataImportCommand
        {
            get
            {
                return new RelayCommand(DataImport);
            }
        }
        /// <summary>
        /// 点击查看详细的数据的执行方法
        /// </summary>
        /// <returns></returns>
        public RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(DetailMouseClickCommand);
            }
        }

        /// <summary>
        /// 关闭详细的数据的执行方法
        /// </summary>
        /// <returns></returns>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(BackDetailsMouseClickCommands);
            }
        }

        /// <summary>
        /// A null window is ignored. Otherwise setting DialogResult to true closes a window opened
        /// with ShowDialog and reports acceptance to its caller.
        /// </summary>
        public ICommand BtnOkCommand { get { return new RelayCommand<Window>(s => { if (s != null) { s.DialogResult = true; } }); } }

        /// <summary>
        /// 导入取消命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelImportData);
            }
        }

        /// <summary>
        /// 导入跳过命令
        /// </summary>
        public RelayCommand<Window> CommandSkip
        {
            get
            {
                return new RelayCommand<Window>(CommandSkipEvent);
            }
        }
        /// <summary>
        /// 保存报文命令
        /// </summary>
        public ICommand BtnJltzCommand
        {
            get
            {
                return new RelayCommand<Window>(InfomationSave);
            }
        }

        public ICommand TextChangedCommand
        {
            get
            {
                return new RelayCommand(TextChangedEvent);
            }
        }


        #endregion

        #region 方法

        /// <summary>
        ///进口清单材料申报表导入
        /// </summary>
        private void DataImport()
        {
            // Re-entry guard: a second click while the worker is still running does nothing.
            if (ImportWorker != null && ImportWorker.IsBusy)
            {
                return;
            }
            // Both a file path and an entity name are needed. The warning label is shown only when
            // the entity name is missing, so a missing path on its own returns with no visible
            // change.
            if (string.IsNullOrEmpty(FilePath) || string.IsNullOrEmpty(SelectedEntityName))
            {
                if (string.IsNullOrEmpty(SelectedEntityName))
                {
                    LbViewVisibility = Visibility.Visible;
                }
                return;
            }
            // The label is hidden and the progress bar shown before the work starts, so the UI
            // already reflects a running import while ImportData starts the worker.
            LbViewVisibility = Visibility.Hidden;
            ProgressBarVisibility = Visibility.Visible;
            ImportData();
        }
        /// <summary>
        ///显示详细错误信息
        /// </summary>
        private void DetailMouseClickCommand()
        {
            FlyImportErrowIsOpen = true;
        }
        /// <summary>
        ///隐藏详细错误信息
        /// </summary>
        private void BackDetailsMouseClickCommands()
        {
            FlyImportErrowIsOpen = false;
        }
        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="param"></param>
        private void CancelImportData(Window param)
        {
            // CancelAsync only signals a cancellation request, so DoWorkStop is also set as a flag
            // the import can read. Nothing happens when there is no worker or it is idle.
            if (ImportWorker != null)
            {
                if (ImportWorker.IsBusy)
                {
                    ImportWorker.CancelAsync();
                    DoWorkStop = true;
                }
            }
            // The window closes with false even when no import was running.
            if (param != null)
            {
                param.DialogResult = false;
            }
        }
        /// <summary>
        /// 跳过按钮点击事件
        /// </summary>
        /// <param name="param"></param>
        private void CommandSkipEvent(Window param)
        {
            // Same stop steps as CancelImportData, so skip also stops a running import before
            // going on.
            if (ImportWorker != null)
            {
                if (ImportWorker.IsBusy)
                {
                    ImportWorker.CancelAsync();
                    DoWorkStop = true;
                }
            }
            if (param != null)
            {
                param.DialogResult = false;
            }
            //合同批量导入加载基础参数数据暂时为弹框进行loading通知。
            PIMVerificationViewModel.instance.WinOpenLoading_UseResource("");
            // Runs after the loading notice is opened, so the notice is already on screen while
            // base data loads. Null is passed as the command parameter.
            PIMVerificationViewModel.instance.LoadBaseDataCommand.Execute(null);
        }

        /// <summary>
        /// 单个编辑底账备案信息保存
        /// </summary>
        private void InfomationSave(Window param)
        {
            // The import button is disabled and progress shown only while InsertJlsb runs. Both
            // are restored on success and on failure, so an exception never leaves the button
            // disabled. The error is shown with the "导入数据失败：" prefix.
            try
            {
                JltzImportEnable = false;
                ProgressBarVisibility = Visibility.Visible;
                InsertJlsb(param);
                JltzImportEnable = true;
                ProgressBarVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                JltzImportEnable = true;
                ProgressBarVisibility = Visibility.Collapsed;
                MessageHelper.ShowError(ex, "导入数据失败：");
            }
        }
        #endregion
    }
}
