// The program's constant table (ETRIMP_DetailCollectingApp.Common.Constants), which stands nowhere
// in the repository: only the member its callers use.
namespace ETRIMP_DetailCollectingApp.Common.Constants
{
    public class Constants
    {
        public static class cnWebMessages
        {
            /// <summary>
            /// 选项中"明细采集购汇企业导出"的实体ID (option.xml)
            /// </summary>
            public const string OptionIsDetailGhqyExport = "IsDetailGhqyExport";
        }
    }
}
