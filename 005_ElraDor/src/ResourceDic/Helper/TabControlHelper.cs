/*
 * Registers six WPF attached properties that styles or templates can set on any element: header
 * visibility, item width, item height, content padding, header margin and header foreground. Each
 * property is a static DependencyProperty field paired with a Get and Set method of the matching
 * name, which is the pattern XAML needs to read and write an attached property. No registration
 * has a change callback, so the values are only stored, and any effect comes from whatever
 * templates read them.
 */
using System.Windows;

namespace ElraDor.ResourceDic.Helper {
    public class TabControlHelper {

        #region Headers

        /// <summary>
        /// Defaults to Visible, so headers show unless an element sets this to Hidden or Collapsed.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty = DependencyProperty.RegisterAttached("HeadersVisibility", typeof(Visibility), typeof(TabControlHelper), new UIPropertyMetadata(Visibility.Visible));
        /// <summary>
        /// The cast holds because WPF rejects a value of any other type when SetValue is called
        /// with this property.
        /// </summary>
        public static Visibility GetHeadersVisibility(DependencyObject obj) { return (Visibility)obj.GetValue(HeadersVisibilityProperty); }
        public static void SetHeadersVisibility(DependencyObject obj, Visibility value) { obj.SetValue(HeadersVisibilityProperty, value); }

        #endregion

        #region ItemWidth

        /// <summary>
        /// Nullable with a null default, so "not set" stays distinct from every real width, 0
        /// included.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.RegisterAttached("ItemWidth", typeof(double?), typeof(TabControlHelper), new UIPropertyMetadata(null));
        public static double? GetItemWidth(DependencyObject obj) { return (double?)obj.GetValue(ItemWidthProperty); }
        public static void SetItemWidth(DependencyObject obj, double? value) { obj.SetValue(ItemWidthProperty, value); }

        #endregion

        #region ItemHeight

        /// <summary>
        /// Uses the same null default as ItemWidth, where null means no height was given.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.RegisterAttached("ItemHeight", typeof(double?), typeof(TabControlHelper), new UIPropertyMetadata(null));
        public static double? GetItemHeight(DependencyObject obj) { return (double?)obj.GetValue(ItemHeightProperty); }
        public static void SetItemHeight(DependencyObject obj, double? value) { obj.SetValue(ItemHeightProperty, value); }

        #endregion

        #region ContentPadding

        /// <summary>
        /// Defaults to zero on all four sides, so content has no padding unless this is set.
        /// </summary>
        public static readonly DependencyProperty ContentPaddingProperty = DependencyProperty.RegisterAttached("ContentPadding", typeof(Thickness), typeof(TabControlHelper), new UIPropertyMetadata(new Thickness(0)));
        public static Thickness GetContentPadding(DependencyObject obj) { return (Thickness)obj.GetValue(ContentPaddingProperty); }
        public static void SetContentPadding(DependencyObject obj, Thickness value) { obj.SetValue(ContentPaddingProperty, value); }

        #endregion

        #region HeaderMargin

        public static readonly DependencyProperty HeaderMarginProperty = DependencyProperty.RegisterAttached("HeaderMargin", typeof(Thickness), typeof(TabControlHelper), new UIPropertyMetadata(new Thickness(0)));
        public static Thickness GetHeaderMargin(DependencyObject obj) { return (Thickness)obj.GetValue(HeaderMarginProperty); }
        public static void SetHeaderMargin(DependencyObject obj, Thickness value) { obj.SetValue(HeaderMarginProperty, value); }

        #endregion

        #region HeaderForeground

        /// <summary>
        /// The default brush is created once, in the metadata, and every element without its own
        /// value gets that same instance back; only SolidColorBrush values are accepted, so
        /// gradient or image brushes cannot be assigned.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyProperty.RegisterAttached("HeaderForeground", typeof(System.Windows.Media.SolidColorBrush), typeof(TabControlHelper), new UIPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black)));
        public static System.Windows.Media.SolidColorBrush GetHeaderForeground(DependencyObject obj) { return (System.Windows.Media.SolidColorBrush)obj.GetValue(HeaderForegroundProperty); }
        public static void SetHeaderForeground(DependencyObject obj, System.Windows.Media.SolidColorBrush value) { obj.SetValue(HeaderForegroundProperty, value); }

        #endregion

    }
}
