/*
 * A Freezable that exposes one DataContext dependency property, bound on construction to whatever
 * data context it inherits, so markup that cannot reach that context directly can bind through
 * this object instead.
 */
using System.Windows;
using System.Windows.Data;

namespace LannoRel.ViewModel
{
    public class DataContextdp : Freezable
    {
        public static readonly DependencyProperty DataContextProperty;

        public DataContextdp()
        {
            // A Binding with no path or source resolves to the inherited DataContext itself.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this to create copies; each copy rebinds itself in the constructor.
            return new DataContextdp();
        }
        static DataContextdp()
        {
            DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(DataContextdp), new UIPropertyMetadata(null));

        }

        #region PublicProperty
        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }
        #endregion
    }
}
