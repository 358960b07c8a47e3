// Stand-in for the System.Windows.Interactivity library (Blend SDK), which no registry here serves:
// only what this suite uses. EventTrigger listens to the event named EventName (a routed event of the
// element, or else its CLR event; Loaded when no name is given) of the element it is attached to, and
// invokes its actions with the event's args each time the event is raised.
using System.Reflection;

namespace System.Windows.Interactivity
{
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", OnEventNameChanged));

        private object source;
        private RoutedEvent routedEvent;
        private EventInfo clrEvent;
        private Delegate clrHandler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EventTrigger trigger = (EventTrigger)d;
            object current = trigger.source;
            if (current != null)
            {
                trigger.Unsubscribe();
                trigger.Subscribe(current);
            }
        }

        /// <summary>
        /// This stub listens only on the attached element. The library's EventTrigger can also take
        /// its source from SourceObject or SourceName, which this stub lacks.
        /// </summary>
        private void Subscribe(object target)
        {
            string name = EventName;
            if (target == null || string.IsNullOrEmpty(name))
            {
                return;
            }
            source = target;
            UIElement element = target as UIElement;
            if (element != null)
            {
                foreach (RoutedEvent candidate in EventManager.GetRoutedEvents())
                {
                    if (candidate.Name == name && candidate.OwnerType.IsInstanceOfType(target))
                    {
                        routedEvent = candidate;
                        element.AddHandler(candidate, new RoutedEventHandler(OnRoutedEvent));
                        return;
                    }
                }
            }
            clrEvent = target.GetType().GetEvent(name);
            if (clrEvent == null)
            {
                throw new ArgumentException(string.Format("{0} has no event named {1}.", target.GetType().Name, name));
            }
            MethodInfo handlerMethod = typeof(EventTrigger).GetMethod("OnClrEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            clrHandler = Delegate.CreateDelegate(clrEvent.EventHandlerType, this, handlerMethod);
            clrEvent.AddEventHandler(target, clrHandler);
        }

        private void Unsubscribe()
        {
            if (routedEvent != null)
            {
                ((UIElement)source).RemoveHandler(routedEvent, new RoutedEventHandler(OnRoutedEvent));
            }
            if (clrEvent != null)
            {
                clrEvent.RemoveEventHandler(source, clrHandler);
            }
            routedEvent = null;
            clrEvent = null;
            clrHandler = null;
            source = null;
        }

        private void OnRoutedEvent(object sender, RoutedEventArgs e)
        {
            OnEvent(e);
        }

        private void OnClrEvent(object sender, EventArgs e)
        {
            OnEvent(e);
        }
    }
}
