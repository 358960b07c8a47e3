namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Reset of the feedback query after a login changes the company (called by the login, declared
    /// nowhere in the first commit): the query content and its condition.
    /// </summary>
    public partial class CertificationFeedbackViewModel
    {
        public void ChangeText(string text)
        {
            ContentText = text;
        }

        public void ChangeCheckTimeText(string text)
        {
            ConditionText = text;
        }
    }
}
