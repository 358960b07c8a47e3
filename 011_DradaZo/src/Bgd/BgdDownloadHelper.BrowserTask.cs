/*
 * Declares a private nested delegate type that takes no arguments and returns nothing.
 */
namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        private delegate void BrowserTask();
    }
}
