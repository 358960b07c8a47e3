using System.Drawing;
using System.Windows.Forms;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Draws one frame of a skin image strip stretched over a rectangle.
    /// </summary>
    internal static class ImageDrawRect
    {
        /// <summary>
        /// img holds totalIndex frames of equal width side by side; frame index (1-based) is drawn
        /// over r as a nine-grid whose fixed borders are lr.Left, lr.Top, lr.Right and lr.Bottom.
        /// </summary>
        internal static void DrawRect(Graphics g, Bitmap img, Rectangle r, Rectangle lr, int index, int totalIndex)
        {
            if (img == null || totalIndex <= 0 || index < 1 || index > totalIndex)
                return;
            int frameWidth = img.Width / totalIndex;
            Rectangle src = new Rectangle(frameWidth * (index - 1), 0, frameWidth, img.Height);
            RenderHelper.DrawNineRect(g, img, r, src, new Padding(lr.Left, lr.Top, lr.Right, lr.Bottom));
        }
    }
}
