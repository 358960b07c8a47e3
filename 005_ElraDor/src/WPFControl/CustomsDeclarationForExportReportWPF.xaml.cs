/*
 * Hosts an export customs declaration report whose view model is the instance stored in the
 * control's resources under "viewModel". Each grid selection passes the chosen row to that view
 * model's ConvertModel.
 */
using ElraDor.Model;
using ElraDor.UserControls;
using ElraDor.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.WPFControl
{
    /// <summary>
    /// CustomsDeclarationForExportReportWPF.xaml 的交互逻辑
    /// </summary>
    public partial class ETRIMP_CustomsDeclarationForExportReportWPF : UserControl
    {
        public ETRIMP_CustomsDeclarationForExportReportWPF()
        {
            InitializeComponent();
            // The report's openers (006) read its view model from DataContext: the one its resources hold.
            DataContext = Resources["viewModel"];
        }

        void gri_SelectionChanged(object d, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection arrives here with no item and is ignored.
                if (gri.SelectedItem == null)
                {
                    return;
                }

                // Rows must be CustomsDeclarationGridModel; any other type makes the cast throw,
                // and the catch only writes it to the console.
                CustomsDeclarationGridModel listSelectedItem = (CustomsDeclarationGridModel)gri.SelectedItem;
                ((CustomsDeclarationViewModel)this.Resources["viewModel"]).ConvertModel(listSelectedItem);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

    }
}
