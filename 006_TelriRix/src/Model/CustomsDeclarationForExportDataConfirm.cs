namespace TelriRix.Model
{
    /// <summary>
    /// 出口报关单页面化数据实体: the confirmed export declaration line the data check lists
    /// (the columns of 027's CustomsDeclarationForExportDataConfirms, under the name the callers use).
    /// </summary>
    public class CustomsDeclarationForExportDataConfirm : Entities.CustomsDeclaration.CustomsDeclarationForExportDataConfirms
    {
    }
}
