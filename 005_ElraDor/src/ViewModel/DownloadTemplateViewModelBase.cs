/*
 * View model for downloading templates. It plugs a template download module into the shared export
 * base and places the export folder in a resource-named subfolder of the configured export path.
 * Before the base path check runs, it requires a sheet name, and on load it picks the table itself
 * when exactly one exists.
 */
using System;
using System.Windows;
using ETRIMP_Common;
using System.IO;
using ETRIMP_BusinessLogic;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 「模版库」数据导出主窗体的VM。
    /// </summary>
    public class DownloadTemplateViewModelBase : ExportViewModelBase
    {
        /// <summary>
        /// 模版下载使用模版导出模块。
        /// </summary>
        public DownloadTemplateViewModelBase()
        {
            ExportModule = new DownloadTempalteModule();
        }

        /// <summary>
        /// 初始化导出路径信息。
        /// </summary>
        protected override void InitDataExportPath()
        {
            try
            {
                string exportDirectory = new CommonXmlManager().GetExportPath();
                // If no export path is configured, ExportDriectoryText is left unchanged.
                if (!string.IsNullOrEmpty(exportDirectory))
                {
                    // The subfolder name is read from the resource file rather than written in
                    // code.
                    ExportDriectoryText = Path.Combine(exportDirectory, ETRIMP_Common.CommonFunctions.GetValueFromResourecFile("DownloadTemplate_ViewModel_DownloadTemplateFile"));
                    // The folder is created up front so it already exists before an export writes
                    // into it.
                    if (!Directory.Exists(ExportDriectoryText))
                    {
                        new DirectoryInfo(ExportDriectoryText).Create();
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed, so the export directory may remain unset.
                CommonFunctions.WriteExceptionLog(exc, this.GetType().Name);
            }
        }

        /// <summary>
        /// 检查导出Excel文件路径。
        /// </summary>
        /// <returns>检查通过返返回TRUE，否则返回FALSE。</returns>
        protected override bool CheckExportPath()
        {
            // With no sheet chosen, LbViewVisibility is made visible and the base path check is
            // skipped entirely.
            if (this.SheetName == null)
            {
                this.LbViewVisibility = System.Windows.Visibility.Visible;
                return false;
            }

            return base.CheckExportPath(); ;
        }

        /// <summary>
        /// 窗体加载事件。
        /// </summary>
        /// <param name="obj">载入窗体的值。</param>
        protected override void LoadedEvent(object obj)
        {
            if (this.SheetName == null)
            {
                // Example: one entry in TableCollections is selected automatically, while with
                // zero or several entries SheetName stays null and CheckExportPath later returns
                // false.
                if (this.TableCollections != null && this.TableCollections.Count == 1)
                {
                    this.SheetName = this.TableCollections[0];
                }
            }
        }
    }
}
