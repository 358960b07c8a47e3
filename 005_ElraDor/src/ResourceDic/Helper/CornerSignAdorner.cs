/*
 * Draws a small red corner badge over another element in the WPF adorner layer. The constructor
 * puts the badge shape into a visual collection, and the two visual-child overrides expose that
 * collection to WPF. ArrangeOverride then places the badge flush with the adorned element's right
 * edge, at the top. Hit testing is turned off, so mouse input passes through the badge to the
 * element underneath.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// 角标记 装饰器
    /// <tutorial>
    /// 所使用的 UI元素 必须被装饰在 一个 Grid 容器
    /// </tutorial>
    /// <example>
    /// <Grid x:Name="grid">
    ///     <Button Width="80" Height="100" />
    ///
    ///     <Grid Name="adornerLayer">
    ///         <basefun:CornerSignAdorner AdornedElement="{Binding ElementName=grid}">
    ///             CornerSignAdorner
    ///         <basefun:CornerSignAdorner>
    ///      </Grid>
    /// </Grid>
    /// </example>
    public class CornerSignAdorner : Adorner
    {
        /// <summary>
        /// Sets this type's default alignment to right and top, and makes both properties bind
        /// two-way unless a binding says otherwise. It runs once, before the first instance is
        /// created.
        /// </summary>
        static CornerSignAdorner()
        {
            HorizontalAlignmentProperty.OverrideMetadata(typeof (CornerSignAdorner),
                                                         new FrameworkPropertyMetadata(HorizontalAlignment.Right,
                                                                                       FrameworkPropertyMetadataOptions.
                                                                                           BindsTwoWayByDefault));
            VerticalAlignmentProperty.OverrideMetadata(typeof (CornerSignAdorner),
                                                       new FrameworkPropertyMetadata(VerticalAlignment.Top,
                                                                                     FrameworkPropertyMetadataOptions.
                                                                                         BindsTwoWayByDefault));
        }

        public CornerSignAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // With hit testing off, clicks and mouse-over reach the adorned element under the
            // badge instead of stopping on the adorner.
            IsHitTestVisible = false;
            // The collection takes this adorner as its parent, so shapes added to it become its
            // visual children. It must exist before WPF calls GetVisualChild or
            // VisualChildrenCount.
            _visualChildren = new VisualCollection(this);
            _visualChildren.Add(_shapeBare);
        }

        /// <summary>
        /// Reads from the collection filled in the constructor. Only the badge shape is added to
        /// it, so 0 is the only valid index.
        /// </summary>
        protected override Visual GetVisualChild(Int32 index)
        {
            return _visualChildren[index];
        }

        /// <summary>
        /// WPF walks the children using this count, so it has to agree with what GetVisualChild can
        /// return.
        /// </summary>
        protected override Int32 VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        /// <summary>
        /// Hands the constraint straight to the base measure and returns its result unchanged.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            return (base.MeasureOverride(constraint));
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // Wraps the incoming transform in a new group and passes that group to the base
            // implementation.
            var result = new TransformGroup();
            result.Children.Add(transform as Transform);
            return (base.GetDesiredTransform(result));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Right-aligns the badge: with an element 80 wide and a 20-wide shape, it is placed at
            // x = 60, y = 0. This uses the element's rendered width, not its desired size.
            _shapeBare.Arrange(new Rect(new Point(this.AdornedElement.RenderSize.Width - _shapeBare.DesiredSize.Width, 0), new Size(_shapeBare.DesiredSize.Width, _shapeBare.DesiredSize.Height)));
            // Only the badge's position is set here; the size reported for the adorner itself
            // comes back from the base unchanged.
            return (base.ArrangeOverride(finalSize));
        }

        #region Private Data Members

        /// <summary>
        /// This adorner's visual children; the constructor adds only the badge shape to it.
        /// </summary>
        private readonly VisualCollection _visualChildren;
        /// <summary>
        /// The badge itself: a ClipPoints shape filled red and stretched into a fixed 20 by 20 box.
        /// </summary>
        private readonly Shape _shapeBare = new ClipPoints
        {
            Fill = Brushes.Red,
            Stretch = Stretch.Fill,
            Width = 20,
            Height = 20,
        };

        /// <summary>
        /// White, centred text with a margin of 2 on the top and right and none on the left or
        /// bottom.
        /// </summary>
        private readonly TextBlock _textBlock = new TextBlock
        {
            TextAlignment = TextAlignment.Center,
            Foreground = Brushes.White,
            Margin = new Thickness(0, 2, 2, 0),
        };

        /// <summary>  颜色，字样   </summary>
        private TextBlock TextBlock
        {
            get;
            set;
        }

        #endregion
    }
}
