// Texts of the overdue page that the first commit's resource table (its .resx is absent) held
// under these names; each name is the text itself.
namespace ETRIMP_IntegrationPlatWPF.Properties
{
    internal partial class Resources
    {
        internal static string 无操作数据 { get { return "无操作数据"; } }

        internal static string 申报异常 { get { return "申报异常"; } }
    }
}
