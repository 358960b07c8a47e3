// Members of the DBTS and taxable-services tab view models that DetailCollectingViewModel
// (ETRIMP .8 FillDataGridState) calls when the declare mode is switched, while the pieces of
// those view models that hold their grids (ObraRen DBTSViewModel.cs, ETRIMP DBTSViewModel.2,
// ObraRen/ETRIMP TaxableServicesViewModel.cs/.2) are not built yet: the selection is cleared
// and the declare mode handed on. When those pieces come in, the members they hold go from here.
using System.Collections.Generic;
using System.Windows;
using DetailEntities;
using ElraDor.Helper;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        private bool isAllSelectedLeftShow;
        private Visibility gridDataProgressBar;

        public Dictionary<string, ColumnTemp> SelectedDCLeftShow = new Dictionary<string, ColumnTemp>();

        /// <summary>the DBTS tab of the open screen (the add/modify dialogs opened from it refresh through it)</summary>
        public static DBTSViewModel instance;

        public DBTSViewModel()
        {
            instance = this;
        }

        /// <summary>
        /// 刷新集合: a row saved by a dialog opened from the DBTS tab. Its grid (ObraRen DBTSViewModel.3,
        /// whose RefreshCollection replaces the row there) is not built yet, so the row is refreshed in
        /// the screen's grid; this goes when that piece comes in.
        /// </summary>
        public void RefreshCollection(Selected dataEntity, string keyValue)
        {
            DetailCollectingViewModel.instance.RefreshCollection(dataEntity, keyValue);
        }

        /// <summary>勾选的行</summary>
        public Dictionary<string, Selected> SelectedRows = new Dictionary<string, Selected>();

        public bool IsDeclare { get; private set; }

        public bool IsAllSelectedLeftShow
        {
            get { return isAllSelectedLeftShow; }
            set { isAllSelectedLeftShow = value; RaisePropertyChanged("IsAllSelectedLeftShow"); }
        }

        public Visibility GridDataProgressBar
        {
            get { return gridDataProgressBar; }
            set { gridDataProgressBar = value; RaisePropertyChanged("GridDataProgressBar"); }
        }

        /// <summary>清除勾选</summary>
        public void ClearCheckBox()
        {
            SelectedRows = new Dictionary<string, Selected>();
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
