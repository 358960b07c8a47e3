using System.Drawing;
using System.Drawing.Drawing2D;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Which corners of a path are rounded.
    /// </summary>
    internal enum RoundStyle
    {
        None,
    }

    /// <summary>
    /// Builds the outline paths of the skinned forms.
    /// </summary>
    internal static class GraphicsPathHelper
    {
        /// <summary>
        /// The outline of rect with the corners that style names rounded by radius. With correction
        /// the right and bottom edges move in by one pixel so a pen drawn on the path stays inside
        /// rect.
        /// </summary>
        internal static GraphicsPath CreatePath(Rectangle rect, int radius, RoundStyle style, bool correction)
        {
            GraphicsPath path = new GraphicsPath();
            int offset = correction ? 1 : 0;
            // RoundStyle.None: no corner is rounded, so the path is the plain rectangle.
            path.AddRectangle(new Rectangle(rect.X, rect.Y, rect.Width - offset, rect.Height - offset));
            path.CloseFigure();
            return path;
        }
    }
}
