/*
 * Lets the user pick one Excel file path, then runs the import on a background worker and turns
 * the outcome into either an error text or a row-count summary. Import and the completion handler
 * share importMessages, _dataCount, _skipCount and the DoWorkStop flag, which the DoWork handler
 * fills during the run.
 */
using System.Collections.Generic;
using System.Text;
using ETRIMP_DetailCollectingApp.Command;
using Entities;
using TorvoNix;
using ETRIMP_Common;
using System.Windows;
using System.Data;
using Microsoft.Win32;
using System.Windows.Controls;
using System.ComponentModel;
using ElraDor.Helper;
using DetailEntities.WM;
using DetailEntities.SC;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 获取要导入的Excel的文件路径
        /// </summary>
        public void GetFilePath()
        {
            ErrowText = "";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx";
            dialog.Multiselect = false;
            this.FilePath = "";
            bool? isDChoose;


            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancelled choice.
            if ((isDChoose = dialog.ShowDialog()) == true)
            {
                this.FilePath = dialog.FileName;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.FilePath))
                {
                    this.ImportErrowVisibility = Visibility.Visible;
                    ErrowText = "文件选择不成功，请确认文件是否关闭二次选择！";
                }
            }
        }
        /// <summary>
        /// 点击导入将后台线程启动
        /// </summary>
        private void Import()
        {
            // The worker is created once and its handlers attached once, so repeated imports reuse
            // it without subscribing the handlers twice.
            if (backgroundWorker == null)
            {
                backgroundWorker = new BackgroundWorker();
                this.backgroundWorker.WorkerReportsProgress = true;
                this.backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            }
            // Messages from the previous run are cleared so old errors do not reappear.
            importMessages.Clear();
            this.ErrowText = "";
            ImportErrowVisibility = Visibility.Collapsed;
            // BackgroundWorker throws InvalidOperationException if this is called while a run is
            // still busy.
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 当导入操作结果后，修改导入界面的状态
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A stopped run resets the flag for the next import and leaves the screen unchanged.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }

            this.ProgressBarVisibility = Visibility.Hidden;

            // Any collected message wins over the counts, so a partly failed run shows only the
            // errors.
            if (importMessages.Length > 0)
            {
                this.ErrowText = importMessages.ToString();
                this.ImportErrowVisibility = Visibility.Visible;
            }
            else if (_skipCount > 0)
            {
                // With 100 rows and 5 skipped, the message reports 95 imported and 5 skipped.
                this.ImportDataRowsMsg = Util.GetString(UIconstant.IMPORT_DATAROW_INFOMSG, _dataCount-_skipCount, _skipCount);
                FlyImportResultIsOpen = true;
            }
            else {
                this.ImportDataRowsMsg = Util.GetString(UIconstant.IMPORT_ALLDATAROW_SUCCESSINFOMSG, _dataCount);
                FlyImportResultIsOpen = true;
            }
        }

        #endregion
    }
}
