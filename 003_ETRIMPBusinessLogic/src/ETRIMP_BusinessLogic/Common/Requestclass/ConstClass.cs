namespace ETRIMP_BusinessLogic.Common.Requestclass
{
    /// <summary>
    /// Result keys of the simplified-levy lookup (SimplifyMergeTax.Get_tz_slSC answers "sl" and "tsl"),
    /// as the produce check page (034 ProduceAutotrophyViewModel.SimplifyMergeTax) reads them.
    /// </summary>
    public static class ConstClass
    {
        /// <summary>First quantity of the lookup result: its "sl" entry.</summary>
        public const string itemAmou1 = "sl";

        /// <summary>Third-party quantity of the lookup result: its "tsl" entry.</summary>
        public const string itemAmou2 = "tsl";
    }
}
