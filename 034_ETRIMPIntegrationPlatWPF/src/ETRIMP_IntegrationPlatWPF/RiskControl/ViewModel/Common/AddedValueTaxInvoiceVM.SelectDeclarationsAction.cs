/*
 * Builds an action that selects or clears all declarations: it rebuilds SelectedDC from
 * DeclarationsCollection keyed by primary key, then sets each item's Selected flag to match.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        private Action CreateSelectDeclarationsAction(bool isSelect)
        {
            return () =>
            {
                // Posting an empty action and waiting on it lets already queued dispatcher work
                // run before the selection changes.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { }), new object[0]).Wait();
                Thread.Sleep(80);
                SelectedDC.Clear();
                if (isSelect)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        SelectedDC.Add((string)item.GetPrimaryKeyValue(), item);
                    }
                }
                DeclarationsCollection.ToList().ForEach(b => b.Selected = isSelect);
                // This empty synchronous dispatch returns only after the dispatcher has handled
                // work queued by the flag changes.
                Application.Current.Dispatcher.Invoke(new Action(() => { }), new object[0]);
            };
        }
    }
}
