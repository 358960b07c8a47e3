#pragma warning disable 1591

namespace Expression.Blend.SampleData.SampleDataSource
{
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    public class Item : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, so this check keeps the raise from
            // throwing a NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _property1 = string.Empty;
        public string Property1
        {
            get
            {
                return this._property1;
            }

            set
            {
                // String != compares by value, so assigning the same text raises nothing. The name
                // passed below must match the property name exactly, or bindings to it won't
                // refresh.
                if (this._property1 != value)
                {
                    this._property1 = value;
                    this.OnPropertyChanged("Property1");
                }
            }
        }

        private bool _property2 = false;
        public bool Property2
        {
            get
            {
                return this._property2;
            }

            set
            {
                if (this._property2 != value)
                {
                    this._property2 = value;
                    this.OnPropertyChanged("Property2");
                }
            }
        }

        private string _property3 = string.Empty;
        public string Property3
        {
            get
            {
                return this._property3;
            }

            set
            {
                if (this._property3 != value)
                {
                    this._property3 = value;
                    this.OnPropertyChanged("Property3");
                }
            }
        }

        private string _property4 = string.Empty;
        public string Property4
        {
            get
            {
                return this._property4;
            }

            set
            {
                if (this._property4 != value)
                {
                    this._property4 = value;
                    this.OnPropertyChanged("Property4");
                }
            }
        }
    }

    /// <summary>
    /// The empty constructor adds no behaviour, and the change notices for adding and removing
    /// items come from ObservableCollection.
    /// </summary>
    public class ItemCollection : ObservableCollection<Item>
    {
        public ItemCollection()
        {
        }
    }
}
 
#pragma warning restore 1591
