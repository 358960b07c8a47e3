// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// A number that tells its listeners when it changes.
using System.ComponentModel;

namespace LiveCharts.Defaults
{
    public class ObservableValue : INotifyPropertyChanged
    {
        private double value;

        public ObservableValue()
        {
        }

        public ObservableValue(double value)
        {
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double Value
        {
            get { return value; }
            set
            {
                this.value = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("Value"));
                }
            }
        }
    }
}
