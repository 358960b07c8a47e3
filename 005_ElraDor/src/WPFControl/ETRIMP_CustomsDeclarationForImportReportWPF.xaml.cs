/*
 * Handles selection in a grid of customs declaration rows: when a row is selected, it is cast to
 * CustomsDeclarationGridModel and passed to importViewModel.ConvertModel. Any exception from the
 * cast or the call is written to the console and not rethrown.
 */
using ElraDor.Model;
using ElraDor.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.WPFControl
{
    /// <summary>
    /// ETRIMP_CustomsDeclarationForImportReportWPF.xaml 的交互逻辑
    /// </summary>
    public partial class ETRIMP_CustomsDeclarationForImportReportWPF : UserControl
    {
        public ETRIMP_CustomsDeclarationForImportReportWPF()
        {
            InitializeComponent();
        }

        private void gri_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null when no row is selected, and then nothing happens.
                if (gri.SelectedItem != null)
                {
                    CustomsDeclarationGridModel model = (CustomsDeclarationGridModel)gri.SelectedItem;
                    importViewModel.ConvertModel(model);
                   
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
