/*
 * Exposes an inherited data context as the DataContext dependency property of a Freezable, so the
 * object can be declared as a resource and bound to.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ZaltaVik.ViewModel
{
    public class DataContextdp : Freezable
    {
        public static readonly DependencyProperty DataContextProperty;
        public DataContextdp()
        {
            // An empty Binding resolves to the inherited DataContext, and a Freezable in resources
            // receives an inheritance context, so this property mirrors its owner's.
            Binding binding = new Binding();
            BindingOperations.SetBinding(this, DataContextProperty, binding);
        }

        /// <summary>
        /// Freezable cloning calls this, and the new instance binds itself again in its
        /// constructor.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextdp();
        }

        public object DataContext
        {
            get
            {
                return (object)GetValue(DataContextProperty);
            }
            set
            {
                SetValue(DataContextProperty, value);
            }
        }

        /// <summary>
        /// Runs before any instance constructor, so the property exists before it is bound; its
        /// default is null.
        /// </summary>
        static DataContextdp()
        {
            DataContextProperty = DependencyProperty.Register("DataContext", typeof(Object), typeof(DataContextdp), new UIPropertyMetadata(null));
        }
    }
}
