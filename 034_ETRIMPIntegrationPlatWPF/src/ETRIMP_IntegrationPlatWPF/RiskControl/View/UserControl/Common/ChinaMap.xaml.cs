/*
 * A WPF control that colours map shapes by province counts. OnApplyTemplate styles each tagged
 * shape in the panel with MapStroke, MapStrokeThickness and MapFill, and stores it by its tag.
 * Assigning ProvinceInfoCollection moves the CollectionChanged subscription to the new collection
 * and recolours every listed province. Each province's Count picks the first matching Level, and
 * that Level's Color becomes the shape's fill; removed or reset provinces go back to MapFill.
 * Levels must hold items before the collection is applied, or no colours are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    public partial class ChinaMap : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Maps a shape's Tag string to the shape; filled once in OnApplyTemplate, and any name
        /// missing from it is silently ignored by InitializeLevel and ResetFill.
        /// </summary>
        private IDictionary<string, Shape> dictionary;
        /// <summary>
        /// The default brush is parsed from a hex string once, at registration, so every instance
        /// shares that brush as its default; ResetFill restores this property's current value.
        /// </summary>
        public static readonly DependencyProperty MapFillProperty = DependencyProperty.Register("MapFill", typeof(Brush), typeof(ChinaMap), new UIPropertyMetadata((Brush)(new BrushConverter().ConvertFromString("#FF4D4A4A"))));
        public static readonly DependencyProperty MapStrokeThicknessProperty = DependencyProperty.Register("MapStrokeThickness", typeof(double), typeof(ChinaMap), new UIPropertyMetadata(0.1d));
        public static readonly DependencyProperty MapStrokeProperty = DependencyProperty.Register("MapStroke", typeof(Brush), typeof(ChinaMap), new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// The change callback moves the collection subscription and recolours the map whenever a
        /// different collection instance is assigned.
        /// </summary>
        public static readonly DependencyProperty ProvinceInfoCollectionProperty = DependencyProperty.Register("ProvinceInfoCollection", typeof(ProvinceInfoCollection), typeof(ChinaMap), new UIPropertyMetadata(null, OnProvinceInfoCollectionChanged));
        public ChinaMap()
        {
            dictionary = new Dictionary<string, Shape>();
            InitializeComponent();
            // Starts empty; callers add Level items, which are later cast to Level, so any other
            // element type fails in InitializeLevel's loop.
            Levels = new List<Level>();
        }
        /// <summary>
        /// Hover outlines a shape in black; leaving sets a fixed colour, not MapStroke, so the
        /// original stroke is not restored.
        /// </summary>
        private void HanderMouseEnter(object sender, MouseEventArgs e)
        {
            Path path = sender as Path;
            path.Stroke = new SolidColorBrush(Colors.Black);
        }
        private void HanderMouseLeave(object sender, MouseEventArgs e)
        {
            ((Path)sender).Stroke = new SolidColorBrush(
            (Color)ColorConverter.ConvertFromString("#FFB8B4B4"));
        }
        public IList Levels
        {
            get;
            set;
        }
        public Brush MapFill
        {
            get
            {
                return (Brush)GetValue(MapFillProperty);
            }
            set
            {
                SetValue(MapFillProperty, value);
            }
        }
        public double MapStrokeThickness
        {
            get
            {
                return (double)GetValue(MapStrokeThicknessProperty);
            }
            set
            {
                SetValue(MapStrokeThicknessProperty, value);
            }
        }
        public Brush MapStroke
        {
            get
            {
                return (Brush)GetValue(MapStrokeProperty);
            }
            set
            {
                SetValue(MapStrokeProperty, value);
            }
        }
        public ProvinceInfoCollection ProvinceInfoCollection
        {
            get
            {
                return (ProvinceInfoCollection)GetValue(ProvinceInfoCollectionProperty);
            }
            set
            {
                SetValue(ProvinceInfoCollectionProperty, value);
            }
        }
        /// <summary>
        /// Unsubscribing from the old collection first stops edits to a replaced collection from
        /// still recolouring this map.
        /// </summary>
        public static void OnProvinceInfoCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChinaMap map = (ChinaMap)d;
            var oldProvinces = e.OldValue as ProvinceInfoCollection;
            var newProvinces = e.NewValue as ProvinceInfoCollection;
            if (oldProvinces != null)
            {
                oldProvinces.CollectionChanged -= new NotifyCollectionChangedEventHandler(map.CollectionChanged);
            }
            if (newProvinces != null)
            {
                newProvinces.CollectionChanged += new NotifyCollectionChangedEventHandler(map.CollectionChanged);
            }
            // A null collection returns every registered shape to MapFill.
            if (newProvinces == null)
            {
                foreach (var item in map.dictionary)
                {
                    map.ResetFill(item.Key);
                }
            }
            else
            {
                map.InitializeProvinceInfoCollection(newProvinces);
            }
        }

        private void InitializeProvinceInfoCollection(ProvinceInfoCollection infocollection)
        {
            // With no levels, no count can map to a colour, so the whole pass is skipped.
            if (Levels != null && Levels.Count != 0)
            {
                foreach (ProvinceModel item in infocollection)
                {
                    InitializeLevel(item.Name, item.Count);
                }
            }
        }
        private void InitializeLevel(string name, int value)
        {
            Level level = null;
            if (!dictionary.ContainsKey(name))
            {
                return;
            }
            if (Levels == null || Levels.Count == 0)
            {
                return;
            }
            // Ranges are open at From and closed at To, and the first match in list order wins.
            // Example: levels (0,10] and (10,50]; Count 10 gives the first level, Count 11 the
            // second, Count 0 neither, so the fill stays as it was.
            foreach (Level item in Levels)
            {
                if (value > item.From && value <= item.To)
                {
                    level = item;
                    break;
                }
            }
            if (level != null)
            {
                // SetCurrentValue changes the shown fill without replacing a binding or local
                // value on Fill.
                this.SetCurrentValue(dictionary[name], Shape.FillProperty, new SolidColorBrush(level.Color));
            }
        }

        private void SetCurrentValue(Shape shape, DependencyProperty property, object value)
        {
            shape.SetCurrentValue(property, value);
        }
        
        /// <summary>
        /// Applies each incremental edit to the shapes: added items are coloured, and removed items
        /// are reset.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ProvinceModel item in e.NewItems)
                    {
                        InitializeLevel(item.Name, item.Count);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ProvinceModel item in e.OldItems)
                    {
                        ResetFill(item.Name);
                    }
                    break;
                // Old items are reset before new ones are coloured, so replacing a province with
                // the same name ends with the new count's colour.
                case NotifyCollectionChangedAction.Replace:
                    foreach (ProvinceModel item in e.OldItems)
                    {
                        ResetFill(item.Name);
                    }
                    foreach (ProvinceModel item in e.NewItems)
                    {
                        InitializeLevel(item.Name, item.Count);
                    }
                    break;
                // Order in the collection does not affect colours, so moves need no work.
                case NotifyCollectionChangedAction.Move:
                    break;
                // A reset event carries no old items, so every registered shape goes back to
                // MapFill.
                case NotifyCollectionChangedAction.Reset:
                    foreach (var item in dictionary)
                    {
                        ResetFill(item.Key);
                    }
                    break;
                default:
                    break;
            }
        }

        private void ResetFill(string name)
        {
            if (dictionary.ContainsKey(name))
            {
                // SetValue writes a local value, so the fill no longer follows later MapFill
                // changes; the value is read at this moment.
                dictionary[name].SetValue(Shape.FillProperty, MapFill);
            }
        }

        public override void OnApplyTemplate()
        {
            // The Child of vb is cast to Panel, and only its direct children are scanned.
            Panel panel = vb.Child as Panel;
            foreach (object item in panel.Children)
            {
                Shape shape = item as Shape;
                if (shape == null)
                {
                    continue;
                }
                // Shapes whose Tag contains "Path" are left unstyled and unregistered; every other
                // shape needs a Tag, and tags must be unique because Dictionary.Add throws on a
                // duplicate key.
                if (!shape.Tag.ToString().Contains("Path"))
                {
                    shape.SetValue(Shape.StrokeProperty, MapStroke);
                    shape.SetValue(Shape.StrokeThicknessProperty, MapStrokeThickness);
                    shape.SetValue(Shape.FillProperty, MapFill);
                    dictionary.Add(shape.Tag + "", shape);
                }
            }
            // A collection assigned before the template was applied found no shapes, so
            // InitializeLevel returned early; colouring is repeated here once the shapes are
            // registered.
            if (this.ProvinceInfoCollection != null && this.ProvinceInfoCollection.Count != 0)
            {
                InitializeProvinceInfoCollection(this.ProvinceInfoCollection);
            }
        }

    }
}
