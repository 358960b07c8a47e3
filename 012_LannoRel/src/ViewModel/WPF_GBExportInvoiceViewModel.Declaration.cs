using System.Windows;
using System.Windows.Controls;
using Entities.InvoiceEntities;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public partial class WPF_GBExportInvoiceViewModel :
        ElraDor.Helper.ObservableObject
    {
    }
}
