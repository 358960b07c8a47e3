using System;
using System.Collections.Generic;
using System.Windows;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Task;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// How the customer page's add dialogs get their view model: the window's DataContext; the windows whose
    /// markup names none get theirs created and set here.
    /// </summary>
    public static class ShowViewTools
    {
        private static readonly Dictionary<Type, Type> ViewModelTypes = new Dictionary<Type, Type>
        {
            { typeof(RCAddCompany), typeof(RCAddCompanyViewModel) },
            { typeof(ModifyOrAddForeignMerchantApply), typeof(ModifyOrAddForeignMerchantVM) },
            { typeof(View.Customer.ModifyOrAddDBTS), typeof(AddUpdDBTSViewModel) },
        };

        public static object GetViewModel(FrameworkElement view)
        {
            Type vmType;
            if (view.DataContext == null && ViewModelTypes.TryGetValue(view.GetType(), out vmType))
            {
                view.DataContext = Activator.CreateInstance(vmType);
            }
            return view.DataContext;
        }
    }

    /// <summary>SetView for the entry dialogs built on AddUpdBaseVM: the dialog gets its window (ThisWin).</summary>
    public static class AddUpdDialogViewExtensions
    {
        public static void SetView(this AddUpdBaseVM vm, Window view)
        {
            vm.ThisWin = view;
        }
    }
}
