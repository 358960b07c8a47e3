/*
 * Gates startup on the command-line arguments: if CheckGlobleParam rejects them, an error box
 * naming GlobalSystemParam.SysName appears and the process returns; otherwise it starts the same
 * App that App.Main does.
 */
using System;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using SeldaLix;
using LannoRel;
using MahApps.Metro.Controls;

namespace ETRIMP_Invoice
{
    internal class ETRIMP_Start
    {
        [STAThread]
        private static void Main(string[] args)
        {
            InvoiceDataLogic etrimpStart = new InvoiceDataLogic();
            if (!etrimpStart.CheckGlobleParam(args))
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, string.Format(CustomerSystemResource.NotQualifiedSoftVersion, GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            LannoRel.App invoiceApp = new LannoRel.App();
            // InitializeComponent sets StartupUri to MainWindow.xaml and loads app.xaml, so it
            // must run before Run.
            invoiceApp.InitializeComponent();
            invoiceApp.Run();
        }
    }
}
