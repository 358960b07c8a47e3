using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：认证设置（OptionViewModel.CertificationModel）
    /// </summary>
    public class CertificationOptionXmlModel : ObservableObject
    {
    }
}
