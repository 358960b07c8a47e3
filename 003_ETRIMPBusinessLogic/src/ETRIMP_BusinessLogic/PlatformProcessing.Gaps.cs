namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Member the verification screen (016 PIMVerificationViewModel) calls when it opens.
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>Kind of platform this installation belongs to (manufacturing or foreign trade), read at start.</summary>
        public string PlatformType { get; private set; }

        /// <summary>Reads which platform (manufacturing or foreign trade) the installation belongs to.</summary>
        public void InitPlatformData()
        {
            PlatformType = IsManufacturingOrForeignTrade();
        }
    }
}
