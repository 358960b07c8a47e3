// The other tabs of the declaration-progress screen (DeclarationProgressViewModel), named there but
// standing nowhere in the repository. Written from that caller: each tab is the declaration-progress
// list of ExemptionTaxViewModel (same filters, paging and grid set-up) and adds only the query name
// the caller uses.
namespace ZaltaVik.ViewModel
{
    /// <summary>单证申报 tab.</summary>
    public class CertificationViewModel : ExemptionTaxViewModel
    {
        public void DZQuery()
        {
            MDTQuery();
        }
    }

    /// <summary>出口信息 tab.</summary>
    public class ExportInformationViewModel : ExemptionTaxViewModel
    {
        public void CkxxQuery()
        {
            MDTQuery();
        }
    }

    /// <summary>外综服免退税 tab.</summary>
    public class WZFExemptionTaxViewModel : ExemptionTaxViewModel
    {
        public void WZFQuery()
        {
            MDTQuery();
        }
    }

    /// <summary>资格认定 tab.</summary>
    public class ZGRDInformationViewModel : ExemptionTaxViewModel
    {
        public void CkxxQuery()
        {
            MDTQuery();
        }
    }

    /// <summary>稽查结果 tab.</summary>
    public class JljgViewModel : ExemptionTaxViewModel
    {
        public void JljgQuery()
        {
            MDTQuery();
        }
    }
}
