/*
 * Loading image choices; None is 0, so it is also the default value of the type.
 */
namespace ElraDor.WPFWindow
{
    public enum LoadingImg
    {
        None = 0,
        Ring = 1,
        PenWrite = 2,
        radialGradient = 3,
        这一条 = 4,
    }
}
