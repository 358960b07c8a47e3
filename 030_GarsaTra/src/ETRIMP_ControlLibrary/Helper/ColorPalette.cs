using System.Drawing;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Theme colours of the skinned controls. HighlightColor is the blue of the message box title
    /// bar; ShadowColor is a lighter tone of it, used for the focus border.
    /// </summary>
    internal static class ColorPalette
    {
        internal static class ThemeColors
        {
            internal static readonly Color HighlightColor = Color.FromArgb(32, 88, 165);
            internal static readonly Color ShadowColor = Color.FromArgb(120, 160, 215);
        }
    }
}
