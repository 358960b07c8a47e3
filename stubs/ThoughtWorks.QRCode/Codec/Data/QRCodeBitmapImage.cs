// Stand-in for ThoughtWorks.QRCode.Codec.Data (ThoughtWorks.QRCode, not served here). The suite
// imports this namespace without using a type from it; the image wrapper that the library's
// decoder reads is given so that the namespace exists.
using System.Drawing;

namespace ThoughtWorks.QRCode.Codec.Data
{
    public interface QRCodeImage
    {
        int Width { get; }

        int Height { get; }

        /// <summary>The pixel as a 0xRRGGBB value.</summary>
        int getPixel(int x, int y);
    }

    public class QRCodeBitmapImage : QRCodeImage
    {
        private readonly Bitmap image;

        public QRCodeBitmapImage(Bitmap image)
        {
            this.image = image;
        }

        public int Width
        {
            get { return image.Width; }
        }

        public int Height
        {
            get { return image.Height; }
        }

        public int getPixel(int x, int y)
        {
            return image.GetPixel(x, y).ToArgb() & 0xFFFFFF;
        }
    }
}
