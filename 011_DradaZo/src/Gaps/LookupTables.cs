// The obfuscator's compiler-generated string-switch caches IntelligentBussinessInformationCheckScore.SbfkDataSet/.DsRelation fill
// and read (004's LookupTables is internal to ETRIMP_Common): plain fields.
internal static class LookupTables
{
    internal static System.Collections.Generic.Dictionary<string, int> GroupCodes;
    internal static System.Collections.Generic.Dictionary<string, int> HeaderCodes;
}
