namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 专用发票（zyfp）：杂费明细按此列关联到杂费单（ModifyOrAddOverheadVM 的 ParentIDKey）
    /// </summary>
    public class zyfp
    {
        public const string FieldName_sfgydw_dm = "sfgydw_dm";
    }
}
