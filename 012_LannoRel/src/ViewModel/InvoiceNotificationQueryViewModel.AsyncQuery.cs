/*
 * Loads one page of query results and keeps the keyed selection set in step with a select-all
 * flag. Both methods show the wait indicator through the dispatcher, run the query on the calling
 * thread, and return to the dispatcher to update bound state and clear the indicator. QueryAsync
 * stores the query's out value in NMax, and SelectAll later uses NMax as the page size, so
 * SelectAll relies on an earlier query. Any exception clears the indicator and is logged.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Entities;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        public void QueryAsync(bool bl)
        {
            try
            {
                // Waiting on BeginInvoke blocks until the indicator is set; the short sleep
                // follows before the query begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                System.Threading.Thread.Sleep(80);
                int F = 0;
                ObservableCollection<ParentClass> datalist = new ObservableCollection<ParentClass>();
                datalist = QueryPageData(InputCollection(), PageSize, PageCurrent, out F);
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, datalist);
                    if (DeclarationsCollection.Count > 0) { SelectItem = DeclarationsCollection.First(); }
                    NMax = F;
                }));
                // Selection flags are set on a list copy, but the items are the same objects the
                // grid shows.
                List<ParentClass> ls = DeclarationsCollection.ToList(); ls.ForEach(p => p.Selected = bl);
                if (bl)
                {
                    // When selecting, the set is rebuilt from only the rows on this page, keyed by
                    // each row's primary key.
                    SelectedDC.Clear();
                    foreach (var item in datalist)
                    {
                        SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }
                // These run after the selection set is rebuilt, so they see the new selection.
                ModifyViewData();
                this.GetData();
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception e)
            {
                // Clears the indicator so the wait image does not stay on after a failure.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                CommonFunctions.WriteExceptionLog(e, ETRIMP_Common.MessageHint.GetMsg(64940));
            }
        }

        public void SelectAll(bool bl)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                System.Threading.Thread.Sleep(80);
                List<ParentClass> ls = DeclarationsCollection.ToList(); ls.ForEach(p => p.Selected = bl);
                ObservableCollection<ParentClass> dt = new ObservableCollection<ParentClass>();
                if (bl)
                {
                    int F;
                    // Requests page 1 with NMax as the page size, so the selection can cover more
                    // rows than the visible page.
                    dt = QueryPageData(InputCollection(), NMax, 1, out F);
                    SelectedDC.Clear();
                    foreach (var item in dt)
                    {
                        SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception e)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                CommonFunctions.WriteExceptionLog(e, ETRIMP_Common.MessageHint.GetMsg(64940));
            }
        }
    }
}
