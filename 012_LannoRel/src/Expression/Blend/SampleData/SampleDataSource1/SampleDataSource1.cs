using System;
using System.Windows;
using System.ComponentModel;
using Expression.Blend.SampleData.SampleDataSource;

namespace Expression.Blend.SampleData.SampleDataSource1
{
    // To significantly reduce the sample data footprint in your production application, you can set
    // the DISABLE_SAMPLE_DATA conditional compilation constant and disable sample data at runtime.
    #if DEBUG && !DISABLE_SAMPLE_DATA
    public class SampleDataSource1 : INotifyPropertyChanged
    #else
    public class SampleDataSource1
    #endif
    {
        #if DEBUG && !DISABLE_SAMPLE_DATA
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endif

        public SampleDataSource1()
        {
            #if DEBUG && !DISABLE_SAMPLE_DATA
            try
            {
                Uri resourceUri = new Uri("/LannoRel;component/File/Supplier%20import/SampleData/SampleDataSource1/SampleDataSource1.xaml", UriKind.Relative);
                if (Application.GetResourceStream(resourceUri) != null)
                    Application.LoadComponent(this, resourceUri);
            }
            catch (Exception)
            {
            }
            #endif
        }

        #region Collection
        private ItemCollection collection = new ItemCollection();

        public ItemCollection Collection
        {
            get { return this.collection; }
        }
        #endregion
    }
}
