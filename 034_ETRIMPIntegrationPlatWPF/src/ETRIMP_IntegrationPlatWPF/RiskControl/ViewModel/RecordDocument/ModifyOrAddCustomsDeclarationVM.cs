/*
 * Holds one customs declaration view model for binding, starting with a new empty one and
 * notifying listeners whenever it is replaced.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddCustomsDeclarationVM : ObservableObject
    {
        /// <summary>
        /// 需要添加的对象
        /// </summary>
        CustomsDeclarationViewModel cd_vm;
        public CustomsDeclarationViewModel cdVm
        {
            get { return cd_vm; }
            set { 
                cd_vm = value;
                // Fires only when the whole object is swapped, not when its contents change.
                RaisePropertyChanged(nameof(cdVm));    
            }
        }

        public ModifyOrAddCustomsDeclarationVM()
        {
            // The field is set directly because no listener can be attached during construction.
            cd_vm = new CustomsDeclarationViewModel();
        }
    }
}
