using System.Text;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel
    {
        /// <summary>
        /// Carries the joined business-type codes and names of the reference row to the rows it is
        /// written back to (DgvSelectedItemBgd).
        /// </summary>
        private sealed class BusinessTypeUpdater
        {
            public ManuallyConfigureTheFormViewModel ViewModel;
            public StringBuilder BusinessTypeBuilder;
            public StringBuilder BusinessTypeNameBuilder;

            public void ApplyBusinessType(MatchingModifyNewModel e)
            {
                ViewModel.ApplyBusinessType(e, BusinessTypeBuilder, BusinessTypeNameBuilder);
            }
        }
    }
}
