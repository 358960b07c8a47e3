// Members of the DBTS and taxable-services tab view models that DetailCollectingViewModel
// (ETRIMP .8 FillDataGridState) calls when the declare mode is switched and that no built piece holds:
// DBTS: the declare mode handed on (its other members now stand in the DBTS pieces and
// Gaps/DBTSViewModel.Gaps.cs); taxable services (ObraRen/ETRIMP TaxableServicesViewModel.cs/.2 not
// built yet): the selection is cleared and the declare mode handed on. When those pieces come in,
// the members they hold go from here.
using System.Collections.Generic;
using System.Windows;
using DetailEntities;
using ElraDor.Helper;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        private Visibility gridDataProgressBar;
        /// <summary>勾选的行</summary>
        public Dictionary<string, Selected> SelectedRows = new Dictionary<string, Selected>();

        public Visibility GridDataProgressBar
        {
            get { return gridDataProgressBar; }
            set { gridDataProgressBar = value; RaisePropertyChanged("GridDataProgressBar"); }
        }

        /// <summary>申报/未申报状态</summary>
        public void DeclareViewState(bool isDeclare)
        {
            IsDeclare = isDeclare;
        }
    }

    public partial class TaxableServicesViewModel : ObservableObject
    {
        /// <summary>the taxable-services tab of the open screen (the template download reads its zero-tax-rate flag)</summary>
        public static TaxableServicesViewModel instance;

        /// <summary>是否有零税率 (as the constructor of TaxableServicesViewModel.2 reads it, which is not built yet)</summary>
        public bool IsHaveZeroTaxRate { get; private set; }

        public TaxableServicesViewModel()
        {
            IsHaveZeroTaxRate = new TorvoNix.DataBizLogic().IsHaveZeroTaxRate();
            instance = this;
        }

        /// <summary>勾选的行</summary>
        public Dictionary<string, Selected> SelectedRows = new Dictionary<string, Selected>();

        public bool IsDeclare { get; private set; }

        /// <summary>清除勾选</summary>
        public void ClearCheckBox()
        {
            SelectedRows = new Dictionary<string, Selected>();
        }

        /// <summary>申报/未申报状态</summary>
        public void GriViewState(bool isDeclare)
        {
            IsDeclare = isDeclare;
        }
    }
}
