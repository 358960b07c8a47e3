namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Extension types of the enterprise extension rows (EnterpriseKZEntity.kzlx holds the member's
    /// name as text).
    /// </summary>
    public enum EnterpriseKZEnumType
    {
        E链通开启及ip端口配置
    }
}
