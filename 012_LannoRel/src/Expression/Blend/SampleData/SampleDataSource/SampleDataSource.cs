/*
 * Supplies sample data for XAML binding at run time and design time. The constructor applies a
 * relative XAML resource to this instance, which can populate the exposed collection.
 * Notifications are raised through OnPropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;


namespace Expression.Blend.SampleData.SampleDataSource
{
    /// <summary>
    /// 在应用程序运行时以及支持 Expression 
    /// Blend 中的 Design 时创建的示例数据。
    /// 
    /// 设置为源而创建的类的所有属性名称
    /// 应在此文件中生成。
    /// </summary>
    public class SampleDataSource : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Because the field is created inline and the property is getter-only, the collection is
        /// never null and keeps one instance.
        /// </summary>
        private readonly ItemCollection _collection = new ItemCollection();
        public ItemCollection Collection => _collection;

        public SampleDataSource()
        {
            try
            {
                Uri resourceUri = new("SampleData/CollectionSampleData.xaml", UriKind.Relative);
                // Loading is attempted only if a stream is found. Any exception is swallowed,
                // which leaves the collection empty.
                if (Application.GetResourceStream(resourceUri) != null)
                    Application.LoadComponent(this, resourceUri);
            }
            catch (System.Exception) { }
        }
    }
}
