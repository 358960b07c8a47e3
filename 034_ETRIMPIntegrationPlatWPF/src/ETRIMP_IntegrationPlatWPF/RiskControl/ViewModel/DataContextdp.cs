/*
 * Holds whatever data context this Freezable picks up from where it is placed, mirrored into its
 * own DataContext dependency property so other bindings can read it.
 */
using System.Windows;
using System.Windows.Data;
using MahApps.Metro.Controls.Dialogs;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class DataContextdp : Freezable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataContextdp()
        {
            // A Binding with no path or source resolves to the inherited data context itself, so
            // without this call DataContext would keep its default of null.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        public static readonly DependencyProperty DataContextProperty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning and freezing need a new instance of the derived type, and that
            // instance sets up its own binding in the constructor.
            return new DataContextdp();
        }

        public object DataContext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(DataContextProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(DataContextProperty, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DataContextdp()
        {
            DataContextProperty =
                DependencyProperty.Register("\u274c", typeof(object),
                    typeof(DataContextdp), new UIPropertyMetadata((PropertyChangedCallback)null));
        }
    }
}
