// Test-run stand-in (see Window.cs): System.Windows.Application. No application runs in a test: Current stays null.
// LoadComponent stands for the XAML reader a control's InitializeComponent calls: it gives each named part of the
// control (a field of a type of this assembly) a new element, so the control's code finds its parts.
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public Dispatcher Dispatcher { get; private set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType.Assembly == typeof(Application).Assembly && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }
}
