/*
 * Opens and closes the view model's fly-out panels by setting their boolean properties, and
 * confirms a dialog by setting the passed window's result to true.
 */
using System;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Forms;

using ElraDor.Helper;
using Entities.InvoiceEntities;
using HtmlAgilityPack;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        private void CloseImportDataErrorFly()
        {
            IsOpenFlyImportDataErrow = false;
        }

        private static void ConfirmWindow(object win)
        {
            // A null argument is skipped, while any non-null argument that is not a Window makes
            // the cast throw.
            if (win != null)
            {
                ((Window)win).DialogResult = true;
            }
        }

        private void OpenImportDataErrorFly()
        {
            IsOpenFlyImportDataErrow = true;
        }

        private void OpenFpzzDetailFly()
        {
            IsOpenFlyFpzzDetail = true;
        }

        private void CloseFpzzDetailFly()
        {
            IsOpenFlyFpzzDetail = false;
        }

        private void CloseFpzzFly()
        {
            IsOpenFlyFpzz = false;
            // Runs RefreshFpzz on a background task after closing, so the caller does not wait for
            // the refresh.
            System.Threading.Tasks.Task.Factory.StartNew(new Action(RefreshFpzz));
        }
    }
}
