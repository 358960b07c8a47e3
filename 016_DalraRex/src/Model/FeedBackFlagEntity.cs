using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    /// A verification feedback row the confirm-flag screen (ConfirmFlagViewModel) lists and writes back: the
    /// allocation counts and amounts, and whether the row closes out its early-warning record (XfFlag).
    /// </summary>
    public class FeedBackFlagEntity : ObservableObject
    {
        public string hgdjc_no { get; set; }
        public string sw_sjfpl { get; set; }
        public string ssfpl { get; set; }
        public bool XfFlag { get; set; }
        public decimal fz { get; set; }
        public decimal fm { get; set; }
        public int i_cnt { get; set; }
        public int e_cnt { get; set; }
        public decimal sw_jk_amt { get; set; }
        public decimal sw_ck_amt { get; set; }
        public decimal tzmdtdje { get; set; }
        public decimal tzbmzdkdje { get; set; }
    }
}
