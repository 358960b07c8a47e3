// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.FrameworkElement with the Loaded event that
// ElraDor's entry-dialog base (AddUpdBaseVM) raises again when a saved form is cleared, so that the dialogs' save
// loads under Mono; the Name the options screen's save reads of its rate check boxes; the Tag and DataContext the
// invoice hub's filter chips and the detail-collection view models set, the alignments and the bindings the
// detail-collection screen gives the elements it builds (not applied).
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        /// <summary>the default-style key the windows' static constructors override (MahApps' MetroWindow)</summary>
        protected internal static readonly DependencyProperty DefaultStyleKeyProperty = DependencyProperty.Register("DefaultStyleKey", typeof(object), typeof(FrameworkElement));

        public static readonly RoutedEvent LoadedEvent = new RoutedEvent();

        /// <summary>the element's name (the options screen's save reads its rate check boxes' names)</summary>
        public string Name { get; set; }

        public object DataContext { get; set; }

        public object Tag { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>the margin the options screen's exchange-rate page gives its check boxes (RateOptionModel.SetRateBoxsItem)</summary>
        public Thickness Margin { get; set; }

        public Data.BindingExpressionBase SetBinding(DependencyProperty property, Data.BindingBase binding)
        {
            return new Data.BindingExpressionBase();
        }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
}
