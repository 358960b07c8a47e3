/*
 * Sets up a data grid user control that serves as its own binding source and keeps a validation
 * error collection wired to the grid's sorting events.
 */
using System.Windows.Controls;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace ETRIMP_DetailCollectingApp.DataGridPart
{
    /// <summary>
    /// DataGridClickWpf.xaml 的交互逻辑
    /// </summary>
    public partial class DataGridClickWpf : UserControl
    {
        public DataGridClickWpf()
        {
            // The DataGrid element must exist before its Sorting event can be subscribed to below.
            InitializeComponent();
            // Bindings in the XAML resolve against this control and its properties, including
            // ValidationErrorCollection.
            this.DataContext = this;
            ValidationErrorCollection = new ValidationErrorCollection();
            // Links the error collection back to this control.
            ValidationErrorCollection.DataContext = this;
            // Subscribed only after the collection is created, so the handler's target is not
            // null; every sort of the grid is also reported to the error collection.
            DataGrid.Sorting += ValidationErrorCollection.DataGrid_Sorting;
        }
    }
}
