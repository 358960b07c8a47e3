// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.CheckBox with the members of its
// bases that the options screen's save reads (ElraDor's OptionViewModel.SaveRateOption: Name, IsChecked of the rate
// check boxes, RateOptionModel.RateCheckBoxs), so that OptionViewModel loads and saves under Mono (FrameworkElement,
// with the Name it reads, stands in FrameworkElement.cs); with the IsChecked property the detail-collection view
// models bind their header tick boxes to (DBTSViewModel, TaxableServicesViewModel, and ElraDor's
// DefinedDataGridCheckBoxColumn), and RadioButton, the parameter of their chosen-table command (CheckTableCommand).
namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton));

        public bool? IsChecked { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class CheckBox : Primitives.ToggleButton
    {
    }

    public class RadioButton : Primitives.ToggleButton
    {
    }
}
