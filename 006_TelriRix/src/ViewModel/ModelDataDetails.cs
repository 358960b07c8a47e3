namespace TelriRix.ViewModel
{
    /// <summary>
    /// Only the entry number and declaration type, enough to look up a single declaration.
    /// </summary>
    public class ModelDataDetails
    {
        /// <summary>
        /// 申报单号
        /// </summary>
        public string entryId { get; set; }

        /// <summary>
        /// 申报类型
        /// </summary>
        public string decType { get; set; }
    }
}
