// Test-run stand-in (see Visibility.cs): System.Windows.Media.SolidColorBrush, the brushes the
// registration view model (UserCtrlNewRegisterVM) keeps for its borders and step dots.
namespace System.Windows.Media
{
    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
