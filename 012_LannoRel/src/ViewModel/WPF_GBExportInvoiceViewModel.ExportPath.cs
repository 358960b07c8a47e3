namespace LannoRel.ViewModel
{
    using ElraDor.Helper;
    using System;

    public partial class WPF_GBExportInvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Takes the saved print document path and falls back to the data export path when
        /// ExportFolder is null or empty.
        /// </summary>
        public void LoadPath()
        {
            ExportPath = (string)DataLogic.GetVariableValue(VariableLibrary.PrintdocumentSavePath);
            if (String.IsNullOrEmpty(ExportFolder))
            {
                ExportPath = GetDataExportPath();
            }
            // Open folder path
            IsOpenPath = true;
        }
        private void CalExportPath()
        {
            // The dialog opens at the current export path, or at the Desktop when none is set.
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

            if (String.IsNullOrEmpty(ExportPath) || ExportPath == String.Empty)
            {
                // if value not exist set default value to Desktop
                folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            else
            {
                // else, set value to current export path
                folderBrowserDialog.SelectedPath = ExportPath;
            }

            // The dialog result is not checked, so on cancel SelectedPath keeps the preset value
            // and ExportPath becomes that path, which is the Desktop when no folder was set.
            folderBrowserDialog.ShowDialog();
            if (folderBrowserDialog.SelectedPath != string.Empty)
            {
                //if the result is not empty
                ExportPath = folderBrowserDialog.SelectedPath;
            }

        }
    }
}
