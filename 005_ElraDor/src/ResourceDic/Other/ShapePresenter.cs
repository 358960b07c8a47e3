/*
 * Recolours the Shape elements inside a ContentPresenter's content with the presenter's own Fill,
 * Stroke and StrokeThickness, and can give them back their own look. PrepareShapes finds the
 * shapes and saves each one's original values in _shapeProperties. The Update methods then write
 * onto every captured shape either the presenter's value or, when that value is null, the saved
 * one. Capture and apply run when the template is applied, on Loaded, and whenever one of the
 * dependency properties changes. IsChangeShapeBrush gates all writes: while it is false no update
 * runs, and switching it to false restores the saved values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ElraDor.ResourceDic.Helper;

namespace ElraDor.ResourceDic.Other
{
    public class ShapePresenter : System.Windows.Controls.ContentPresenter
    {
        /// <summary>
        /// Pairs a captured shape with the Fill, Stroke and StrokeThickness it had when it was
        /// captured, so those values can be written back later.
        /// </summary>
        public class ShapeProperty
        {
            public Shape Shape { get; set; }

            public Brush Fill { get; set; }
            public Brush Stroke { get; set; }

            public double StrokeThickness { get; set; }
        }

        #region Private Variable
        /// <summary>
        /// Shapes this presenter currently controls, each with its saved look. The constructor
        /// creates it empty and PrepareShapes fills it.
        /// </summary>
        private List<ShapeProperty> _shapeProperties;
        private object _content;
        #endregion Private Variable

        #region Property
        /// <summary>
        /// Defaults to true (see its metadata), so values are applied unless this is switched off.
        /// </summary>
        public bool IsChangeShapeBrush
        {
            get { return (bool)GetValue(IsChangeShapeBrushProperty); }
            set { SetValue(IsChangeShapeBrushProperty, value); }
        }
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Nullable so that null, the default, means each shape keeps its own thickness rather than
        /// being forced to a number.
        /// </summary>
        public double? StrokeThickness
        {
            get { return (double?)GetValue(StrokeThicknessProperty); }
            set { this.SetValue(StrokeThicknessProperty, value); }
        }
        #endregion

        #region Dependency Property
        /// <summary>
        /// IsChangeShapeBrushProperty Dependency Property Define
        /// </summary>
        public static readonly DependencyProperty IsChangeShapeBrushProperty
            = DependencyProperty.Register("IsChangeShapeBrush", typeof(bool), typeof(ShapePresenter),
                                          new PropertyMetadata(true, OnIsChangeShapeBrushPropertyChanged));

        /// <summary>
        /// FillProperty Dependency Property Define
        /// </summary>
        public static readonly DependencyProperty FillProperty
            = DependencyProperty.Register("Fill", typeof(Brush), typeof(ShapePresenter),
                                          new PropertyMetadata(null, OnFillPropertyChanged));

        /// <summary>
        /// StrokeProperty Dependency Property Define
        /// </summary>
        public static readonly DependencyProperty StrokeProperty
            = DependencyProperty.Register("Stroke", typeof(Brush), typeof(ShapePresenter),
                                          new PropertyMetadata(null, OnStrokePropertyChanged));

        /// <summary>
        /// StrokeThicknessProperty Dependency Property Define
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty
            = DependencyProperty.Register("StrokeThickness", typeof(double?), typeof(ShapePresenter),
                                          new PropertyMetadata(null, OnStrokeThicknessPropertyChanged));
        #endregion

        #region Property Change Event Handler
        private static void OnFillPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as ShapePresenter;
            if (presenter != null)
            {
                if (e.NewValue != e.OldValue)
                {
                    presenter.UpdateFill(e.NewValue);
                }
            }
        }
        /// <summary>
        /// Captures shapes lazily when nothing has been captured yet, for example when Fill is set
        /// before the template is applied; if capture still finds nothing, the loop is skipped. A
        /// null value restores each shape's saved fill: after Fill goes from blue to null, a shape
        /// captured with a red fill becomes red again.
        /// </summary>
        private void UpdateFill(object p)
        {
            if (!IsChangeShapeBrush)
                return;

            if (_shapeProperties == null || _shapeProperties.Count == 0)
                PrepareShapes(this);

            if (_shapeProperties != null && _shapeProperties.Count > 0)
            {
                foreach (var shp in _shapeProperties)
                {
                    if (p != null)
                        shp.Shape.SetValue(Shape.FillProperty, p);
                    else
                        shp.Shape.SetValue(Shape.FillProperty, shp.Fill);
                }
            }
        }

        private static void OnStrokePropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as ShapePresenter;
            if (presenter != null)
            {
                if (e.NewValue != e.OldValue)
                    presenter.UpdateStroke(e.NewValue);
            }
        }
        /// <summary>
        /// Follows the same rules as UpdateFill, applied to Stroke.
        /// </summary>
        private void UpdateStroke(object p)
        {
            if (!IsChangeShapeBrush)
                return;

            if (_shapeProperties == null || _shapeProperties.Count == 0)
                PrepareShapes(this);

            if (_shapeProperties != null && _shapeProperties.Count > 0)
            {
                foreach (var shp in _shapeProperties)
                {
                    if (p != null)
                        shp.Shape.SetValue(Shape.StrokeProperty, p);
                    else
                        shp.Shape.SetValue(Shape.StrokeProperty, shp.Stroke);
                }
            }
        }

        private static void OnStrokeThicknessPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as ShapePresenter;
            if (presenter != null)
            {
                if (e.OldValue != e.NewValue)
                    presenter.UpdateStrokeThichness(e.NewValue);
            }
        }
        /// <summary>
        /// Follows the same rules as UpdateFill; p is either a boxed double or null and is passed
        /// to SetValue as it is.
        /// </summary>
        private void UpdateStrokeThichness(object p)
        {
            if (!IsChangeShapeBrush)
                return;

            if (_shapeProperties == null || _shapeProperties.Count == 0)
                PrepareShapes(this);

            if (_shapeProperties != null && _shapeProperties.Count > 0)
            {
                foreach (var shp in _shapeProperties)
                {
                    if (p != null)
                        shp.Shape.SetValue(Shape.StrokeThicknessProperty, p);
                    else
                        shp.Shape.SetValue(Shape.StrokeThicknessProperty, shp.StrokeThickness);
                }
            }
        }

        private static void OnIsChangeShapeBrushPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as ShapePresenter;
            if (e.NewValue != e.OldValue)
            {
                // True re-applies the chosen values; false gives each captured shape back its
                // saved look.
                var p = (bool)e.NewValue;
                if (p)
                {
                    // Apply goes through the Update methods, which now pass their
                    // IsChangeShapeBrush check.
                    presenter.Apply();
                }
                else
                {
                    // No capture happens here, so only shapes already in the list are restored;
                    // the list itself is not null because the constructor creates it.
                    foreach (var shp in presenter._shapeProperties)
                    {
                        shp.Shape.SetValue(Shape.FillProperty, shp.Fill);
                        shp.Shape.SetValue(Shape.StrokeProperty, shp.Stroke);
                        shp.Shape.SetValue(Shape.StrokeThicknessProperty, shp.StrokeThickness);
                    }
                }
            }
        }
        #endregion

        #region Event Handler Loaded
        /// <summary>
        /// Registered with handledEventsToo set to true, so it runs even when Loaded was marked
        /// handled. It captures only when nothing has been captured yet and then reapplies the
        /// current values.
        /// </summary>
        private static void Control_Loaded(object d, object e)
        {
            var presenter = d as ShapePresenter;
            if (presenter._shapeProperties == null || presenter._shapeProperties.Count == 0)
                presenter.PrepareShapes(presenter);
            presenter.Apply();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Pushes all three current values. With the defaults of null fill, stroke and thickness,
        /// this writes each shape's saved values back, so nothing visibly changes.
        /// </summary>
        private void Apply()
        {
            UpdateFill(Fill);
            UpdateStroke(Stroke);
            UpdateStrokeThichness(StrokeThickness);
        }

        private void PrepareShapes(ShapePresenter d)
        {
            // With no content, the existing list and its saved looks are kept unchanged.
            if (d.Content == null)
                return;

            var shape = d.Content as Shape;

            // Restores every previously captured shape before recapturing, so the values saved
            // next are the shapes' own rather than ones this presenter wrote. For example, a shape
            // saved as red and currently painted blue is reset to red and then captured again as
            // red.
            foreach (var p in _shapeProperties)
            {
                p.Shape.Fill = p.Fill;
                p.Shape.Stroke = p.Stroke;
                p.Shape.StrokeThickness = p.StrokeThickness;
            }

            // A Shape given directly as content is added to the existing list rather than
            // replacing it.
            if (d.Content is Shape)
            {
                _shapeProperties.Add(new ShapeProperty
                    {
                        Shape = shape,
                        Fill = shape.Fill,
                        Stroke = shape.Stroke,
                        StrokeThickness = shape.StrokeThickness
                    });
            }
            else if (d.Content is DependencyObject)
            {
                // For any other element content, the list is replaced by the Shape objects that
                // ControlHelper.GetChildObjects returns for that content.
                _shapeProperties = new List<ShapeProperty>(
                    ControlHelper.GetChildObjects<Shape>(d.Content as DependencyObject).Select
                    (p => new ShapeProperty
                    {
                        Shape = p,
                        Fill = p.Fill,
                        Stroke = p.Stroke,
                        StrokeThickness = p.StrokeThickness
                    }));
            }
            else
            {
                // For non-element content such as plain text, the search starts at the presenter
                // itself.
                _shapeProperties = new List<ShapeProperty>(
                    ControlHelper.GetChildObjects<Shape>(d).Select
                    (p => new ShapeProperty
                    {
                        Shape = p,
                        Fill = p.Fill,
                        Stroke = p.Stroke,
                        StrokeThickness = p.StrokeThickness
                    }));
            }

            _content = d.Content;
        }
        #endregion

        #region Constructor
        static ShapePresenter()
        {
            EventManager.RegisterClassHandler(typeof(ShapePresenter), FrameworkElement.LoadedEvent,
                                              new RoutedEventHandler(Control_Loaded), true);
        }

        public ShapePresenter()
        {
            // Created here so the restore loops in PrepareShapes and
            // OnIsChangeShapeBrushPropertyChanged can iterate without a null check.
            _shapeProperties = new List<ShapeProperty>();
        }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Capture has to come before Apply so the saved looks are taken before this presenter
            // overwrites them.
            PrepareShapes(this);
            Apply();
        }
    }
}
