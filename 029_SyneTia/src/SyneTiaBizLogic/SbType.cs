namespace SyneTiaBizLogic
{
    /// <summary>
    /// 申报类型 of the declaration screen (DataDeclarationViewModel): written from its callers, which set
    /// one member per data entity (Entity01..Entity11) and 其他 before any is chosen.
    /// </summary>
    public enum SbType
    {
        其他,
        集中申报清单,
        入境者个人披露信息申报,
        行邮信息申报,
        邮政企业分拨封发任务申报,
        一般进出口货物报关录入,
        反倾销税申报,
        保理信息申报,
        报关单录入,
        跨境电子商务商品申报,
        展示信息申报,
        物流企业联网申报
    }
}
