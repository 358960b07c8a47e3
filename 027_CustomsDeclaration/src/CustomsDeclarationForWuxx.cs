namespace Entities.CustomsDeclaration
{
    /// <summary>
    /// 未备案(无需许可)报关单行: one export declaration line of the overdue / unfiled warning tabs.
    /// </summary>
    public class CustomsDeclarationForWuxx : CustomsDeclarationForExport
    {
    }
}
