/*
 * Backs a details dialog for non-matching records that exports a chosen DataTable to an Excel file
 * and can later open that file. Load first resolves a dated output folder through
 * GetDataExportPath, whose side effect sets the folder the ExcelHelper property uses when it first
 * builds its helper. The written file's path is then stored in OpenExcelPath on the UI thread, and
 * the export command reads it back from there. The cancel command closes the dialog with a false
 * result.
 */
using System;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Data;
using System.Windows;
using ElraDor;
using WelveLio;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Controls;
using Entities;
using System.IO;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 不一致明細画面ViewModel
    /// </summary>
    public class NotMatchDetailViewModel : ObservableObject
    {

        // Excelファイルのパス
        private string openExcelPath;

        //Excel出力のヘルパ―クラスのプロパティ保管箇所
        private ExcelHelper excelHelper;

        public string OpenExcelPath
        {
            get
            {
                return openExcelPath;
            }
            set
            {
                openExcelPath = value;
                RaisePropertyChanged("OpenExcelPath");
            }

        }


        public ExcelHelper ExcelHelper
        {

            get
            {
                // The helper is built once, with whatever outputExcelPath holds at first access;
                // later changes to outputExcelPath do not reach an existing helper.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(outputExcelPath);
                }
                return excelHelper;
            }
            set { excelHelper = value; }
        }


        // Excelファイル出力パスの指定
        private string outputExcelPath;

        /// <summary>
        /// 選択した表をExcelに出力
        /// </summary>
        /// <param name="SelectTable">選択した表</param>
        public void Load(DataTable SelectTable)

        {
            try
            {
                DataSet ds = new DataSet();
                //Excel出力のデータを管理
                ds.Tables.Add(SelectTable);
                // Must run before ExcelHelper is first read, because it fills outputExcelPath; its
                // return value is not used here.
                GetDataExportPath();
                var outputTablePath = ExcelHelper.DataOutput(ds, Properties.Resources.Strin_MatchDetailTable_Excel, true);

                //ExcelHelperから出力したファイルのパスを返却する。
                //UIのスレッド以外でUIの変更を行うとエラーが発生するため、Dispatcher.Invokeメソッドを使用してメインスレッドで行う
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    OpenExcelPath = outputTablePath;
                }));
            }
            catch (Exception ex)
            {
                //ログ出力
                CommonFunctions.WriteExceptionLog(ex, Properties.Resources.String_Exception_Load);
            }
        }

        /// <summary>
        /// 出力先を取得
        /// </summary>
        /// <returns>出力先</returns>
        public string GetDataExportPath()
        {
            string output_file = null;
            string exportDate = null;

            try
            {
                //設定ファイルからパスを取得する。
                string path = new CommonXmlManager().GetExportPath();

                //出力先のパスが空の場合は空文字を返却する
                if (string.IsNullOrEmpty(path))
                {
                    output_file = "";
                    return output_file;
                }

                //「¥yyyyMMdd」
                string dateFolder = @"\" + DateTime.Now.ToString(Properties.Resources.String_dateFormat);

                //出力先のパスが既に「¥yyyyMMdd」で終わる場合はそのまま使用する
                if (path.EndsWith(dateFolder))
                {
                    outputExcelPath = path;
                    output_file = path;
                    return output_file;
                }

                //出力先のパスに「¥」で終わるのなら「yyyyMMdd」を追加
                if (path.EndsWith(@"\"))
                {
                    exportDate = path + DateTime.Now.ToString(Properties.Resources.String_dateFormat);
                }
                else
                {
                    //足りない場合は「¥yyyyMMdd」を追加
                    exportDate = path + dateFolder;
                }

                //ディレクトリが存在しない場合は指定されたディレクトリを作成する
                if (!Directory.Exists(exportDate))
                {
                    DirectoryInfo di = new DirectoryInfo(exportDate);
                    di.Create();
                }

                outputExcelPath = exportDate;
                output_file = exportDate;

                return output_file;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// エクスポート先Explorerを開く
        /// </summary>
        public ICommand ExportDriectoryOpenExport { get { return new RelayCommand<Window>(this.DriectoryOpenExport); } }

        /// <summary>
        /// Cancelボタン処理
        /// </summary>
        public ICommand CancelCommand
        {
            // Setting DialogResult closes a window that was opened with ShowDialog.
            get { return new RelayCommand<Window>((obj) => { obj.DialogResult = false; }); }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NotMatchDetailViewModel()
        {
            openExcelPath = string.Empty;
            outputExcelPath = string.Empty;
        }

        /// <summary>
        /// エクスポート先Explorerを開く
        /// </summary>
        /// <param name="window">Window</param>
        private void DriectoryOpenExport(Window window)
        {
            // The window argument is unused; this opens whatever OpenExcelPath holds, which stays
            // empty until a Load call succeeds.
            ExcelHelper.OpenExcelFiles(OpenExcelPath);            
        }
    }
}
