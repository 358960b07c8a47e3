// What the restore-row model (LocalReductionModel, the cloud-backup screen's list of tables to restore) calls and
// no file declares: the format of its executed-rows text and the set-up its constructor runs. Written from
// those two uses.
namespace ETRIMP_IntegrationPlatWPF.Model
{
    internal static class ResourceStr
    {
        /// <summary>HyDataRowsCountStr = string.Format(this, HyDataRowsCount): the count itself (the text around it is shown nowhere).</summary>
        public const string ExecuteDataRowsCountFormat = "{0}";
    }

    internal static class LocalReductionModelStyle
    {
        /// <summary>The constructor's set-up: a new row starts with no rows executed, and its count text says so.</summary>
        public static void InitializePageStyle(this LocalReductionModel model, LocalReductionModel page)
        {
            page.HyDataRowsCount = 0;
        }
    }
}
