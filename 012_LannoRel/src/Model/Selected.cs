namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: a row that can be ticked in a list, known by its key column and key
    /// value, whose other columns are read by name (GuidanceInvoiceCkbgdFpModel,
    /// GuindanceInvoiceCkbgdFpZzModel).
    /// </summary>
    public interface Selected
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();

        string GetPrimaryKeyValue();

        string GetValue(string name);
    }
}
