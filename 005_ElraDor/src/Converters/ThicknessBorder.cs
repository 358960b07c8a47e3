namespace ElraDor.Converters
{
    public enum ThicknessBorder
    {
        /// <summary>
        /// All is zero, so a flag test for it is always true; compare for equality instead.
        /// </summary>
        All = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
    }
}
