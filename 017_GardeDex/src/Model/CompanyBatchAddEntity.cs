namespace GardeDex.Model
{
    /// <summary>
    /// One company of a batch add from a database backup (DbReadInViewModel.CompanyBatchAddCollection):
    /// its number, taxpayer number, name and why it was skipped.
    /// </summary>
    public class CompanyBatchAddEntity
    {
        public string cpcode { get; set; }
        public string nsrdj_no { get; set; }
        public string cpname { get; set; }
        public string skipReason { get; set; }
    }
}
