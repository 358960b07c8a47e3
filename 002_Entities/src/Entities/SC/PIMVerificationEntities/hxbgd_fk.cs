namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// A verification declaration feedback row (hxbgd_fk) the verification and adjustment screens list,
    /// contrast against the ledger (jltz) and mark.
    /// </summary>
    public class hxbgd_fk : ParentClass
    {
        public string id { get; set; }
        public string bgd_no { get; set; }
        public string lj_date { get; set; }
        public string ytgh { get; set; }
        public string ety_cop_code { get; set; }
        public string contrastType { get; set; }
        public string jltz_resultCode { get; set; }
        public string markType { get; set; }
        public string remarks { get; set; }
    }
}
