/*
 * A Freezable whose DataContext property is bound, when constructed, to the data context it
 * inherits, so that markup without a direct path to that context can reach it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class DataContextdp : Freezable
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(Object), typeof(DataContextdp), new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextdp();
        }

        public Object DataContext
        {
            get { return (Object)GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public DataContextdp()
        {
            // An empty Binding has no path or source, so the property takes the inherited data
            // context itself as its value.
            BindingOperations.SetBinding(this, DataContextProperty, new System.Windows.Data.Binding());
        }
    }
}
