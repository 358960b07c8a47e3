/*
 * Helpers in this view model part report the outcome of a declaration to the user and keep the
 * displayed data in step. Success or failure opens a lower-right notification window bound to a
 * new message view model, and success also clears the tzzt field on grid rows whose ID matches the
 * selected item. Plain errors go to a modal prompt box, and a hosted browser control is set up and
 * pointed at a URL.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Behaviors;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Entities;
using Entities.YCSBEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvmeBex;
using System.Windows;
using System.Web;
using System.Collections.ObjectModel;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        private void RefreshDataGrid(ObservableCollection<YcsblshInfo> items)
        {
            DataGridQuickUpdate.CopyCollection<YcsblshInfo>(DataGridCollection, items);
        }

        private static void ShowErrorMessage(string message)
        {
            // A null or empty message shows as empty text; the box has no owner window and offers
            // only an OK button.
            ETRIMP_MessageBoxWPF.Show(null, (string.IsNullOrEmpty(message) ? "" : message) + "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        private void ShowDeclareResult(bool isSuccess)
        {
            if (isSuccess)
            {
                // The ToList snapshot is only iterated, and the matching rows are changed in
                // place, so SelectedDataItem must be non-null whenever isSuccess is true.
                List<YcsblshInfo> list = DataGridCollection.ToList();
                list.ForEach(item =>
                {
                    if (item.ycsblsh_ID.Equals(SelectedDataItem.ycsblsh_ID))
                    {
                        item.tzzt = "";
                    }
                });
            }
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
            msgViewModel.Text = "";
            msgViewModel.Title = "";
            msgViewModel.ExplainText = "";
            // Only the success or fail state differs between outcomes; clicking is disabled on the
            // popup in both cases.
            msgViewModel.ShowState = isSuccess ? ShowState.Success : ShowState.Fail;
            msgViewModel.IsEnableClick = false;
            win.DataContext = msgViewModel;
            win.Show();
        }

        private void ShowDeclareFail(Dictionary<string, object> result)
        {
            // WaitImg is cleared before the popup so the wait indicator stops as soon as failure
            // is known.
            WaitImg = false;
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
            msgViewModel.Text = "";
            msgViewModel.Title = "";
            // The result dictionary must hold the looked-up entry with a non-null value, otherwise
            // the indexer or ToString throws.
            msgViewModel.ExplainText = "" + result[""].ToString();
            msgViewModel.ShowState = ShowState.Fail;
            msgViewModel.IsEnableClick = false;
            win.DataContext = msgViewModel;
            win.Show();
        }

        private void NavigateWebPage(string url)
        {
            webBrowser1.ScrollBarsEnabled = false;
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.Dock = DockStyle.Fill;
            // The DocumentCompleted handler is attached after navigation has been started.
            webBrowser1.Navigate(url);
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb1_DocumentCompleted);
        }
    }
}
