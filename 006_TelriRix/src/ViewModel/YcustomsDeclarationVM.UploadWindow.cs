/*
 * Opens the upload dialog modally over the active window, after InitUploadBgdInfo fills its view
 * model, and logs any exception instead of rethrowing.
 */
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using MiroMex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        private static void OpenUploadWindow()
        {
            try
            {
                WPF_XTAiUpload win = new WPF_XTAiUpload();
                // With no active window, FirstOrDefault returns null and the dialog has no owner.
                win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(app => app.IsActive);
                // The cast throws if DataContext is another type; the catch below logs it.
                XtaiUploadBgdInfoViewModel vModel = (XtaiUploadBgdInfoViewModel)win.DataContext;
                InitUploadBgdInfo(vModel);
                // Blocks until the dialog closes.
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AI智能单证生成,请重试！！！");
            }
        }
    }
}
