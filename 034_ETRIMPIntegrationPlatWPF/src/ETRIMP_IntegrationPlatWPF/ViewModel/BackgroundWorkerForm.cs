namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The background-work progress form that the audit-feedback and goods/material check view
    /// models keep a field of (_bgWork); none of them calls a member of it.
    /// </summary>
    public class BackgroundWorkerForm
    {
    }
}
