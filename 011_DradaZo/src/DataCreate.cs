/*
 * Holds a name and a decimal number, raising PropertyChanged with the property's name each time
 * either is assigned through its property, even if the value is unchanged.
 */
using Entities.Annotations;
using System.ComponentModel;

namespace DradaZo
{
    public class DataCreate : INotifyPropertyChanged
    {
        private string name;
        private decimal num;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.NotifyPropertyChanged("Name");
            }
        }
        public decimal Num
        {
            get
            {
                return num;
            }

            set
            {
                num = value;
                this.NotifyPropertyChanged("Num");
            }
        }

        /// <summary>
        /// Sets the fields directly, so construction raises no PropertyChanged; the text number is
        /// converted with ToDecimal.
        /// </summary>
        public DataCreate(string name, string num)
        {
            this.name = name;
            this.num = ETRIMP_Common.CommonFunctions.ToDecimal(num);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged([CanBeNull] string propertyName)
        {
            // The null-conditional invoke does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
