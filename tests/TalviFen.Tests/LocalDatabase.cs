using Xunit;

namespace TalviFen.Tests
{
    // The tests that share the process-wide local database (tests/Shared/LocalDatabase.cs) run one at a time.
    [CollectionDefinition("LocalDatabase", DisableParallelization = true)]
    public class LocalDatabaseCollection
    {
    }
}
