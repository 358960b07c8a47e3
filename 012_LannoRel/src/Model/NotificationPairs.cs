// Written for the build: the decompiled pair types of the red-letter write list (InvoiceNotificationHZWriteViewModel.DetailImport's
// join helpers pair a declaration row with its adjustment code or commodity code).
namespace LannoRel.ViewModel
{
    /// <summary>A declaration row with its adjustment commodity code.</summary>
    public sealed class DocumentPair<T1, T2>
    {
        public DocumentPair(T1 dt1, T2 dt2) { this.dt1 = dt1; this.dt2 = dt2; }
        public T1 dt1 { get; private set; }
        public T2 dt2 { get; private set; }
    }

    /// <summary>A declaration row with the commodity code it is to take.</summary>
    public sealed class DocumentCodePair<T1, T2>
    {
        public DocumentCodePair(T1 dt1, T2 tz_cmcode) { this.dt1 = dt1; this.tz_cmcode = tz_cmcode; }
        public T1 dt1 { get; private set; }
        public T2 tz_cmcode { get; private set; }
    }

    /// <summary>A declaration row with a commodity code row.</summary>
    public sealed class CommodityPair<T1, T2>
    {
        public CommodityPair(T1 dt, T2 cm) { this.dt = dt; this.cm = cm; }
        public T1 dt { get; private set; }
        public T2 cm { get; private set; }
    }

    /// <summary>A commodity code keyed by declaration number.</summary>
    public sealed class KeyedCommodity<T1, T2>
    {
        public KeyedCommodity(T1 bgd_no, T2 cm) { this.bgd_no = bgd_no; this.cm = cm; }
        public T1 bgd_no { get; private set; }
        public T2 cm { get; private set; }
    }
}
