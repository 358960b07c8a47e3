// Stand-in for the System.Windows.Interactivity library (Blend SDK), which no registry here serves:
// only what this suite uses. An object that is attached to one element at a time.
namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
