// Test-run stand-in (PresentationCore, see Visibility.cs): what ElraDor's entry-dialog window (WinModification) and the
// platform's risk-control add dialogs built on it (034 CustomerViewModel.AddView ShowAddView) name, so that those dialogs load
// under Mono: the argument types of their key, focus and size overrides (the types only: Mono resolves an override's
// signature when it lays out the class), the UI property metadata of their dependency properties, and the routed-event
// registry ElraDor's DefinedComboBox (in the dialogs) registers its TextChanged with. No event is raised in a test.
namespace System.Windows
{
    public class UIPropertyMetadata : PropertyMetadata
    {
        public UIPropertyMetadata(object defaultValue)
            : base(defaultValue)
        {
        }

        public UIPropertyMetadata(PropertyChangedCallback changed)
            : base(changed)
        {
        }

        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback changed)
            : base(defaultValue, changed)
        {
        }

        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback changed, CoerceValueCallback coerce)
            : base(defaultValue, changed, coerce)
        {
        }
    }

    /// <summary>the size change of the company dialog's OnRenderSizeChanged (034 RCAddCompany)</summary>
    public class SizeChangedInfo
    {
    }

    public enum RoutingStrategy
    {
        Tunnel,
        Bubble,
        Direct
    }

    public static class EventManager
    {
        public static RoutedEvent RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            return new RoutedEvent();
        }
    }
}

namespace System.Windows.Input
{
    public class KeyboardEventArgs : RoutedEventArgs
    {
    }

    public class KeyEventArgs : KeyboardEventArgs
    {
        public Key Key { get; set; }
    }

    public class KeyboardFocusChangedEventArgs : KeyboardEventArgs
    {
    }
}
