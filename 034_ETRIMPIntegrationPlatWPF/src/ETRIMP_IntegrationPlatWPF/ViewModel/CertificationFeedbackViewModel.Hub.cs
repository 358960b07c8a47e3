// The two query texts the login sets on the certification-feedback page (CertificationFeedbackViewModel.Login.cs),
// as declared in the page's piece .10, which is not yet compiling. When .10 comes in, delete this part.
using System;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel
    {
        /// <summary>选择单证检索条件</summary>
        public String ConditionText { get; set; }

        /// <summary>输入的比较内容</summary>
        public String ContentText { get; set; }
    }
}
