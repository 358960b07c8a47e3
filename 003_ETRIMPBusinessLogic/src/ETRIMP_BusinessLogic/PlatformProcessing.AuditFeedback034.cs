// Written for the build: the PlatformProcessing step 034's audit-feedback read (AuditingFeedbackViewModel.ProcessAuditFeedback) runs after a
// result was stored; it stands nowhere. Written over the existing updates of this class.
namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>after a feedback was read: the declarations' states are worked out again by business unit</summary>
        public int GetxjArray()
        {
            return UpdateBgd();
        }
    }
}
