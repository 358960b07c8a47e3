// Test-run stand-in for the WPF assembly PresentationFramework, which Mono does not have (WPF is a renderer:
// not rebuilt). It holds only the types the detail-collection view models create or name on their way
// through a test (the shell's view model, its tab view models, the grid columns it builds), each with the
// members they call and no drawing: values are kept, bindings are recorded on the element.
// It is copied beside the tests only; the program builds against the real framework assembly.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>As WPF's: the application made on the UI thread (its dispatcher, DispatcherObject's, that thread's).</summary>
    public class Application : DispatcherObject
    {
        public Application()
        {
            // the thread's dispatcher is made here, so that DispatcherObject finds it
            GC.KeepAlive(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            Current = this;
        }

        public static Application Current { get; private set; }

        public WindowCollection Windows { get; } = new WindowCollection();

        /// <summary>The component's named parts are made (the real loader builds them from its XAML).</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (typeof(FrameworkElement).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
        }
    }

    public class WindowCollection : List<Window>
    {
    }

    public class FrameworkElement : DependencyObject
    {
        /// <summary>the event the entry dialogs' save raises again when a saved form is cleared for the next entry</summary>
        public static readonly RoutedEvent LoadedEvent = new RoutedEvent();

        private readonly Dictionary<DependencyProperty, object> bindings = new Dictionary<DependencyProperty, object>();

        public object DataContext { get; set; }

        public object Tag { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Visibility Visibility { get; set; }

        public Data.BindingExpressionBase SetBinding(DependencyProperty property, Data.BindingBase binding)
        {
            bindings[property] = binding;
            return new Data.BindingExpressionBase();
        }
    }

    public class Window : Controls.ContentControl
    {
        public Window Owner { get; set; }

        public bool? DialogResult { get; set; }
    }

    public class FrameworkTemplate
    {
        public FrameworkElementFactory VisualTree { get; set; }

        public void Seal()
        {
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }

    public class FrameworkElementFactory
    {
        public FrameworkElementFactory(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public void SetBinding(DependencyProperty property, Data.BindingBase binding)
        {
        }

        public void SetValue(DependencyProperty property, object value)
        {
        }
    }

    public class FrameworkPropertyMetadata : PropertyMetadata
    {
        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback changed, CoerceValueCallback coerce)
            : base(defaultValue, changed, coerce)
        {
        }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class Label : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock));
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(TextBlock));
    }

    public class Button : Primitives.ButtonBase
    {
    }

    public class CheckBox : Primitives.ToggleButton
    {
    }

    public class RadioButton : Primitives.ToggleButton
    {
    }

    public class DataGridColumn : DependencyObject
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(DataGridColumn));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate { get; set; }

        public string SortMemberPath { get; set; }

        public bool IsReadOnly { get; set; }
    }

    public class DataGridBoundColumn : DataGridColumn
    {
        public Data.BindingBase Binding { get; set; }
    }

    public class DataGridCheckBoxColumn : DataGridBoundColumn
    {
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public DataTemplate CellTemplate { get; set; }
    }

    public struct DataGridLength
    {
        public DataGridLength(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }

        public static implicit operator DataGridLength(double value) { return new DataGridLength(value); }

        public static bool operator ==(DataGridLength a, DataGridLength b) { return a.Value == b.Value; }

        public static bool operator !=(DataGridLength a, DataGridLength b) { return a.Value != b.Value; }

        public override bool Equals(object obj) { return obj is DataGridLength && ((DataGridLength)obj).Value == Value; }

        public override int GetHashCode() { return Value.GetHashCode(); }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(Input.ICommand), typeof(ButtonBase));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase));

        public Input.ICommand Command { get; set; }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton));
    }
}

namespace System.Windows.Data
{
    public class BindingExpressionBase
    {
    }

    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public class Binding : BindingBase
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public BindingMode Mode { get; set; }

        public UpdateSourceTrigger UpdateSourceTrigger { get; set; }

        public bool NotifyOnSourceUpdated { get; set; }

        public object Source { get; set; }
    }

    public enum BindingMode { TwoWay, OneWay, OneTime, OneWayToSource, Default }

    public enum UpdateSourceTrigger { Default, PropertyChanged, LostFocus, Explicit }

    public static class BindingOperations
    {
        public static BindingExpressionBase SetBinding(DependencyObject target, DependencyProperty property, BindingBase binding)
        {
            return new BindingExpressionBase();
        }

        public static void ClearBinding(DependencyObject target, DependencyProperty property)
        {
        }
    }
}

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        /// <summary>The template markup the view models build is not rendered here: an empty template.</summary>
        public static object Parse(string xaml)
        {
            return new DataTemplate();
        }
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool GetIsInDesignMode(Windows.DependencyObject element)
        {
            return false;
        }
    }
}
