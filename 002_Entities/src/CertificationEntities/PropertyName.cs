namespace CertificationEntities
{
    /// <summary>
    /// The tags that the certificate records put on their key and flag properties through
    /// [Entities.Property(...)], for the lookups that search for them.
    /// </summary>
    internal static class PropertyName
    {
        internal const string Key = "Key";
        internal const string SBFlag = "SBFlag";
    }
}
