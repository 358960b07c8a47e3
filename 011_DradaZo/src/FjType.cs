namespace DradaZo
{
    /// <summary>
    /// Explicit values run 0 to 16 without gaps; XMHT, at 0, is also what an unassigned field
    /// holds.
    /// </summary>
    public enum FjType
    {
        XMHT = 0,

        FBHT = 1,

        CKHT = 2,

        GXHT = 3,

        NXHT = 4,

        CKFP = 5,

        ZXD = 6,

        ZHD = 7,

        YSPZ = 8,

        HYTD = 9,

        HKYD = 10,

        TLYD = 11,

        YZSJ = 12,

        GWGXHTFKD = 13,

        WTXY = 14,

        SBWJ = 15,

        FLZL = 16
    }
}
