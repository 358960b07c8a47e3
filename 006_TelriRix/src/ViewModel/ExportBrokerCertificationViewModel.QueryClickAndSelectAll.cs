/*
 * Runs the declaration query and then applies the query's select-all flag. When the flag is set, a
 * callback passed to BegincreatWaiting shows the wait indicator, marks every loaded declaration
 * selected, reloads the whole matching result set into SelectedDC by kjdl_ID, and refreshes the
 * summary. When it is clear, rows take the current IsAllSelected value and SelectedDC is emptied.
 * UI-bound flags are set through the application Dispatcher.
 */
#region ... using ...

using System;
using System.Threading;

using System.Linq;
using ETRIMP_Common;

using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;

using MiroMex;

using Entities;
using Entities.CustomsDeclaration;
using ElraDor;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;
using HtmlAgilityPack;



#endregion

namespace TelriRix.ViewModel
{
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        public void btnQuery_Click()
        {
            ExecuteQueryWithDispatch();
            // IsAllSelected is set first so the select method runs after the bound flag matches
            // the query value.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                IsAllSelected = QueryValue.IsAllSelected;
                IfAllSelectMethod(QueryValue.IsAllSelected);
            }));
            
        }
        public void IfAllSelectMethod(bool isAll)
        {
            if (isAll)
            {
                // Captures the filter now, so the re-query uses the conditions in place when the
                // select-all began.
                string queryText = sWhere;
                BegincreatWaiting(() =>
                {
                    int TotalCount;
                    // Waiting on the dispatcher operation shows the indicator before the selection
                    // work starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    System.Threading.Thread.Sleep(80);
                    CustomsDeclarationsCollection.ToList().ForEach((c) =>
                    {
                        c.Selected = isAll;
                    });
                    ObservableCollection<kjdl_info> OC = new ObservableCollection<kjdl_info>();
                    if (isAll)
                    {
                        SelectedDC.Clear();
                        // Re-queries rather than using the loaded rows, so SelectedDC holds
                        // results beyond those in CustomsDeclarationsCollection.
                        OC = QueryAll(queryText, NMax, 1, out TotalCount);
                        for (int i = 0; i < OC.Count; i++)
                        {
                            SelectedDC.Add(OC[i].kjdl_ID, OC[i]);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    UpdateSummaryText(sWhere);
                    // Hides the indicator only after SelectedDC and the summary are updated.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                            );
            }
            else
            {
                // Rows take the IsAllSelected property, not the isAll argument.
                BELMETRA_CustomerDeclarationApp.ToList().ForEach((s) =>
                {
                    s.Selected = IsAllSelected;
                });
                SelectedDC.Clear();
            }
        }
    }
}
