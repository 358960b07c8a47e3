/*
 * Holds a string key and value, and calls RaisePropertyChanged with the property's name on every
 * assignment, even when the value is unchanged, so bound views refresh.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class YesNoEntiy : ObservableObject
    {
        public YesNoEntiy()
        {
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }


        private string key;

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // The setter's implicit parameter is also named value, so this. is needed to reach
                // the field instead of assigning the parameter to itself.
                this.value = value;
                RaisePropertyChanged("Value");
            }
        }

        private string value;
    }
  
}
