// Stand-in for the System.Windows.Interactivity library (Blend SDK), which no registry here serves:
// only what this suite uses. A collection of attached objects that is itself attached to one element:
// every item added is attached to that element, every item removed is detached from it.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> attached = new List<T>();
        private DependencyObject associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        protected DependencyObject AssociatedObject
        {
            get
            {
                ReadPreamble();
                return associatedObject;
            }
        }

        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return AssociatedObject; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject)
            {
                return;
            }
            if (associatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another element.");
            }
            WritePreamble();
            associatedObject = dependencyObject;
            WritePostscript();
            foreach (T item in this)
            {
                AttachItem(item);
            }
        }

        public void Detach()
        {
            foreach (T item in attached.ToArray())
            {
                DetachItem(item);
            }
            WritePreamble();
            associatedObject = null;
            WritePostscript();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in attached.ToArray())
                {
                    if (!Contains(item))
                    {
                        DetachItem(item);
                    }
                }
                foreach (T item in this)
                {
                    AttachItem(item);
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    DetachItem(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    AttachItem(item);
                }
            }
        }

        private void AttachItem(T item)
        {
            if (associatedObject == null || attached.Contains(item))
            {
                return;
            }
            attached.Add(item);
            item.Attach(associatedObject);
        }

        private void DetachItem(T item)
        {
            if (attached.Remove(item))
            {
                item.Detach();
            }
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
