/*
 * Decides, after an adjustment step, whether to close the given window and hand the current data
 * to a WPF_CmdyCodeCheck dialog, or to continue into the three-argument InsertAllData overload.
 * The choice depends on the ckeck flag and on whether ComboBoxCollections_HL holds any items.
 * Every dialog path runs on the UI dispatcher, sets AdjustPage to 1, and returns without reaching
 * the overload. Only when ckeck is false and the list is null or empty does TJEnter decide whether
 * the overload runs. Any exception is written to the exception log instead of propagating.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Microsoft.Reporting.WinForms;
using ETRIMP_Common;
using WelveLio;
using System.Windows.Threading;

using Entities.YCSBEntities;
using System.Data.OleDb;
using System.Data.SqlClient;
using Entities.CustomsDeclaration;
using DalraRex.Model;
using ElraDor.Helper;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Xml.XPath;
using System.Web.Script.Serialization;
using Entities.MatchingDocuments;
using HtmlAgilityPack;
using ElraDor;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整数据页面
    /// </summary>
    public partial class AdjustTwoViewModel : ObservableObject
    {
        /// <summary>
        /// With ckeck set, every branch opens the check dialog. With ckeck clear, the dialog opens
        /// only if ComboBoxCollections_HL has items; otherwise TJEnter gates the overload call.
        /// thiswin is closed before any dialog opens.
        /// </summary>
        private void InsertAllData(Window thiswin)
        {
            try
            {
                // This first pass over the ckeck case handles a null or empty
                // ComboBoxCollections_HL. Both branches return, so the second ckeck block below
                // only ever sees a non-null list.
                if (ckeck)
                {
                    if (ComboBoxCollections_HL == null)
                    {
                        // For a null list the dialog gets the Cmcode collections and the
                        // declaration data but no ComboBoxCollections_HL, since there is none to
                        // pass.
                        Action hg = delegate ()
                        {
                            thiswin.Close();

                            WPF_CmdyCodeCheck cmdyCodeCheck = new WPF_CmdyCodeCheck();
                            // The owner is whichever window is active after thiswin has closed.
                            // FirstOrDefault yields null when no window is active, which leaves
                            // the dialog without an owner.
                            cmdyCodeCheck.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DataCollection = DataCollection;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsCmdy_Cmcode = CollectionsCmdy_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsSub_Cmcode = CollectionsSub_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).Collections_Cmcode = collections_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsKzm_Cmcode = CollectionsKzm_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ImportBgd_noList = ImportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ExportBgd_noList = ExportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DateTime = DateTime;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).bgdStr = bgdStr;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).AdjustPage = 1;
                            // ShowDialog blocks until the dialog closes, and because
                            // Dispatcher.Invoke is synchronous, the caller of InsertAllData waits
                            // that long too.
                            cmdyCodeCheck.ShowDialog();

                        };
                        // Dispatcher.Invoke runs the window work on the UI thread, which WPF
                        // requires for creating and closing windows, so this method can be called
                        // from another thread.
                        Application.Current.Dispatcher.Invoke(hg, null);
                        return;
                    }
                    // An empty list takes the same route as a null one, again without passing the
                    // list to the dialog.
                    if (ComboBoxCollections_HL.Count == 0)
                    {
                        Action hj = delegate ()
                        {
                            thiswin.Close();

                            WPF_CmdyCodeCheck cmdyCodeCheck = new WPF_CmdyCodeCheck();
                            cmdyCodeCheck.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DataCollection = DataCollection;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsCmdy_Cmcode = CollectionsCmdy_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsSub_Cmcode = CollectionsSub_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).Collections_Cmcode = collections_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsKzm_Cmcode = CollectionsKzm_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ImportBgd_noList = ImportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ExportBgd_noList = ExportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DateTime = DateTime;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).bgdStr = bgdStr;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).AdjustPage = 1;
                            cmdyCodeCheck.ShowDialog();

                        };
                        Application.Current.Dispatcher.Invoke(hj, null);
                        return;
                    }
                }
                if (ckeck)
                {
                    // This is reached only with a non-null list. A Count of 2, for example, sends
                    // the dialog the same data as the branches above plus the list itself.
                    if (ComboBoxCollections_HL.Count > 0)
                    {
                        Action hi = delegate ()
                        {
                            thiswin.Close();

                            WPF_CmdyCodeCheck cmdyCodeCheck = new WPF_CmdyCodeCheck();
                            cmdyCodeCheck.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DataCollection = DataCollection;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsCmdy_Cmcode = CollectionsCmdy_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsSub_Cmcode = CollectionsSub_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).Collections_Cmcode = collections_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).CollectionsKzm_Cmcode = CollectionsKzm_Cmcode;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ComboBoxCollections_HL = ComboBoxCollections_HL;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ImportBgd_noList = ImportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ExportBgd_noList = ExportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DateTime = DateTime;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).bgdStr = bgdStr;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).AdjustPage = 1;
                            cmdyCodeCheck.ShowDialog();
                        };
                        Application.Current.Dispatcher.Invoke(hi, null);
                        return;
                    }
                }
                else if (!ckeck)
                {
                    if (ComboBoxCollections_HL != null && ComboBoxCollections_HL.Count > 0)
                    {
                        Action hn = delegate ()
                        {
                            thiswin.Close();

                            // With ckeck clear, the null check in the condition is needed because
                            // the earlier block did not run. A null list or a Count of 0 skips
                            // this dialog and falls through to TJEnter. This variant passes the
                            // list with IsOpenHlCkeckFlyout set to true, but leaves out the Cmcode
                            // collections that the ckeck branches pass.
                            WPF_CmdyCodeCheck cmdyCodeCheck = new WPF_CmdyCodeCheck();
                            cmdyCodeCheck.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ComboBoxCollections_HL = ComboBoxCollections_HL;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).IsOpenHlCkeckFlyout = true;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DataCollection = DataCollection;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ImportBgd_noList = ImportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).ExportBgd_noList = ExportBgd_noList;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).DateTime = DateTime;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).bgdStr = bgdStr;
                            (cmdyCodeCheck.DataContext as CmdyCodeCheckViewModel).AdjustPage = 1;
                            cmdyCodeCheck.ShowDialog();
                        };
                        Application.Current.Dispatcher.Invoke(hn, null);
                        return;
                    }
                }
                // This is reached only when ckeck is false and the list has no items. If TJEnter
                // is false, the method ends without doing anything.
                if (TJEnter)
                {
                    // Hands off to the overload with the bgdStr and DateTime values held by this
                    // view model.
                    InsertAllData(thiswin, bgdStr, DateTime);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under the tag "InsertAllData" and swallowed, including any
                // that Dispatcher.Invoke passes back from the dialog code. Callers therefore get
                // no failure signal.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "InsertAllData");
            }
        }
    }
}
