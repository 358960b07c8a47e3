// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// One axis of a chart: the labels shown along it, by position.
using System.Collections.Generic;

namespace LiveCharts
{
    public class AxisCore
    {
        public IList<string> Labels { get; set; }
    }
}
