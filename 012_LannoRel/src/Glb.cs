// Written for the build: the flag constants of the helper library (ETRIMP_Helper.Glb) that
// DkfpDisplayDataViewModel names; only the flag it reads.
namespace ETRIMP_Helper
{
    internal static class Glb
    {
        /// <summary>
        /// 标志 0：未选
        /// </summary>
        public const bool T_Bz0 = false;
    }
}
