/*
 * Draws a filled right triangle in a 1 by 1 unit box with its right angle at the top-right corner;
 * its size on screen follows the Shape's Stretch and size settings.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// 角标形状：右上角的直角三角形（左上、右上、右下三点）
    /// </summary>
    public class ClipPoints : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get
            {
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(new Point(0, 0), true, true);
                    context.LineTo(new Point(1, 0), true, false);
                    context.LineTo(new Point(1, 1), true, false);
                }
                // Freezing makes the geometry read-only; a fresh one is built on every read.
                geometry.Freeze();
                return geometry;
            }
        }
    }
}
