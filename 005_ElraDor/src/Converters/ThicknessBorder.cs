/*
 * Names the sides of a thickness that a value applies to, one bit per side plus their
 * combinations.
 */
namespace ElraDor.Converters
{
    public enum ThicknessBorder
    {
        /// <summary>
        /// All is 0, not the union of the four side bits, which would be 15. No member has the
        /// value 15, and HasFlag(All) is true for every value.
        /// </summary>
        All = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        LeftTop = Left | Top,
        LeftRight = Left | Right,
        LeftBottom = Left | Bottom,
        TopRight = Top | Right,
        TopBottom = Top | Bottom,
        RightBottom = Right | Bottom,
        LeftTopRight = Left | Top | Right,
        LeftTopBottom = Left | Top | Bottom,
        LeftRightBottom = Left | Right | Bottom,
        TopRightBottom = Top | Right | Bottom,
    }
}
