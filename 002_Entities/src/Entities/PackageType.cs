namespace Entities
{
    /// <summary>
    /// Record of the package-type code table (table PackageType); the start loads the whole table into
    /// GlobalSystemParam.BzzlCodeList. Nothing reads a column of it by name yet.
    /// </summary>
    public class PackageType : ParentClass
    {
    }
}
