// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// The values of one series (numbers or ObservableValue), an observable list.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
