namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics
{
    /// <summary>
    /// 各表字段描述所在的配置结点名（attributesforbiu.xml 中 Column 下的描述名，风控模块为 WM）
    /// </summary>
    public static class FieldNameCollectionHelper
    {
        public const string ysxyDic = "WM";
    }
}
