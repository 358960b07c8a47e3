namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// A row of the U-ledger rate list (record-filing feedback grouped by import filing number), which the
    /// U-ledger rate screen pages through; its columns come from the screen's column settings.
    /// </summary>
    public class jlba_fb : ParentClass
    {
    }
}
