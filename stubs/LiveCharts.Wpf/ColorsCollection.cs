// Stand-in for the LiveCharts.Wpf library, which no registry here serves: only what this suite uses.
// The colours given to a chart's series, in order.
using System.Collections.Generic;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    public class ColorsCollection : List<Color>
    {
    }
}
