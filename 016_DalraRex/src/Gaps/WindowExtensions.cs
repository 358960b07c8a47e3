using System.Windows;

namespace DalraRex
{
    /// <summary>
    /// The owner setting the view models call on the dialogs they open.
    /// </summary>
    public static class WindowExtensions
    {
        public static void SetOwner(this Window window, Window owner)
        {
            window.Owner = owner;
        }
    }
}
