using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 自动开票设置校验实体对象（GuideBillingSettingsViewModel.ErrorEntity）
    /// </summary>
    public class ZdkpSettingErrorEntity : ObservableObject
    {
    }
}
