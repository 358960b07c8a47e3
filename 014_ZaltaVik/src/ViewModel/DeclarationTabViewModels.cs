// The other tabs of the declaration-progress screen (DeclarationProgressViewModel), named there but
// standing nowhere in the repository. Written from that caller: each tab takes the declaration-progress
// list's filters, paging and grid set-up of ExemptionTaxViewModel and adds the query name the caller
// uses. No file of the repository holds these tabs' queries (what each tab lists is revealed nowhere),
// so each tab's query (and, on the two tabs the window shows, its refresh and paging) reads nothing and its list stays empty (README, 014's row);
// only the exemption list (ExemptionTaxViewModel.MDTQuery) has its query.
namespace ZaltaVik.ViewModel
{
    /// <summary>单证申报 tab.</summary>
    public class CertificationViewModel : ExemptionTaxViewModel
    {
        public void DZQuery()
        {
        }

        protected override void TabQuery()
        {
            DZQuery();
        }
    }

    /// <summary>出口信息 tab.</summary>
    public class ExportInformationViewModel : ExemptionTaxViewModel
    {
        public void CkxxQuery()
        {
        }
    }

    /// <summary>外综服免退税 tab.</summary>
    public class WZFExemptionTaxViewModel : ExemptionTaxViewModel
    {
        public void WZFQuery()
        {
        }

        protected override void TabQuery()
        {
            WZFQuery();
        }
    }

    /// <summary>资格认定 tab.</summary>
    public class ZGRDInformationViewModel : ExemptionTaxViewModel
    {
        public void CkxxQuery()
        {
        }
    }

    /// <summary>稽查结果 tab.</summary>
    public class JljgViewModel : ExemptionTaxViewModel
    {
        public void JljgQuery()
        {
        }
    }
}
