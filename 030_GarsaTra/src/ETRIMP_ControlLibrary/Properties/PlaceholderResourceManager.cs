using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Resources;

namespace ETRIMP_ControlLibrary.Properties
{
    /// <summary>
    /// Placeholder for the library's bitmaps: the .resx images are not in the repository (and the
    /// resource keys are hidden strings). A resource that the assembly does not hold is returned as
    /// a blank, fully transparent bitmap, so the skinned controls draw nothing where an image was.
    /// </summary>
    internal class PlaceholderResourceManager : ResourceManager
    {
        private const int BlankSize = 48;

        internal PlaceholderResourceManager(string baseName, System.Reflection.Assembly assembly)
            : base(baseName, assembly)
        {
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            object obj = null;
            try
            {
                obj = base.GetObject(name, culture);
            }
            catch (MissingManifestResourceException)
            {
            }
            return obj ?? new Bitmap(BlankSize, BlankSize, PixelFormat.Format32bppArgb);
        }
    }
}
