// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// The series a chart shows, an observable list.
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }
}
