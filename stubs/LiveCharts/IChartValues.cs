// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// The values of one series, as a list the chart reads.
using System.Collections;

namespace LiveCharts
{
    public interface IChartValues : IList
    {
    }
}
