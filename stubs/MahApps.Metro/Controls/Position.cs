// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. The side of the window a Flyout opens from (Left is the default when the XAML names none).
namespace MahApps.Metro.Controls
{
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
