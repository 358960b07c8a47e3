// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. FlyoutsControl holds a window's flyouts, laid over one another in one cell (Themes/Generic.xaml);
// FlyoutsContainer is the name some of the suite's XAML gives it.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class FlyoutsControl : ItemsControl
    {
        static FlyoutsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlyoutsControl), new FrameworkPropertyMetadata(typeof(FlyoutsControl)));
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Flyout;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Flyout();
        }
    }

    public class FlyoutsContainer : FlyoutsControl
    {
    }
}
