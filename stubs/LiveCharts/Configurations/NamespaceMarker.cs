// Stand-in for the LiveCharts library, which no registry here serves. The suite imports the namespace
// LiveCharts.Configurations but uses none of its types; this internal marker only makes the namespace
// exist so those imports compile as they are.
namespace LiveCharts.Configurations
{
    internal static class NamespaceMarker
    {
    }
}
