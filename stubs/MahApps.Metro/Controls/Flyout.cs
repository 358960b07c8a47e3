// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. A Flyout is a panel with a header that lies over one side of its window while IsOpen is true
// and is collapsed while it is false; each change of IsOpen raises IsOpenChanged.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Position), typeof(Flyout),
                new PropertyMetadata(Position.Left, OnPositionChanged));

        public static readonly RoutedEvent IsOpenChangedEvent =
            EventManager.RegisterRoutedEvent("IsOpenChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Flyout));

        static Flyout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        public Flyout()
        {
            // This stub has no template or animation: opening and closing only switch Visibility,
            // while MahApps slides the flyout in and out through its template.
            SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
            ApplyPosition();
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public event RoutedEventHandler IsOpenChanged
        {
            add { AddHandler(IsOpenChangedEvent, value); }
            remove { RemoveHandler(IsOpenChangedEvent, value); }
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Flyout flyout = (Flyout)d;
            flyout.SetCurrentValue(VisibilityProperty, (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed);
            flyout.RaiseEvent(new RoutedEventArgs(IsOpenChangedEvent, flyout));
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Flyout)d).ApplyPosition();
        }

        /// <summary>Lays the flyout along the side of the window that Position names.</summary>
        private void ApplyPosition()
        {
            // Alignment is set directly on the element in this stub, while MahApps lays out
            // flyouts through its template and FlyoutsControl.
            switch (Position)
            {
                case Position.Right:
                    SetCurrentValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    SetCurrentValue(VerticalAlignmentProperty, VerticalAlignment.Stretch);
                    break;
                case Position.Top:
                    SetCurrentValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                    SetCurrentValue(VerticalAlignmentProperty, VerticalAlignment.Top);
                    break;
                case Position.Bottom:
                    SetCurrentValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                    SetCurrentValue(VerticalAlignmentProperty, VerticalAlignment.Bottom);
                    break;
                default:
                    SetCurrentValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
                    SetCurrentValue(VerticalAlignmentProperty, VerticalAlignment.Stretch);
                    break;
            }
        }
    }
}
