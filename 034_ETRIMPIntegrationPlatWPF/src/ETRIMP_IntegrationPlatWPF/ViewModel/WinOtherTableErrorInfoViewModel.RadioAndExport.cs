/*
 * Handles the error-info window's radio selection, cancel and export actions. Export refuses to
 * start while the I5w6p7HCpbl flag is set or when no export path is found. It then builds a
 * DataTable from the selected node's Excel info on a background task and creates a timestamped
 * folder. The table and folder go to ExportHelperExecute on the UI dispatcher, and the flag is
 * cleared when the task ends.
 */
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using System;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel : ElraDor.Helper.ObservableObject
    {      
        /// <summary>
        ///单选点击事件
        /// </summary>
        /// <param name="b"></param>
        void RadioButton_Checked(System.Windows.Controls.RadioButton b)
        {
            // The radio button's control name decides which columns are displayed.
            GetColumnsDisplay(b.Name.ToString());
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="b"></param>
        void Cancel(System.Windows.Window b)
        {
            // Setting DialogResult closes a window shown with ShowDialog, so the cancel flag is
            // set first.
            dialogCancelled = true;

            if (b != null)
            {
                b.DialogResult = false;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        void Export(System.Windows.Window b)
        {
            try
            {
                // Blocks a second export while one is still running.
                if (I5w6p7HCpbl)
                {
                    return;
                }

                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }

                I5w6p7HCpbl = true;

                ProgressBarVisibility = System.Windows.Visibility.Visible;

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var model = this.ItemDataSource.SelectNoteModel;
                        var exDatatable=model.ExcelInfo.GetExcelDataTable();
              
                        //excel名称保存
                        exDatatable.TableName =ETRIMP_IntegrationPlatWPF.Model.DataGridColumnInfoConvert.GetInfoTableName(this.ItemDataSource.SelectNoteModel.TableName);

                        var exportPath = C.XmlManager.GetExportPath();

                        if (!exportPath.EndsWith("\\"))
                        {
                            exportPath += "\\";
                        }

                        // A yyyyMMddHHmmss timestamp gives each export started in a different
                        // second its own folder.
                        exportPath += "报关单导出结果" + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");

                        if (!System.IO.Directory.Exists(exportPath))
                        {
                            //如果没有则新建一个
                            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(exportPath);
                            dir.Create();
                        }

                        // Invoke blocks until ExportHelperExecute returns on the UI thread, so the
                        // flag stays set for the whole export.
                        System.Windows.Application.Current.Dispatcher
                            .Invoke(new Action<System.Data.DataTable, string>(this.ExportHelperExecute),
                            new object[] { exDatatable, exportPath });

                        Console.WriteLine(3);
                    }
                    catch(Exception ex)
                    {
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex);
                    }
                    finally
                    {
                        // Clears the flag whether the export succeeded or threw, so the next
                        // export can start.
                        I5w6p7HCpbl = false;
                    }
                });
            }
            catch (Exception)
            {
                // This is reached only if starting the task throws, and it clears the flag so
                // export can be retried.
                I5w6p7HCpbl = false;
            }
          
        }
    }
}
