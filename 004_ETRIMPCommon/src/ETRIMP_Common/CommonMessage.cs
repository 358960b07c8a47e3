// The message helper the callers name as ETRIMP_Common.CommonMessage.DisplayMessage(ex, text) (034 UserCtrlNewRegisterVM.Buttons):
// it stands nowhere. Written from its uses as 012's HandleUIException does it: the exception goes to the exception
// log under the text, and the text with the exception's message is shown.
using System;
using System.Windows;

namespace ETRIMP_Common
{
    public static class CommonMessage
    {
        public static void DisplayMessage(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
            MessageBox.Show(message + Environment.NewLine + ex.Message);
        }

        /// <summary>the text of an export that failed (the workbook could not be written)</summary>
        public static string GetExportFailMessage()
        {
            return "导出失败";
        }

        /// <summary>the text of an export that stopped on an error</summary>
        public static string GetExportErrorMessage()
        {
            return "导出出错";
        }
    }
}
