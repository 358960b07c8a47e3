// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.CheckBox with the members of its
// bases that the options screen's save reads (ElraDor's OptionViewModel.SaveRateOption: Name, IsChecked of the rate
// check boxes, RateOptionModel.RateCheckBoxs), so that OptionViewModel loads and saves under Mono (FrameworkElement,
// with the Name it reads, stands in FrameworkElement.cs).
namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : FrameworkElement
    {
        public bool? IsChecked { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class CheckBox : Primitives.ToggleButton
    {
    }
}
